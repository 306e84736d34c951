using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// logica di interazione per BorderGroupRow.xaml
    /// </summary>
    public partial class BorderGroupRow : gcBase
    {
        /// <summary>
        /// The panel only frames an empty border declared in its markup.
        /// </summary>
        public BorderGroupRow()
        {
            this.InitializeComponent();
        }
    }
}

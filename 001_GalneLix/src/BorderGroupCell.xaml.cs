using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// logica di interazione per BorderGroupCell.xaml
    /// </summary>
    public partial class BorderGroupCell : gcBase
    {
        /// <summary>
        /// The panel only frames an empty border declared in its markup.
        /// </summary>
        public BorderGroupCell()
        {
            this.InitializeComponent();
        }
    }
}

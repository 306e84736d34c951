using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// logica di interazione per BorderGroupTab.xaml
    /// </summary>
    public partial class BorderGroupTab : gcBase
    {
        /// <summary>
        /// The panel only frames an empty border declared in its markup.
        /// </summary>
        public BorderGroupTab()
        {
            this.InitializeComponent();
        }
    }
}

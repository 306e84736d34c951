using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// logica di interazione per BorderGroupPanel.xaml
    /// </summary>
    public partial class BorderGroupPanel : gcBase
    {
        /// <summary>
        /// The panel only frames an empty border declared in its markup.
        /// </summary>
        public BorderGroupPanel()
        {
            this.InitializeComponent();
        }
    }
}

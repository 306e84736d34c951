using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// logica di interazione per BorderGroupTile.xaml
    /// </summary>
    public partial class BorderGroupTile : gcBase
    {
        /// <summary>
        /// The panel only frames an empty border declared in its markup.
        /// </summary>
        public BorderGroupTile()
        {
            this.InitializeComponent();
        }
    }
}

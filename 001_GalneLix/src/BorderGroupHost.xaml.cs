using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// logica di interazione per BorderGroupHost.xaml
    /// </summary>
    public partial class BorderGroupHost : gcBase
    {
        /// <summary>
        /// The panel only frames an empty border declared in its markup.
        /// </summary>
        public BorderGroupHost()
        {
            this.InitializeComponent();
        }
    }
}

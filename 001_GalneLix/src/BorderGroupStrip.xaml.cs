using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// logica di interazione per BorderGroupStrip.xaml
    /// </summary>
    public partial class BorderGroupStrip : gcBase
    {
        /// <summary>
        /// The panel only frames an empty border declared in its markup.
        /// </summary>
        public BorderGroupStrip()
        {
            this.InitializeComponent();
        }
    }
}

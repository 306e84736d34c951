using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// logica di interazione per BorderGroupBlock.xaml
    /// </summary>
    public partial class BorderGroupBlock : gcBase
    {
        /// <summary>
        /// The panel only frames an empty border declared in its markup.
        /// </summary>
        public BorderGroupBlock()
        {
            this.InitializeComponent();
        }
    }
}

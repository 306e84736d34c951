using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// logica di interazione per BorderGroupFrame.xaml
    /// </summary>
    public partial class BorderGroupFrame : gcBase
    {
        /// <summary>
        /// The panel only frames an empty border declared in its markup.
        /// </summary>
        public BorderGroupFrame()
        {
            this.InitializeComponent();
        }
    }
}

using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// logica di interazione per BorderGroupSlot.xaml
    /// </summary>
    public partial class BorderGroupSlot : gcBase
    {
        /// <summary>
        /// The panel only frames an empty border declared in its markup.
        /// </summary>
        public BorderGroupSlot()
        {
            this.InitializeComponent();
        }
    }
}

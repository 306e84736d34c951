using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// logica di interazione per BorderGroupCard.xaml
    /// </summary>
    public partial class BorderGroupCard : gcBase
    {
        /// <summary>
        /// The panel only frames an empty border declared in its markup.
        /// </summary>
        public BorderGroupCard()
        {
            this.InitializeComponent();
        }
    }
}

using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// logica di interazione per BorderGroupSection.xaml
    /// </summary>
    public partial class BorderGroupSection : gcBase
    {
        /// <summary>
        /// The panel only frames an empty border declared in its markup here.
        /// </summary>
        public BorderGroupSection()
        {
            this.InitializeComponent();
        }
    }
}

using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for Main_09.xaml
    /// </summary>
    public partial class Main_09 : UserControl
    {
        /// <summary>
        /// Builds the menu bar on top and the ECU info panel below it.
        /// </summary>
        public Main_09()
        {
            this.InitializeComponent();
        }
    }
}

using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for Main_03.xaml
    /// </summary>
    public partial class Main_03 : UserControl
    {
        /// <summary>
        /// Builds the menu bar on top and the ECU info panel below it.
        /// </summary>
        public Main_03()
        {
            this.InitializeComponent();
        }
    }
}

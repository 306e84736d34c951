using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for Main_05.xaml
    /// </summary>
    public partial class Main_05 : UserControl
    {
        /// <summary>
        /// Builds only the ECU info panel.
        /// </summary>
        public Main_05()
        {
            this.InitializeComponent();
        }
    }
}

using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for Main_06.xaml
    /// </summary>
    public partial class Main_06 : UserControl
    {
        /// <summary>
        /// Builds only the ECU info panel.
        /// </summary>
        public Main_06()
        {
            this.InitializeComponent();
        }
    }
}

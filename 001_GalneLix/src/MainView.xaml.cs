/*
 * Code-behind for the main view; it only loads its XAML layout.
 */
namespace GalneLix
{
    public partial class MainView : System.Windows.Controls.UserControl
    {
        public MainView()
        {
            this.InitializeComponent();
        }
    }
}

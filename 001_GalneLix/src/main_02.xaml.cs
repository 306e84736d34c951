/*
 * Code-behind whose constructor only loads the layout defined in XAML.
 */
namespace GalneLix
{
    public partial class Main_02
    {
        public Main_02()
        {
            InitializeComponent();
        }
    }
}

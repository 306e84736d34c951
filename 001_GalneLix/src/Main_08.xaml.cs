using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for Main_08.xaml
    /// </summary>
    public partial class Main_08 : UserControl
    {
        /// <summary>
        /// Builds the menu bar on top and an icon with a language button below it.
        /// </summary>
        public Main_08()
        {
            this.InitializeComponent();
        }
    }
}

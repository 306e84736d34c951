using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for InfoList_04.xaml
    /// </summary>
    public partial class InfoList_04 : ViewBase
    {
        /// <summary>
        /// Info view with an empty grid; content comes from markup.
        /// </summary>
        public InfoList_04()
        {
            InitializeComponent();
        }
    }
}

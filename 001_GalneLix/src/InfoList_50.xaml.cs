using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for InfoList_50.xaml
    /// </summary>
    public partial class InfoList_50 : ViewBase
    {
        /// <summary>
        /// Info view with an empty grid; content comes from markup.
        /// </summary>
        public InfoList_50()
        {
            InitializeComponent();
        }
    }
}

using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for BlankPanelSeven.xaml
    /// </summary>
    public partial class BlankPanelSeven : gcBase
    {
        /// <summary>
        /// Takes its visibility and border colour rules from gcBase.
        /// </summary>
        public BlankPanelSeven()
        {
            InitializeComponent();
        }
    }
}

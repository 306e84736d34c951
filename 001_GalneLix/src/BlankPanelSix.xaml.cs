using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for BlankPanelSix.xaml
    /// </summary>
    public partial class BlankPanelSix : gcBase
    {
        /// <summary>
        /// Takes its visibility and border colour rules from gcBase.
        /// </summary>
        public BlankPanelSix()
        {
            InitializeComponent();
        }
    }
}

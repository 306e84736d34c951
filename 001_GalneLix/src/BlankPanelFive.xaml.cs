using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for BlankPanelFive.xaml
    /// </summary>
    public partial class BlankPanelFive : gcBase
    {
        /// <summary>
        /// Takes its visibility and border colour rules from gcBase.
        /// </summary>
        public BlankPanelFive()
        {
            InitializeComponent();
        }
    }
}

using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for BlankPanelEight.xaml
    /// </summary>
    public partial class BlankPanelEight : gcBase
    {
        /// <summary>
        /// Takes its visibility and border colour rules from gcBase.
        /// </summary>
        public BlankPanelEight()
        {
            InitializeComponent();
        }
    }
}

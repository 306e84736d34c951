using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for TimerLevelPanel.xaml
    /// </summary>
    public partial class TimerLevelPanel : gcBase
    {
        /// <summary>
        /// Takes its visibility and border colour rules from gcBase.
        /// </summary>
        public TimerLevelPanel()
        {
            InitializeComponent();
        }
    }
}

using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Preview of the switch LEDs for RGBSetting_01: the page paints LED_1..LED_8 itself.
    /// </summary>
    public partial class SwitchRound_01 : UserControl
    {
        public SwitchRound_01()
        {
            InitializeComponent();
        }

        public bool LiveUpdate { get; set; }
    }
}

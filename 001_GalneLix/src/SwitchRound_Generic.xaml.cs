using System.Windows.Controls;
using System.Windows.Media;

namespace GalneLix
{
    /// <summary>
    /// Preview of the round switch: one brush a LED, the backlight behind them. Its pages reach it
    /// as SwitchRound.Instance; the brushes set in the XAML are the switch defaults.
    /// </summary>
    public partial class SwitchRound_Generic : UserControl
    {
        public SwitchRound_Generic()
        {
            InitializeComponent();
        }

        public SwitchRound_Generic Instance
        {
            get { return this; }
        }

        public bool LiveUpdate { get; set; }

        /// <summary>
        /// Hex defaults of the light sensor and the buzzer; empty lets the callers use their own.
        /// </summary>
        public string DefaultLightSensor { get; set; } = string.Empty;

        public string DefaultBuzzer { get; set; } = string.Empty;

        public Brush LedReserve
        {
            get { return LedReserveShape.Fill; }
            set { LedReserveShape.Fill = value; }
        }

        public Brush LedOneQuarter
        {
            get { return LedOneQuarterShape.Fill; }
            set { LedOneQuarterShape.Fill = value; }
        }

        public Brush LedTwoQuarters
        {
            get { return LedTwoQuartersShape.Fill; }
            set { LedTwoQuartersShape.Fill = value; }
        }

        public Brush LedThreeQuarters
        {
            get { return LedThreeQuartersShape.Fill; }
            set { LedThreeQuartersShape.Fill = value; }
        }

        public Brush LedFourQuarters
        {
            get { return LedFourQuartersShape.Fill; }
            set { LedFourQuartersShape.Fill = value; }
        }

        public Brush LedPetrol
        {
            get { return LedPetrolShape.Fill; }
            set { LedPetrolShape.Fill = value; }
        }

        public Brush LedError
        {
            get { return LedErrorShape.Fill; }
            set { LedErrorShape.Fill = value; }
        }

        public Brush LedBacklight
        {
            get { return LedBacklightShape.Fill; }
            set { LedBacklightShape.Fill = value; }
        }
    }
}

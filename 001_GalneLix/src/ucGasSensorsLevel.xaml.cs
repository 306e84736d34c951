using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for ucGasSensorsLevel.xaml
    /// </summary>
    public partial class ucGasSensorsLevel : ucBase
    {
        /// <summary>
        /// Empty grid; this control carries only the ucBase behaviour.
        /// </summary>
        public ucGasSensorsLevel()
        {
            InitializeComponent();
        }
    }
}

using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for AdvancedButtonGroup.xaml
    /// </summary>
    public partial class AdvancedButtonGroup : gcBase
    {
        public AdvancedButtonGroup()
        {
            InitializeComponent();
        }
    }
}

using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for ExpandableLabelGroup.xaml
    /// </summary>
    public partial class ExpandableLabelGroup : gcBase
    {
        public ExpandableLabelGroup()
        {
            InitializeComponent();
        }
    }
}

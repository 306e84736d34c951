using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for BorderPanelGroupView.xaml
    /// </summary>
    public partial class BorderPanelGroupView : gcBase
    {
        public BorderPanelGroupView()
        {
            InitializeComponent();
        }
    }
}

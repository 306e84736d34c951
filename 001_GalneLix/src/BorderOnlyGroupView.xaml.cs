using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for BorderOnlyGroupView.xaml
    /// </summary>
    public partial class BorderOnlyGroupView : gcBase
    {
        public BorderOnlyGroupView()
        {
            InitializeComponent();
        }
    }
}

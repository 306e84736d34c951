using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for BorderShellGroupView.xaml
    /// </summary>
    public partial class BorderShellGroupView : gcBase
    {
        public BorderShellGroupView()
        {
            InitializeComponent();
        }
    }
}

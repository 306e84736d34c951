using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for BorderGroupView.xaml
    /// </summary>
    public partial class BorderGroupView : gcBase
    {
        public BorderGroupView()
        {
            InitializeComponent();
        }
    }
}

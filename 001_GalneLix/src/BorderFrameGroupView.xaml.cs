using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for BorderFrameGroupView.xaml
    /// </summary>
    public partial class BorderFrameGroupView : gcBase
    {
        public BorderFrameGroupView()
        {
            InitializeComponent();
        }
    }
}

using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for LevelSelectGroup.xaml
    /// </summary>
    public partial class LevelSelectGroup : gcBase
    {
        public LevelSelectGroup()
        {
            InitializeComponent();
        }
    }
}

using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for ParameterGroupView.xaml
    /// </summary>
    public partial class ParameterGroupView : gcBase
    {
        public ParameterGroupView()
        {
            InitializeComponent();
        }
    }
}

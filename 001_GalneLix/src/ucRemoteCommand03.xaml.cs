using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for ucRemoteCommand03.xaml
    /// </summary>
    public partial class ucRemoteCommand03 : UserControl
    {
        public ucRemoteCommand03()
        {
            // Loads the XAML layout, which holds only an empty Grid with no children.
            InitializeComponent();
        }  
    }
}

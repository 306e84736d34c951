/*
 * Code-behind for a user control that only loads its XAML layout.
 */
using System.Windows.Controls;

namespace GalneLix
{
    public partial class MapsComp : UserControl
    {
        public MapsComp()
        {
            InitializeComponent();
        }
    }
}

/*
 * Shows a switch panel defined entirely by its XAML, with no behaviour here.
 */
using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    public partial class SwitchSquare_03 : UserControl, ISwitchSquare, ISwitch
    {
        public SwitchSquare_03()
        {
            InitializeComponent();
        }
    }
}

using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for CockPit_test.xaml
    /// </summary>
    public partial class CockPit_test : UserControl
    {
        public CockPit_test()
        {
            // Loads the XAML and assigns levelBtn; the field stays null until this runs.
            InitializeComponent();
           
        }
    }
}

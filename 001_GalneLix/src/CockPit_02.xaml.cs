using Seltefen;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per CockPit_02.xaml
    /// </summary>
    public partial class CockPit_02 : UserControl
    {
        public CockPit_02()
        {
            // Builds the cockpit's named controls from its XAML.
            InitializeComponent();
        }
    }
}

using Seltefen;
using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per CockPit_05.xaml
    /// </summary>
    public partial class CockPit_05 : UserControl
    {
        /// <summary>
        /// Builds the cockpit's named controls from its XAML.
        /// </summary>
        public CockPit_05()
        {
            InitializeComponent();
        }
    }
}

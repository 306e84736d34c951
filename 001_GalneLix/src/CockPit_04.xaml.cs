#pragma warning disable IDE0051, CA1822

using Seltefen;
using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per CockPit_04.xaml
    /// </summary>
    public partial class CockPit_04 : UserControl
    {
        /// <summary>
        /// Builds the cockpit's named controls from its XAML.
        /// </summary>
        public CockPit_04()
        {
            InitializeComponent();
        }
    }
}

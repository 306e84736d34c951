using System.Windows.Controls;
using Seltefen;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per CockPit_06.xaml
    /// </summary>
    public partial class CockPit_06 : UserControl
    {
        /// <summary>
        /// This code-behind only builds the XAML and holds no logic.
        /// </summary>
        public CockPit_06()
        {
            InitializeComponent();
        }
    }
}

using System.Windows.Controls;
using Seltefen;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for main_12.xaml
    /// </summary>
    public partial class Main_12 : UserControl
    {
        /// <summary>
        /// This code-behind only builds the XAML and holds no logic.
        /// </summary>
        public Main_12()
        {
            InitializeComponent();
        }
    }
}

using System.Windows.Controls;
using Seltefen;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for main_14.xaml
    /// </summary>
    public partial class Main_14 : UserControl
    {
        /// <summary>
        /// This code-behind only builds the XAML and holds no logic.
        /// </summary>
        public Main_14()
        {
            InitializeComponent();
        }
    }
}

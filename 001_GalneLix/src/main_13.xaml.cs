using System.Windows.Controls;
using Seltefen;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for main_13.xaml
    /// </summary>
    public partial class Main_13 : UserControl
    {
        /// <summary>
        /// This code-behind only builds the XAML and holds no logic.
        /// </summary>
        public Main_13()
        {
            InitializeComponent();
        }
    }
}

using Seltefen;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for ErrorList_04.xaml
    /// </summary>
    public partial class ErrorList_04 : ViewBase
    {
        /// <summary>
        /// This code-behind only builds the XAML and holds no logic.
        /// </summary>
        public ErrorList_04()
        {
            InitializeComponent();
        }
    }
}

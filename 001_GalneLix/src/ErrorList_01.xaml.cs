using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for ErrorList_01.xaml
    /// </summary>
    public partial class ErrorList_01 : ViewBase
    {
        /// <summary>
        /// The view content comes only from the XAML: a grid holding the errorDetailsView frame.
        /// </summary>
        public ErrorList_01()
        {
            InitializeComponent();
        }
    }
}

using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per LambdaList_05.xaml
    /// </summary>
    public partial class LambdaList_05 : ViewBase
    {
        /// <summary>
        /// Builds the fixed layout declared in the XAML; the code-behind adds no behaviour of its
        /// own.
        /// </summary>
        public LambdaList_05()
        {
            InitializeComponent();
        }
    }
}

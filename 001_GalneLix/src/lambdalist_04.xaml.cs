using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per LambdaList_04.xaml
    /// </summary>
    public partial class LambdaList_04 : ViewBase
    {
        /// <summary>
        /// Builds the fixed layout declared in the XAML; the code-behind adds no behaviour of its
        /// own.
        /// </summary>
        public LambdaList_04()
        {
            InitializeComponent();
        }
    }
}

using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per LambdaList_50.xaml
    /// </summary>
    public partial class LambdaList_50 : ViewBase
    {
        /// <summary>
        /// Builds the fixed layout declared in the XAML; the code-behind adds no behaviour of its
        /// own.
        /// </summary>
        public LambdaList_50()
        {
            InitializeComponent();
        }
    }
}

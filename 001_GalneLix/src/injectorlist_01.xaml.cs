using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per InjectorList_01.xaml
    /// </summary>
    public partial class InjectorList_01 : ViewBase
    {
        /// <summary>
        /// Builds the fixed layout declared in the XAML; the code-behind adds no behaviour of its
        /// own.
        /// </summary>
        public InjectorList_01()
        {
            InitializeComponent();
        }
    }
}

using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per InfoList_01.xaml
    /// </summary>
    public partial class InfoList_01 : ViewBase
    {
        /// <summary>
        /// Builds the fixed layout declared in the XAML; the code-behind adds no behaviour of its
        /// own.
        /// </summary>
        public InfoList_01()
        {
            InitializeComponent();
        }
    }
}

using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per InfoList_04.xaml
    /// </summary>
    public partial class InfoList_04 : ViewBase
    {
        /// <summary>
        /// Builds the fixed layout declared in the XAML; the code-behind adds no behaviour of its
        /// own.
        /// </summary>
        public InfoList_04()
        {
            InitializeComponent();
        }
    }
}

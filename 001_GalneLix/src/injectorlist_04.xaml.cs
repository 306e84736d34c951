using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per InjectorList_04.xaml
    /// </summary>
    public partial class InjectorList_04 : ViewBase
    {
        /// <summary>
        /// Builds the upper and lower grids declared in the XAML; no logic is added here.
        /// </summary>
        public InjectorList_04()
        {
            InitializeComponent();
        }
    }
}

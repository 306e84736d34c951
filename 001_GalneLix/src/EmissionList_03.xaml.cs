using System.Windows;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per EmissionList_03.xaml
    /// </summary>
    public partial class EmissionList_03 : ViewBase
    {
        /// <summary>
        /// Emission list view; the XAML holds all content.
        /// </summary>
        public EmissionList_03()
        {
            InitializeComponent();
        }

    }
}

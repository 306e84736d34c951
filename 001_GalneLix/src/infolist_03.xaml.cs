using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per InfoList_03.xaml
    /// </summary>
    public partial class InfoList_03 : ViewBase
    {
        /// <summary>
        /// Builds the layout, then sets the shared HideCockpit flag while the screen is being
        /// constructed.
        /// </summary>
        public InfoList_03()
        {
            InitializeComponent();

            // This is a static flag, so it stays set for the whole application after this screen
            // is built.
            StaticInfo.HideCockpit = true;
        }
    }
}

using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// logica di interazione per BlankGroupView.xaml
    /// </summary>
    public partial class BlankGroupView : gcBase
    {
        /// <summary>
        /// The markup declares no child elements, so this panel renders an empty base control.
        /// </summary>
        public BlankGroupView()
        {
            this.InitializeComponent();
        }
    }
}

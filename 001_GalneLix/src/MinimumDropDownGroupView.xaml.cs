using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// logica di interazione per MinimumDropDownGroupView.xaml
    /// </summary>
    public partial class MinimumDropDownGroupView : gcBase
    {
        /// <summary>
        /// The panel only frames the single drop down declared in its markup.
        /// </summary>
        public MinimumDropDownGroupView()
        {
            this.InitializeComponent();
        }
    }
}

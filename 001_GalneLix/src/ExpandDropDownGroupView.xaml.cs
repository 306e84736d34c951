using System.Windows;
using System.Windows.Controls;
namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per ExpandDropDownGroupView.xaml
    /// </summary>
    public partial class ExpandDropDownGroupView : gcBase
    {
        /// <summary>
        /// The panel only frames the single drop down declared in its markup.
        /// </summary>
        public ExpandDropDownGroupView()
        {
            this.InitializeComponent();
        }
    }
}

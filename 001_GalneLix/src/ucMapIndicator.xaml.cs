using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for ucMapIndicator.xaml
    /// </summary>
    public partial class ucMapIndicator : ucBase
    {

        /// <summary>
        /// Shows a title label scaled by a Viewbox; this class sets no bindings.
        /// </summary>
        public ucMapIndicator()
        {
            InitializeComponent();
        }
    }
}

using System.Windows.Controls;
using System.Windows.Markup;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for GC152.xaml
    /// </summary>
    public partial class EcuObdLabelGroup : gcBase
    {
        /// <summary>
        /// Builds the XAML-defined content; the control adds no logic beyond it.
        /// </summary>
        public EcuObdLabelGroup()
        {
            InitializeComponent();
        }
    }
}

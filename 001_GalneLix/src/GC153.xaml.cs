using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for GC153.xaml
    /// </summary>
    public partial class ParaCheckGroup : gcBase
    {
        /// <summary>
        /// Builds the XAML-defined content; the control adds no logic beyond it.
        /// </summary>
        public ParaCheckGroup()
        {
            InitializeComponent();
        }
    }
}

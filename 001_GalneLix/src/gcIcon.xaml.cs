using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for gcIcon.xaml
    /// </summary>
    public partial class gcIcon : gcBase
    {
        /// <summary>
        /// All layout and bindings for this panel live in the XAML; the code-behind only builds it.
        /// </summary>
        public gcIcon()
        {
            InitializeComponent();
        }
    }
}

using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for LineTabVert.xaml
    /// </summary>
    public partial class LineTabVert : UserControl
    {
        /// <summary>
        /// The XAML holds no content, so this control shows nothing of its own.
        /// </summary>
        public LineTabVert()
        {
            this.InitializeComponent();
        }
    }
}

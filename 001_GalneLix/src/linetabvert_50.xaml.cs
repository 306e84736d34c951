using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per LineTabVert_50.xaml
    /// </summary>
    public partial class LineTabVert_50 : UserControl
    {
        /// <summary>
        /// Builds the control declared in the XAML; the code-behind adds no behaviour of its own.
        /// </summary>
        public LineTabVert_50()
        {
            InitializeComponent();
        }
    }
}

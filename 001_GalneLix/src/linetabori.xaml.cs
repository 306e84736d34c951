using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per LineTabOri.xaml
    /// </summary>
    public partial class LineTabOri : UserControl
    {
        /// <summary>
        /// Builds the control declared in the XAML; the code-behind adds no behaviour of its own.
        /// </summary>
        public LineTabOri()
        {
            InitializeComponent();
        }
    }
}

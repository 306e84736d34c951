using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per LineList_03.xaml
    /// </summary>
    public partial class LineList_03 : ViewBase
    {
        /// <summary>
        /// Builds the MyLine and moltiplico controls declared in the XAML; no logic is added here.
        /// </summary>
        public LineList_03()
        {
            InitializeComponent();
        }
    }
}

using Seltefen.Priv;
using System.Windows;
using System.Windows.Controls;


namespace GalneLix
{
    /// <summary>
    /// Interaction logic for LineList_02.xaml
    /// </summary>
    public partial class LineList_02 : ViewBase
    {
        /// <summary>
        /// Builds the grid from the XAML, holding a line control and a column group named MyLine
        /// and moltiplico.
        /// </summary>
        public LineList_02()
        {
            this.InitializeComponent();
        }
    }
}

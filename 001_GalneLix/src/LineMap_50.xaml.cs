using Seltefen.Priv;
using System.Windows;
using System.Windows.Controls;


namespace GalneLix
{
    /// <summary>
    /// Interaction logic for LineMap_50.xaml
    /// </summary>
    public partial class LineMap_50 : ViewBase
    {
        /// <summary>
        /// The XAML holds only an empty grid named GrdMain for content added later.
        /// </summary>
        public LineMap_50()
        {
            this.InitializeComponent();
        }
    }
}

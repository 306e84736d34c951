using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for FuelParaList_50.xaml
    /// </summary>
    public partial class FuelParaList_50 : ViewBase
    {
        /// <summary>
        /// View with an empty grid; content comes from markup.
        /// </summary>
        public FuelParaList_50()
        {
            InitializeComponent();
        }
    }
}

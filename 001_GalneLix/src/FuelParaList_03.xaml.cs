using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for FuelParaList_03.xaml
    /// </summary>
    public partial class FuelParaList_03 : ViewBase
    {
        /// <summary>
        /// View with an empty grid; content comes from markup.
        /// </summary>
        public FuelParaList_03()
        {
            InitializeComponent();
        }
    }
}

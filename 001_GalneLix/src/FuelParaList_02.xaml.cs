using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for FuelParaList_02.xaml
    /// </summary>
    public partial class FuelParaList_02 : ViewBase
    {
        /// <summary>
        /// View that hosts a SequenceControl declared in markup.
        /// </summary>
        public FuelParaList_02()
        {
            InitializeComponent();
        }
    }
}

using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for FuelParaList_04.xaml
    /// </summary>
    public partial class FuelParaList_04 : ViewBase
    {
        /// <summary>
        /// View that hosts a SequenceControl declared in markup.
        /// </summary>
        public FuelParaList_04()
        {
            InitializeComponent();
        }
    }
}

using Seltefen;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for FuelParaList_05.xaml
    /// </summary>
    public partial class FuelParaList_05 : ViewBase
    {
        /// <summary>
        /// This code-behind only builds the XAML and holds no logic.
        /// </summary>
        public FuelParaList_05()
        {
            InitializeComponent();
        }
    }
}

using Seltefen;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for ContributionMap_03.xaml
    /// </summary>
    public partial class ContributionMap_03 : ViewBase
    {
        /// <summary>
        /// This code-behind only builds the XAML and holds no logic.
        /// </summary>
        public ContributionMap_03()
        {
            InitializeComponent();
        }
    }
}

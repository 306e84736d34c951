namespace GalneLix
{
    /// <summary>
    /// Interaction logic for AdvancedList_02.xaml
    /// </summary>
    public partial class AdvancedList_02 : ViewBase
    {
        /// <summary>
        /// Builds the page from its XAML; no extra logic lives here.
        /// </summary>
        public AdvancedList_02()
        {
            this.InitializeComponent();
        }
    }
}

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for AdvancedList_01.xaml
    /// </summary>
    public partial class AdvancedList_01 : ViewBase
    {
        /// <summary>
        /// Builds the page from its XAML; no extra logic lives here.
        /// </summary>
        public AdvancedList_01()
        {
            this.InitializeComponent();
        }
    }
}

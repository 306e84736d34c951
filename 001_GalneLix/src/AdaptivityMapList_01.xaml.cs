namespace GalneLix
{
    /// <summary>
    /// Interaction logic for AdaptivityMapList_01.xaml
    /// </summary>
    public partial class AdaptivityMapList_01 : ViewBase
    {
        /// <summary>
        /// Builds the page from its XAML; this class adds no behaviour of its own beyond ViewBase.
        /// </summary>
        public AdaptivityMapList_01()
        {
            this.InitializeComponent();
        }
    }
}

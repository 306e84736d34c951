namespace GalneLix
{
    /// <summary>
    /// Interaction logic for AutotuneTabVert.xaml
    /// </summary>
    public partial class AutotuneTabVert 
    {
        /// <summary>
        /// Builds the page from its XAML; no extra logic lives here.
        /// </summary>
        public AutotuneTabVert()
        {
            this.InitializeComponent();
        }
    }
}

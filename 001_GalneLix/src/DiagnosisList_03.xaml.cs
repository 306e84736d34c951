namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per DiagnosisList_03.xaml
    /// </summary>
    public partial class DiagnosisList_03 : ViewBase
    {
        /// <summary>
        /// Constructing this view sets the shared HideCockpit flag to true.
        /// </summary>
        public DiagnosisList_03()
        {
            InitializeComponent();
            StaticInfo.HideCockpit = true;
        }
    }
}

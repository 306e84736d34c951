namespace GalneLix
{
    /// <summary>
    /// Lógica de interacción para VisualizationList_03.xaml
    /// </summary>
    public partial class VisualizationList_03 : ViewBase
    {
        #region Constructor de la clase
        /// <summary>
        /// Initializes a new instance of the <see cref="VisualizationList_03"/> class.
        /// </summary>
        public VisualizationList_03()
        {
            InitializeComponent();
            
            // Sets a static flag shared across the application; this class only ever sets it to
            // true.
            StaticInfo.HideCockpit = true;
        }
        #endregion Constructor de la clase
    }
}

namespace GalneLix
{
  /// <summary>
  /// Interaction logic for gc_SensMAP_MQ.xaml
  /// </summary>
  public partial class gc_SensMAP_MQ : gcBase
  {
    /// <summary>
    /// Loads only the XAML layout; any visibility rules come from gcBase.
    /// </summary>
    public gc_SensMAP_MQ()
    {
      InitializeComponent();
    }
  }
}

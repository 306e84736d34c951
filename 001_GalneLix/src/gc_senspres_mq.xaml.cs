namespace GalneLix
{
  /// <summary>
  /// Interaction logic for gc_SensPRES_MQ.xaml
  /// </summary>
  public partial class gc_SensPRES_MQ : gcBase
  {
    /// <summary>
    /// Loads only the XAML layout; any visibility rules come from gcBase.
    /// </summary>
    public gc_SensPRES_MQ()
    {
      InitializeComponent();
    }
  }
}

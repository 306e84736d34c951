namespace GalneLix
{
  /// <summary>
  /// Interaction logic for gc016.xaml
  /// </summary>
  public partial class gc016 : gcBase
  {
    /// <summary>
    /// Loads only the XAML layout; any visibility rules come from gcBase.
    /// </summary>
    public gc016()
    {
      InitializeComponent();
    }
  }
}

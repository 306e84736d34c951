namespace GalneLix
{
  /// <summary>
  /// Interaction logic for gc019.xaml
  /// </summary>
  public partial class gc019 : gcBase
  {
    /// <summary>
    /// Loads only the XAML layout; any visibility rules come from gcBase.
    /// </summary>
    public gc019()
    {
      InitializeComponent();
    }
  }
}

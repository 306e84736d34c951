namespace GalneLix
{
  /// <summary>
  /// Interaction logic for gc013.xaml
  /// </summary>
  public partial class gc013 : gcBase
  {
    /// <summary>
    /// Loads only the XAML layout; any visibility rules come from gcBase.
    /// </summary>
    public gc013()
    {
      InitializeComponent();
    }
  }
}

namespace GalneLix
{
  /// <summary>
  /// Interaction logic for gc014.xaml
  /// </summary>
  public partial class gc014 : gcBase
  {
    /// <summary>
    /// Loads only the XAML layout; any visibility rules come from gcBase.
    /// </summary>
    public gc014()
    {
      InitializeComponent();
    }
  }
}

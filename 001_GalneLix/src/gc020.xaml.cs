namespace GalneLix
{
  /// <summary>
  /// Interaction logic for gc020.xaml
  /// </summary>
  public partial class gc020 : gcBase
  {
    /// <summary>
    /// Loads only the XAML layout; any visibility rules come from gcBase.
    /// </summary>
    public gc020()
    {
      InitializeComponent();
    }
  }
}

namespace GalneLix
{
  /// <summary>
  /// Interaction logic for gc023.xaml
  /// </summary>
  public partial class gc023 : gcBase
  {
    /// <summary>
    /// Loads only the XAML layout; any visibility rules come from gcBase.
    /// </summary>
    public gc023()
    {
      InitializeComponent();
    }
  }
}

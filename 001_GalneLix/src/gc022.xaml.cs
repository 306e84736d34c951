namespace GalneLix
{
  /// <summary>
  /// Interaction logic for gc022.xaml
  /// </summary>
  public partial class gc022 : gcBase
  {
    /// <summary>
    /// Loads only the XAML layout; any visibility rules come from gcBase.
    /// </summary>
    public gc022()
    {
      InitializeComponent();
    }
  }
}

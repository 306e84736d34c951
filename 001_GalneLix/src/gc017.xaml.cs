namespace GalneLix
{
  /// <summary>
  /// Interaction logic for gc017.xaml
  /// </summary>
  public partial class gc017 : gcBase
  {
    /// <summary>
    /// Loads only the XAML layout; any visibility rules come from gcBase.
    /// </summary>
    public gc017()
    {
      InitializeComponent();
    }
  }
}

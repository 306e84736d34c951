namespace GalneLix
{
  /// <summary>
  /// Interaction logic for gc021.xaml
  /// </summary>
  public partial class gc021 : gcBase
  {
    /// <summary>
    /// Loads only the XAML layout; any visibility rules come from gcBase.
    /// </summary>
    public gc021()
    {
      InitializeComponent();
    }
  }
}

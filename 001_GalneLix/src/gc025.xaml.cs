namespace GalneLix
{
  /// <summary>
  /// Interaction logic for gc025.xaml
  /// </summary>
  public partial class gc025 : gcBase
  {
    /// <summary>
    /// Loads only the XAML layout; any visibility rules come from gcBase.
    /// </summary>
    public gc025()
    {
      InitializeComponent();
    }
  }
}

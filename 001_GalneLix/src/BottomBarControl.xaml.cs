namespace GalneLix
{
  /// <summary>
  /// Interaction logic for BottomBarControl.xaml
  /// </summary>
  public partial class BottomBarControl : gcBase
  {
    /// <summary>
    /// Loads only the XAML layout; any visibility rules come from gcBase.
    /// </summary>
    public BottomBarControl()
    {
      InitializeComponent();
    }
  }
}

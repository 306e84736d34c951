namespace GalneLix
{
  /// <summary>
  /// Interaction logic for SequenceControl.xaml
  /// </summary>
  public partial class SequenceControl : gcBase
  {
    /// <summary>
    /// Loads only the XAML layout; any visibility rules come from gcBase.
    /// </summary>
    public SequenceControl()
    {
      InitializeComponent();
    }
  }
}

/*
 * WPF control based on gcBase; its constructor only loads its generated layout.
 */
namespace GalneLix
{
  public partial class PlainGroupViewC : gcBase
  {
    public PlainGroupViewC() => this.InitializeComponent();
  }
}

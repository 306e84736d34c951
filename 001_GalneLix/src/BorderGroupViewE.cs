/*
 * WPF control based on gcBase; its constructor only loads its generated layout.
 */
namespace GalneLix
{
  public partial class BorderGroupViewE : gcBase
  {
    public BorderGroupViewE() => this.InitializeComponent();
  }
}

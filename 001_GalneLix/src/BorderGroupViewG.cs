/*
 * WPF control based on gcBase; its constructor only loads its generated layout.
 */
namespace GalneLix
{
  public partial class BorderGroupViewG : gcBase
  {
    public BorderGroupViewG() => this.InitializeComponent();
  }
}

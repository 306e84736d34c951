/*
 * WPF control based on gcBase; its constructor only loads its generated layout.
 */
namespace GalneLix
{
  public partial class BorderGroupViewF : gcBase
  {
    public BorderGroupViewF() => this.InitializeComponent();
  }
}

/*
 * WPF control based on gcBase; its constructor only loads its generated layout.
 */
namespace GalneLix
{
  public partial class ParaLabelGroupView : gcBase
  {
    public ParaLabelGroupView() => this.InitializeComponent();
  }
}

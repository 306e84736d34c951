/*
 * Refresh passes from the base to the first button, then the second.
 */
namespace GalneLix;

public partial class TwoButtonTextPanel : gcBase
{
	public TwoButtonTextPanel()
	{
		InitializeComponent();
	}

	public override void Refresh()
	{
		base.Refresh();
		FirstButton.Refresh();
		SecondButton.Refresh();
	}
}

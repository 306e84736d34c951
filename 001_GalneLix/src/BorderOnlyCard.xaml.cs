/*
 * Code-behind for a gcBase control whose constructor only loads its markup.
 */
namespace GalneLix;

public partial class BorderOnlyCard : gcBase
{
	public BorderOnlyCard()
	{
		InitializeComponent();
	}
}

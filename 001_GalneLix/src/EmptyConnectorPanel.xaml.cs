/*
 * Code-behind for a gcBase control whose constructor only loads its markup.
 */
namespace GalneLix;

public partial class EmptyConnectorPanel : gcBase
{
	public EmptyConnectorPanel()
	{
		InitializeComponent();
	}
}

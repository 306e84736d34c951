/*
 * Code-behind for the line map view; it only loads its XAML layout.
 */
namespace GalneLix
{
	public partial class LineMapView : ViewBase
	{
		public LineMapView()
		{
			this.InitializeComponent();
		}
	}
}

/*
 * Code-behind for the file manager view; it only loads its XAML layout.
 */
namespace GalneLix
{
	public partial class FileManagerView : ViewBase
	{
		public FileManagerView()
		{
			this.InitializeComponent();
		}
	}
}

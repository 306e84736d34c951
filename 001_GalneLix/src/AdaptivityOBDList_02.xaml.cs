/*
 * Code-behind for a view with only its generated component initialization.
 */
namespace GalneLix
{
    public partial class AdaptivityOBDList_02 : ViewBase
    {
        public AdaptivityOBDList_02()
        {
            this.InitializeComponent();
        }
    }
}

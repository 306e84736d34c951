/*
 * Code-behind for a view with only its generated component initialization.
 */
namespace GalneLix
{
    public partial class AdaptivityOBDList_01 : ViewBase
    {
        public AdaptivityOBDList_01()
        {
            this.InitializeComponent();
        }
    }
}

/*
 * Code-behind for a compensation view that hides its second column for user level 30 and above and
 * shows it at 2* width below that. It also marks compensation as the current map type when shown.
 */
using Seltefen;
using Seltefen.Priv;
using System.Linq;
using System.Windows;

namespace GalneLix
{
    public partial class CompensationList_50 : ViewBase, IRefresh
    {
        public CompensationList_50()
        {
            this.InitializeComponent();

            this.Refresh();
        }

        public override void Refresh()
        {
            this.Dispatcher.BeginInvoke(
                new System.Action(() =>
                {
                    // This is evaluated on the dispatcher queue, so the layout changes after the
                    // constructor returns. Level 30 collapses the column to zero width, while
                    // level 29 keeps it at two star units.
                    if ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= 30)
                    {
                        this.SecondColumn.Width = new GridLength(0);
                    }
                    else
                    {
                        this.SecondColumn.Width = new GridLength(2, GridUnitType.Star);
                    }
                }),
                new System.Collections.Generic.List<object>().ToArray());
        }

        private void ViewBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
                return;

            if ((bool)e.NewValue)
            {
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.CurrentMapType = EnumMapType.Compensations;
            }
        }
    }
}

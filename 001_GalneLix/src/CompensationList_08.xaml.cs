/*
 * Code-behind for a compensation view split into up to three pages, each a grid with its own
 * button. Refresh uses the user level to choose which page buttons show and how they are labelled,
 * and it runs on the dispatcher queue. The three click handlers each call Refresh, then show one
 * grid and hide the other two. Becoming visible sets the current map type to compensations.
 */
using System.Linq;
using System.Windows;
using Seltefen;
using Seltefen.Priv;

namespace GalneLix
{
    public partial class CompensationList_08 : ViewBase, IRefresh
    {
        public CompensationList_08()
        {
            this.InitializeComponent();
            this.Refresh();
        }

        /// <summary>
        /// The work is queued with BeginInvoke, so the buttons change after the caller returns
        /// rather than at once; the empty array passes no arguments to the delegate.
        /// </summary>
        public override void Refresh()
        {
            this.Dispatcher.BeginInvoke(
                new System.Action(() =>
                {
                    // Level 100 or more shows three buttons labelled 1/3, 2/3 and 3/3. Levels 20
                    // to 99 show two buttons, 1/2 and 2/2. Below 20, only the first button remains
                    // and page one is forced visible. For example, level 50 hides the third button
                    // but leaves the grids as they are.
                    if ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= 100)
                    {
                        // RISERVATO COSTRUTTORE FINITO ****************************
                        this.PageOneButton.Content = "1/3";
                        this.PageTwoButton.Content = "2/3";
                        this.PageThreeButton.Content = "3/3";
                        this.PageTwoButton.Visibility = Visibility.Visible;
                        this.PageThreeButton.Visibility = Visibility.Visible;
                    }
                    else if ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= 20)
                    {
                        // RISERVATO COSTRUTTORE MANCA PARTE PORTA *******************
                        this.PageOneButton.Content = "1/2";
                        this.PageTwoButton.Content = "2/2";

                        this.PageTwoButton.Visibility = Visibility.Visible;
                        this.PageThreeButton.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        // NORMALE
                        this.PageTwoButton.Visibility = Visibility.Hidden;
                        this.PageThreeButton.Visibility = Visibility.Hidden;
                        this.PageOneGrid.Visibility = Visibility.Visible;
                        this.PageTwoGrid.Visibility = this.PageThreeGrid.Visibility = Visibility.Hidden;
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
                // Marks compensation maps as the current map type whenever this view is shown;
                // hiding it changes nothing.
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.CurrentMapType = EnumMapType.Compensations;
            }
        }

        private void btn_1_Click(object sender, RoutedEventArgs e)
        {
            // Clicking the page that is already shown does nothing, so Refresh is not queued
            // again.
            if (this.PageOneGrid.Visibility == Visibility.Visible)
            {
                return;
            }

            this.Refresh();
            this.PageOneGrid.Visibility = Visibility.Visible;
            this.PageTwoGrid.Visibility = this.PageThreeGrid.Visibility = Visibility.Hidden;
        }

        private void btn_2_Click(object sender, RoutedEventArgs e)
        {
            if (this.PageTwoGrid.Visibility == Visibility.Visible)
            {
                return;
            }

            this.Refresh();
            this.PageTwoGrid.Visibility = Visibility.Visible;
            this.PageOneGrid.Visibility = this.PageThreeGrid.Visibility = Visibility.Hidden;

            // After the page is shown, every ucGridComp2 returned by GetChildren for this grid
            // with argument 1 is made visible.
            ChildControls ch = new ChildControls();
            var com = ch.GetChildren(this.PageTwoGrid, 1);
            foreach (var c in com.OfType<ucGridComp2>())
            {
                c.Visibility = Visibility.Visible;
            }
        }
        private void btn_3_Click(object sender, RoutedEventArgs e)
        {
            if (this.PageThreeGrid.Visibility == Visibility.Visible)
            {
                return;
            }

            this.Refresh();
            this.PageThreeGrid.Visibility = Visibility.Visible;
            this.PageOneGrid.Visibility = this.PageTwoGrid.Visibility = Visibility.Hidden;

            ChildControls ch = new ChildControls();
            var com = ch.GetChildren(this.PageThreeGrid, 1);
            foreach (var c in com.OfType<ucGridComp2>())
            {
                c.Visibility = Visibility.Visible;
            }
        }
    }
}

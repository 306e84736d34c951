/*
 * Switches a control between two pages, PageOneGrid and PageTwoGrid: each button shows its page,
 * hides the other, refreshes CompensationPanel and makes visible each ucGridComp2 found among that
 * page's children.
 */
using System.Windows;
using System.Windows.Controls;
using System.Linq;

namespace GalneLix
{

    public partial class ucCompsControl : UserControl
    {
        public ucCompsControl()
        {
            InitializeComponent();
        }

        private void btn_1_Click(object sender, RoutedEventArgs e)
        {
            // Clicking while page one is already visible skips all work, including the panel
            // refresh; the other page becomes Hidden rather than Collapsed, so it keeps its layout
            // space.
            if (PageOneGrid.Visibility != Visibility.Visible)
            {
                PageOneGrid.Visibility = Visibility.Visible;
                PageTwoGrid.Visibility = Visibility.Hidden;
                CompensationPanel.Refresh();
                var childControls = new ChildControls();

                // Of the children returned for page one, only ucGridComp2 instances are made
                // visible; other types keep their visibility.
                var children = childControls.GetChildren(PageOneGrid, 1);
                foreach (var child in children.OfType<ucGridComp2>())
                {
                    child.Visibility = Visibility.Visible;
                }

            }
        }
        private void btn_2_Click(object sender, RoutedEventArgs e)
        {
            if (PageTwoGrid.Visibility != Visibility.Visible)
            {
                PageTwoGrid.Visibility = Visibility.Visible;
                PageOneGrid.Visibility = Visibility.Hidden;
                CompensationPanel.Refresh();
                var childControls = new ChildControls();

                var children = childControls.GetChildren(PageTwoGrid, 1);
                foreach (var child in children.OfType<ucGridComp2>())
                {
                    child.Visibility = Visibility.Visible;
                }
            }

        }
    }
}

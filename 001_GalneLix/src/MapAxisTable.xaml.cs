/*
 * Grid control for the carburation axis values. On first load it checks the user level and, when a
 * map of type 0 exists, binds the grid to Carburation.DataAxis. Typed input is filtered to numeric
 * characters. Committed edits in the first two columns are handed to the view model's Carburation
 * checks along with their row index.
 */
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Seltefen.Models;
using Seltefen.Priv;

namespace GalneLix
{
    public partial class MapAxisTable
    {
        public MapAxisTable()
        {
            InitializeComponent();
        }

        private void UcMapBase_Loaded(object sender, RoutedEventArgs e)
        {
            if (!loaded)
            {
                loaded = true;

                // loaded is already true before this return, so in the designer the body is
                // skipped now and on every later load.
                if (DesignerProperties.GetIsInDesignMode(this))
                {
                    return;
                }

                VerifyUserLevel();

                var carbMap = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == 0);


                if (carbMap != null)
                {
                    grid1.SetBinding(ItemsControl.ItemsSourceProperty, "Carburation.DataAxis");
                }
            }
        }

        private void ChangeDataEvent(object sender, System.EventArgs e)
        {
        }

        private void grid1_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !IsTextAllowed(e.Text);
        }
        private static bool IsTextAllowed(string text)
        {
            // Matches any run of characters other than digits, '.', ',' or '-': "-1,5" passes,
            // while "12a" matches and the keystroke is swallowed.
            var regex = new Regex("[^0-9.,-]+");

            return !regex.IsMatch(text);
        }
        private void grid1_CellEditEnding(object sender, System.Windows.Controls.DataGridCellEditEndingEventArgs e)
        {
            var carbMap = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == 0);

            if (carbMap != null && e.EditAction == DataGridEditAction.Commit)
            {
                // Column 0 feeds CheckTinj and column 1 feeds CheckRpm, each with the row index
                // and the editing TextBox's raw text; other columns go unchecked.
                if (e.Column.DisplayIndex == 0)
                {
                    var val = ((TextBox)GetCell(grid1, e.Row, e.Column.DisplayIndex).Content).Text;

                    Dispaccio.Instance.ViewModelOneInstance.Carburation.CheckTinj(e.Row.GetIndex(), val);
                }

                if (e.Column.DisplayIndex == 1)
                {
                    var val = ((TextBox)GetCell(grid1, e.Row, e.Column.DisplayIndex).Content).Text;

                    Dispaccio.Instance.ViewModelOneInstance.Carburation.CheckRpm(e.Row.GetIndex(), val);
                }
            }

        }
    }
}

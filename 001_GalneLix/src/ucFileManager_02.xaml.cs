/*
 * Code-behind for a chart-series view whose context-menu items each carry a series parameter name
 * in their Tag. The handlers look the series up by that name in the shared view model's list and
 * then shift its offset, reset it, or change its colour through a Windows Forms colour dialog. The
 * mouse wheel scrolls the view, and becoming visible makes the list refresh its bindings.
 */
using Seltefen.Priv;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per ChartSeriesGroupView.xaml
    /// </summary>

    public partial class ChartSeriesGroupView : gcBase
    {
        public ChartSeriesGroupView()
        {
            InitializeComponent();
        }

        private void ButtonInc_Click(object sender, RoutedEventArgs e)
        {
            string pn = ((MenuItem)sender).Tag.ToString();
            // Only a visible series is shifted. Each click raises its offset by one, so three
            // clicks starting from 0 give 3.
            if (Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.FirstOrDefault(x => x.ParameterName == pn).Visible)
            {
                Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.FirstOrDefault(x => x.ParameterName == pn).Offset = Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.FirstOrDefault(x => x.ParameterName == pn).Offset + 1;
            }
        }

        private void ButtonDec_Click(object sender, RoutedEventArgs e)
        {
            string pn = ((MenuItem)sender).Tag.ToString();
            // This mirrors the increment: a visible series at offset 0 goes to -1.
            if (Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.FirstOrDefault(x => x.ParameterName == pn).Visible)
            {
                Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.FirstOrDefault(x => x.ParameterName == pn).Offset = Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.FirstOrDefault(x => x.ParameterName == pn).Offset - 1;
            }

        }

        private void ButtonRes_Click(object sender, RoutedEventArgs e)
        {
            string pn = ((MenuItem)sender).Tag.ToString();
            // Reset puts a visible series back to offset 0, while hidden series keep their offset.
            if (Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.FirstOrDefault(x => x.ParameterName == pn).Visible)
            {
                Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.FirstOrDefault(x => x.ParameterName == pn).Offset = 0;
            }

        }

        private void ButtonColor_Click(object sender, RoutedEventArgs e)
        {
            //https://stackoverflow.com/questions/662698/c-sharp-color-picker-dialog
            System.Windows.Forms.ColorDialog colorDlg = new System.Windows.Forms.ColorDialog();
            colorDlg.AllowFullOpen = true;
            colorDlg.ShowHelp = true;
            MenuItem menuItem = (MenuItem)sender;
            string newSer = Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.FirstOrDefault(x => x.ParameterName == menuItem.Tag.ToString()).ColorString;
            // The dialog opens on the series' current colour, parsed from its HTML-style colour
            // string.
            colorDlg.Color = System.Drawing.ColorTranslator.FromHtml(newSer);

            if (colorDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // On OK, the chosen colour's ARGB value is written as hexadecimal text,
                // upper-cased, and stored back on the same series; on cancel nothing changes.
                newSer = Convert.ToString(colorDlg.Color.ToArgb(), 16).Replace("FFFFFFFF", "#").ToUpper();
                Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.FirstOrDefault(x => x.ParameterName == menuItem.Tag.ToString()).ColorString = newSer;
            }
        }

        // Zoom-Scroll on View
        private void Viewbox_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            // A positive delta, with the wheel turned away from the user, scrolls one line up; a
            // zero or negative delta scrolls one line down.
            if (e.Delta > 0)
            {
                ScrolW.LineUp();
            }
            else
            {
                ScrolW.LineDown();
            }
            // Marking the preview event as handled keeps elements inside the viewbox from also
            // reacting to the wheel.
            e.Handled = true;
        }

        private void gcBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this)) { return; }
            if ((bool)e.NewValue)
            {
                // Each time the view becomes visible, the list is told to reset its bindings so
                // that bound controls re-read every series; hiding the view does nothing.
                Dispaccio.Instance.ViewModelOneInstance.ChartSeriesDataList.ResetBindings();
            }
        }
    }
}

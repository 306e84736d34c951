/*
 * Shows a column header group whose visible columns and line-alignment label follow parameters in
 * the shared view model, and switches the cell style of the Carburation map grids when the
 * contribution toggle changes. The constructor decides once whether the label is shown, while
 * column widths are recomputed every time the control's visibility changes. The check and uncheck
 * handlers search the main window for grids named mapGrid and apply opposite cell style resources.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Seltefen;
using Seltefen.Priv;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for ContribColumnGroup.xaml
    /// </summary>
    public partial class ContribColumnGroup : gcBase
    {
        public ContribColumnGroup()
        {
            InitializeComponent();

            // The label and the test element stay visible only when NUM_ALIGN_LINE exists and
            // MAT_RETTA_MASK is true; if either condition fails, both are collapsed.
            if (!Dispaccio.Instance.ViewModelOneInstance.NUM_ALIGN_LINE.Exist ||
              !Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK.ValueBool)
            {
                lblLineDesc.Visibility = Visibility.Collapsed;
                test.Visibility = Visibility.Collapsed;
            }

            // The translated text is set even when the label was collapsed above.
            lblLineDesc.Text = Dispaccio.Instance.GetTranslation(Dispaccio.Instance.ViewModelOneInstance.NUM_ALIGN_LINE.CodTranslation);
        }

        public override void Refresh()
        {
            // The nested showcontrib control is refreshed before the base refresh runs.
            showcontrib.Refresh();
            base.Refresh();
        }

        private void SHOW_CONTRIB_OnChecked(object sender, EventArgs e)
        {
            ChildControls childControl = new ChildControls();
            // Only grids whose MapName is Carburation are restyled and redrawn; other grids found
            // under the same name are left untouched.
            childControl.GetChildControlsByName(StaticInfo.MainWin, "mapGrid").ForEach(x =>
            {
                MapsView view = (MapsView)x;
                if (view != null && view.MapName == "Carburation")
                {
                    view.grid1.CellStyle = (System.Windows.Style)Application.Current.Resources["StilecelleContr"];
                    view.Refresh();
                }
            });
        }

        private void SHOW_CONTRIB_OnUnChecked(object sender, EventArgs e)
        {
            ChildControls childControl = new ChildControls();
            childControl.GetChildControlsByName(StaticInfo.MainWin, "mapGrid").ForEach(x =>
            {
                MapsView view = (MapsView)x;
                if (view != null && view.MapName == "Carburation")
                {
                    // Restores the default Stilecelle style, reversing what the checked handler
                    // applied.
                    view.grid1.CellStyle = (Style)Application.Current.Resources["Stilecelle"];
                    view.Refresh();
                }
            });
        }

        private void gcBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Runs both when the control is shown and when it is hidden, so the widths follow the
            // current firmware and parameters.
            checkColumnSize();
        }

        private void checkColumnSize()
        {
            // A width of 0 star hides a column; otherwise the column's Tag, converted to double,
            // is its star weight, so a Tag of "2" gives 2*. If FirmwareInUse or Hardware is null,
            // the chain yields null, null == true is false, and the OBD column is hidden.
            OBDCORTARGET_EX.Width = new GridLength(Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse?.Hardware?.OBD == true ? Convert.ToDouble(OBDCORTARGET_EX.Tag) : 0, GridUnitType.Star);
            NUM_ALIGN_LINE.Width = new GridLength(Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK.ValueBool ? Convert.ToDouble(NUM_ALIGN_LINE.Tag) : 0, GridUnitType.Star);
            SHOW_CONTRIB.Width = new GridLength(((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.SHOW_CONTRIB).Visible ? Convert.ToDouble(SHOW_CONTRIB.Tag) : 0, GridUnitType.Star);
            DIVMAPPAPRINC.Width = new GridLength(Dispaccio.Instance.ViewModelOneInstance.DIVMAPPAPRINC.Exist ? Convert.ToDouble(DIVMAPPAPRINC.Tag) : 0, GridUnitType.Star);


        }
    }
}

/*
 * UserControl for editing the map shown in mapGrid, whose data is fetched from the view model by
 * mapGrid.MapName. Plus and minus clicks change the grid display and then the stored values of the
 * selected cellIndexes, but they are ignored while any SCRIVO operation is queued in
 * MotoreComunicazione. The error button shows cell states while pressed, and becoming visible sets
 * the current map type and updates the maps to use.
 */
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using Seltefen;
using Seltefen.Priv;
using System.ComponentModel;

namespace GalneLix
{
    public partial class ucLineMapControl_02 : UserControl
    {
        public ucLineMapControl_02()
        {
            InitializeComponent();
        }

        private void btn_piu_Click(object sender, System.EventArgs e)
        {
            // FirstOrDefault returns null only when no queued operation has type SCRIVO; otherwise
            // the click does nothing.
            var opNow = Dispaccio.Instance.MotoreComunicazione.OperationsToDo.FirstOrDefault(x => x.OpType == Operation.OpTypeEnum.SCRIVO);
            if (opNow == null)
            {
                mapGrid.GraphicIncrease();
                // The display changes first and the data object second, both for the same
                // cellIndexes.
                Dispaccio.Instance.ViewModelOneInstance.GetMapsDataByName(mapGrid.MapName).IncreaseValue(mapGrid.cellIndexes);
            }
        }
        private void btn_meno_Click(object sender, System.EventArgs e)
        {
            var opNow = Dispaccio.Instance.MotoreComunicazione.OperationsToDo.FirstOrDefault(x => x.OpType == Operation.OpTypeEnum.SCRIVO);
            if (opNow == null)
            {
                mapGrid.GraphicDecrease();
                Dispaccio.Instance.ViewModelOneInstance.GetMapsDataByName(mapGrid.MapName).DecreaseValue(mapGrid.cellIndexes);
            }
        }
        private void btn_undo_Click(object sender, System.EventArgs e)
        {
            // Undo is not gated by the SCRIVO check.
            Dispaccio.Instance.ViewModelOneInstance.GetMapsDataByName(mapGrid.MapName).Undo();
        }

        private void btnErr_OnBtnPreviewMouseDown(object sender, System.EventArgs e)
        {
            mapGrid.curValBox.Visibility = Visibility.Hidden;
            // While the button is pressed, the current-value box is hidden and cells are painted
            // from dtCellsOKorNot; mouse up reverses both.
            mapGrid.ShowError(mapGrid.grid1, Dispaccio.Instance.ViewModelOneInstance.GetMapsDataByName(mapGrid.MapName).dtCellsOKorNot);
        }

        private void btnErr_OnBtnPreviewMouseUp(object sender, System.EventArgs e)
        {
            mapGrid.curValBox.Visibility = Visibility.Visible;
            mapGrid.ColorGrid(mapGrid.grid1);
        }

        private void ViewBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // In the designer, the handler exits before touching Dispaccio.
            if (DesignerProperties.GetIsInDesignMode(this)) return;

            if ((bool)e.NewValue)
            {
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.CurrentMapType = EnumMapType.LineMap_02;
                Dispaccio.Instance.ViewModelOneInstance.LineMapCarburation.UpdateMapsToUseAndShow(false);
            }

            // This runs on both show and hide.
            RefreshPanel.Refresh();
        }
    }
}

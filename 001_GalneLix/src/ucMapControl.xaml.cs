/*
 * Connects the map editor's buttons to the grid control mapGrid and to the map data that
 * Dispaccio's view model looks up by mapGrid.MapName. The plus and minus buttons change the grid
 * display first and then apply the same change to the data at the selected cells. Undo acts only
 * on the data. Holding the error button paints invalid cells, and releasing it restores normal
 * colouring. When the view becomes visible, it sets the shared map state to NORMAL.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using Seltefen;
using Seltefen.Priv;

namespace GalneLix
{
    /// <summary>
    /// UcMapControl.xaml 的交互逻辑
    /// </summary>
    public partial class ucMapControl
    {
        public ucMapControl()
        {
            InitializeComponent();
        }

        private void btn_piu_Click(object sender, EventArgs e)
        {
            // The edit is skipped entirely, not queued, while the communication engine's
            // OperationsToDo list holds any ReadOne operation.
            if (!Dispaccio.Instance.MotoreComunicazione.OperationsToDo.Any(x => x.OpType == Operation.OpTypeEnum.ReadOne))
            {
                mapGrid.GraphicIncrease();

                // The grid is updated before the data. The same cellIndexes selection is then
                // passed to the data, so both change the same cells.
                var pos = mapGrid.cellIndexes;

                Dispaccio.Instance.ViewModelOneInstance.GetMapsDataByName(mapGrid.MapName).IncreaseValue(pos);
            }
        }

        private void btn_meno_Click(object sender, EventArgs e)
        {
            if (!Dispaccio.Instance.MotoreComunicazione.OperationsToDo.Any(x => x.OpType == Operation.OpTypeEnum.ReadOne))
            {
                mapGrid.GraphicDecrease();

                var pos = mapGrid.cellIndexes;

                Dispaccio.Instance.ViewModelOneInstance.GetMapsDataByName(mapGrid.MapName).DecreaseValue(pos);
            }
        }

        /// <summary>
        /// Undo has no pending-ReadOne guard and does not touch mapGrid directly.
        /// </summary>
        private void btn_undo_Click(object sender, EventArgs e)
        {
            Dispaccio.Instance.ViewModelOneInstance.GetMapsDataByName(mapGrid.MapName).Undo();
        }


        #region PreviewMouse

        // 显示错误
        private void btnErr_OnBtnPreviewMouseDown(object sender, EventArgs e)
        {
            // The current-value box is hidden so that it does not cover the error colouring while
            // the button is held down.
            mapGrid.curValBox.Visibility = Visibility.Hidden;
            var mapData = Dispaccio.Instance.ViewModelOneInstance.GetMapsDataByName(mapGrid.MapName);
            var cellsStatus = mapData.dtCellsOKorNot;
            // dtCellsOKorNot holds the per-cell validity state from the map data. ShowError paints
            // grid1 from it.
            mapGrid.ShowError(mapGrid.grid1, cellsStatus);
        }

        private void btnErr_OnBtnPreviewMouseUp(object sender, EventArgs e)
        {
            // The value box reappears only if VK_MASK.ValueBool is true. Otherwise it stays hidden
            // after the error view ends.
            if (Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool ==
                true) mapGrid.curValBox.Visibility = Visibility.Visible;
            // Repaints grid1 with its normal colours, replacing the error colouring applied on
            // mouse down.
            mapGrid.ColorGrid(mapGrid.grid1);
        }

        #endregion

        private void ViewBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Returns early in the designer, so the Dispaccio singleton is never touched at design
            // time.
            if (DesignerProperties.GetIsInDesignMode(this)) return;
            // NewValue is true only when the view becomes visible. On hide, nothing happens.
            if ((bool)e.NewValue)
            {
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.CurrentMapType = EnumMapType.NORMAL;
                // Raises a property-changed notification for WARNING_ADATENABLED_EX even if its
                // value has not changed, so bound UI re-reads it.
                Dispaccio.Instance.ViewModelOneInstance.WARNING_ADATENABLED_EX.ForceUPropertyChangedEvent();
                Dispaccio.Instance.ViewModelOneInstance.Carburation.UpdateMapsToUseAndShow(false);
            }
        }
    }
}

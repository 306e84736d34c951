/*
 * Connects this map editor variant's buttons to mapGrid and to the map data that Dispaccio's view
 * model looks up by mapGrid.MapName. Plus and minus are ignored while a ReadOne operation is
 * pending. Otherwise they update the grid display and then the data at the selected cells. Holding
 * the error button shows invalid cells until release. Visibility changes reset the shared map type
 * to NORMAL on show, and every non-design visibility change also refreshes barraSotto.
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
    /// ucMapControl_02.xaml 的交互逻辑
    /// </summary>
    public partial class ucMapControl_02
    {
        public ucMapControl_02()
        {
            InitializeComponent();
        }

        private void btn_piu_Click(object sender, EventArgs e)
        {
            // While any ReadOne operation is in OperationsToDo, the click does nothing and is not
            // retried later.
            if (!Dispaccio.Instance.MotoreComunicazione.OperationsToDo.Any(x => x.OpType == Operation.OpTypeEnum.ReadOne))
            {
                mapGrid.GraphicIncrease();

                // cellIndexes is read after GraphicIncrease. The data change then targets the same
                // selected cells that the grid just updated.
                var pos = mapGrid.cellIndexes;

                Dispaccio.Instance.ViewModelOneInstance.GetMapsDataByName(mapGrid.MapName).IncreaseValue(pos);
            }
        }

        private void btn_meno_Click(object sender, EventArgs e)
        {
            if (!Dispaccio.Instance.MotoreComunicazione.OperationsToDo.Any(x => x.OpType == Operation.OpTypeEnum.ReadOne))
            {
                mapGrid.GraphicDecrease();

                // Same order as the plus button: the grid changes first, then DecreaseValue is
                // applied to the selected cells in the data.
                var pos = mapGrid.cellIndexes;

                Dispaccio.Instance.ViewModelOneInstance.GetMapsDataByName(mapGrid.MapName).DecreaseValue(pos);
            }
        }

        /// <summary>
        /// Reverts the last change in the map data only. It has no ReadOne guard.
        /// </summary>
        private void btn_undo_Click(object sender, EventArgs e)
        {
            Dispaccio.Instance.ViewModelOneInstance.GetMapsDataByName(mapGrid.MapName).Undo();
        }


        #region PreviewMouse

        // 显示错误
        private void btnErr_OnBtnPreviewMouseDown(object sender, EventArgs e)
        {
            // Hides the value box for as long as the error button is held.
            mapGrid.curValBox.Visibility = Visibility.Hidden;
            var mapData = Dispaccio.Instance.ViewModelOneInstance.GetMapsDataByName(mapGrid.MapName);
            var cellsStatus = mapData.dtCellsOKorNot;
            // Colours grid1 by the per-cell OK/not-OK table of the current map.
            mapGrid.ShowError(mapGrid.grid1, cellsStatus);
        }

        private void btnErr_OnBtnPreviewMouseUp(object sender, EventArgs e)
        {
            // Shows the value box again only when VK_MASK.ValueBool is true.
            if (Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool ==
                true) mapGrid.curValBox.Visibility = Visibility.Visible;
            // Returns grid1 to its normal colouring after the error display.
            mapGrid.ColorGrid(mapGrid.grid1);
        }

        #endregion

        private void ViewBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // In the designer, the handler stops here, so neither the view-model updates nor the
            // barraSotto refresh run.
            if (DesignerProperties.GetIsInDesignMode(this)) return;
            if ((bool)e.NewValue)
            {
                // Applied only on becoming visible: sets the map type to NORMAL, forces a
                // WARNING_ADATENABLED_EX notification, then updates the maps with false.
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.CurrentMapType = EnumMapType.NORMAL;
                Dispaccio.Instance.ViewModelOneInstance.WARNING_ADATENABLED_EX.ForceUPropertyChangedEvent();
                Dispaccio.Instance.ViewModelOneInstance.Carburation.UpdateMapsToUseAndShow(false);
            }
            // Outside the visibility check, so barraSotto is refreshed on both show and hide.
            barraSotto.Refresh();
        }
    }
}

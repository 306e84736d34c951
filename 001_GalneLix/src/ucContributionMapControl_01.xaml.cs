/*
 * Handles the buttons around a map grid. Plus and minus change the selected cells both on screen
 * and in the matching map data from the shared view model, and undo reverts that map data. Holding
 * the error button temporarily swaps the grid colors for a per-cell status view. The map data is
 * looked up by the grid's MapName on each call. When the control is shown, it marks Contribution
 * as the current map type and refreshes the maps to use.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Seltefen;
using Seltefen.Priv;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per ucContributionMapControl_01.xaml
    /// </summary>
    public partial class ucContributionMapControl_01 : UserControl
    {
        public ucContributionMapControl_01()
        {
            InitializeComponent();
        }

        private void btn_piu_Click(object sender, EventArgs e)
        {
            // Edits are skipped while a CLEAR_ERRORS operation is still queued in the
            // communication engine. When an edit does run, the grid display and the map data are
            // changed together for the same cellIndexes.
            if (Dispaccio.Instance.MotoreComunicazione.OperationsToDo.FirstOrDefault(x => ((x.OpType == Operation.OpTypeEnum.CLEAR_ERRORS))) == null)
            {
                mapGrid.GraphicIncrease();
                Dispaccio.Instance.ViewModelOneInstance.GetMapsDataByName(mapGrid.MapName).IncreaseValue(mapGrid.cellIndexes);
            }
        }

        private void btn_meno_Click(object sender, EventArgs e)
        {
            if (Dispaccio.Instance.MotoreComunicazione.OperationsToDo.FirstOrDefault(x => ((x.OpType == Operation.OpTypeEnum.CLEAR_ERRORS))) == null)
            {
                mapGrid.GraphicDecrease();
                Dispaccio.Instance.ViewModelOneInstance.GetMapsDataByName(mapGrid.MapName).DecreaseValue(mapGrid.cellIndexes);
            }
        }

        private void btn_undo_Click(object sender, EventArgs e)
        {
            // Unlike plus and minus, undo does not check the operation queue.
            Dispaccio.Instance.ViewModelOneInstance.GetMapsDataByName(mapGrid.MapName).Undo();
        }

        private void btnErr_OnBtnPreviewMouseDown(object sender, EventArgs e)
        {
            mapGrid.curValBox.Visibility = Visibility.Hidden;
            // While the button is held down, the current-value box is hidden and the cells are
            // colored from dtCellsOKorNot.
            mapGrid.ShowError(mapGrid.grid1, Dispaccio.Instance.ViewModelOneInstance.GetMapsDataByName(mapGrid.MapName).dtCellsOKorNot);
        }

        private void btnErr_OnBtnPreviewMouseUp(object sender, EventArgs e)
        {
            // On release, the value box comes back only when VK_MASK is true, and the normal grid
            // colors are redrawn.
            if (Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool == true)
            {
                mapGrid.curValBox.Visibility = Visibility.Visible;
            }
            mapGrid.ColorGrid(mapGrid.grid1);
        }

        private void ViewBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this) == true)
            {
                return;
            }

            if ((bool)e.NewValue == true)
            {
                // The map type is set before the refresh call. Hiding the control does nothing.
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.CurrentMapType = Seltefen.EnumMapType.Contribution;
                Dispaccio.Instance.ViewModelOneInstance.Contribution.UpdateMapsToUseAndShow(false);
            }
        }
    }
}

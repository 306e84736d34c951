/*
 * Button and visibility handlers for a contribution map screen that send edits to the map model
 * found by the grid's MapName. Increase and decrease first update the grid's display and then
 * apply the same change to the model for the stored cellIndexes. Both do nothing while an IO_Flash
 * operation is queued, while undo has no such check. Holding the error button shows ShowError's
 * colours from the model's dtCellsOKorNot, and releasing it repaints with ColorGrid.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Seltefen.Priv;
using Seltefen;
using Seltefen.Common;
using Seltefen.Models;
using System.ComponentModel;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per ucContributionMapControl.xaml
    /// </summary>
    public partial class ucContributionMapControl : UserControl
    {
        #region Constructors
        public ucContributionMapControl()
        {
            InitializeComponent();
        }
        #endregion

        /// <summary>
        /// The queue is scanned with FirstOrDefault, so one queued IO_Flash operation is enough for
        /// the click to be ignored.
        /// </summary>
        private void btn_piu_Click(object sender, EventArgs e)
        {
            //verifico caso di motore comm incasinato
            if (Dispaccio.Instance.MotoreComunicazione.OperationsToDo.FirstOrDefault(x => x.OpType == Operation.OpTypeEnum.IO_Flash) != null)
                return;
            mapGrid.GraphicIncrease();
            Dispaccio.Instance.ViewModelOneInstance.GetMapsDataByName(mapGrid.MapName).IncreaseValue(mapGrid.cellIndexes);

        }

        private void btn_meno_Click(object sender, EventArgs e)
        {

            //verifico caso di motore comm incasinato
            if (Dispaccio.Instance.MotoreComunicazione.OperationsToDo.FirstOrDefault(x => x.OpType == Operation.OpTypeEnum.IO_Flash) != null)
                return;
            mapGrid.GraphicDecrease();
            Dispaccio.Instance.ViewModelOneInstance.GetMapsDataByName(mapGrid.MapName).DecreaseValue(mapGrid.cellIndexes);

        }

        private void btn_undo_Click(object sender, EventArgs e)
        {
            Dispaccio.Instance.ViewModelOneInstance.GetMapsDataByName(mapGrid.MapName).Undo();

        }

        private void btnErr_OnBtnPreviewMouseDown(object sender, EventArgs e)
        {
            mapGrid.curValBox.Visibility = Visibility.Hidden;
            mapGrid.ShowError(mapGrid.grid1, Dispaccio.Instance.ViewModelOneInstance.GetMapsDataByName(mapGrid.MapName).dtCellsOKorNot);

        }

        private void btnErr_OnBtnPreviewMouseUp(object sender, EventArgs e)
        {
            // The value box comes back only when VK_MASK is set; the grid is repainted either way.
            if(Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool)
                mapGrid.curValBox.Visibility = Visibility.Visible;

            mapGrid.ColorGrid(mapGrid.grid1);

        }

        private void ViewBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //è in design mode?
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            // Only the change to visible records ContributionMap as the current map type and
            // refreshes the maps to use; hiding does nothing.
            if ((bool)e.NewValue == true)
            {
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.CurrentMapType = EnumMapType.ContributionMap;
                Dispaccio.Instance.ViewModelOneInstance.Contribution.UpdateMapsToUseAndShow();
            }
        }
    }
}

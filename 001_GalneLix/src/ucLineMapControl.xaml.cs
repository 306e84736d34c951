/*
 * Button and visibility handlers for a line map screen. Increase and decrease change the grid
 * display and then the model found by the grid's MapName for the stored cellIndexes, skipping the
 * click while an IO_Flash operation is queued, and undo goes straight to the model. Pressing the
 * error button hides the value box and paints ShowError's colours; releasing it shows the box
 * again and repaints with ColorGrid.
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
    /// Logica di interazione per ucLineMapControl.xaml
    /// </summary>
    public partial class ucLineMapControl : UserControl
    {
        #region Constructors
        public ucLineMapControl()
        {
            InitializeComponent();
        }
        #endregion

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
            // Unlike the contribution control, this shows the value box again without checking any
            // flag.
            mapGrid.curValBox.Visibility = Visibility.Visible;
            mapGrid.ColorGrid(mapGrid.grid1);

        }

        private void ViewBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //è in design mode?
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            // Becoming visible sets LineMapCar as the current map type and updates
            // LineMapCarburation's maps.
            if ((bool)e.NewValue == true)
            {
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.CurrentMapType = EnumMapType.LineMapCar;
                Dispaccio.Instance.ViewModelOneInstance.LineMapCarburation.UpdateMapsToUseAndShow();
            }
            // This call sits outside the visibility check, so the view is refreshed on hiding as
            // well as on showing.
            LineMapView.Refresh();
        }
    }
}

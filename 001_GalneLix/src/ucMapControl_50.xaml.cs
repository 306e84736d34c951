/*
 * Button and visibility handlers for a map screen with increase, decrease and undo but no error
 * button. Increase and decrease update the grid display and then the model found by the grid's
 * MapName for the stored cellIndexes, and are ignored while an IO_Flash operation is queued. When
 * the control becomes visible, it records LBD_Map as the current map type, forces a
 * property-changed event on WARNING_ADATENABLED_EX, and then updates Carburation's maps.
 */
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using Seltefen;
using Seltefen.Common;
using Seltefen.Priv;


using System;
using System.ComponentModel;


namespace GalneLix
{
    /// <summary>
    /// Interaction logic for ucMapControl_50.xaml
    /// </summary>
    public partial class ucMapControl_50 : UserControl
    {
        #region Constructors

        public ucMapControl_50()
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
            // Undo has no queue check, so it runs even while an IO_Flash operation is queued.
            Dispaccio.Instance.ViewModelOneInstance.GetMapsDataByName(mapGrid.MapName).Undo();
        }

        private void ViewBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //è in design mode?
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            // Design-mode instances return early above, and hiding the control leaves state
            // unchanged.
            if ((bool)e.NewValue == true)
            {
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.CurrentMapType = EnumMapType.LBD_Map;


                ((ParametroEx)Dispaccio.Instance.ViewModelOneInstance.WARNING_ADATENABLED_EX).ForceUPropertyChangedEvent();

                Dispaccio.Instance.ViewModelOneInstance.Carburation.UpdateMapsToUseAndShow();
            }

        }

    }
}

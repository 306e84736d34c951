/*
 * Applies the same rule as the MAP panel: Amministratore always sees it, SuperUtenteEsperto only
 * when the sensor chosen by TIPO_SENS_MAP has MAP 2, and everyone else never. Loading binds Tag to
 * that value and watches it, so each sensor change queues a new check. The overrides skip the base
 * logic, so no level lookup or border tint happens.
 */
using System;
using System.Linq ;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

using Seltefen.Models;
using Seltefen;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for gc_SensPRESpers.xaml
    /// </summary>
    public partial class gc_SensPRESpers : gcBase
    {
        public gc_SensPRESpers()
        {
            InitializeComponent();
        }
        public override void gcBase_Loaded(object sender, RoutedEventArgs e)
        {
            if (!loaded)
            {
                loaded = true;

                if (DesignerProperties.GetIsInDesignMode(this))
                {
                }
                else
                {
                    // Bound without an explicit source, so the path is looked up on the
                    // DataContext; only Tag changes matter here.
                    this.SetBinding(TagProperty, "TIPO_SENS_MAP.Value");
                    DependencyPropertyDescriptor tagChanged = DependencyPropertyDescriptor.FromProperty(Control.TagProperty, typeof(UserControl));
                    // The descriptor hooks only this instance, and each Tag change calls
                    // ChangeDataEvent.
                    if (tagChanged != null)
                        tagChanged.AddValueChanged(this, ChangeDataEvent);
                    // Hidden until the dispatched check runs.
                    Visibility = Visibility.Hidden ;
                    VerifyUserLevel();
                }
            }
        }
        protected override void VerifyUserLevel()
        {
            this.Dispatcher.BeginInvoke(new Action(() => {
                // The check runs on the UI thread and tests for exact levels.
                if (Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Amministratore)
                    Visibility = Visibility.Visible;
                else if (Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.SuperUtenteEsperto)
                {
                    // cerco il sensore selezionato se è MAP abilito le relative opzioni di taratura
                    var sens = Seltefen.Priv.Dispaccio.Instance.PressureSensorList.FirstOrDefault(x => x.CodPressureSensor == Seltefen.Common.SELTEFENConvert.ToString(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.TIPO_SENS_MAP.Value));
                    // A TIPO_SENS_MAP value with no matching CodPressureSensor hides the panel.
                    if (sens != null)
                    {
                        // MAP 2 shows the panel; any other value, such as 0, hides it.
                        if (sens.MAP == 2)
                            Visibility = Visibility.Visible;
                        else
                            Visibility = Visibility.Hidden;
                    }
                    else
                        Visibility = Visibility.Hidden;
                }
                else
                    Visibility = Visibility.Hidden;
            }));
        }

        private void ChangeDataEvent(object sender, EventArgs e)
        {
            VerifyUserLevel();
        }

        /// <summary>
        /// On preview mouse-down the four text boxes get SimulaEnter in this order before the
        /// button handles the press.
        /// </summary>
        private void ucPulsanteText_OnBtnPreviewMouseDown(object sender, EventArgs e)
        {
            FirstLabelTextBox.SimulaEnter();
            FirstTextBox.SimulaEnter();
            SecondLabelTextBox.SimulaEnter();
            SecondTextBox.SimulaEnter();
        }
    }
}

/*
 * Shows the panel to Amministratore users, and to SuperUtenteEsperto users only when the pressure
 * sensor selected by TIPO_SENS_MAP has MAP equal to 2. On load it binds Tag to TIPO_SENS_MAP.Value
 * and watches Tag, so a change of sensor re-runs the check. Neither override calls the base, so
 * the base Loaded, level lookup and border tint are not used here.
 */
using System;
using System.Linq ;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

using Seltefen.Models;
using Seltefen;
using Seltefen.Common;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for gc_SensMAPpers.xaml
    /// </summary>
    public partial class gc_SensMAPpers : gcBase
    {
        public gc_SensMAPpers()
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
                    // The binding has no explicit source and resolves against the DataContext; Tag
                    // serves only as a change trigger.
                    this.SetBinding(TagProperty, "TIPO_SENS_MAP.Value");
                    DependencyPropertyDescriptor tagChanged = DependencyPropertyDescriptor.FromProperty(Control.TagProperty, typeof(UserControl));
                    // Registers ChangeDataEvent for this instance's Tag changes, so every new
                    // sensor value queues a fresh visibility check.
                    if (tagChanged != null)
                        tagChanged.AddValueChanged(this, ChangeDataEvent);
                    // Stays hidden until the queued check has decided.
                    Visibility = Visibility.Hidden;
                    VerifyUserLevel();
                }
            }
        }
        protected override void VerifyUserLevel()
        {
            this.Dispatcher.BeginInvoke(new Action(() => {
                // Levels are compared for equality, not as a range, so any level other than these
                // two is hidden.
                if (Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Amministratore)
                    Visibility = Visibility.Visible;
                else if (Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.SuperUtenteEsperto)
                {
                    // cerco il sensore selezionato se è MAP abilito le relative opzioni di taratura
                    var sens = Seltefen.Priv.Dispaccio.Instance.PressureSensorList.FirstOrDefault(x => x.CodPressureSensor == Seltefen.Common.SELTEFENConvert.ToString(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.TIPO_SENS_MAP.Value));
                    // The selected value is converted to a string and matched against
                    // CodPressureSensor; no match gives Hidden.
                    if (sens != null)
                    {
                        // For example MAP 2 gives Visible and MAP 1 gives Hidden.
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
        /// Runs on the button's preview mouse-down, which WPF raises before the button's own click,
        /// so all four text boxes get SimulaEnter first.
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

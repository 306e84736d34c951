/*
 * Builds a two-state text button on ucPulsanteBase whose checked state can be bound to a
 * parameter's ValueBool. The first Loaded event outside the designer runs SetUserLevel and
 * Refresh. Refresh, run through the Dispatcher, sets the caption and tooltip and decides
 * hasToDisable from CommandArgs. It then either binds btn.IsEnabled to a named property, with
 * ChangeDataEvent dimming the grid to follow it, or applies hasToDisable directly.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Seltefen;
using Seltefen.Priv;

namespace GalneLix
{
    /// <summary>
    /// Pulsante a due stati con testo
    /// </summary>
    public partial class ucToogleButtonText : ucPulsanteBase
    {
        public ucToogleButtonText()
        {
            InitializeComponent();
        }

        public void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (!loaded)
            {
                loaded = true;
                if (!DesignerProperties.GetIsInDesignMode(this))
                {
                    SetUserLevel();
                    Refresh();
                }
            }
        }
        public override void Refresh()
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                // A TradCode overwrites the Text property with its translation before it is shown,
                // so the translated caption remains in Text afterwards.
                if (TradCode != null)
                {
                    Text = Dispaccio.Instance.GetTranslation(TradCode);
                }
                Tx.lblTitle.Text = Text;
                if (TradCodeToolTip != null)
                {
                    this.ToolTip = Dispaccio.Instance.GetTranslation(TradCodeToolTip);
                }

                btn.CommandParameter = CommandArgs;
                // hasToDisable is not reset in this method. CommandArgs matching neither "MENU=#="
                // nor "FUNC=#=", or a menu command with no view model, leaves the value it already
                // had. Null CommandArgs disables the button, and this method makes no user-level
                // comparison of its own.
                if (!AlwaysEnabled)
                {
                    if (CommandArgs != null)
                    {
                        if (CommandArgs.Contains("MENU=#=") && Dispaccio.Instance.ViewModelOneInstance != null) //CHIAMATA MENU
                        { //Comando incrociato FUNCTION-MENU vedi callback UcParaButtonHexaFunc_CommandBtnClick
                            string menu = CommandArgs.Substring(CommandArgs.IndexOf("=#=") + 3);
                            Seltefen.Models.DistributionFunction dVMf = null;
                            if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus != null)
                            {
                                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.Production_work
                                    || Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.Dev_work)
                                {
                                    dVMf = Dispaccio.Instance.CommonUseIntance.FindDistributionFunction(menu);
                                }
                            }
                            hasToDisable = (dVMf == null);
                        }
                        else if (CommandArgs.Contains("FUNC=#=")) //CHIAMATA FUNZIONE
                        {
                            hasToDisable = false;
                        }
                    }
                    else
                    {
                        hasToDisable = true;
                    }
                }
                else
                {
                    hasToDisable = false;
                }
                // IsChecked binds to the parameter's ValueBool, so "Pump" becomes
                // "Pump.ValueBool". ToggleButton.IsChecked binds two-way by default, so clicks
                // also write the value back.
                if (ParamName != null)
                {
                    btn.SetBinding(ToggleButton.IsCheckedProperty, ParamName + ".ValueBool");
                }
                // With an enabled property name, btn.IsEnabled itself is bound and hasToDisable is
                // not applied. The handler is removed before being added, so repeated Refresh
                // calls keep one subscription.
                if (EnabledBoolPropertyName != null)
                {
                    btn.SetBinding(IsEnabledProperty, EnabledBoolPropertyName);
                    DependencyPropertyDescriptor dpd = DependencyPropertyDescriptor.FromProperty(IsEnabledProperty, typeof(Button));
                    if (dpd != null)
                    {
                        dpd.RemoveValueChanged(btn, ChangeDataEvent);
                        dpd.AddValueChanged(btn, ChangeDataEvent);
                    }
                    ChangeDataEvent(null, null);
                }
                else
                {
                    if (hasToDisable)
                    {
                        this.IsEnabled = false;
                        grid.Opacity = .2;
                    }
                    else
                    {
                        this.IsEnabled = true;
                        grid.Opacity = 1;
                    }
                }
                VerifyUserLevel();
                Tx.Refresh();
            }));
        }

        /// <summary>
        /// Only dims or restores the grid according to btn.IsEnabled; the control's own IsEnabled
        /// and hasToDisable are not consulted.
        /// </summary>
        protected override void ChangeDataEvent(object sender, EventArgs e)
        {
            if (btn.IsEnabled)
            {
                grid.Opacity = 1;
            }
            else
            {
                grid.Opacity = .2;
            }
        }

        public override void btn_Click(object sender, RoutedEventArgs e)
        {
            base.btn_Click(sender, e);
        }
    }
}

/*
 * Builds a button with an image on the left and a caption in Tx, optionally preceded by its
 * function key. Refresh runs sub synchronously on the UI thread. sub settles visibility, tooltip,
 * style, image and caption source, then decides enabling. It then marks the button selected when
 * its command argument ends with the application's selected menu, re-creates any IsFlashingActive
 * binding, and finally refreshes Tx. Enabling starts from disabled and is lifted by AlwaysEnabled,
 * by a bound property through ChangeDataEvent, or, when the user level allows, by a MENU or FUNC
 * command argument.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Seltefen;
using Seltefen.Priv;
using Seltefen.Models;
using System.ComponentModel;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for ucPulsanteImgSx.xaml
    /// </summary>
    public partial class ucPulsanteImgSx
    {

        public ucPulsanteImgSx()
        {
            this.InitializeComponent();
        }

        public void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.loaded)
                return;

            this.loaded = true;

            // In the designer only the image loads, so no dispatcher work or Dispaccio lookup
            // runs.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                this.CaricaImg(ref Img);
                return;
            }

            // Copied to Tx before Refresh, so Tx's own refresh already uses them.
            this.Tx.TextColor = this.TextColor;
            this.Tx.ForceSingleLine = this.ForceSingleLine;

            this.SetUserLevel();
            this.Refresh();
        }

        protected override void ChangeDataEvent(object sender, EventArgs e)
        {
            // AllowDrop carries the value bound from EnabledBoolPropertyName. The button is
            // enabled only when that value is true and hasToDisable is false; otherwise it is
            // disabled and faded to 0.2.
            if (this.btn.AllowDrop && !this.hasToDisable)
            {
                this.grid.Opacity = 1;
                this.IsEnabled = true;
            }
            else
            {
                this.grid.Opacity = 0.2;
                this.IsEnabled = false;
            }


        }

        public override void Refresh()
        {
            this.Dispatcher.Invoke(new Action(sub));
            
        }

        public override void btn_Click(object sender, RoutedEventArgs e)
        {            
            base.btn_Click(sender, e);
        }

        public override void btn_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
          

            base.btn_PreviewMouseDown(sender, e);
        }

        public override void btn_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
          

            base.btn_PreviewMouseUp(sender, e);
        }

        /// <summary>
        /// Runs on every size change, so Tx is refreshed again and again while the control is being
        /// resized.
        /// </summary>
        private void ucPulsanteBase_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.Tx.Refresh();
        }
        private void sub()
        {
            this.SetUserLevel();
            // With a VisibleBoolPropertyName set, visibility follows that bound bool through
            // BoolToVisibilityConverter instead of the user-level check. Without a view model the
            // button is collapsed.
            if (this.VisibleBoolPropertyName != null)
            {
                if (Dispaccio.Instance.ViewModelOneInstance != null)
                {
                    Binding b = new Binding(this.VisibleBoolPropertyName);
                    b.Converter = new BoolToVisibilityConverter();
                    this.SetBinding(VisibilityProperty, b);
                }
                else
                {
                    this.Visibility = Visibility.Collapsed;

                }
            }
            else
            {
                this.VerifyUserLevel();
            }

            // Starts disabled, so any branch below that does not clear the flag leaves the button
            // disabled. Examples are no view model, a null command argument, or an application
            // user level below UserLevelEnabled.
            this.hasToDisable = true;
            if (this.TradCodeToolTip != null)
                this.ToolTip = Dispaccio.Instance.GetTranslation(this.TradCodeToolTip);

            this.SetColors(ref this.btn);

            // Gestico l'immagine con il metodo in comune alle due classi
            this.CaricaImg(ref this.Img);

            // The caption comes from TradCode first, then ParamName; otherwise plain Text is
            // written straight into Tx.lblTitle.
            if (this.TradCode != null)
            {
                this.Tx.TradCode = this.TradCode;
            }
            else if (this.ParamName != null)
            {
                // A path without a dot gets ".Description" appended, so "Speed" reaches Tx as
                // "Speed.Description".
                if (ParamName.Contains("."))
                {
                    this.Tx.ParamName = ParamName;
                }
                else
                {
                    this.Tx.ParamName = ParamName + ".Description";
                }


            }
            else
            {
                this.Tx.lblTitle.Text = this.Text;
            }

            if (this.KeyFunctionCode != Key.None)
            {
                // The key name is shown followed by a dot, so Key.F1 gives "F1. ".
                this.KF.Text = this.KeyFunctionCode + ". ";
                this.KF.Visibility = Visibility.Visible;
            }
            else
            {
                this.KF.Text = string.Empty;
                this.KF.Visibility = Visibility.Collapsed;
            }
            this.btn.CommandParameter = this.CommandArgs;

            // Imposto la disabilitazione del bottone
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                bool setted = false;
                if (!this.AlwaysEnabled)
                {
                    if (Dispaccio.Instance.ViewModelOneInstance != null)
                    {
                        if (this.EnabledBoolPropertyName != null)
                        {
                            this.IsEnabled = true;
                            this.hasToDisable = false;
                            // The bool is carried on AllowDrop. Because ChangeDataEvent is
                            // overridden here, later changes of the property enable or fade the
                            // button. hasToDisable is cleared first so that only the bound value
                            // decides.
                            this.btn.SetBinding(UIElement.AllowDropProperty, this.EnabledBoolPropertyName);
                            DependencyPropertyDescriptor dpd = DependencyPropertyDescriptor.FromProperty(UIElement.AllowDropProperty, typeof(Button));
                            if (dpd != null)
                            {
                                dpd.RemoveValueChanged(this.btn, this.ChangeDataEvent);
                                dpd.AddValueChanged(this.btn, this.ChangeDataEvent);
                            }

                            this.ChangeDataEvent(null, null);
                            setted = true;
                        }
                        else if (this.UserLevelEnabled <= Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel)
                        {
                            if (this.CommandArgs != null)
                            {
                                if (this.CommandArgs.Contains("MENU=#=")
                                        && Dispaccio.Instance.ViewModelOneInstance != null)
                                {
                                    // The text after the first "=#=" is the function name:
                                    // "MENU=#=ABC" yields "ABC".
                                    var func = this.CommandArgs.Substring(
                                        this.CommandArgs.IndexOf("=#=")
                                        + 3);

                                    // df stays null, and so the button stays disabled, outside
                                    // MonoLane and NOTSET modes or while there is no application
                                    // status.
                                    DistributionFunction df = null;
                                    if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus != null)
                                    {
                                        ///probabilmente qui c'è un problema di sincronizzazione: l'rx del systemstatus viene fatto dopo il rx della disribuzione funzioni
                                        ///nel momento in cui viene fatta la verifica su questa per inizializzare il bottone lo stato in arrivo non è detto sia effettivamente il current
                                        if ((Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode
                                            == EnumWorkingMode.MonoLane)
                                        || (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.NOTSET))
                                        {
                                            df = Dispaccio.Instance.CommonUseIntance.FindDistributionFunction(func);
                                        }
                                    }

                                    this.hasToDisable = df == null;
                                }
                                else if (this.CommandArgs.Contains("FUNC=#="))
                                {
                                    this.hasToDisable = false;
                                }
                            }
                        }
                        else
                        {
                            this.hasToDisable = true;
                        }
                    }

                }
                else
                {
                    this.hasToDisable = false;
                }

                if (!setted)
                {
                    if (this.hasToDisable)
                    {
                        this.IsEnabled = false;
                        this.grid.Opacity = 0.2;
                    }
                    else
                    {
                        this.IsEnabled = true;
                        this.grid.Opacity = 1;
                    }
                }
            }

            // The argument must end with "=" followed by the selected menu, so "MENU=#=ABC"
            // matches a selected menu of "ABC".
            if (Dispaccio.Instance.ViewModelOneInstance != null)
                if (this.CommandArgs != null)
                {
                    // To verify color disabled if MENU selected
                    if (this.CommandArgs.EndsWith("=" + Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SelectedMenu))
                        this.SelectedFunction = true;
                    else
                        this.SelectedFunction = false;
                }

            // When IsFlashingActive is bound, that binding is replaced by a new one built from its
            // path alone and resolved against the current DataContext. Any source, mode or
            // converter on the original is not carried over.
            BindingExpression flashBind = this.GetBindingExpression(ucPulsanteBase.IsFlashingActiveProperty);
            if (flashBind != null)
            {
                this.SetBinding(ucPulsanteBase.IsFlashingActiveProperty, flashBind.ParentBinding.Path.Path);
            }

            // Tx gets the font ceiling and is refreshed last, after its caption source and text
            // were set above.
            this.Tx.MaxFontSize = this.MaxFontSize;
            this.Tx.Refresh();
        }
    }
}

/*
 * Sets up a button with an image above its text. On first load it applies the user level and
 * refreshes. Refresh translates the tooltip and caption, loads the image, sets the command
 * argument and then decides whether the button is enabled. That decision comes, in order, from
 * AlwaysEnabled, a property bound through EnabledBoolPropertyName, or the command argument. A
 * disabled button also has its grid faded to 0.2 opacity.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Seltefen;
using Seltefen.Priv;

namespace GalneLix
{
    using Seltefen.Models;
    using System.ComponentModel;

    /// <summary>
    /// Interaction logic for ucPulsanteImgSopra.xaml
    /// </summary>
    public partial class ucPulsanteImgSopra
    {
        public ucPulsanteImgSopra()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.loaded)
                return;

            this.loaded = true;
            this.SetUserLevel();
            this.Refresh();
        }

        public override void Refresh()
        {
           // Invoke runs the update synchronously on the UI thread, so callers see the new state
           // when Refresh returns.
           this.Dispatcher.Invoke(
               new Action(() =>
               {
                this.SetUserLevel();
                if (this.TradCodeToolTip != null)
                    this.ToolTip = Dispaccio.Instance.GetTranslation(this.TradCodeToolTip);

                // Gestico l'immagine con il metodo in comune alle due classi
                this.CaricaImg(ref this.Img);

                // A TradCode translation replaces any Text set directly, such as the name the
                // language selection assigns.
                if (this.TradCode != null)
                    this.Text = Dispaccio.Instance.GetTranslation(this.TradCode);

                this.Tx.Text = this.Text;
                this.btn.CommandParameter = this.CommandArgs;

                bool setted = false;
                if (!this.AlwaysEnabled)
                {
                    if (this.EnabledBoolPropertyName != null
                        && Dispaccio.Instance.ViewModelOneInstance != null)
                    {
                        this.IsEnabled = true;
                        this.hasToDisable = false;

                        // The bound value is carried on the button's AllowDrop property.
                        // ChangeDataEvent is called once now for the current value, and setted
                        // makes the opacity block below skip, leaving the result to it.
                        this.btn.SetBinding(UIElement.AllowDropProperty, this.EnabledBoolPropertyName);
                        DependencyPropertyDescriptor dpd = DependencyPropertyDescriptor.FromProperty(UIElement.AllowDropProperty, typeof(Button));
                        // A single handler is kept registered; this base class's ChangeDataEvent
                        // does nothing, so the subclass decides the effect.
                        if (dpd != null)
                        {
                            dpd.RemoveValueChanged(this.btn, this.ChangeDataEvent);
                            dpd.AddValueChanged(this.btn, this.ChangeDataEvent);
                        }

                        this.ChangeDataEvent(null, null);
                        setted = true;
                    }
                    else if (this.CommandArgs != null)
                    {
                        if (this.CommandArgs.Contains("MENU=#=")
                            && Dispaccio.Instance.ViewModelOneInstance != null)
                        {
                            // The function name is whatever follows the first "=#=". In
                            // "MENU=#=ABC" that separator is at index 4, so Substring(7) gives
                            // "ABC".
                            var func = this.CommandArgs.Substring(
                                this.CommandArgs.IndexOf("=#=")
                                + 3);

                            // The lookup runs only in MonoLane or NOTSET mode. In any other mode,
                            // or without an application status, df stays null and the button is
                            // disabled.
                            DistributionFunction df = null;
                            if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus != null)
                            {
                                // deve essere in sequenza con il valore di default per evitare blocchi nella GUI prima
                                // che arrivi il SystemStatus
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
                            // FUNC arguments always enable the button. Any other case leaves
                            // hasToDisable as an earlier refresh left it.
                            this.hasToDisable = false;
                        }
                    }
                }
                else
                {
                    this.hasToDisable = false;
                }

                // Disabled buttons are faded to 0.2 opacity; enabled ones are restored to full
                // opacity.
                if (!setted)
                {
                    if (hasToDisable)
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
               }));
        }
    }
}

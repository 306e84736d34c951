/*
 * Renders a command button with a text label under it, an optional shortcut-key caption, and
 * enable and visibility rules. These rules are driven by user level, working mode or bound
 * view-model properties. RefreshContent does all the setup on the UI thread through Refresh, first
 * on Loaded and again whenever Refresh is called. The enabled state comes from one of three
 * sources: AlwaysEnabled, a binding carried by the button's AllowDrop property and watched by
 * ChangeDataEvent, or a user-level and command check whose result is kept in hasToDisable.
 * CommandArgs also decides whether the button shows as the selected function.
 */
using Seltefen.Priv;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace GalneLix
{
    public partial class ucPulsanteTextFsotto : ucPulsanteBase
    {
        public ucPulsanteTextFsotto()
        {
            this.InitializeComponent();
        }

        public void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs once per control. Text colours are copied even in the designer, but the label
            // settings and Refresh run only in the live application.
            if (!this.loaded)
            {
                this.loaded = true;
                this.TextLabel.TextColor = this.TextColor;
                this.KeyFunctionText.Foreground = this.TextColor;

                if (DesignerProperties.GetIsInDesignMode(this))
                {
                    return;
                }

                this.TextLabel.ForceSingleLine = this.ForceSingleLine;
                this.Refresh();
            }
        }

        protected override void ChangeDataEvent(object sender, EventArgs e)
        {
            // AllowDrop carries the bound enabled value: the button is enabled at full opacity
            // only when it is true and hasToDisable is false; otherwise it is disabled at 0.2
            // opacity.
            if (this.btn.AllowDrop && !this.hasToDisable)
            {
                this.grid.Opacity = 1.0;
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
            // Invoke waits for RefreshContent, so callers see the finished state when Refresh
            // returns.
            this.Dispatcher.Invoke(this.RefreshContent);
        }

        public override void btn_Click(object sender, RoutedEventArgs e)
        {
            base.btn_Click(sender, e);
        }

        private void ucPulsanteBase_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.TextLabel.Refresh();
        }

        private void RefreshContent()
        {
            this.SetUserLevel();

            // With VisibleBoolPropertyName set, Visibility is bound to that path through
            // BoolToVisibilityConverter, or collapsed if there is no view model yet. Without that
            // name, VerifyUserLevel decides.
            if (this.VisibleBoolPropertyName != null)
            {
                if (Dispaccio.Instance.ViewModelOneInstance != null)
                {
                    Binding binding = new Binding(this.VisibleBoolPropertyName);
                    binding.Converter = new BoolToVisibilityConverter();
                    this.SetBinding(System.Windows.Controls.Control.VisibilityProperty, binding);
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

            // Starts disabled and only the branches below clear it, so a button that is not
            // AlwaysEnabled stays disabled while there is no view model.
            this.hasToDisable = true;
            if (this.TradCodeToolTip != null)
            {
                this.ToolTip = Dispaccio.Instance.GetTranslation(this.TradCodeToolTip);
            }

            this.SetColors(ref this.btn);
            // Label text comes from TradCode first, then ParamName, then plain Text. A ParamName
            // without a dot gets .Description appended, so Speed becomes Speed.Description, while
            // Speed.Unit is kept as is.
            if (this.TradCode != null)
            {
                this.TextLabel.TradCode = this.TradCode;
            }
            else if (this.ParamName != null)
            {
                if (this.ParamName.Contains("."))
                {
                    this.TextLabel.ParamName = this.ParamName;
                }
                else
                {
                    this.TextLabel.ParamName = this.ParamName + ".Description";
                }
            }
            else
            {
                this.TextLabel.lblTitle.Text = this.Text;
            }

            // The caption is the key's enum name, for example Key.F5 gives F5.
            if (this.KeyFunctionCode != System.Windows.Input.Key.None)
            {
                this.KeyFunctionText.Text = this.KeyFunctionCode.ToString();
                this.KeyFunctionText.Visibility = Visibility.Visible;
            }
            else
            {
                this.KeyFunctionText.Text = string.Empty;
                this.KeyFunctionText.Visibility = Visibility.Collapsed;
            }

            this.btn.CommandParameter = this.CommandArgs;
            bool setBinding = false;
            if (!this.AlwaysEnabled)
            {
                if (Dispaccio.Instance.ViewModelOneInstance != null)
                {
                    // setBinding tells the final block to leave IsEnabled and opacity to
                    // ChangeDataEvent, which is also called once here to apply the current bound
                    // value.
                    if (this.EnabledBoolPropertyName != null)
                    {
                        this.IsEnabled = true;
                        this.hasToDisable = false;

                        this.btn.SetBinding(Button.AllowDropProperty, this.EnabledBoolPropertyName);
                        var dpd1 = DependencyPropertyDescriptor.FromProperty(Button.AllowDropProperty, typeof(Button));
                        if (dpd1 != null)
                        {
                            // The earlier handler is removed first, so ChangeDataEvent runs once
                            // per change.
                            dpd1.RemoveValueChanged(this.btn, this.ChangeDataEvent);
                            dpd1.AddValueChanged(this.btn, this.ChangeDataEvent);
                        }

                        this.ChangeDataEvent(null, null);
                        setBinding = true;
                    }
                    else
                    {
                        if (this.UserLevelEnabled <= Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel)
                        {
                            // With a sufficient user level, a MENU=#= command is enabled only in
                            // Connected or FileInput mode and only when a distribution function
                            // exists for the name after =#=. For example, MENU=#=SettingsView
                            // looks up SettingsView. FUNC=#= commands are enabled, while null or
                            // other commands stay disabled.
                            if (this.CommandArgs != null)
                            {
                                if (this.CommandArgs.Contains("MENU=#="))
                                {
                                    var nf = this.CommandArgs.Substring(this.CommandArgs.IndexOf("=#=") + 3);
                                    Seltefen.Models.DistributionFunction fz = null;
                                    if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus != null)
                                    {
                                        if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == Seltefen.EnumWorkingMode.Connected || Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == Seltefen.EnumWorkingMode.FileInput)
                                        {
                                            fz = Dispaccio.Instance.CommonUseIntance.FindDistributionFunction(nf);
                                        }
                                    }

                                    if (fz == null)
                                    {
                                        this.hasToDisable = true;
                                    }
                                    else
                                    {
                                        this.hasToDisable = false;
                                    }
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
            }
            else
            {
                this.hasToDisable = false;
            }

            if (!setBinding)
            {
                if (this.hasToDisable == true)
                {
                    this.IsEnabled = false;
                    this.grid.Opacity = 0.2;
                }
                else
                {
                    this.IsEnabled = true;
                    this.grid.Opacity = 1.0;
                }
            }

            if (Dispaccio.Instance.ViewModelOneInstance != null && this.CommandArgs != null)
            {
                // The button is marked selected when CommandArgs ends with "=" plus the current
                // SelectedMenu, so MENU=#=AboutView matches a SelectedMenu of AboutView.
                if (this.CommandArgs.EndsWith("=" + Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SelectedMenu))
                {
                    this.SelectedFunction = true;
                }
                else
                {
                    this.SelectedFunction = false;
                }
            }

            // An existing IsFlashingActive binding is set again from its path, which creates a new
            // binding expression; only the path carries over from the old binding.
            System.Windows.Data.BindingExpression bindExpr = this.GetBindingExpression(ucPulsanteBase.IsFlashingActiveProperty);
            if (bindExpr != null)
            {
                this.SetBinding(ucPulsanteBase.IsFlashingActiveProperty, bindExpr.ParentBinding.Path.Path);
            }

            this.TextLabel.MaxFontSize = this.MaxFontSize;
            this.TextLabel.Refresh();
        }
    }
}

namespace GalneLix
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using Seltefen;
    using Seltefen.Priv;
    using Seltefen.Models;
    using Seltefen.Common;
    using System.ComponentModel;

    /// <summary>
    /// Logica di interazione per ucPulsanteImgSotto.xaml
    /// </summary>
    public partial class ucPulsanteImgSotto : ucPulsanteBase
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the ucPulsanteImgSotto class.
        /// </summary>
        public ucPulsanteImgSotto()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Event Methods
        /// <summary>
        /// Runs once; unlike the other buttons this one does not apply ForceSingleLine.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (!loaded)
            {
                this.loaded = true;
                this.Tx.TextColor = TextColor;
                this.KF.Foreground = TextColor;
                if (DesignerProperties.GetIsInDesignMode(this))
                {
                    CaricaImg(ref Img);
                    return;
                }
                SetUserLevel();
                this.Refresh();
            }
        }

		protected override void ChangeDataEvent(object sender, System.EventArgs e)
		{
			if (this.btn.AllowDrop && !hasToDisable)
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
            this.Dispatcher.Invoke(() =>
            {
                SetUserLevel();
                if (VisibleBoolPropertyName != null)
                {
                    if (Dispaccio.Instance.ViewModelOneInstance != null)
                    {
                        Binding binding = new Binding();
                        binding.Path = new PropertyPath(VisibleBoolPropertyName);
                        binding.Converter = new BoolToVisibilityConverter();
                        SetBinding(UIElement.VisibilityProperty, binding);
                    }
                    else
                    {
                        this.Visibility = Visibility.Hidden;
                    }
                }
                else
                {
                    this.VerifyUserLevel();
                }

                hasToDisable = true;
                if (this.TradCodeToolTip != null)
                {
                    this.ToolTip = Dispaccio.Instance.GetTranslation(TradCodeToolTip);
                }
                this.SetColors(ref btn);
                this.CaricaImg(ref Img);
                

				// Text is overwritten by the translation, so a TradCode takes precedence over a
				// literal Text; ParamName is not used for the label here.
				if (TradCode != null)
				{
					this.Text = Dispaccio.Instance.GetTranslation(TradCode);
				}
				
                Tx.lblTitle.Text = this.Text;

                if (this.KeyFunctionCode != 0)
                {
                    KF.Text = KeyFunctionCode.ToString() + ".";
                    KF.Visibility = Visibility.Visible;
                }
                else
                {
                    KF.Text = string.Empty;
                    KF.Visibility = Visibility.Hidden;
                }

                btn.CommandParameter = this.CommandArgs;
                bool boolEnabledBind = false;
                if (!AlwaysEnabled)
                {
                    if (Dispaccio.Instance.ViewModelOneInstance != null)
                    {
                        if (EnabledBoolPropertyName != null)
                        {
                            IsEnabled = true;
                            hasToDisable = false;
                            btn.SetBinding(UIElement.AllowDropProperty, EnabledBoolPropertyName);
                            DependencyPropertyDescriptor dpd = DependencyPropertyDescriptor.FromProperty(System.Windows.Controls.Button.AllowDropProperty, typeof(Button));
                            if (dpd != null)
                            {
                                dpd.RemoveValueChanged(btn, ChangeDataEvent);
                                dpd.AddValueChanged(btn, ChangeDataEvent);
                            }
                            ChangeDataEvent(null, null);
                            boolEnabledBind = true;
                        }
                        else
                        {
                            // Unlike the other buttons there is no user level check here: only the
                            // command type and menu availability decide.
                            if (CommandArgs != null)
                            {
                                if (CommandArgs.Contains("MENU=#=") && Dispaccio.Instance.ViewModelOneInstance != null)
                                {
                                    string strName = CommandArgs.Substring(CommandArgs.IndexOf("=#=") + 3);
                                    DistributionFunction menuDaAttivare = null;
                                    if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus != null &&
                                        (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.vediDaProgRunning ||
                                        Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.modificaEXT))
                                    {
                                        menuDaAttivare = Dispaccio.Instance.CommonUseIntance.FindDistributionFunction(strName);
                                    }
                                    hasToDisable = (menuDaAttivare == null);
                                }
                                else if (CommandArgs.Contains("FUNC=#="))
                                {
                                    hasToDisable = false;
                                }
                            }
                        }
                    }
                }
                else
                {
                    hasToDisable = false;
                }

                if (!boolEnabledBind)
                {
                    if (hasToDisable)
                    {
                        this.IsEnabled = false;
                        grid.Opacity = 0.2;
                    }
                    else
                    {
                        this.IsEnabled = true;
                        grid.Opacity = 1;
                    }
                }

                BindingExpression be = this.GetBindingExpression(IsFlashingActiveProperty);
                if (be != null)
                {
                    this.SetBinding(IsFlashingActiveProperty, be.ParentBinding.Path.Path);
                }
                this.Tx.MaxFontSize = MaxFontSize;

                Tx.Refresh();
            });
        }
        #endregion
    }
}

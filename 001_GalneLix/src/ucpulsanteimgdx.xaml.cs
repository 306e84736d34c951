namespace GalneLix
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using Seltefen;
    using Seltefen.Priv;
    using Seltefen.Models;
    using Seltefen.Common;
    using System.ComponentModel;

    /// <summary>
    /// Logica di interazione per ucPulsanteImgDx.xaml
    /// </summary>
    public partial class ucPulsanteImgDx : ucPulsanteBase
    {
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the ucPulsanteImgDx class.
		/// </summary>
		public ucPulsanteImgDx()
        {
            this.InitializeComponent();
        }

        #endregion
        
        #region Event Methods
        /// <summary>
        /// Runs once; in the designer only the image is loaded, since the runtime singletons are
        /// not available there.
        /// </summary>
        public void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if(!loaded)
            {
                this.loaded = true;
                this.Tx.TextColor = TextColor;
                this.KF.Foreground = TextColor;
                if (DesignerProperties.GetIsInDesignMode(this))
                {
                    CaricaImg(ref Img);
                    return;
                }
                this.Tx.ForceSingleLine = ForceSingleLine;
                SetUserLevel();
                this.Refresh();
            }
        }

		/// <summary>
		/// Invoked whenever the bound AllowDrop flag changes; the button's AllowDrop carries the
		/// bound enabled flag, combined here with hasToDisable.
		/// </summary>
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

		/// <summary>
		/// Rebuilds text, colours, image and enabled state; it is marshalled to the UI thread so it
		/// can be called from any thread.
		/// </summary>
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

                // Starts as disabled; each branch below must clear it explicitly to enable the
                // button.
                hasToDisable = true;

                if (this.TradCodeToolTip != null)
                {
                    this.ToolTip = Dispaccio.Instance.GetTranslation(TradCodeToolTip);
                }
                this.SetColors(ref btn);
                this.CaricaImg(ref Img);

				if (TradCode != null)
				{
					Tx.TradCode = TradCode;
				}
				else if (ParamName != null)
				{
					// A bare parameter name is resolved to its description field, e.g. "Speed"
					// becomes "Speed.Description"; a dotted name is used as given.
					if (ParamName.Contains("."))
					{
						Tx.ParamName = ParamName;
					}
					else
					{
						Tx.ParamName = ParamName + ".Description";
					}
				}
				else
				{
					Tx.lblTitle.Text = Text;
				}
				// Shortcut numbers show as "3."; a code of 0 means none and hides the label but
				// keeps its space.
				if (this.KeyFunctionCode != 0)
                {
                    KF.Text = this.KeyFunctionCode.ToString() + ".";
                    KF.Visibility = Visibility.Visible;
                }
                else
                {
                    KF.Text = string.Empty;
                    KF.Visibility = Visibility.Hidden;
                }

                btn.CommandParameter = this.CommandArgs;
                if (!DesignerProperties.GetIsInDesignMode(this))
                {
                    bool boolEnabledBind = false;
                    if (!AlwaysEnabled)
                    {
                        if (Dispaccio.Instance.ViewModelOneInstance != null)
                        {
                            if (EnabledBoolPropertyName != null)
                            {
                                IsEnabled = true;
                                hasToDisable = false;
                                // The bound flag is routed through AllowDrop so its changes can be
                                // observed via the descriptor; a single handler is kept registered.
                                btn.SetBinding(UIElement.AllowDropProperty, EnabledBoolPropertyName);
                                DependencyPropertyDescriptor dpd = DependencyPropertyDescriptor.FromProperty(System.Windows.Controls.Button.AllowDropProperty, typeof(Button));
                                if (dpd != null)
                                {
                                    dpd.RemoveValueChanged(btn, ChangeDataEvent);
                                    dpd.AddValueChanged(btn, ChangeDataEvent);
                                }
                                // Applies the current bound value immediately, because the change
                                // handler only fires on later changes.
                                ChangeDataEvent(null, null);
                                boolEnabledBind = true;
                            }
                            else
                            {
                                // Enum order defines the levels: a button is usable only when the
                                // current user level is at least UserLevelEnabled.
                                if ((int)UserLevelEnabled <= (int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel)
                                {
                                    if (CommandArgs != null)
                                    {
                                        if (CommandArgs.Contains("MENU=#="))
                                        {
                                            // Takes the text after the first "=#=", e.g.
                                            // "MENU=#=Setup" gives "Setup".
                                            string strName = CommandArgs.Substring(CommandArgs.IndexOf("=#=") + 3);
                                            DistributionFunction menuDaAttivare = null;
                                            // Menu buttons are enabled only in these two working
                                            // modes and only when the named menu exists; otherwise
                                            // they stay disabled.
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
                                            // Function buttons that pass the level check are
                                            // always enabled; CommandArgs of any other form leave
                                            // the button disabled.
                                            hasToDisable = false;
                                        }
                                    }
                                }
                                else
                                {
                                    hasToDisable = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        hasToDisable = false;
                    }

                    // With a bound flag, ChangeDataEvent owns the enabled state and must not be
                    // overridden here.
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
                }

                if (Dispaccio.Instance.ViewModelOneInstance != null)
                {
                    if (CommandArgs != null)
                    {
                        // Highlights the button whose command ends with "=" plus the selected menu
                        // name.
                        if (CommandArgs.EndsWith("=" + Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SelectedMenu))
                        {
                            this.SelectedFunction = true;
                        }
                        else
                        {
                            this.SelectedFunction = false;
                        }
                    }
                }

                BindingExpression be = this.GetBindingExpression(IsFlashingActiveProperty);
                if (be != null)
                {
                    // Rebinds the flashing property to its own path to refresh the binding against
                    // the current data context.
                    this.SetBinding(IsFlashingActiveProperty, be.ParentBinding.Path.Path);
                }
                this.Tx.MaxFontSize = MaxFontSize;

                Tx.Refresh();
            });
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
		#endregion

		private void ucPulsanteBase_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			this.Tx.Refresh();
		}
	}
}

namespace GalneLix
{
    using Seltefen;
    using Seltefen.Common;
    using Seltefen.Models;
    using Seltefen.Priv;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;

    /// <summary>
    /// Logica di interazione per ucPulsanteText_Sim.xaml
    /// </summary>
    public partial class ucPulsanteText_Sim : ucPulsanteBase
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the ucPulsanteText_Sim class.
        /// </summary>
        public ucPulsanteText_Sim()
        {
            // MAX makes the first Refresh always apply colours, since no real user level equals
            // it.
            this.InitializeComponent();
            LevelCreate = EnumUserLevel.MAX;
        }

        #endregion

        #region Event Methods
        public void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (!loaded)
            {
                this.loaded = true;
                this.Tx.TextColor = TextColor;
                this.KF.Foreground = TextColor;
                if (DesignerProperties.GetIsInDesignMode(this))
                {
                    return;
                }
                this.Tx.ForceSingleLine = ForceSingleLine;
                this.Refresh();
            }
        }

		protected override void ChangeDataEvent(object sender, System.EventArgs e)
		{
			if (this.btn.AllowDrop && !hasToDisable)
			{
				grid.Opacity = 1;
				this.IsEnabled = true;
			}
			else
			{
				grid.Opacity = 0.2;
				this.IsEnabled = false;
			}
		}

		public override void Refresh()
        {
            // In the designer before loading there is nothing to bind to, so Refresh does nothing.
            if (!this.loaded && DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }
            // Any failure during refresh is swallowed, leaving the button in whatever state it
            // reached.
            try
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

                    this.hasToDisable = true;
                    // The tooltip is translated again only when the active dictionary changes, not
                    // on every refresh.
                    if (this.TradCodeToolTip != null && this.LanguageCreate != Dispaccio.Instance.DictionarInUse.CodDictionar)
                    {
                        this.ToolTip = Dispaccio.Instance.GetTranslation(TradCodeToolTip);
                        this.LanguageCreate = Dispaccio.Instance.DictionarInUse.CodDictionar;
                    }
                    // Colours are reapplied only when the user level has changed since the last
                    // time they were set, and only once the view model exists.
                    if (Dispaccio.Instance.ViewModelOneInstance != null && this.LevelCreate != Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel)
                    {
                        SetColors(ref btn);
                        LevelCreate = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel;
                    }

                    if (TradCode != null)
                    {
                        Tx.TradCode = TradCode;
                    }
                    else if (ParamName != null)
                    {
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
                    if (this.KeyFunctionCode != 0)
                    {
                        // Shortcut here is followed by a space, e.g. "3. ", unlike the image
                        // buttons.
                        KF.Text = KeyFunctionCode.ToString() + ". ";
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
                                // Enum order defines the levels: a level below UserLevelEnabled
                                // forces the button disabled regardless of CommandArgs.
                                if ((int)UserLevelEnabled <= (int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel)
                                {
                                    if (CommandArgs != null)
                                    {
                                        if (CommandArgs.Contains("MENU=#="))
                                        {
                                            // Text after the first "=#=" names the menu, e.g.
                                            // "MENU=#=Setup" gives "Setup".
                                            string strName = CommandArgs.Substring(CommandArgs.IndexOf("=#=") + 3);
                                            DistributionFunction menuDaAttivare = null;
                                            if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus != null &&
                                                (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.vediDaProgRunning ||
                                                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.modificaEXT))
                                            {
                                                menuDaAttivare = Dispaccio.Instance.CommonUseIntance.FindDistributionFunction(strName);
                                            }
                                            // Menu buttons are enabled only in the two working
                                            // modes above and only when the menu is found.
                                            hasToDisable = (menuDaAttivare == null);
                                        }
                                        else if (CommandArgs.Contains("FUNC=#="))
                                        {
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
                    // When the enabled flag is bound, ChangeDataEvent alone sets IsEnabled and
                    // opacity.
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

                    if (Dispaccio.Instance.ViewModelOneInstance != null)
                    {
                        if (CommandArgs != null)
                        {
                            // Highlights the button whose command ends with "=" plus the selected
                            // menu name.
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
                        this.SetBinding(IsFlashingActiveProperty, be.ParentBinding.Path.Path);
                    }

                    this.Tx.MaxFontSize = MaxFontSize;
                    Tx.Refresh();
                });
            }
            catch
            {
                //Non fare nulla 
            }
        }

        public override void btn_Click(object sender, RoutedEventArgs e)
        {
            base.btn_Click(sender, e);
        }

        /// <summary>
        /// Left empty; unlike the image button, a resize does not refresh the label.
        /// </summary>
        private void ucPulsanteBase_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

        public override void btn_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			base.btn_PreviewMouseDown(sender, e);
		}
		#endregion
	}
}

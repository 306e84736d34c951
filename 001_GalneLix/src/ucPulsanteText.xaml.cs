/*
 * Builds a text button on ucPulsanteBase whose caption comes from a translation code, a parameter
 * name or plain Text, with an optional function-key prefix in KF. The first Loaded event copies
 * the color and single-line settings to Tx and KF, then calls Refresh. Refresh records the
 * dictionary code and user level it last applied in LanguageCreate and LevelCreate, so the tooltip
 * and SetColors are redone only after those change. Refresh and ChangeDataEvent share
 * hasToDisable, and Refresh also sets SelectedFunction by matching CommandArgs against the
 * selected menu.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Shapes;
using Seltefen;
using Seltefen.Priv;

namespace GalneLix
{
    /// <summary>
    /// Pulsante con testo
    /// </summary>
    public partial class ucPulsanteText : ucPulsanteBase
    {
        public ucPulsanteText()
        {
            InitializeComponent();
            // Starting from an EnumUserLevel value cast from 100 makes the first Refresh with a
            // view model call SetColors, unless the current user level equals that same value.
            LevelCreate = ((EnumUserLevel)100);
        }
        public void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Only the first Loaded event performs this setup.
            if (!loaded)
            {
                loaded = true;
                // The colors are copied before the designer check, so they also appear at design
                // time; ForceSingleLine and Refresh run only at run time.
                Tx.TextColor = TextColor;
                KF.Foreground = TextColor;
                if (DesignerProperties.GetIsInDesignMode(this))
                {
                    return;
                }
                Tx.ForceSingleLine = ForceSingleLine;
                Refresh();
            }
        }
        /// <summary>
        /// Enables the control at full opacity only while the bound btn.AllowDrop value is true and
        /// hasToDisable is false; otherwise it disables the control and dims the grid to 0.2.
        /// Refresh registers it as a value-changed handler on AllowDrop.
        /// </summary>
        protected override void ChangeDataEvent(object sender, EventArgs e)
        {
            if (btn.AllowDrop && !hasToDisable)
            {
                grid.Opacity = 1;
                this.IsEnabled = true;
            }
            else
            {
                grid.Opacity = .2;
                this.IsEnabled = false;
            }
        }
        public override void Refresh()
        {
            // A call made in the designer before the first Loaded event returns at once.
            if (!loaded)
            {
                if (DesignerProperties.GetIsInDesignMode(this))
                {
                    return;
                }
            }
            try
            {
                // Dispatcher.Invoke runs the body synchronously on the UI thread, so Refresh can
                // be called from any thread.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    SetUserLevel();
                    // Visibility follows the named bool when a view model exists and is Hidden
                    // without one; VerifyUserLevel runs only when no name is set.
                    if (VisibleBoolPropertyName != null)
                    {
                        if (Dispaccio.Instance.ViewModelOneInstance != null)
                        {
                            Binding bnd = new Binding(VisibleBoolPropertyName);
                            bnd.Converter = new BoolToVisibilityConverter();
                            this.SetBinding(VisibilityProperty, bnd);
                        }
                        else
                        {
                            this.Visibility = Visibility.Hidden;
                        }
                    }
                    else
                    {
                        VerifyUserLevel();
                    }
                    hasToDisable = true;
                    // The tooltip is translated again only when the dictionary in use differs from
                    // the one recorded in LanguageCreate, for example after a language switch.
                    if (TradCodeToolTip != null && LanguageCreate != Dispaccio.Instance.DictionarInUse.CodDictionar)
                    {
                        this.ToolTip = Dispaccio.Instance.GetTranslation(TradCodeToolTip);
                        LanguageCreate = Dispaccio.Instance.DictionarInUse.CodDictionar;
                    }
                    if (Dispaccio.Instance.ViewModelOneInstance != null && LevelCreate != Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel)
                    {//se cambio la password va ricalcolato ClickLock o PreviewLock
                        SetColors(ref btn);
                        LevelCreate = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel;
                    }
                    // The caption source is chosen by priority: TradCode, then ParamName, then
                    // Text. A ParamName without a dot gets ".Description" appended, so "Speed"
                    // becomes "Speed.Description", while "Speed.Unit" is used as given.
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
                            Tx.ParamName =  ParamName + ".Description";
                        }
                    }
                    else
                    {
                        Tx.lblTitle.Text = Text;
                    }
                    // Key.None hides the prefix. Any other key writes its enum name followed by ".
                    // " into KF, so Key.F5 gives "F5. ".
                    if (KeyFunctionCode != Key.None)
                    {
                        KF.Text = KeyFunctionCode.ToString() + ". ";
                        KF.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        KF.Text = string.Empty;
                        KF.Visibility = Visibility.Hidden;
                    }
                    btn.CommandParameter = CommandArgs;
                    bool flagDone = false;
                    // Without a view model, and with AlwaysEnabled unset, hasToDisable keeps the
                    // true set above and the button ends disabled. AlwaysEnabled skips every
                    // user-level and command check.
                    if (!AlwaysEnabled)
                    {
                        if (Dispaccio.Instance.ViewModelOneInstance != null)
                        {
                            // The bound enabled bool travels through btn.AllowDrop. Removing the
                            // handler before adding it keeps one subscription across repeated
                            // Refresh calls, and flagDone stops the block below from overriding
                            // ChangeDataEvent.
                            if (EnabledBoolPropertyName != null)
                            {
                                this.IsEnabled = true;
                                hasToDisable = false;
                                btn.SetBinding(Button.AllowDropProperty, EnabledBoolPropertyName);
                                DependencyPropertyDescriptor dpd = DependencyPropertyDescriptor.FromProperty(Button.AllowDropProperty, typeof(Button));
                                if (dpd != null)
                                {
                                    dpd.RemoveValueChanged(btn, ChangeDataEvent);
                                    dpd.AddValueChanged(btn, ChangeDataEvent);
                                }
                                ChangeDataEvent(null, null);
                                flagDone = true;
                            }
                            else
                            {
                                // The command checks apply only once the user level reaches
                                // UserLevelEnabled. A menu command needs its name, taken after the
                                // first "=#=", to resolve to a DistributionFunction in
                                // Production_work or Dev_work mode. A function command is enabled.
                                // Null CommandArgs, or one with neither marker, stays disabled.
                                if (UserLevelEnabled <= Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel)
                                {
                                    if (CommandArgs != null)
                                    {
                                        if (CommandArgs.Contains("MENU=#=")) //CHIAMATA MENU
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
                    if (!flagDone)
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
                    // SelectedFunction is true when CommandArgs ends with "=" plus the selected
                    // menu, so "MENU=#=Setup" is selected while SelectedMenu is "Setup". Without a
                    // view model or CommandArgs, it keeps its previous value.
                    if (Dispaccio.Instance.ViewModelOneInstance != null && CommandArgs != null)
                    {
                        if (CommandArgs.EndsWith("=" + Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SelectedMenu))
                        {
                            SelectedFunction = true;
                        }
                        else
                        {
                            SelectedFunction = false;
                        }
                    }
                    // When IsFlashingActive is bound, a new binding is created from the existing
                    // binding's path, so that path is resolved again against the current data
                    // context.
                    var v = this.GetBindingExpression(ucPulsanteText.IsFlashingActiveProperty);
                    if (v != null)
                    {
                        this.SetBinding(ucPulsanteText.IsFlashingActiveProperty, v.ParentBinding.Path.Path);
                    }
                    // MaxFontSize is passed to Tx after all the other Tx settings above and just
                    // before Tx.Refresh is called.
                    Tx.MaxFontSize = MaxFontSize;
                    Tx.Refresh();
                }));
            }
            catch (Exception)
            {

            }
        }
        public override void btn_Click(object sender, RoutedEventArgs e)
        {
            base.btn_Click(sender, e);
        }

        private void ucPulsanteBase_SizeChanged(object sender, SizeChangedEventArgs e)
        {

        }

        public override void btn_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            base.btn_PreviewMouseDown(sender, e);
        }
    }
}

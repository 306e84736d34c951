/*
 * Builds an image button on ucPulsanteBase whose visibility, image, enabled state and background
 * can each be driven by a named view-model property. The first Loaded event runs SetUserLevel and
 * Refresh once, and Refresh can be called again later to re-apply every setting. Refresh and
 * ChangeDataEvent share the hasToDisable flag. Refresh computes it from the user level and
 * CommandArgs, while ChangeDataEvent combines it with the bound value carried in btn.AllowDrop.
 * The click and mouse handlers pass straight to the base class.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Seltefen;
using Seltefen.Priv;

namespace GalneLix
{
    /// <summary>
    /// Pulsante con immagine
    /// </summary>
    public partial class ucPulsanteImg : ucPulsanteBase
    {
        public ucPulsanteImg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The loaded flag limits this setup to the first Loaded event, since WPF can raise Loaded
        /// again when the control re-enters the visual tree.
        /// </summary>
        public void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (!loaded)
            {
                loaded = true;
                SetUserLevel();
                Refresh();
            }
        }
        /// <summary>
        /// Re-applies every setting from the current properties and application state.
        /// Dispatcher.Invoke runs the body synchronously on the UI thread, so a caller on another
        /// thread waits until it finishes.
        /// </summary>
        public override void Refresh()
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                SetUserLevel();
                // With a visibility property name, Visibility follows that bool through
                // BoolToVisibilityConverter when a view model exists, and the control is Hidden
                // when there is none; only when no name is set does VerifyUserLevel run.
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
                // Starts from disabled, so each branch below must clear this flag explicitly for
                // the button to end enabled.
                hasToDisable = true;

                if (TradCodeToolTip != null)
                {
                    this.ToolTip = Dispaccio.Instance.GetTranslation(TradCodeToolTip);
                }
                SetColors(ref btn);

                // The image name reaches the control through a binding on btn.Tag. A value-changed
                // handler on Tag reloads the image whenever the bound name changes, and the direct
                // call applies the current value at once.
                if (ImgNamePropertyName != null)
                {
                    btn.SetBinding(Button.TagProperty, ImgNamePropertyName);
                    DependencyPropertyDescriptor dpd = DependencyPropertyDescriptor.FromProperty(Button.TagProperty, typeof(Button));
                    if (dpd != null)
                    {
                        dpd.AddValueChanged(btn, ChangeImgEvent);
                    }
                    ChangeImgEvent(null, null);
                }
                CaricaImg(ref Img);
                // In the designer the method stops here, so the enabled state and the background
                // binding are applied only at run time.
                if (DesignerProperties.GetIsInDesignMode(this))
                {
                    return;
                }
                btn.CommandParameter = CommandArgs;
                bool flagDone = false;
                if (!AlwaysEnabled)
                {
                    // btn.AllowDrop carries the bound enabled bool. The handler is removed before
                    // it is added, so repeated Refresh calls keep a single subscription. flagDone
                    // stops the block below from overriding what ChangeDataEvent sets.
                    if (EnabledBoolPropertyName != null && Dispaccio.Instance.ViewModelOneInstance != null)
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
                    else if (Dispaccio.Instance.ViewModelOneInstance != null && UserLevelEnabled <= Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel)
                    {
                        // A menu command is enabled only if its menu name resolves to a
                        // DistributionFunction in Production_work or Dev_work mode. For example,
                        // in "MENU=#=Setup" IndexOf finds "=#=" at 4, so the name starts at 7 and
                        // is "Setup". Null CommandArgs, or one with neither marker, leaves
                        // hasToDisable true.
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
                else
                {
                    // With AlwaysEnabled set, a positive UserLevelEnabled still requires the
                    // current user level to reach it, and without a view model the flag stays
                    // true. A UserLevelEnabled of zero or less enables the button.
                    if (UserLevelEnabled > 0)
                    {
                        if (Dispaccio.Instance.ViewModelOneInstance != null)
                        {
                            if (UserLevelEnabled <= Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel)
                            {
                                hasToDisable = false;
                            }
                            else
                            {
                                hasToDisable = true;
                            }
                        }
                    }
                    else
                    {
                        hasToDisable = false;
                    }
                }
                // A disabled button is also dimmed by setting the grid opacity to 0.2.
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
                // Binds btn.Background to a named property holding a brush name, converted by
                // BrushNameToBrushConverter. Like the enabled logic, this is reached only outside
                // the designer.
                if (BackgroundButtonColorProperty != null)
                {
                    Binding bnd = new Binding(BackgroundButtonColorProperty);
                    bnd.Converter = new BrushNameToBrushConverter();
                    btn.SetBinding(Button.BackgroundProperty, bnd);
                }

            }));

        }

        /// <summary>
        /// Reacts to changes of the bound btn.AllowDrop value. The control is enabled at full
        /// opacity only while that value is true and hasToDisable is false, and is otherwise
        /// disabled and dimmed. Refresh calls it with null arguments to apply the current value.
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
        /// <summary>
        /// When an image property name is set and Tag is not null, copies the Tag value into
        /// ImgName, then reloads the image. With a null Tag, the previous ImgName is reloaded
        /// unchanged.
        /// </summary>
        private void ChangeImgEvent(object sender, EventArgs e)
        {
            if ((ImgNamePropertyName != null) && (btn.Tag != null))
            {
                ImgName = btn.Tag.ToString();
            }
            CaricaImg(ref Img);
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

        public override void btn_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            base.btn_PreviewMouseRightButtonDown(sender, e);
        }
    }
}

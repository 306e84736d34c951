/*
 * Base for the push-button controls. It holds the settings they share (text, command argument,
 * enabling property name, function key, style) and exposes SelectedFunction and IsFlashingActive
 * as dependency properties so they can be bound. It turns the button's click and preview mouse
 * events into its own events. VerifyUserLevel shows or collapses the control by comparing its
 * UserLevel with the application's, and SetColors picks a named application style from ButtonStyle
 * and UserLevel. ChangeDataEvent does nothing here; subclasses override it to react when the bound
 * enabling value changes.
 */
using Seltefen;
using Seltefen.Priv;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GalneLix
{
    public class ucPulsanteBase : ucBase
    {
        /// <summary>
        /// Registered with no metadata, so the getter reads the bool default of false until a value
        /// or binding is set.
        /// </summary>
        public static readonly DependencyProperty SelectedFunctionProperty = DependencyProperty.Register("SelectedFunction",
                                                                                                        typeof(bool),
                                                                                                        typeof(ucPulsanteBase));

        public static readonly DependencyProperty IsFlashingActiveProperty = DependencyProperty.Register("IsFlashingActive",
                                                                                                        typeof(bool),
                                                                                                        typeof(ucPulsanteBase));
        protected bool isBindingBackgroundDone = false;

        protected bool isEnabledLinked = false;


        public bool SelectedFunction
        {
            get
            {
                return (bool)GetValue(SelectedFunctionProperty);
            }
            set
            {
                SetValue(SelectedFunctionProperty, value);
            }
        }

        public bool IsFlashingActive
        {
            get
            {
                return (bool)GetValue(IsFlashingActiveProperty);
            }
            set
            {
                SetValue(IsFlashingActiveProperty, value);
            }
        }

        /// <summary>
        /// Subclasses set this during refresh to record that the button must be disabled. A
        /// ChangeDataEvent override may combine it with the bound value.
        /// </summary>
        protected bool hasToDisable
        {
            get;
            set;
        }

        /// <summary>
        /// Property path that subclasses bind to the button's AllowDrop and then use to enable or
        /// disable the button.
        /// </summary>
        public string EnabledBoolPropertyName { get; set; }

        public string Text { get; set; }

        /// <summary>
        /// Passed as the button's command parameter. Subclasses read its "MENU=#=" or "FUNC=#="
        /// form to decide whether the button is enabled.
        /// </summary>
        public string CommandArgs { get; set; }

        /// <summary>
        /// When true, subclasses skip every enabling check and keep the button enabled.
        /// </summary>
        public bool AlwaysEnabled { get; set; }

        public Key KeyFunctionCode { get; set; }

        public string BackgroundButtonColorProperty { get; set; }

        public EnumButtonStyle ButtonStyle { get; set; }

        public virtual void btn_Click(object sender, RoutedEventArgs e)
        {
            if (OnBtnClick != null)
                this.OnBtnClick.Invoke(this, e);
        }

        public virtual void btn_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (OnBtnPreviewMouseDown != null)
                this.OnBtnPreviewMouseDown.Invoke(null, null);
        }

        public virtual void btn_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (OnBtnPreviewMouseUp != null)
                this.OnBtnPreviewMouseUp.Invoke(null, null);
        }

        public virtual void btn_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (OnBtnPreviewMouseRightButtonDown != null)
                this.OnBtnPreviewMouseRightButtonDown.Invoke(null, null);
        }

        protected override void VerifyUserLevel()
        {
           // Queued with BeginInvoke, so visibility changes after the call returns. The control is
           // visible when its UserLevel is at or below the application's current level and
           // collapsed otherwise. When IgnoreUsersLevel is set, or there is no view model or
           // application status yet, visibility stays as it was.
           this.Dispatcher.BeginInvoke(
               new Action(() =>
               {
                if (!this.IgnoreUsersLevel)
                {
                    if (Dispaccio.Instance.ViewModelOneInstance != null)
                    {
                        if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus != null)
                        {
                            if (this.UserLevel <= Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel)
                            {
                                this.Visibility = Visibility.Visible;
                            }
                            else
                            {
                                this.Visibility = Visibility.Collapsed;
                            }
                        }
                    }
                }
               }));
        }

        public event EventHandler OnBtnClick;

        public event EventHandler OnBtnPreviewMouseDown;

        public event EventHandler OnBtnPreviewMouseUp;

        public event EventHandler OnBtnPreviewMouseRightButtonDown;

        /// <summary>
        /// Empty here, so registering it as a change handler has no effect until a subclass
        /// overrides it.
        /// </summary>
        protected virtual void ChangeDataEvent(object sender, EventArgs e)
        {

        }

        protected virtual void SetColors(ref Button btn)
        {
            // None leaves the style untouched. Fondo and Top apply their own named styles and
            // stop. Lateral, and any value without a case, falls through to the user-level styles
            // below. Each style is applied only if its resource exists, so a missing key keeps the
            // current style.
            switch (this.ButtonStyle)
            {
                case EnumButtonStyle.None:
                    return;
                case EnumButtonStyle.Lateral:
                    break;
                case EnumButtonStyle.Fondo:
                    {
                        if (Application.Current.Resources["btnStileMain"] != null)
                            btn.Style = (Style)Application.Current.Resources["btnStileMain"];

                        return;
                    }

                case EnumButtonStyle.Top:
                    {
                        if (Application.Current.Resources["btnStileMenu"] != null)
                            btn.Style = (Style)Application.Current.Resources["btnStileMenu"];
                        return;
                    }
            }

            // EXPERT is tested for equality first. Every level at or above SUPEREXPERT then takes
            // the super-expert style, and all other levels take the standard style.
            if (this.UserLevel == EnumUserLevel.EXPERT)
            {
                if (Application.Current.Resources["btnStileFunctionExpert"] != null)
                    btn.Style = (Style)Application.Current.Resources["btnStileFunctionExpert"];

                return;
            }

            if (this.UserLevel >= EnumUserLevel.SUPEREXPERT)
            {
                if (Application.Current.Resources["btnStileFunctionSuperExpert"] != null)
                    btn.Style = (Style)Application.Current.Resources["btnStileFunctionSuperExpert"];

                return;
            }

            if (Application.Current.Resources["btnStileFunctionStandard"] != null)
                btn.Style = (Style)Application.Current.Resources["btnStileFunctionStandard"];
        }
    }
}

/*
 * A list box that shows a parameter's options and selected value. Each queued Refresh sets
 * visibility, then has the named parameter fill its options. The first call binds the list's
 * items, selection and enabled state to that parameter; later calls re-read those bindings through
 * ReDo. The background is recoloured when the user level changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace GalneLix
{
    public partial class ucParaListBox : ucBase
    {
        public ucParaListBox()
        {
            InitializeComponent();
            this.LevelCreate = Seltefen.EnumUserLevel.dev;
        }
        private void ucBase_Loaded(object sender, RoutedEventArgs e)
        {
            if (!loaded)
            {
                loaded = true;
                if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this)) return;
                // AlwaysVisible skips the initial hiding.
                if (!AlwaysVisible) this.Visibility = Visibility.Hidden;
                Refresh();
            }
        }
        public override void Refresh()
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                
                // The visibility binding is rebuilt on every Refresh here, not only the first
                // time.
                if (VisibleBoolPropertyName != null)
                {
                    Binding bShowSetPoint = new Binding(VisibleBoolPropertyName);
                    bShowSetPoint.Converter = new BoolToVisibilityConverter();
                    this.SetBinding(UserControl.VisibilityProperty, bShowSetPoint);
                }
                else VerifyUserLevel();

                if (ParamName != null)
                {
                    // The name is looked up first as a Parametro and then as a ParametroEx.
                    // Whichever is found gets SetOptions called before the bindings read its
                    // Options.
                    Seltefen.Parametro p = Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(ParamName);
                    if (p != null) p.SetOptions();
                    else
                    {
                        Seltefen.ParametroEx paramEX = Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroEXByName(ParamName);
                        if (paramEX != null) paramEX.SetOptions();
                    }
                }
                if (!initialized)
                {
                    // The string overload builds a Binding from the path. SelectedItem binds
                    // two-way by default, so a choice in the list is written back to
                    // SelectedValue.
                    lbValue.SetBinding(ListBox.ItemsSourceProperty, ParamName + ".Options");
                    lbValue.SetBinding(ListBox.SelectedItemProperty, ParamName + ".SelectedValue");
                    lbValue.SetBinding(ListBox.IsEnabledProperty, ParamName + ".Enabled");
                    initialized = true;
                }
                else ReDo();

                if (LevelCreate != Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel)
                {
                    SetLevelColor(lbValue, ucBase.ForeBack.Back);
                    LevelCreate = Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel;
                }
            }));
        }

        /// <summary>
        /// Valid only after the first Refresh has created all three bindings; before that,
        /// GetBindingExpression returns null.
        /// </summary>
        protected override void ReDo()
        {
            lbValue.GetBindingExpression(ListBox.ItemsSourceProperty).UpdateTarget();
            lbValue.GetBindingExpression(ListBox.SelectedItemProperty).UpdateTarget();
            lbValue.GetBindingExpression(ListBox.IsEnabledProperty).UpdateTarget();

        }
    }
}

/*
 * A combo box bound to a named parameter's option list. The first load hides it unless
 * AlwaysVisible is set and queues Refresh. Each Refresh sets visibility, has the matching
 * parameter rebuild its options, binds the combo on the first pass and re-reads those bindings on
 * later passes. It also recolors the background whenever the user level differs from LevelCreate.
 */
using Seltefen;
using Seltefen.Priv;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for ucParaDropDown.xaml
    /// </summary>
    public partial class ucParaDropDown : ucBase
    {
        public ucParaDropDown()
        {
            InitializeComponent();
            // Starting at COSTRUTTORE means the first Refresh recolors the combo unless the
            // current user level is already COSTRUTTORE.
            LevelCreate = EnumUserLevel.COSTRUTTORE;
        }

        private void ucBase_Loaded(object sender, RoutedEventArgs e)
        {
            if (!loaded)
            {
                loaded = true;
                if (DesignerProperties.GetIsInDesignMode(this))
                    return;
                if (!AlwaysVisible)
                    Visibility = Visibility.Hidden;
                Refresh();
            }
        }

        public override void Refresh()
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // When VisibleBoolPropertyName is set, a bool at that path drives Visibility
                // through the converter, and the user-level check is skipped.
                if (VisibleBoolPropertyName != null)
                {
                    Binding b = new Binding();
                    b.Path = new PropertyPath(VisibleBoolPropertyName);
                    b.Converter = new BoolToVisibilityConverter();
                    SetBinding(VisibilityProperty, b);
                }
                else
                    VerifyUserLevel();

                if (ParamName != null)
                {
                    // Parametro is tried first and ParametroEx only when no Parametro has that
                    // name; if neither exists, no options are set.
                    Parametro par = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(ParamName);
                    if (par != null)
                        par.SetOptions();
                    else
                    {
                        ParametroEx parEx = Dispaccio.Instance.ViewModelOneInstance.GetParametroEXByName(ParamName);
                        if (parEx != null)
                            parEx.SetOptions();
                    }
                }

                // Cablaggio dei comandi
                if (!initialized)
                {
                    cbValue.SetBinding(ItemsControl.ItemsSourceProperty, ParamName + ".Options");
                    cbValue.SetBinding(Selector.SelectedItemProperty, ParamName + ".SelectedValue");
                    cbValue.SetBinding(IsEnabledProperty, ParamName + ".Enabled");
                    initialized = true;
                }
                else
                    ReDo();
                // Storing the level after recoloring means SetLevelColor runs again only when the
                // user level changes.
                if (LevelCreate != Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel)
                {
                    SetLevelColor(cbValue, ForeBack.Back);
                    LevelCreate = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel;
                }
            }));
        }

        /// <summary>
        /// UpdateTarget re-reads each source value. This needs the first Refresh to have set all
        /// three bindings, because GetBindingExpression returns null for an unbound property.
        /// </summary>
        protected override void ReDo()
        {
            cbValue.GetBindingExpression(ItemsControl.ItemsSourceProperty).UpdateTarget();
            cbValue.GetBindingExpression(Selector.SelectedItemProperty).UpdateTarget();
            cbValue.GetBindingExpression(IsEnabledProperty).UpdateTarget();
        }

        public override void cbValue_SelectionChanged(object sender, RoutedEventArgs e)
        {
            base.cbValue_SelectionChanged(sender, e);
        }
    }
}

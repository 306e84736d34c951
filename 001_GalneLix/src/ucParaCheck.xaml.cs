/*
 * A checkbox bound to a named parameter. On its first load outside the designer, the control is
 * hidden and Refresh is queued; Refresh runs VerifyUserLevel and binds the check state to
 * ParamName's ValueBool and the enabled state to its Enabled.
 */
using Seltefen;
using System;
using System.ComponentModel;
using System.Windows;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for ucParaCheck.xaml
    /// </summary>
    public partial class ucParaCheck : ucBase
    {

        public ucParaCheck()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (!loaded)
            {
                loaded = true;
                if (DesignerProperties.GetIsInDesignMode(this))
                    return;
                Visibility = Visibility.Hidden;
                Refresh();
            }
        }

        public override void Refresh()
        {
            // BeginInvoke runs this work later on the UI thread, and each call replaces both
            // bindings afresh.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                VerifyUserLevel();
                ckValue.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, ParamName + ".ValueBool");               
                ckValue.SetBinding(IsEnabledProperty, ParamName + ".Enabled");               
            }));
        }
    }
}

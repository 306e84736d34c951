/*
 * A text box bound to a parameter value; its edits reach the source when Enter is released. The
 * first load outside the designer hides the control and queues Refresh, which runs VerifyUserLevel
 * and binds the text unless ParamName is null.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for ucParaTextbox.xaml
    /// </summary>
    public partial class ucParaTextbox : ucBase
    {

        public ucParaTextbox()
        {
            InitializeComponent();
        }

        private void ucBase_Loaded(object sender, RoutedEventArgs e)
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
            Dispatcher.BeginInvoke(new Action(() =>
            {
                VerifyUserLevel();

                if (!initialized)
                {
                    // A ParamName that contains a dot is used as a full path; otherwise ".Value"
                    // is appended. For example, "Speed" binds to "Speed.Value", and "Motor.Speed"
                    // binds to itself.
                    if (ParamName == null)
                        initialized = false;// Avoid changing value if not set
                    else
                    if (ParamName.Contains("."))
                        txValue.SetBinding(System.Windows.Controls.TextBox.TextProperty, ParamName);
                    else
                        txValue.SetBinding(System.Windows.Controls.TextBox.TextProperty, ParamName + ".Value");
                }
            }));
        }

        /// <summary>
        /// Simula l'ENT per il rispetto del UC
        /// </summary>
        public void SimulaEnter()
        {
            // Builds a Return key event with timestamp 0 and a null sender, using the active
            // source or the text box's own presentation source, so callers can commit the text
            // without a real key press.
            txValue_PreviewKeyUp(null, new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource ?? PresentationSource.FromVisual(txValue), 0, Key.Return));

        }


        private void txValue_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Return)
            {
                // UpdateSource writes the current text to the bound property; when no binding was
                // set, as with a null ParamName, the expression is null and nothing is written.
                BindingExpression exp = BindingOperations.GetBindingExpression(txValue, System.Windows.Controls.TextBox.TextProperty);
                if (null != exp)
                {
                    exp.UpdateSource();
                }
            }
        }
    }
}

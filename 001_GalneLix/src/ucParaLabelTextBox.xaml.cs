/*
 * Shows a translated title beside a textbox bound to a named parameter's value. Pressing Return
 * writes the typed text back. The write goes through the view model's parameter lookup when the
 * name resolves, and through the textbox binding otherwise. SimulaEnter lets callers trigger that
 * same write-back in code.
 */
using Seltefen;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per ucParaLabelTextbox.xaml
    /// </summary>
    public partial class ucParaLabelTextbox : ucBase
    {
        public ucParaLabelTextbox()
        {
            InitializeComponent();
        }
        private void ucBase_Loaded(object sender, RoutedEventArgs e)
        {
            if (loaded)
                return;
            loaded = true;
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
            {
                lblTitle.TradCode = this.ParamName.Replace("_", "__");
                return;
            }
            // ForceSingleLine is copied to the label only once, at first load.
            lblTitle.ForceSingleLine = ForceSingleLine;
            this.Visibility = Visibility.Collapsed;
            Refresh();
        }
        public override void Refresh()
        {
            this.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                base.VerifyUserLevel();
                if (this.TradCode != null)
                {
                    this.lblTitle.TradCode = this.TradCode;
                }
                else if (this.ParamName != null)
                {
                    this.lblTitle.ParamName = this.ParamName + ".Description";
                }
                // The initialized flag means the text binding is created once, on the first
                // Refresh, and later calls only update the title and user level.
                if (!this.initialized)
                {
                    if (this.ParamName.Contains("."))
                    {
                        this.txValue.SetBinding(TextBox.TextProperty, this.ParamName);
                    }
                    else
                    {
                        this.txValue.SetBinding(TextBox.TextProperty, this.ParamName + ".Value");
                    }
                    this.initialized = true;
                }
            })
            );
        }

        public void SimulaEnter()
        {
            // Builds a synthetic Return key-up with timestamp 0 and a null sender. It uses the
            // active keyboard source, or the textbox's own source when there is none.
            this.txValue_PreviewKeyUp(null, new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource ?? PresentationSource.FromVisual(txValue), 0, Key.Return));
        }
        private void txValue_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // In WPF, Key.Return and Key.Enter share one value, so either test matches.
            if (e.Key == Key.Return || e.Key == Key.Enter)
            {
                // A parameter found by name receives the raw text through UpdateValue. Otherwise
                // the Text binding is pushed to its source, and if there is no binding nothing is
                // written.
                var p1 = Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(ParamName);
                if (p1 != null)
                    p1.UpdateValue(txValue.Text);
                else
                {
                    var bx = BindingOperations.GetBindingExpression(txValue, TextBox.TextProperty);
                    if (bx != null)
                        bx.UpdateSource();
                }
            }
        }
    }
}

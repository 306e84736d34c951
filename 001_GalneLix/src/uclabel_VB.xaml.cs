/*
 * A text label whose text comes from a translation code or from a data binding. Load sets colour
 * and alignment, then calls Refresh. Refresh, posted to the dispatcher, either writes translated
 * text or binds once to a ParamName path. On later calls ReDo only re-reads that binding.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace GalneLix
{
    public partial class ucLabel_VB : ucBase
    {
        /// <summary>
        /// Optional second translation code whose text is appended after the TradCode text.
        /// </summary>
        public string TradCode2 { get; set; }
        public bool IsDescription { get; set; }
        public ucLabel_VB()
        {
            InitializeComponent();
        }

        public void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

            if (!loaded)
            {
                loaded = true;
                lblTitle.Foreground = TextColor; 
                // In the designer the raw code or name is shown as text, so the translation
                // service and bindings are never touched there.
                if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
                {
                    if (TradCode != null) lblTitle.Text = TradCode;
                    else lblTitle.Text = ParamName;
                    return;
                }
                lblTitle.TextAlignment = TxAligment;
                Refresh();
            }

        }
        public override void Refresh()
        {

            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                txChangeHandled = false;
                if (TradCode != null)
                {
                    // TradCode takes priority, so a set TradCode means the text is translated and
                    // any ParamName binding path is skipped.
                    lblTitle.Text = Seltefen.Priv.Dispaccio.Instance.GetTranslation(TradCode);
                    if (TradCode2 != null)
                    {
                        // Adds a space only after a trailing period: "Pressure." and "bar" become
                        // "Pressure. bar", while "Pressure" and "bar" become "Pressurebar".
                        if (lblTitle.Text.EndsWith("."))
                        {
                            lblTitle.Text += " ";
                        }
                        lblTitle.Text += Seltefen.Priv.Dispaccio.Instance.GetTranslation(TradCode2);
                    }
                }
                else if ((ParamName != null) && (!initialized))
                {
                    // A name with a dot is used as a full binding path; a bare name such as "Temp"
                    // is bound to "Temp.Description".
                    if (ParamName.Contains("."))
                    {
                        Binding bStandTime = new Binding(ParamName);
                        bStandTime.Mode = BindingMode.OneWay;
                        lblTitle.SetBinding(TextBox.TextProperty, bStandTime);
                    }
                    else
                    {
                        Binding bStandTime = new Binding(ParamName + ".Description");
                        bStandTime.Mode = BindingMode.OneWay;
                        lblTitle.SetBinding(TextBox.TextProperty, bStandTime);
                    }

                    // Marks the binding as created so later Refresh calls go to ReDo instead of
                    // binding again.
                    initialized = true;
                }
                else ReDo();
                // Runs last in the queued action, after the text or binding has been set.
                VerifyUserLevel();
            }));
        }
        /// <summary>
        /// Pushes the current source value into the text again. When no binding was ever set, the
        /// expression is null and nothing happens.
        /// </summary>
        protected override void ReDo()
        {
            BindingExpression expr = lblTitle.GetBindingExpression(TextBox.TextProperty);
            if (expr != null) expr.UpdateTarget();
        }
    }
}

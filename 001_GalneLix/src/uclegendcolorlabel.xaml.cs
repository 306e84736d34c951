/*
 * A legend entry: a caption taken from a translation code or a parameter name, beside a rectangle
 * filled with a named brush. Refresh and the overridden VerifyUserLevel each post their work to
 * the dispatcher. VerifyUserLevel binds visibility to a bool property when VisibleBoolPropertyName
 * is set, and otherwise uses the base user-level rule.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;



namespace GalneLix
{
    public partial class ucLegendColorLabel : ucBase
    {
        public ucLegendColorLabel()
        {
            InitializeComponent();
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (!loaded)
            {
                loaded = true;
                if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this)) return;
                Refresh();
            }
        }
        public override void Refresh()
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Unlike the other labels, ParamName is passed through without a ".Description"
                // suffix.
                if (TradCode != null) lblTitle.TradCode = TradCode;
                else lblTitle.ParamName = ParamName;
                if ((BrushName != null))
                {
                    // The converter is called directly, outside any binding, so target type,
                    // parameter and culture are passed as null.
                    BrushNameToBrushConverter converter = new BrushNameToBrushConverter();
                    rec.Fill = (Brush)converter.Convert(BrushName, null, null, null);
                }
                
                // VerifyUserLevel queues a second dispatcher action, so the visibility update runs
                // after the rest of this one.
                VerifyUserLevel();
            }));
        }

        protected override void VerifyUserLevel()

        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // With a bool property name set, visibility follows that property through
                // BoolToVisibilityConverter and the user-level check is skipped entirely.
                if (VisibleBoolPropertyName != null)
                {
                    Binding bShowSetPoint = new Binding(VisibleBoolPropertyName);
                    bShowSetPoint.Converter = new BoolToVisibilityConverter();
                    this.SetBinding(UserControl.VisibilityProperty, bShowSetPoint);
                }
                else base.VerifyUserLevel();
            }));
        }
    }
}

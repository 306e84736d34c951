/*
 * A label that shows a parameter's measured value. In the designer it only shows ParamName as a
 * translation code. At runtime, the first load copies layout settings to the inner label, hides
 * the control and queues Refresh, which points the label at ParamName plus ".ValueMeasure".
 */
using System;
using Seltefen;
using System.ComponentModel;
using System.Windows;


namespace GalneLix
{
    /// <summary>
    /// Interaction logic for ucParaLabel.xaml
    /// </summary>
    public partial class ucParaLabel : ucBase
    {
        public ucParaLabel()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (!loaded)
            {
                loaded = true;
                if (DesignerProperties.GetIsInDesignMode(this))
                {
                    lblValue.TradCode = ParamName;
                    return;
                }
                // These settings are copied only once, so later changes to them on this control do
                // not reach lblValue.
                lblValue.ForceSingleLine = ForceSingleLine;
                lblValue.MaxFontSize = MaxFontSize;
                lblValue.TxAligment = TxAligment;
                lblValue.TextColor = TextColor;
                Visibility = Visibility.Hidden;
                Refresh();
            }
        }

        public override void Refresh()
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                VerifyUserLevel();
                lblValue.ParamName = ParamName + ".ValueMeasure";
            }));
        }
    }
}

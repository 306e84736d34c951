/*
 * Places a cursor along a bar according to OBDLAMBDA2, redrawing on first load, on resize and,
 * while the control is visible, on each change of that parameter. Drawing is queued on the
 * control's Dispatcher, so it runs on the UI thread whichever thread calls Disegna. Becoming
 * visible subscribes to the parameter's OnChange and becoming hidden unsubscribes.
 */
using System;
using Seltefen.Priv;
using Seltefen.Common;
using Seltefen;
using System.Windows;
using System.Windows.Media.Animation;



namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per LambdaCursorGroupB.xaml
    /// </summary>
    public partial class LambdaCursorGroupB : gcBase
    { 
        public LambdaCursorGroupB()
        {
            InitializeComponent();
        }

        public override void gcBase_Loaded(object sender, RoutedEventArgs e)
        {
            // The loaded flag keeps this first draw, hide and refresh to one run even if Loaded
            // fires again.
            if (!loaded)
            {
                loaded = true;
                if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
                {
                    return;
                }
                Disegna();
                this.Visibility = System.Windows.Visibility.Hidden;
                this.Refresh();
            }
        }
        void p_OnChange(object sender, EventArgs e)
        {
            Disegna();
        }

        void Disegna()
        {
            
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                ucBoxLambdaCursor barra;
               
                barra = this.barra;



                if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
                {
                    return;
                }

                double valMax = 1; // valore massimo

                double ist;

                string valore = SELTEFENConvert.ToString((Dispaccio.Instance.ViewModelOneInstance.OBDLAMBDA2 as ParametroEx).Value);

                string[] lines = valore.Split(new string[] { "\n", "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

                // Only the first non-empty line of the value is parsed, with the current culture;
                // an empty value or a failed parse hides the cursor and treats the reading as 0.
                if (lines.Length > 0 && double.TryParse(lines[0], out ist))
                {
                    barra.cursore.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    barra.cursore.Visibility = System.Windows.Visibility.Hidden;
                    ist = 0;
                }


                // With valMax 1 the reading is a fraction of the bar width: width 300 and reading
                // 0.5 give w = 150.
                double w = barra.rec.ActualWidth * ist / valMax;
                // Guards against NaN, e.g. when the parsed text is NaN.
                if (double.IsNaN(w))
                {
                    w = 0;
                }
                // dim is half the cursor width; the clamp keeps the cursor inside the bar: width
                // 300 gives dim 15, so w stays in 15..285, and a reading of 1.2 (w = 360) is moved
                // to 285.
                double dim = barra.rec.ActualWidth / 20;
                if (w - dim < 0)
                    w = dim;
                else if (w + dim > barra.rec.ActualWidth)
                    w = barra.rec.ActualWidth - dim;
                var m = barra.rec.Margin;
                m.Top = 0;
                m.Bottom = 0;
                m.Left = w - dim;
                // Left = w - dim and Right = width - Left - 2·dim make the cursor 2·dim wide and
                // centred on w: width 300 and w 150 give Left 135 and Right 135.
                m.Right = barra.rec.ActualWidth - m.Left - (dim * 2);
                barra.cursore.Margin = m;
            }));

        }

        #region BINDING
        private void gcBase_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Disegna();

        }


        #endregion

        private void gcBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            if ((bool)e.NewValue)
            {
                // Draws at once because changes made while hidden were not followed; each hide
                // removes the handler that the previous show added.
                Disegna();
                (Dispaccio.Instance.ViewModelOneInstance.OBDLAMBDA2 as ParametroEx).OnChange += p_OnChange;
            }
            else
                (Dispaccio.Instance.ViewModelOneInstance.OBDLAMBDA2 as ParametroEx).OnChange -= p_OnChange;
        }

    }
}

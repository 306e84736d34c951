/*
 * A scroll bar bound two-way to a parameter's ValueDouble. On its first load it copies its range
 * and step settings to the inner scroll bar, sets visibility from a bool property or the user
 * level, binds the value and marks the matching parameter to delay its ECU write. Scrolling starts
 * a short background thread that shows and then closes an update message.
 */
using Seltefen;
using Seltefen.Priv;
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for ucParaScrollBar.xaml
    /// </summary>
    public partial class ucParaScrollBar : ucBase
    {
        /// <summary>
        /// These plain properties are read only at the first Loaded event, so they must be set
        /// before then; later changes are not applied to the scroll bar.
        /// </summary>
        public double LargeChange { get; set; }
        public double SmallChange { get; set; }

        public double Minimum { get; set; }
        public double Maximum { get; set; }

        public double ViewportSize { get; set; }


        /// <summary>
        /// Holds the last message thread started; a new thread starts only when none exists or the
        /// previous one has finished.
        /// </summary>
        private Thread t = null;
        public ucParaScrollBar()
        {
            InitializeComponent();
        }

        private void ucBase_Loaded(object sender, RoutedEventArgs e)
        {

            // Imposto il valore dello ScrollBar solo lla prima creazione
            if (!loaded)
            {
                loaded = true;
                // This copy also runs in the designer, because it comes before the design-mode
                // check.
                scrollValue.LargeChange = LargeChange;
                scrollValue.SmallChange = SmallChange;

                scrollValue.Minimum = Minimum;
                scrollValue.Maximum = Maximum;

                scrollValue.ViewportSize = ViewportSize;

                if (!DesignerProperties.GetIsInDesignMode(this))
                {
                    if (VisibleBoolPropertyName != null)
                    {
                        Binding b = new Binding(VisibleBoolPropertyName);
                        b.Converter = new BoolToVisibilityConverter();
                        SetBinding(VisibilityProperty, b);
                    }
                    else
                        VerifyUserLevel();

                    // Cabla il ValueSource dello ScrollBar al parametro del parametro
                    Binding myBinding = new Binding(ParamName + ".ValueDouble");
                    myBinding.Mode = BindingMode.TwoWay;
                    // TwoWay lets dragging the scroll bar write back to ValueDouble as well as
                    // show it.
                    scrollValue.SetBinding(RangeBase.ValueProperty, myBinding);
                    // Al parametro si disabilita l'invio diretto del dato appena viene modificato
                    Parametro param = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(ParamName);
                    if (param != null)
                        param.DelayWriteIntoECU = true;
                    else
                    {
                        ParametroEx parEx = Dispaccio.Instance.ViewModelOneInstance.GetParametroEXByName(ParamName);
                        if (parEx != null)
                            parEx.DelayWriteIntoECU = true;
                    }
                }
            }
        }

        private void scrollValue_Scroll(object sender, ScrollEventArgs e)
        {
            // A burst of Scroll events within about 500 ms starts only one thread, because later
            // events find it still alive. The thread waits 100 ms before showing the message and
            // 400 ms more before closing it.
            if (t == null || !(t.IsAlive))
            {
                t = new Thread(() =>
                {
                    Thread.Sleep(100);
                    Dispaccio.Instance.CommonUseIntance.UpdateMSGShow();
                    Thread.Sleep(400);
                    Dispaccio.Instance.CommonUseIntance.UpdateMSGClose();
                });
                t.Start();
            }
        }        
    }
}

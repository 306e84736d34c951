namespace GalneLix
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Threading;
    using System.ComponentModel;
    using Seltefen;
    using Seltefen.Common;
    using Seltefen.Priv;
    using Seltefen.Models;
    using System.Threading;

    /// <summary>
    /// Logica di interazione per ucParaScrollBar_MODBinding.xaml
    /// </summary>
    public partial class ucParaScrollBar_MODBinding : ucBase
    {
        /// <summary>
        /// Background worker that shows and then closes the update notice; one instance at a time,
        /// a new one starts only when the previous has finished.
        /// </summary>
        private Thread t;
        #region Properties

        /// <summary>
        /// Plain properties copied once into the inner ScrollBar on first load; changing them
        /// afterwards has no effect on the ScrollBar.
        /// </summary>
        public double LargeChange { get; set; }
        public double SmallChange { get; set; }
        public double Minimum { get; set; }
        public double Maximum { get; set; }
        public double ViewportSize { get; set; }

        #endregion

        #region Constructor

        public ucParaScrollBar_MODBinding()
        {
            InitializeComponent();
        }

        #endregion

        #region Event Methods

        private void ucBase_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the control is re-parented; the flag keeps the range
            // setup and parameter hookup to the first time.
            if (!this.loaded)
            {
                this.loaded = true;

                this.scrollValue.LargeChange = LargeChange;
                this.scrollValue.SmallChange = SmallChange;
                this.scrollValue.Minimum = Minimum;
                this.scrollValue.Maximum = Maximum;
                this.scrollValue.ViewportSize = ViewportSize;

                if (!DesignerProperties.GetIsInDesignMode(this))
                {
                    // The hidden parameter textbox does the actual read and write of the value;
                    // the scrollbar only drives it through its text.
                    this.Fittizia.ParamName = this.ParamName;
                    this.Fittizia.txValue.Visibility = Visibility.Collapsed;
                    // Initial scrollbar position comes from the parameter's current text, so the
                    // ScrollBar range must already be set above or the value gets clamped to the
                    // default range.
                    this.scrollValue.Value = SELTEFENConvert.ToDouble(this.Fittizia.txValue.Text);

                    Parametro oParametro = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(this.ParamName);
                    if (oParametro != null)
                    {
                        // Marks the parameter so its ECU write is deferred, avoiding a write on
                        // every intermediate value while dragging; looked up first as a normal
                        // parameter, then as an extended one, and left alone if neither exists.
                        oParametro.DelayWriteIntoECU = true;
                    }
                    else
                    {
                        ParametroEx param = Dispaccio.Instance.ViewModelOneInstance.GetParametroEXByName(this.ParamName);
                        if (param != null)
                        {
                            param.DelayWriteIntoECU = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rounds the scrollbar value to an integer, e.g. 12.6 becomes "13", and commits it by
        /// simulating Enter on the hidden textbox.
        /// </summary>
        public void scrollValue_Event()
        {
            this.Fittizia.txValue.Text = SELTEFENConvert.ToInt32(this.scrollValue.Value).ToString();
            this.Fittizia.SimulaEnter();
        }

        private void scrollValue_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Disabled during the commit to block further input; it is re-enabled at the end of
            // this same handler, before the notice thread runs.
            scrollValue.IsEnabled = false;
            scrollValue_Event();
            // Skips starting a second notice thread while one is still alive, so rapid releases do
            // not stack show/close pairs.
            if (t == null || !t.IsAlive)
            {
                t = new Thread(() =>
                {
                    // Notice appears about 100 ms after release and closes about 400 ms later; the
                    // calls run off the UI thread, so the show and close methods must handle their
                    // own dispatching.
                    Thread.Sleep(100);
                    Dispaccio.Instance.CommonUseIntance.UpdateMSGShow();
                    Thread.Sleep(400);
                    Dispaccio.Instance.CommonUseIntance.UpdateMSGClose();
                });
                t.Start();
            }
            scrollValue.IsEnabled = true;
        }

        private void scrollValue_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Same commit as on mouse release, written out inline rather than through
            // scrollValue_Event.
            scrollValue.IsEnabled = false;
            this.Fittizia.txValue.Text = SELTEFENConvert.ToInt32(this.scrollValue.Value).ToString();
            this.Fittizia.SimulaEnter();
            if (t == null || !t.IsAlive)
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
            scrollValue.IsEnabled = true;
        }
        #endregion
    }
}

/*
 * Shows an update notice that hides itself. Its text is set on load and again each time the window
 * becomes visible. Offline it hides as soon as it appears; otherwise a 30-second timer hides it.
 * Every hide stops the timer, so each showing starts a fresh countdown.
 */
using Seltefen.Priv;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace GalneLix
{
    /// <summary>
    /// Interaction logic for MsgUpdate.xaml
    /// </summary>
    public partial class MsgUpdate : Window
    {
        /// <summary>
        /// Each Tick hides the window, which raises IsVisibleChanged with false and stops the
        /// timer, so it fires at most once per showing.
        /// </summary>
        DispatcherTimer TimerSicurezzaChiusura;

        public MsgUpdate()
        {
            InitializeComponent();


            TimerSicurezzaChiusura = new DispatcherTimer();
            TimerSicurezzaChiusura.Tick += new EventHandler(TimerSicurezzaChiusura_Tick);
            TimerSicurezzaChiusura.Interval = new TimeSpan(0, 0, 30);

          this.txMessage.Foreground = StaticInfo.DefaultTextColor;
        }

        private void TimerSicurezzaChiusura_Tick(object sender, EventArgs e)
        {
            this.Hide();
        }

        public bool IsOffline { get; set; }
        public string TextToShow { get; set; }

        public void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.txMessage.Text = this.TextToShow;
        }


        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (((bool)e.NewValue) == true)
            {
                // The text is read again on every showing, so a reused window picks up a new
                // TextToShow.
                this.txMessage.Text = this.TextToShow;

                if (this.IsOffline)
                {
                    this.Hide();
                }
                else
                {
                    this.TimerSicurezzaChiusura.Start();
                }
            }
            else
            {
                // Stopping on every hide means the next showing counts the full 30 seconds again.
                this.TimerSicurezzaChiusura.Stop();
            }
        }

    }
}

/*
 * Control that, while visible, activates three adaptive maps and polls the view model once a
 * second for a pressure request. The first time it is shown, it reads all four maps. Showing it
 * starts a thread-pool timer, and each tick pauses that timer, then checks and handles
 * AdatMapReqPressure on the UI thread. The tick resumes the timer only while CanTimerRestart is
 * true. Hiding the control stops the timer, deactivates the maps and clears ADAPTIVITYAUDIO_EX.
 */
using Seltefen;
using Seltefen.Common;
using Seltefen.Priv;
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per ucAdatMAPControl.xaml
    /// </summary>
    public partial class ucAdatMAPControl : UserControl
    {
        /// <summary>
        /// A new timer is created on every show and disposed and nulled on hide; CheckStatus reads
        /// it to pause and resume itself.
        /// </summary>
        private Timer TTimer;
        /// <summary>
        /// Ensures the four ReadMap calls happen on the first show only and not on later shows.
        /// </summary>
        private bool FirstTime = true;
        /// <summary>
        /// Decides whether a tick re-arms the timer; hiding or handling a pressure request clears
        /// it, which leaves the timer paused.
        /// </summary>
        private bool CanTimerRestart = false;

        public ucAdatMAPControl()
        {
            InitializeComponent();
        }

        private void ViewBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this)) { return; }

            if ((bool)e.NewValue)
            {
                //Prima di effettuare qualsiasi operazione sulle ECU, va effettuata la "lettura di pari peso" dei valori dall'ViewModel.
                if (FirstTime)
                {
                    Dispaccio.Instance.ViewModelOneInstance.AdaptMapIsto.ReadMap();
                    Dispaccio.Instance.ViewModelOneInstance.AdaptMapGas.ReadMap();
                    Dispaccio.Instance.ViewModelOneInstance.AdaptMapBenz.ReadMap();
                    Dispaccio.Instance.ViewModelOneInstance.AdaptMapRis.ReadMap();
                    FirstTime = false;
                }

                Dispaccio.Instance.ViewModelOneInstance.AdaptMapGas.ActivateByRequest(true);
                Dispaccio.Instance.ViewModelOneInstance.AdaptMapBenz.ActivateByRequest(true);
                Dispaccio.Instance.ViewModelOneInstance.AdaptMapRis.ActivateByRequest(true);

                CanTimerRestart = true;
                // The first tick comes 1000 ms after showing, and each completed tick re-arms the
                // timer for another 1000 ms.
                TTimer = new Timer(CheckStatus, null, 1000, 1000);
            }
            else
            {
                // The flag is cleared before the timer is disposed, so a tick already running
                // inside Dispatcher.Invoke will not re-arm it.
                CanTimerRestart = false;
                TTimer.Dispose();
                TTimer = null;
                Dispaccio.Instance.ViewModelOneInstance.AdaptMapGas.ActivateByRequest(false);
                Dispaccio.Instance.ViewModelOneInstance.AdaptMapBenz.ActivateByRequest(false);
                Dispaccio.Instance.ViewModelOneInstance.AdaptMapRis.ActivateByRequest(false);
                Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYAUDIO_EX.ValueBool = false;
            }
        }

        private void CheckStatus(object stateInfo)
        {
            // The field is copied to a local because the UI thread can null TTimer between the
            // null check and the call.
            Timer timer = TTimer;
            if (timer != null)
            {
                try
                {
                    // Pausing the timer stops a second tick from starting while this one waits on
                    // the UI thread.
                    timer.Change(Timeout.Infinite, Timeout.Infinite);
                }
                catch (ObjectDisposedException)
                {
                    // The timer was disposed by a hide that raced this tick, so there is nothing
                    // left to do.
                    return;
                }
            }

            // Invoke runs synchronously on the UI thread, so the view model flag and
            // CanTimerRestart are read and written there.
            Dispatcher.Invoke(() =>
            {
                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.AdatMapReqPressure)
                {
                    new Shared().SetAdatBoxLimit();
                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.AdatMapReqPressure = false;
                    CanTimerRestart = false;//Getion del problema visivo del errore dell'Adattatore Pressione 
                }

                // With a pressure request handled, CanTimerRestart is false here, so polling stops
                // until the next show.
                if (CanTimerRestart && TTimer != null)
                {
                    TTimer.Change(1000, 1000);
                }
            });
        }
    }
}

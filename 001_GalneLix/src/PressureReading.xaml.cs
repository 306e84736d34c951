/*
 * Waits for a stable stopped condition, then writes two step parameters derived from a pressure
 * reading and closes. A System.Threading.Timer ticks once a second on a pool thread; each tick
 * pauses the timer, runs its check on the UI thread through the Dispatcher, and rearms it unless
 * isClosing is set. Ten consecutive ticks with RPM_EX at or below zero and VK_MASK true trigger
 * the write, while the button writes fixed values 5 and 10. OnClosed disposes the timer so no tick
 * outlives the window.
 */
using Seltefen;
using Seltefen.Common;
using Seltefen.Priv;
using System;
using System.Windows;
using System.Windows.Controls;

namespace GalneLix
{
    /// <summary>
    /// Logica di interazione per PressureReading.xaml
    /// </summary>
    public partial class PressureReading : Window
    {
        System.Threading.Timer TTimer;
        /// <summary>
        /// Number of consecutive qualifying ticks needed, also the progress bar maximum; at one
        /// tick per second this is about ten seconds.
        /// </summary>
        int secondiSpento = 10;
        bool isClosing = false;
        int count = 0;
        public PressureReading()
        {
            this.InitializeComponent();
            progressBar.Maximum = secondiSpento;
            progressBar.Visibility = System.Windows.Visibility.Hidden;
            TTimer = new System.Threading.Timer(
            new System.Threading.TimerCallback(CheckStatus), null, 1000, 1000);

        }

        private void CheckStatus(object stateInfo)
        {
            try
            {
                // Pausing here keeps a slow tick from overlapping the next one; any exception,
                // including a null timer after close, is swallowed by the empty catch.
                TTimer.Change(System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite); // Disable the timer as this code runs
                this.Dispatcher.Invoke((Action)(() =>
                {
                    if (Dispaccio.Instance.ViewModelOneInstance.RPM_EX.ValueDouble <= 0 && Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool)
                    {
                        count++;
                        progressBar.Visibility = System.Windows.Visibility.Visible;
                        progressBar.Value = count;
                    }
                    else
                    {
                        // Any tick outside the condition restarts the count from zero.
                        count = 0;
                        progressBar.Value = 0;
                    }
                    if (count >= secondiSpento)
                    {
                        //imposta i gradini
                        double map = Dispaccio.Instance.ViewModelOneInstance.PRESS_MAP.ValueDouble;
                        for (int i = 1; i < 16; i++)
                        {
                            if (map < i * 64)
                            {
                                // Steps come from the first band of 64 above map: map 200 first
                                // fits at i=4 (256), so skip is 1, CN gets 1 and PR gets 2; map 10
                                // gives 0 and 0, and a map of 960 or more matches no band, writes
                                // nothing, yet the window still closes.
                                int skip = i / 3;
                                Dispaccio.Instance.Plist.Add(ParametersNameList.HW_P_PC_STEP_CN.ToString(), skip);
                                Dispaccio.Instance.Plist.Add(ParametersNameList.HW_P_PC_STEP_PR.ToString(), skip * 2);
                                Dispaccio.Instance.Plist.Execute();
                                break;
                            }
                        }
                        isClosing = true;
                    }
                }));
            }
            catch { }

            if (!isClosing)
            {
                // Local copy because OnClosed may null and dispose TTimer between the check and
                // Change; the disposed case is caught.
                var t = TTimer;
                if (t != null)
                {
                    try
                    {
                        t.Change(1000, 1000); // Restart the timer
                    }
                    catch (ObjectDisposedException) { }
                }
            }
            else
            {
                try
                {
                    TTimer.Dispose();
                    TTimer = null;
                }
                catch { }
                System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
                {
                    try
                    {
                        this.Close();
                    }
                    catch
                    {
                    }
                }));
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            isClosing = true;
            var t = TTimer;
            TTimer = null;
            if (t != null)
            {
                t.Dispose();
            }
            base.OnClosed(e);
        }

        private void ucPulsanteText_OnBtnClick(object sender, EventArgs e)
        {
            isClosing = true;
            Dispaccio.Instance.Plist.Add(ParametersNameList.HW_P_PC_STEP_CN.ToString(), 5);
            Dispaccio.Instance.Plist.Add(ParametersNameList.HW_P_PC_STEP_PR.ToString(), 10);
            Dispaccio.Instance.Plist.Execute();
            System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                this.Close();
            }));
        }
    }
}

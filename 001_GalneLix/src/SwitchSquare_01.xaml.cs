/*
 * Drives a panel of LED ellipses and a buzzer from pairs of boolean parameters on a shared view
 * model, and sends a switch command when its button is clicked. Parameter change handlers turn
 * each `_0`/`_1` pair into a steady or blinking mode and store it in LedList or BUZ_ReqStatus. A
 * 100 ms timer callback, CheckStatus, reads those modes, toggles ellipse visibility on the UI
 * thread and starts beep threads. Refresh has to run before any of this works: it subscribes the
 * handlers once, syncs the stored modes and starts or resumes the timer. Hiding the control
 * disposes the timer, and showing it again calls Refresh.
 */
using Seltefen;
using Seltefen.Common;
using Seltefen.Priv;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace GalneLix
{
    public partial class SwitchSquare_01 : UserControl, IRefresh, ISwitchSquare, ISwitch
    {
        /// <summary>
        /// The display mode of one LED or of the buzzer. Steady modes are Off and On. HighSpeed
        /// toggles on every 100 ms tick, and LowSpeed toggles on every second tick.
        /// </summary>
        private enum LedStatusEnum
        {
            Off,
            On,
            HighSpeed,
            LowSpeed
        }
        /// <summary>
        /// Finds child ellipses by their name. CheckStatus uses the LedList keys as those names.
        /// </summary>
        private ChildControls ch = new ChildControls();

        /// <summary>
        /// Created by Refresh and disposed when the control is hidden. CheckStatus copies it to a
        /// local first because the field can be set to null between ticks.
        /// </summary>
        private Timer TTimer;

        /// <summary>
        /// Counts ticks from 1 to 2. When it equals 2, LowSpeed LEDs toggle and a LowSpeed beep may
        /// start, so LowSpeed runs at half the HighSpeed rate.
        /// </summary>
        private int tickCount;
        /// <summary>
        /// Maps each LED name to its requested mode. The same key is the name of the ellipse and
        /// the prefix of its two parameters, with `_0` and `_1` appended.
        /// </summary>
        private Dictionary<string, LedStatusEnum> LedList = new Dictionary<string, LedStatusEnum>();
        /// <summary>
        /// The buzzer mode requested by the LED_BUZ pair, and the mode the buzzer is acting on.
        /// PlayBeep resets the second to Off once a beep ends, so the next tick starts another
        /// beep.
        /// </summary>
        private LedStatusEnum BUZ_ReqStatus;
        private LedStatusEnum BUZ_CurrStatus;

        /// <summary>
        /// Set by Refresh once the handlers are subscribed, so that later calls to Refresh do not
        /// add them again.
        /// </summary>
        private bool init;
        /// <summary>
        /// Holds the thread that plays the current beep. A new beep starts only when this is null
        /// or no longer alive.
        /// </summary>
        Thread newWindowThread;

        public SwitchSquare_01()
        {
            InitializeComponent();

            // All LEDs start hidden, which matches the Off mode registered for each key below.
            LED_1_4.Visibility = LED_2_4.Visibility = LED_3_4.Visibility = LED_4_4.Visibility = LED_BEN.Visibility = LED_DIAG.Visibility = LED_RIS.Visibility = System.Windows.Visibility.Hidden;

            LedList.Add("LED_BEN", LedStatusEnum.Off);
            LedList.Add("LED_DIAG", LedStatusEnum.Off);
            LedList.Add("LED_RIS", LedStatusEnum.Off);
            LedList.Add("LED_1_4", LedStatusEnum.Off);
            LedList.Add("LED_2_4", LedStatusEnum.Off);
            LedList.Add("LED_3_4", LedStatusEnum.Off);
            LedList.Add("LED_4_4", LedStatusEnum.Off);
        }

        /// <summary>
        /// Runs when VK_MASK changes. It reevaluates every LED by passing its `_0` parameter as the
        /// sender, so that LED_OnChange reads both halves of the pair again.
        /// </summary>
        private void VKMASK_OnChange(object sender, EventArgs e)
        {
            for (int i = 0; i < LedList.Count; i++)
            {
                LED_OnChange(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(LedList.Keys.ElementAt(i) + "_0"), null);
            }
        }
        /// <summary>
        /// Works out an LED's mode from its two parameters. The key is the sender's name with its
        /// last two characters removed, so both "LED_BEN_0" and "LED_BEN_1" give "LED_BEN". Both
        /// true gives On, both false gives Off, only `_0` true gives HighSpeed and only `_1` true
        /// gives LowSpeed. While VK_MASK is false, every LED is forced Off whichever parameter
        /// changed. A sender with an empty name is ignored.
        /// </summary>
        private void LED_OnChange(object sender, EventArgs e)
        {
            Parametro p = (Parametro)sender;
            if (p.ParameterName != String.Empty)
            {
                if (Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool)
                {
                    string paramKey = p.ParameterName.Substring(0, p.ParameterName.Length - 2);
                    Parametro AParam = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(paramKey + "_0");
                    Parametro BParam = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(paramKey + "_1");
                    if (AParam.ValueBool && BParam.ValueBool)
                    {
                        LedList[paramKey] = LedStatusEnum.On;
                    }
                    else if (!AParam.ValueBool && !BParam.ValueBool)
                    {
                        LedList[paramKey] = LedStatusEnum.Off;
                    }
                    else if (AParam.ValueBool && !BParam.ValueBool)
                    {
                        LedList[paramKey] = LedStatusEnum.HighSpeed;
                    }
                    else if (!AParam.ValueBool && BParam.ValueBool)
                    {
                        LedList[paramKey] = LedStatusEnum.LowSpeed;
                    }
                }
                else
                {
                    for (int i = 0; i < LedList.Count; i++)
                    {
                        LedList[LedList.ElementAt(i).Key] = LedStatusEnum.Off;
                    }
                }
            }
        }
        /// <summary>
        /// Uses the same truth table as LED_OnChange for the LED_BUZ pair. It only records the
        /// request; CheckStatus acts on it at the next tick.
        /// </summary>
        private void LED_BUZ_OnChange(object sender, EventArgs e)
        {
            Parametro AParam = Dispaccio.Instance.ViewModelOneInstance.LED_BUZ_0;
            Parametro BParam = Dispaccio.Instance.ViewModelOneInstance.LED_BUZ_1;
            if (AParam.ValueBool && BParam.ValueBool)
            {
                BUZ_ReqStatus = LedStatusEnum.On;
            }
            else if (!AParam.ValueBool && !BParam.ValueBool)
            {
                BUZ_ReqStatus = LedStatusEnum.Off;
            }
            else if (AParam.ValueBool && !BParam.ValueBool)
            {
                BUZ_ReqStatus = LedStatusEnum.HighSpeed;
            }
            else if (!AParam.ValueBool && BParam.ValueBool)
            {
                BUZ_ReqStatus = LedStatusEnum.LowSpeed;
            }
        }
        /// <summary>
        /// The timer callback, run off the UI thread. It stops the timer first so that a slow tick
        /// cannot overlap the next one, and it restarts the timer at 100 ms at the end.
        /// ObjectDisposedException is caught because the visibility handler may dispose the timer
        /// at any moment.
        /// </summary>
        private void CheckStatus(object stateInfo)
        {
            Timer timer = TTimer;
            if ((timer != null))
            {
                try { timer.Change(Timeout.Infinite, Timeout.Infinite); }
                catch (ObjectDisposedException) { }
            }
            tickCount++;

            if (this.IsVisible)
            {
                try
                {
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        // Works on a copy so the overrides below do not change the modes stored in
                        // LedList.
                        Dictionary<string, LedStatusEnum> LedList_tmp = new Dictionary<string, LedStatusEnum>(LedList);

                        // While LED_1_4 blinks, the other three step LEDs and LED_RIS take its
                        // mode in the copy. Their visibility is then set to match LED_1_4, so that
                        // each toggles from the same state and all five blink in phase. For
                        // example, if LED_1_4 is visible and LED_2_4 is hidden, both become
                        // visible and then both hide on the toggle.
                        if (LedList_tmp["LED_1_4"] == LedStatusEnum.HighSpeed)
                        {
                            LedList_tmp["LED_2_4"] = LedStatusEnum.HighSpeed;
                            LedList_tmp["LED_3_4"] = LedStatusEnum.HighSpeed;
                            LedList_tmp["LED_4_4"] = LedStatusEnum.HighSpeed;
                            LedList_tmp["LED_RIS"] = LedStatusEnum.HighSpeed;
                        }
                        if (LedList_tmp["LED_1_4"] == LedStatusEnum.LowSpeed)
                        {
                            LedList_tmp["LED_2_4"] = LedStatusEnum.LowSpeed;
                            LedList_tmp["LED_3_4"] = LedStatusEnum.LowSpeed;
                            LedList_tmp["LED_4_4"] = LedStatusEnum.LowSpeed;
                            LedList_tmp["LED_RIS"] = LedStatusEnum.LowSpeed;
                        }
                        if (LedList_tmp["LED_1_4"] == LedStatusEnum.HighSpeed || LedList_tmp["LED_1_4"] == LedStatusEnum.LowSpeed)
                        {
                            if (LED_RIS.Visibility != LED_1_4.Visibility) LED_RIS.Visibility = LED_1_4.Visibility;
                            if (LED_2_4.Visibility != LED_1_4.Visibility) LED_2_4.Visibility = LED_1_4.Visibility;
                            if (LED_3_4.Visibility != LED_1_4.Visibility) LED_3_4.Visibility = LED_1_4.Visibility;
                            if (LED_4_4.Visibility != LED_1_4.Visibility) LED_4_4.Visibility = LED_1_4.Visibility;
                        }

                        for (int i = 0; i < LedList_tmp.Count; i++)
                        {
                            string Key = LedList_tmp.ElementAt(i).Key;
                            LedStatusEnum Value = LedList_tmp.ElementAt(i).Value;
                            // The key is used as an ellipse name. Keys with no matching child are
                            // skipped.
                            Ellipse LedTemp = (Ellipse)ch.GetChildControlByName(this, Key);

                            if (LedTemp != null)
                            {
                                switch (Value)
                                {
                                    case LedStatusEnum.Off:
                                        LedTemp.Visibility = Visibility.Hidden;
                                        break;
                                    case LedStatusEnum.On:
                                        LedTemp.Visibility = Visibility.Visible;
                                        break;
                                    case LedStatusEnum.HighSpeed:
                                        // HighSpeed flips visibility on every call, which with the
                                        // 100 ms period gives 100 ms on and 100 ms off.
                                        if (LedTemp.Visibility == Visibility.Hidden)
                                        {
                                            LedTemp.Visibility = Visibility.Visible;
                                        }
                                        else
                                        {
                                            LedTemp.Visibility = Visibility.Hidden;
                                        }
                                        break;
                                    case LedStatusEnum.LowSpeed:
                                        // LowSpeed flips only when tickCount is 2, which is every
                                        // other tick: 200 ms on and 200 ms off.
                                        if (tickCount == 2)
                                        {
                                            if (LedTemp.Visibility == Visibility.Hidden)
                                            {
                                                LedTemp.Visibility = Visibility.Visible;
                                            }
                                            else
                                            {
                                                LedTemp.Visibility = Visibility.Hidden;
                                            }
                                        }
                                        break;
                                }
                            }
                        }
                    }));
                }
                catch { }
                // Buzzer handling runs outside the dispatcher call, on the timer thread. A beep
                // thread starts only when the requested mode differs from BUZ_CurrStatus. Because
                // PlayBeep sets BUZ_CurrStatus back to Off when it finishes, a request that stays
                // On or blinking is served again by a new beep on a later tick. The thread is a
                // low-priority background thread, so a beep that is still running does not keep
                // the process alive.
                switch (BUZ_ReqStatus)
                {
                    case LedStatusEnum.On:
                        if (BUZ_CurrStatus != LedStatusEnum.On)
                        {
                            if (newWindowThread == null || !newWindowThread.IsAlive)
                            {
                                ThreadStart job = new ThreadStart(PlayBeep);
                                newWindowThread = new Thread(job);
                                newWindowThread.SetApartmentState(ApartmentState.STA);
                                newWindowThread.IsBackground = true;
                                newWindowThread.Priority = ThreadPriority.Lowest;
                                newWindowThread.Start();
                            }

                            BUZ_CurrStatus = LedStatusEnum.On;
                        }
                        break;
                    case LedStatusEnum.HighSpeed:
                        if (BUZ_CurrStatus != LedStatusEnum.HighSpeed)
                        {
                            if (newWindowThread == null || !newWindowThread.IsAlive)
                            {
                                ThreadStart job = new ThreadStart(PlayBeep);
                                newWindowThread = new Thread(job);
                                newWindowThread.SetApartmentState(ApartmentState.STA);
                                newWindowThread.IsBackground = true;
                                newWindowThread.Priority = ThreadPriority.Lowest;
                                newWindowThread.Start();
                            }
                            BUZ_CurrStatus = LedStatusEnum.HighSpeed;
                        }
                        break;
                    case LedStatusEnum.LowSpeed:
                        // LowSpeed beeps start only on every second tick, in step with the
                        // LowSpeed LEDs.
                        if (tickCount == 2)
                        {
                            if (BUZ_CurrStatus != LedStatusEnum.LowSpeed)
                            {
                                if (newWindowThread == null || !newWindowThread.IsAlive)
                                {
                                    ThreadStart job = new ThreadStart(PlayBeep);
                                    newWindowThread = new Thread(job);
                                    newWindowThread.SetApartmentState(ApartmentState.STA);
                                    newWindowThread.IsBackground = true;
                                    newWindowThread.Priority = ThreadPriority.Lowest;
                                    newWindowThread.Start();
                                }
                                BUZ_CurrStatus = LedStatusEnum.LowSpeed;
                            }
                        }
                        break;
                    case LedStatusEnum.Off:
                        // Only the move to Off interrupts the beep thread. Repeated Off ticks do
                        // nothing.
                        if (BUZ_CurrStatus != LedStatusEnum.Off)
                        {
                            newWindowThread.Interrupt();
                            BUZ_CurrStatus = LedStatusEnum.Off;
                        }
                        break;
                    default:
                        break;
                }

                // Resets the counter after the second tick, so it cycles 1, 2, 1, 2 while the
                // control is visible.
                if (tickCount >= 2)
                {
                    tickCount = 0;
                }
            }
            timer = TTimer;
            if ((timer != null))
            {
                try { timer.Change(100, 100); }
                catch (ObjectDisposedException) { }
            }
        }

        /// <summary>
        /// Runs on its own thread. Console.Beep blocks for the given duration at 1200 Hz: 2000 ms
        /// for On, 50 ms for HighSpeed and 100 ms for LowSpeed. When SoundSwitchEnabled is not 2,
        /// no sound is made but BUZ_CurrStatus is still reset, so the next tick tries again.
        /// </summary>
        private void PlayBeep()
        {
            if (Dispaccio.Instance.UserProfileSettingsInUse.SoundSwitchEnabled != 2)
            {
                BUZ_CurrStatus = LedStatusEnum.Off;
                return;
            }

            // The duration depends on BUZ_ReqStatus as read when the beep starts. A change to the
            // request during the beep does not shorten it.
            int TimeForBeep = 2000;
            if (BUZ_ReqStatus == LedStatusEnum.HighSpeed)
            {
                TimeForBeep = 50;
            }
            if (BUZ_ReqStatus == LedStatusEnum.LowSpeed)
            {
                TimeForBeep = 100;
            }
            Console.Beep(1200, TimeForBeep);
            BUZ_CurrStatus = LedStatusEnum.Off;
        }
        /// <summary>
        /// The command is sent only when AUTOTUNESTEP converts to 0. It runs on a background STA
        /// thread so that ExecuteCommand does not block the UI thread.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.AUTOTUNESTEP.Value) == 0)
            {
                Thread t = new Thread(() =>
                {
                    SwitchClick();
                });
                t.SetApartmentState(ApartmentState.STA);
                t.IsBackground = true;
                t.Start();
            }
        }
        private void SwitchClick()
        {
            Dispaccio.Instance.CommonUseIntance.ExecuteCommand("FUNC=#=SWITCHGASREQUEST");
        }
        /// <summary>
        /// Showing the control calls Refresh, which subscribes the handlers if needed and restarts
        /// the timer. Hiding it disposes the timer and clears the field, so the next Refresh
        /// creates a new one. The designer skips both.
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }

            if ((bool)e.NewValue)
            {
                Refresh();
            }
            else
            {
                TTimer.Dispose();
                TTimer = null;
            }
        }
        public virtual void Refresh()
        {
            // Subscribes only once, and only after the view model exists. Each LED's `_0` and `_1`
            // parameters share LED_OnChange, and the buzzer pair has its own handler.
            if (Dispaccio.Instance.ViewModelOneInstance != null && !init)
            {
                Dispaccio.Instance.ViewModelOneInstance.VK_MASK.OnChange += VKMASK_OnChange;

                Dispaccio.Instance.ViewModelOneInstance.LED_BEN_0.OnChange += LED_OnChange;
                Dispaccio.Instance.ViewModelOneInstance.LED_BEN_1.OnChange += LED_OnChange;
                Dispaccio.Instance.ViewModelOneInstance.LED_DIAG_0.OnChange += LED_OnChange;
                Dispaccio.Instance.ViewModelOneInstance.LED_DIAG_1.OnChange += LED_OnChange;
                Dispaccio.Instance.ViewModelOneInstance.LED_RIS_0.OnChange += LED_OnChange;
                Dispaccio.Instance.ViewModelOneInstance.LED_RIS_1.OnChange += LED_OnChange;
                Dispaccio.Instance.ViewModelOneInstance.LED_1_4_0.OnChange += LED_OnChange;
                Dispaccio.Instance.ViewModelOneInstance.LED_1_4_1.OnChange += LED_OnChange;
                Dispaccio.Instance.ViewModelOneInstance.LED_2_4_0.OnChange += LED_OnChange;
                Dispaccio.Instance.ViewModelOneInstance.LED_2_4_1.OnChange += LED_OnChange;
                Dispaccio.Instance.ViewModelOneInstance.LED_3_4_0.OnChange += LED_OnChange;
                Dispaccio.Instance.ViewModelOneInstance.LED_3_4_1.OnChange += LED_OnChange;
                Dispaccio.Instance.ViewModelOneInstance.LED_4_4_0.OnChange += LED_OnChange;
                Dispaccio.Instance.ViewModelOneInstance.LED_4_4_1.OnChange += LED_OnChange;
                Dispaccio.Instance.ViewModelOneInstance.LED_BUZ_0.OnChange += LED_BUZ_OnChange;
                Dispaccio.Instance.ViewModelOneInstance.LED_BUZ_1.OnChange += LED_BUZ_OnChange;

                // Seeds LedList from the current parameter values so the LEDs are correct before
                // any parameter changes.
                for (int i = 0; i < LedList.Count; i++)
                {
                    LED_OnChange(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(LedList.Keys.ElementAt(i) + "_0"), null);
                }
                init = true;
            }
            // The first timer waits 1000 ms before its first tick. A timer kept from an earlier
            // call is restarted at 100 ms.
            if (TTimer == null)
                TTimer = new Timer(CheckStatus, null, 1000, 100);
            else
            {
                TTimer.Change(100, 100);
            }
        }
    }
}

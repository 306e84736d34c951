/*
 * Drives seven LED ellipses on a switch panel from pairs of boolean parameters, showing each LED
 * as steady on, off, fast blink or slow blink. Parameter change events feed LED_OnChange, which
 * decodes each _0/_1 pair into LedList. A thread-pool timer calls CheckStatus roughly every 100
 * ms, and CheckStatus marshals to the UI thread to apply LedList to the ellipses. Refresh must run
 * first: it subscribes the events once and starts or resumes the timer, and hiding the control
 * disposes the timer. A button click sends a switch request command on a separate background
 * thread.
 */
using Seltefen;
using Seltefen.Priv;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace GalneLix
{
    public partial class SwitchSquare_02 : UserControl, IRefresh, ISwitchSquare, ISwitch
    {
        private ChildControls ch = new ChildControls();

        /// <summary>
        /// Display state of one LED; HighSpeed and LowSpeed are blink modes carried out in
        /// CheckStatus.
        /// </summary>
        private enum LedStatusEnum
        {
            Off,
            On,
            HighSpeed,
            LowSpeed
        }

        /// <summary>
        /// Created by Refresh, then disposed and set to null when the control is hidden;
        /// CheckStatus copies it into a local because the UI thread can null it while a tick runs.
        /// </summary>
        private Timer TTimer;

        /// <summary>
        /// Keyed by ellipse names, so each key must match both an ellipse in the XAML and a
        /// parameter prefix that has _0 and _1 variants.
        /// </summary>
        private Dictionary<string, LedStatusEnum> LedList = new Dictionary<string, LedStatusEnum>();

        /// <summary>
        /// Counts ticks 1, 2 and then resets, so LowSpeed toggles on every second tick.
        /// </summary>
        private int tickCount;

        /// <summary>
        /// Guards the one-time event subscription in Refresh so handlers are not attached twice.
        /// </summary>
        private bool init = false;

        public SwitchSquare_02()
        {
            InitializeComponent();
            // All LEDs start hidden to match the Off entries added below.
            LED_BEN.Visibility =
            LED_DIAG.Visibility =
            LED_RIS.Visibility =
            LED_1_4.Visibility =
            LED_2_4.Visibility =
            LED_3_4.Visibility =
            LED_4_4.Visibility = Visibility.Hidden;
            LedList.Add("LED_BEN", LedStatusEnum.Off);
            LedList.Add("LED_DIAG", LedStatusEnum.Off);
            LedList.Add("LED_RIS", LedStatusEnum.Off);
            LedList.Add("LED_1_4", LedStatusEnum.Off);
            LedList.Add("LED_2_4", LedStatusEnum.Off);
            LedList.Add("LED_3_4", LedStatusEnum.Off);
            LedList.Add("LED_4_4", LedStatusEnum.Off);
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }
            // Becoming visible restarts the timer through Refresh; becoming hidden stops blinking
            // by disposing the timer, and the null lets the next Refresh create a new one.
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

        private void SwitchClick()
        {
            // Sends a fixed command string through Dispaccio.Instance; nothing here waits for or
            // checks a result.
            Dispaccio.Instance.CommonUseIntance.ExecuteCommand("FUNC=#=SWITCHGASREQUEST");
        }

        private void ucPulsanteImg_OnBtnClick(object sender, EventArgs e)
        {
            // The command runs on its own background STA thread so the UI thread is not blocked,
            // and a background thread does not keep the process alive.
            Thread thread = new Thread(delegate()
            {
                SwitchClick();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }

        private void VKMASK_OnChange(object sender, EventArgs e)
        {
            // The mask gates every LED, so all of them are decoded again, with each key's _0
            // parameter passed as the sender.
            for (int i = 0; i < LedList.Count; i++)
            {
                LED_OnChange(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(LedList.Keys.ElementAt(i) + "_0"), null);
            }
        }

        private void LED_OnChange(object sender, EventArgs e)
        {
            Parametro parametro = (Parametro)sender;
            if (parametro.ParameterName != string.Empty)
            {
                if (Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool)
                {
                    // Strips the two-character suffix to get the LED key, e.g. LED_1_4_1 gives
                    // LED_1_4; both sibling values are then read, so an event from either _0 or _1
                    // gives the same result.
                    string text = parametro.ParameterName.Substring(0, parametro.ParameterName.Length - 2);
                    Parametro parametroByName = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(text + "_0");
                    Parametro parametroByName2 = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(text + "_1");
                    // Both true is On, both false is Off, only _0 is HighSpeed and only _1 is
                    // LowSpeed; the four branches cover every combination.
                    if (parametroByName.ValueBool && parametroByName2.ValueBool)
                    {
                        LedList[text] = LedStatusEnum.On;
                    }
                    else if (!parametroByName.ValueBool && !parametroByName2.ValueBool)
                    {
                        LedList[text] = LedStatusEnum.Off;
                    }
                    else if (parametroByName.ValueBool && !parametroByName2.ValueBool)
                    {
                        LedList[text] = LedStatusEnum.HighSpeed;
                    }
                    else if (!parametroByName.ValueBool && parametroByName2.ValueBool)
                    {
                        LedList[text] = LedStatusEnum.LowSpeed;
                    }
                }
                else
                {
                    // With the mask off, every LED is forced Off whatever its parameters say.
                    for (int i = 0; i < LedList.Count; i++)
                    {
                        LedList[LedList.ElementAt(i).Key] = LedStatusEnum.Off;
                    }
                }
            }
        }

        private void CheckStatus(object stateInfo)
        {
            // Pauses the timer for the length of the tick so callbacks cannot overlap;
            // ObjectDisposedException is ignored because the UI thread may dispose the timer at
            // any moment.
            Timer pauseTimer = TTimer;
            if (pauseTimer != null)
            {
                try
                {
                    pauseTimer.Change(-1, -1);
                }
                catch (ObjectDisposedException)
                {
                }
            }
            tickCount++;
            try
            {
                // Visibility can only be changed on the UI thread; any exception from this block
                // is swallowed, and the timer is still restarted below.
                Dispatcher.Invoke(delegate
                {
                    // Works on a copy so the propagation below changes only what is drawn, not the
                    // decoded states kept in LedList.
                    Dictionary<string, LedStatusEnum> dictionary = new Dictionary<string, LedStatusEnum>(LedList);
                    // While LED_1_4 blinks, the other three level LEDs and LED_RIS blink in the
                    // same mode and their own states are overridden.
                    if (dictionary["LED_1_4"] == LedStatusEnum.HighSpeed)
                    {
                        dictionary["LED_2_4"] = LedStatusEnum.HighSpeed;
                        dictionary["LED_3_4"] = LedStatusEnum.HighSpeed;
                        dictionary["LED_4_4"] = LedStatusEnum.HighSpeed;
                        dictionary["LED_RIS"] = LedStatusEnum.HighSpeed;
                    }
                    if (dictionary["LED_1_4"] == LedStatusEnum.LowSpeed)
                    {
                        dictionary["LED_2_4"] = LedStatusEnum.LowSpeed;
                        dictionary["LED_3_4"] = LedStatusEnum.LowSpeed;
                        dictionary["LED_4_4"] = LedStatusEnum.LowSpeed;
                        dictionary["LED_RIS"] = LedStatusEnum.LowSpeed;
                    }
                    // Aligns each follower with LED_1_4's current visibility before the toggle
                    // loop so all five toggle together; e.g. LED_1_4 Hidden and LED_2_4 Visible
                    // become both Hidden here, then both Visible after the loop.
                    if ((dictionary["LED_1_4"] == LedStatusEnum.HighSpeed || dictionary["LED_1_4"] == LedStatusEnum.LowSpeed) && LED_RIS.Visibility != LED_1_4.Visibility)
                    {
                        LED_RIS.Visibility = LED_1_4.Visibility;
                    }
                    if ((dictionary["LED_1_4"] == LedStatusEnum.HighSpeed || dictionary["LED_1_4"] == LedStatusEnum.LowSpeed) && LED_2_4.Visibility != LED_1_4.Visibility)
                    {
                        LED_2_4.Visibility = LED_1_4.Visibility;
                    }
                    if ((dictionary["LED_1_4"] == LedStatusEnum.HighSpeed || dictionary["LED_1_4"] == LedStatusEnum.LowSpeed) && LED_3_4.Visibility != LED_1_4.Visibility)
                    {
                        LED_3_4.Visibility = LED_1_4.Visibility;
                    }
                    if ((dictionary["LED_1_4"] == LedStatusEnum.HighSpeed || dictionary["LED_1_4"] == LedStatusEnum.LowSpeed) && LED_4_4.Visibility != LED_1_4.Visibility)
                    {
                        LED_4_4.Visibility = LED_1_4.Visibility;
                    }
                    for (int i = 0; i < dictionary.Count; i++)
                    {
                        string key = dictionary.ElementAt(i).Key;
                        LedStatusEnum value = dictionary.ElementAt(i).Value;
                        // A null result leaves that key's ellipse untouched.
                        Ellipse ellipse = (Ellipse)ch.GetChildControlByName(this, key);
                        if (ellipse != null)
                        {
                            switch (value)
                            {
                                case LedStatusEnum.On:
                                    ellipse.Visibility = Visibility.Visible;
                                    break;
                                case LedStatusEnum.Off:
                                    ellipse.Visibility = Visibility.Hidden;
                                    break;
                                case LedStatusEnum.HighSpeed:
                                    // HighSpeed flips on every tick, about every 100 ms.
                                    ellipse.Visibility = ((ellipse.Visibility == Visibility.Hidden) ? Visibility.Visible : Visibility.Hidden);
                                    break;
                                case LedStatusEnum.LowSpeed:
                                    // LowSpeed flips only when tickCount is 2, which is every
                                    // second tick and half the HighSpeed rate.
                                    if (tickCount == 2)
                                    {
                                        ellipse.Visibility = ((ellipse.Visibility == Visibility.Hidden) ? Visibility.Visible : Visibility.Hidden);
                                    }
                                    break;
                            }
                        }
                    }
                });
            }
            catch
            {
            }
            // The reset comes after the Invoke so the test against 2 above sees that value once in
            // each pair of ticks.
            if (tickCount >= 2)
            {
                tickCount = 0;
            }
            // The restart uses a 100 ms due time counted from the end of this tick, so the spacing
            // is 100 ms plus the time the tick itself took.
            Timer restartTimer = TTimer;
            if (restartTimer != null)
            {
                try
                {
                    restartTimer.Change(100, 100);
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }

        public void Refresh()
        {
            // Subscription waits until the view model and VK_MASK exist; until then Refresh only
            // starts the timer, and every LED stays Off.
            if (Dispaccio.Instance.ViewModelOneInstance != null && Dispaccio.Instance.ViewModelOneInstance.VK_MASK != null && !init)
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
                // Seeds LedList from the current parameter values, because no change event has
                // fired yet.
                for (int i = 0; i < LedList.Count; i++)
                {
                    LED_OnChange(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(LedList.Keys.ElementAt(i) + "_0"), null);
                }
                init = true;
            }
            // A new timer waits 1000 ms before its first tick; an existing timer is resumed with a
            // 100 ms due time.
            if (TTimer == null)
            {
                TTimer = new Timer(CheckStatus, null, 1000, 100);
            }
            else
            {
                TTimer.Change(100, 100);
            }
        }
    }
}

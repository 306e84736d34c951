/*
 * Drives a panel of lamp rectangles whose states come from pairs of boolean parameters, named
 * key_0 and key_1, held by the shared view model. A System.Threading.Timer ticks every 150 ms and
 * calls LEDStatusCheck, which moves to the UI thread, sets each lamp steady on, off, fast blinking
 * or slow blinking, and keeps the timer running only while some lamp blinks. The control
 * subscribes to the parameters' change events only while it is visible; each event restarts the
 * timer or runs a status pass at once. Hiding the control disposes the timer under timerLock and
 * saves the lamp colours into the user profile, and showing it reloads them. A click on one lamp
 * sends a switch command from a background thread.
 */
using System.Threading;
using System.Windows.Shapes; using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using Seltefen;
using Seltefen.Priv;
using System.Windows.Input;
using System.ComponentModel;

namespace GalneLix
{
    public partial class ucRemoteCommand04 : UserControl
    {
        /// <summary>
        /// Created, changed and disposed under timerLock everywhere except in the constructor; null
        /// while the control is hidden.
        /// </summary>
        System.Threading.Timer TTimer;
        readonly object timerLock = new object();
        /// <summary>
        /// Set while the control is hidden; every path that would create or change the timer checks
        /// it under timerLock and gives up, so a late tick or change event cannot bring a timer
        /// back.
        /// </summary>
        bool timerStopped;
        /// <summary>
        /// timeSlow is true on one tick in four: timeSlowCount goes 1, 2, 3, 4, and on passing
        /// timeSlowMax it resets to 0 and sets timeSlow. Slow lamps therefore toggle every 600 ms,
        /// against every 150 ms for fast ones.
        /// </summary>
        bool timeSlow;
        int timeSlowCount;
        const int timeSlowMax = 3;

        /// <summary>
        /// When false, status passes still track each lamp's state and keep the timer going, but
        /// every lamp is drawn steady visible instead of off or blinking.
        /// </summary>
        public bool LiveUpdate { get => liveUpdate; set => liveUpdate = value; }
        bool liveUpdate = true;

        /// <summary>
        /// Decoded from the _0/_1 pair: both true gives On, both false Off, only _0 HighSpeed, only
        /// _1 LowSpeed.
        /// </summary>
        enum LedStatusEnum
        {
            Off = 0,
            On,
            HighSpeed,
            LowSpeed
        }
        /// <summary>
        /// Last computed state per lamp; its keys drive every status pass, so LED_BACK, present
        /// only in LedRectangle, is never read from parameters.
        /// </summary>
        readonly Dictionary<string, LedStatusEnum> LedList = new Dictionary<string, LedStatusEnum>();
        /// <summary>
        /// The hide-all branch and LEDColorInit walk this map, so they also cover LED_BACK; an
        /// entry's enumeration position i is its index in the profile colour list.
        /// </summary>
        readonly Dictionary<string, Rectangle> LedRectangle = new Dictionary<string, Rectangle>();

        /// <summary>
        /// Written inside the Dispatcher.Invoke delegate and read right after it; Invoke is
        /// synchronous, so the value is final before the timer decision.
        /// </summary>
        bool enableTimer;
        /// <summary>
        /// Tick period in milliseconds, used both for fast blinking and for counting slow-blink
        /// ticks.
        /// </summary>
        const int timerTime = 150;

        public ucRemoteCommand04()
        {
            InitializeComponent();

            LedList.Add("LED_BEN", LedStatusEnum.Off);
            LedList.Add("LED_DIAG", LedStatusEnum.Off);
            LedList.Add("LED_RIS", LedStatusEnum.Off);
            LedList.Add("LED_1_4", LedStatusEnum.Off);
            LedList.Add("LED_2_4", LedStatusEnum.Off);
            LedList.Add("LED_3_4", LedStatusEnum.Off);
            LedList.Add("LED_4_4", LedStatusEnum.Off);


            LedRectangle.Add("LED_BEN", LED_6);
            LedRectangle.Add("LED_DIAG", LED_7);
            LedRectangle.Add("LED_RIS", LED_1);
            LedRectangle.Add("LED_1_4", LED_2);
            LedRectangle.Add("LED_2_4", LED_3);
            LedRectangle.Add("LED_3_4", LED_4);
            LedRectangle.Add("LED_4_4", LED_5);
            LedRectangle.Add("LED_BACK", LED_8);

            // In the designer no timer is created and the view model is never touched.
            if (DesignerProperties.GetIsInDesignMode(this)) return;

            // TTimer is still null here, so the first tick comes after 1.5 s; the status pass
            // below parks the timer with Change(-1, -1) if nothing blinks.
            if (TTimer == null)
            {
                TTimer = new System.Threading.Timer(LEDTimerExpired, null, 1500, timerTime);
            }
            else
            {
                TTimer.Change(timerTime, timerTime);
            }

            // Applies the profile colours to the lamps.
            LEDColorInit(false);
            LEDStatusCheck(); // Initialize LEDs and start the timer if needed
        }

        /// <summary>
        ///  Handler of LED timer Expired
        /// </summary>
        /// <param name="stateInfo"></param>
        void LEDTimerExpired(object stateInfo)
        {
            // Runs on a thread-pool thread; the UI work happens inside LEDStatusCheck through the
            // dispatcher.
            timeSlowCount++;
            timeSlow = false;
            if (timeSlowCount > timeSlowMax) { timeSlowCount = 0; timeSlow = true; }

            LEDStatusCheck();
        }

        private void UserControl_IsVisibleChanged( object sender, DependencyPropertyChangedEventArgs e )
        {
            // The stop flag is cleared before the status pass so that pass may create or restart
            // the timer. Both halves of each pair are then subscribed, including LED_BUZ, which
            // has no entry in LedList.
            if ((bool)e.NewValue)
            {
                lock (timerLock) { timerStopped = false; }
                LEDStatusCheck();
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
                Dispaccio.Instance.ViewModelOneInstance.LED_BUZ_0.OnChange += LED_OnChange;
                Dispaccio.Instance.ViewModelOneInstance.LED_BUZ_1.OnChange += LED_OnChange;
                LEDColorInit(false);
            }
            else
            {
                lock (timerLock)
                {
                    timerStopped = true;
                    if (TTimer != null)
                    {
                        // Disposing stops blinking while the control is hidden; showing the
                        // control again creates a new timer.
                        TTimer.Dispose();
                        TTimer = null;
                    }
                }

                // These removals mirror the subscriptions made on showing, so each show and hide
                // cycle leaves the events without this handler.
                Dispaccio.Instance.ViewModelOneInstance.LED_BEN_0.OnChange -= LED_OnChange;
                Dispaccio.Instance.ViewModelOneInstance.LED_BEN_1.OnChange -= LED_OnChange;
                Dispaccio.Instance.ViewModelOneInstance.LED_DIAG_0.OnChange -= LED_OnChange;
                Dispaccio.Instance.ViewModelOneInstance.LED_DIAG_1.OnChange -= LED_OnChange;
                Dispaccio.Instance.ViewModelOneInstance.LED_RIS_0.OnChange -= LED_OnChange;
                Dispaccio.Instance.ViewModelOneInstance.LED_RIS_1.OnChange -= LED_OnChange;
                Dispaccio.Instance.ViewModelOneInstance.LED_1_4_0.OnChange -= LED_OnChange;
                Dispaccio.Instance.ViewModelOneInstance.LED_1_4_1.OnChange -= LED_OnChange;
                Dispaccio.Instance.ViewModelOneInstance.LED_2_4_0.OnChange -= LED_OnChange;
                Dispaccio.Instance.ViewModelOneInstance.LED_2_4_1.OnChange -= LED_OnChange;
                Dispaccio.Instance.ViewModelOneInstance.LED_3_4_0.OnChange -= LED_OnChange;
                Dispaccio.Instance.ViewModelOneInstance.LED_3_4_1.OnChange -= LED_OnChange;
                Dispaccio.Instance.ViewModelOneInstance.LED_4_4_0.OnChange -= LED_OnChange;
                Dispaccio.Instance.ViewModelOneInstance.LED_4_4_1.OnChange -= LED_OnChange;
                Dispaccio.Instance.ViewModelOneInstance.LED_BUZ_0.OnChange -= LED_OnChange;
                Dispaccio.Instance.ViewModelOneInstance.LED_BUZ_1.OnChange -= LED_OnChange;

                // With the default isSave=true this copies the current lamp fills back into the
                // profile colour list, the reverse of the LEDColorInit(false) call made on
                // showing.
                LEDColorInit();
            }
        }

        private void LED_OnChange( object sender, EventArgs e )
        {
            // The sender must be a Parametro; any other sender throws an InvalidCastException
            // here.
            Parametro par = ( Parametro )sender;
            if (par.ParameterName != string.Empty)
            {
                // When VK_MASK is false the panel is blanked: every state goes Off and every
                // rectangle, LED_BACK included, is hidden. The timer is left untouched.
                if (Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool)
                {
                    if (LiveUpdate)
                    {
                        // Strips the two-character suffix, so "LED_RIS_1" gives "LED_RIS", then
                        // reads both halves of the pair.
                        string baseName = par.ParameterName.Substring( 0, par.ParameterName.Length - 2 );
                        Parametro l1 = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName( baseName + "_0" );
                        Parametro l2 = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName( baseName + "_1" );
                        // Only restarts the timer here; the lamp itself is updated on the next
                        // tick by LEDStatusCheck. When both readings are false a status pass runs
                        // at once, as the timer may be parked.
                        if (l1.ValueBool || l2.ValueBool)
                        {
                            lock (timerLock)
                            {
                                if (timerStopped) return;
                                if (TTimer == null)
                                {
                                    TTimer = new System.Threading.Timer(LEDTimerExpired, null, timerTime, timerTime);
                                    return;
                                }
                                TTimer.Change(timerTime, timerTime);
                                return;
                            }
                        }
                        LEDStatusCheck();
                    }
                }
                else
                {
                    for (int i = 0; i < LedList.Count; i++)
                    {
                        LedList[LedList.ElementAt(i).Key] = LedStatusEnum.Off;
                    }

                    // The rectangles belong to the UI thread, so hiding them is dispatched
                    // synchronously to it.
                    this.Dispatcher.Invoke(() =>
                    {
                        for (int i = 0; i < LedRectangle.Count; i++)
                        {
                            LedRectangle[LedRectangle.ElementAt(i).Key].Visibility = Visibility.Hidden;
                        }
                    });
                }
            }
        }

        /// <summary>
        /// This function reads the LEDs and changes the colors accordingly, 
        /// It also decides if the timer must be started or stopped
        /// </summary>
        void LEDStatusCheck(bool checkLED = true)
        {
            enableTimer = false;
            this.Dispatcher.Invoke(() =>
            {
                // Worked case: LED_1_4_0 true and LED_1_4_1 false gives HighSpeed, which flips
                // visibility on every call, a 300 ms blink cycle at 150 ms ticks. Only _1 true
                // flips only on passes where timeSlow is set, a 1.2 s cycle.
                int itemCount = LedList.Count;
                for (int i = 0; i < itemCount; i++)
                {
                    string itemKey = LedList.ElementAt(i).Key;
                    if (checkLED)
                    {
                        Parametro l1 = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(itemKey + "_0");
                        Parametro l2 = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(itemKey + "_1");
                        if (l1.ValueBool && l2.ValueBool)
                        {
                            LedList[itemKey] = LedStatusEnum.On;
                            LedRectangle[itemKey].Visibility = Visibility.Visible;
                        }
                        else if (!l1.ValueBool && !l2.ValueBool)
                        {
                            LedList[itemKey] = LedStatusEnum.Off;
                            if (LiveUpdate)
                            {
                                LedRectangle[itemKey].Visibility = Visibility.Hidden;
                            }
                        }
                        else if (l1.ValueBool && !l2.ValueBool)
                        {
                            LedList[itemKey] = LedStatusEnum.HighSpeed;
                            if (LiveUpdate)
                            {
                                LedRectangle[itemKey].Visibility = LedRectangle[itemKey].Visibility == Visibility.Visible ?
                                    Visibility.Hidden : Visibility.Visible;
                            }
                        }
                        else if (!l1.ValueBool && l2.ValueBool)
                        {
                            LedList[itemKey] = LedStatusEnum.LowSpeed;
                            if (LiveUpdate)
                            {
                                if (timeSlow)
                                {
                                    LedRectangle[itemKey].Visibility = LedRectangle[itemKey].Visibility == Visibility.Visible ?
                                    Visibility.Hidden : Visibility.Visible;
                                }
                            }
                        }
                        // When live updates are off, the branches above skip their visibility
                        // changes and the lamp is forced visible instead.
                        if (!LiveUpdate)
                        {
                            LedRectangle[itemKey].Visibility = Visibility.Visible;
                        }
                    }
                    // Any blinking lamp keeps the timer on. With checkLED false no lamp is
                    // redrawn, and the loop stops at the first blinking state already stored.
                    if (LedList[itemKey] != LedStatusEnum.Off && LedList[itemKey] != LedStatusEnum.On)
                    {
                        enableTimer = true;
                        if (!checkLED) break; // Do not proceed
                    }
                }
            });

            // Change(timerTime, timerTime) pushes the next tick a full period away. Change(-1, -1)
            // parks the timer rather than disposing it, so a later pass can resume it.
            lock (timerLock)
            {
                if (timerStopped) return;
                if (TTimer != null)
                {
                    if (enableTimer) { TTimer.Change(timerTime, timerTime); }
                    else { TTimer.Change(-1, -1); }
                }
                else if (enableTimer)
                {
                    TTimer = new System.Threading.Timer(LEDTimerExpired, null, timerTime, timerTime);
                }
            }
        }

        private void LED_8_Top_MouseLeftButtonDown( object sender, MouseButtonEventArgs e )
        {
            // Runs on a separate STA thread so the command does not block the UI thread;
            // the Shift keys are read on the UI thread, whose keyboard state sees them.
            Thread ThreadSwitchClick = new Thread(() =>
            {
                SwitchClick();
            });
            ThreadSwitchClick.SetApartmentState(ApartmentState.STA);
            ThreadSwitchClick.IsBackground = true;
            ThreadSwitchClick.Start();
        }

        private void SwitchClick()
        {
            // While IsSwitchingAlim is set, further clicks send nothing; this method sets it
            // before sending.
            if (!Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSwitchingAlim)
            {
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSwitchingAlim = true;

                // Holding either Shift key sends the forced variant of the command.
                if (this.Dispatcher.Invoke(() => Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift)))
                {
                    Dispaccio.Instance.CommonUseIntance.ExecuteCommand("FUNC=#=SWITCHGASFORCED");
                }
                else
                {
                    Dispaccio.Instance.CommonUseIntance.ExecuteCommand("FUNC=#=SWITCHGAS");
                }
            }
        }

        public void LEDColorInit(bool isSave = true)
        {
            // isSave true reads each rectangle's Fill, which must be a SolidColorBrush, into the
            // profile list at the same position; false applies the stored colours as new brushes.
            // Both directions follow the dictionary's enumeration order, so the profile list must
            // hold a colour for each of the 8 rectangles in that order.
            if (isSave)
            {
                for (int i = 0; i < LedRectangle.Count; i++)
                {
                    Dispaccio.Instance.UserProfileSettingsInUse.GiottoSwitchColorSWList[i] = ( ( SolidColorBrush )( object )LedRectangle.ElementAt(i).Value.Fill ).Color;
                }
            }
            else
            {
                for (int i = 0; i < LedRectangle.Count; i++)
                {
                    LedRectangle[LedRectangle.ElementAt(i).Key].Fill = new SolidColorBrush(Dispaccio.Instance.UserProfileSettingsInUse.GiottoSwitchColorSWList[i]);
                }
            }
        }
    }
}

/*
 * Drives a panel of LED rectangles from pairs of boolean parameters on a shared view model. For
 * each LED name, both bits set means steady on, both clear means off, only "_0" set means fast
 * blink, and only "_1" set means slow blink. A System.Threading.Timer ticks every 150 ms on a
 * thread-pool thread and calls LEDStatusCheck, which reads the pairs, pushes visibility changes
 * onto the UI thread, then keeps the timer running only while some LED blinks. Parameter change
 * events, subscribed only while the panel is visible, restart the timer or run a pass at once.
 * Hiding the panel disposes the timer and saves the rectangle colours to the user profile.
 */
namespace GalneLix {
    using Seltefen;
    using Priv = Seltefen.Priv;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    /// <summary>
    /// Логика взаимодействия для LedStatusPanel.xaml
    /// </summary>
    public partial class LedStatusPanel : gcBase {

        /// <summary>
        /// Off and On are steady states. HighSpeed toggles on every status pass, and LowSpeed
        /// toggles only on passes flagged by timeSlow.
        /// </summary>
        private enum LedStatusEnum { Off, On, HighSpeed, LowSpeed };

        /// <summary>
        /// The callback runs on a thread-pool thread, so every visibility change it makes goes
        /// through the Dispatcher.
        /// </summary>
        private System.Threading.Timer TTimer;
        private bool timeSlow = false;
        /// <summary>
        /// Counts ticks so that timeSlow can be raised on every fourth one.
        /// </summary>
        private int timeSlowCount = 0;
        private const int timeSlowMax = 3;
        private bool enableTimer = false;
        private const int timerTime = 150;
        /// <summary>
        /// Guards timerHidden and the creation, change and disposal of TTimer between the UI thread
        /// and the timer thread.
        /// </summary>
        private readonly object timerLock = new object();
        private bool timerHidden = false;
        /// <summary>
        /// Filled on the UI thread at click time and read later by SwitchClick on its own thread.
        /// </summary>
        private bool shiftOnClick = false;

        /// <summary>
        /// When false, a status pass leaves every LED in LedList lit, and LED_OnChange ignores
        /// changes while VK_MASK is set.
        /// </summary>
        public bool LiveUpdate { get { return liveUpdate; } set { liveUpdate = value; } }
        private bool liveUpdate = true;
        /// <summary>
        /// Holds seven names and has no LED_BACK entry, so status passes never drive LED_8.
        /// </summary>
        private Dictionary<string, LedStatusEnum> LedList = new Dictionary<string, LedStatusEnum>();
        private Dictionary<string, System.Windows.Shapes.Rectangle> LedRectangle = new Dictionary<string, System.Windows.Shapes.Rectangle>();

        public LedStatusPanel() {
            InitializeComponent();

            LedList.Add("LED_BEN",LedStatusEnum.Off);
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

            // Skips the timer and the view model in the designer, where neither should run.
            if (DesignerProperties.GetIsInDesignMode(this)) return;

            // The first tick comes 1500 ms after construction, then every 150 ms.
            if (TTimer == null) TTimer = new System.Threading.Timer(LEDTimerExpired, null, 1500, timerTime);
            else TTimer.Change(timerTime, timerTime);

            // Applies the profile colours to the rectangles.
            LEDColorInit(false);

            // The first pass makes the LEDs match the current parameters. It then stops the timer
            // if nothing is blinking.
            LEDStatusCheck(true);
        }

        /// <summary>
        /// Tick trace: timeSlowCount goes 1, 2 and 3 with timeSlow false. On the fourth tick it
        /// passes timeSlowMax, resets to 0 and sets timeSlow. Fast LEDs therefore toggle every 150
        /// ms and slow ones every 600 ms.
        /// </summary>
        private void LEDTimerExpired(object stateInfo) {
            timeSlowCount++;
            timeSlow = false;
            if (timeSlowCount > timeSlowMax) {
                timeSlowCount = 0;
                timeSlow = true;
            }
            LEDStatusCheck(true);
        }

        private void gcBase_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e) {
            // The hidden flag is cleared before the status check so that the check is allowed to
            // recreate the timer disposed on hide. The LED_BUZ pair has no LedList entry, so its
            // changes only restart the timer or trigger a pass.
            if ((bool)e.NewValue) {
                lock (timerLock) timerHidden = false;
                LEDStatusCheck();
                Priv.Dispaccio.Instance.ViewModelOneInstance.LED_BEN_0.OnChange += LED_OnChange;
                Priv.Dispaccio.Instance.ViewModelOneInstance.LED_BEN_1.OnChange += LED_OnChange;
                Priv.Dispaccio.Instance.ViewModelOneInstance.LED_DIAG_0.OnChange += LED_OnChange;
                Priv.Dispaccio.Instance.ViewModelOneInstance.LED_DIAG_1.OnChange += LED_OnChange;
                Priv.Dispaccio.Instance.ViewModelOneInstance.LED_RIS_0.OnChange += LED_OnChange;
                Priv.Dispaccio.Instance.ViewModelOneInstance.LED_RIS_1.OnChange += LED_OnChange;
                Priv.Dispaccio.Instance.ViewModelOneInstance.LED_1_4_0.OnChange += LED_OnChange;
                Priv.Dispaccio.Instance.ViewModelOneInstance.LED_1_4_1.OnChange += LED_OnChange;
                Priv.Dispaccio.Instance.ViewModelOneInstance.LED_2_4_0.OnChange += LED_OnChange;
                Priv.Dispaccio.Instance.ViewModelOneInstance.LED_2_4_1.OnChange += LED_OnChange;
                Priv.Dispaccio.Instance.ViewModelOneInstance.LED_3_4_0.OnChange += LED_OnChange;
                Priv.Dispaccio.Instance.ViewModelOneInstance.LED_3_4_1.OnChange += LED_OnChange;
                Priv.Dispaccio.Instance.ViewModelOneInstance.LED_4_4_0.OnChange += LED_OnChange;
                Priv.Dispaccio.Instance.ViewModelOneInstance.LED_4_4_1.OnChange += LED_OnChange;
                Priv.Dispaccio.Instance.ViewModelOneInstance.LED_BUZ_0.OnChange += LED_OnChange;
                Priv.Dispaccio.Instance.ViewModelOneInstance.LED_BUZ_1.OnChange += LED_OnChange;
                // Reloads the colours from the profile, which the hide branch wrote back.
                LEDColorInit(false);
            } else {
                // The flag is set under the same lock that LEDStatusCheck takes. A pass still
                // running on the timer thread therefore cannot recreate the timer after it is
                // disposed here.
                lock (timerLock) {
                    timerHidden = true;
                    if (TTimer != null) {
                        TTimer.Dispose();
                        TTimer = null;
                    }
                }
                Priv.Dispaccio.Instance.ViewModelOneInstance.LED_BEN_0.OnChange -= LED_OnChange;
                Priv.Dispaccio.Instance.ViewModelOneInstance.LED_BEN_1.OnChange -= LED_OnChange;
                Priv.Dispaccio.Instance.ViewModelOneInstance.LED_DIAG_0.OnChange -= LED_OnChange;
                Priv.Dispaccio.Instance.ViewModelOneInstance.LED_DIAG_1.OnChange -= LED_OnChange;
                Priv.Dispaccio.Instance.ViewModelOneInstance.LED_RIS_0.OnChange -= LED_OnChange;
                Priv.Dispaccio.Instance.ViewModelOneInstance.LED_RIS_1.OnChange -= LED_OnChange;
                Priv.Dispaccio.Instance.ViewModelOneInstance.LED_1_4_0.OnChange -= LED_OnChange;
                Priv.Dispaccio.Instance.ViewModelOneInstance.LED_1_4_1.OnChange -= LED_OnChange;
                Priv.Dispaccio.Instance.ViewModelOneInstance.LED_2_4_0.OnChange -= LED_OnChange;
                Priv.Dispaccio.Instance.ViewModelOneInstance.LED_2_4_1.OnChange -= LED_OnChange;
                Priv.Dispaccio.Instance.ViewModelOneInstance.LED_3_4_0.OnChange -= LED_OnChange;
                Priv.Dispaccio.Instance.ViewModelOneInstance.LED_3_4_1.OnChange -= LED_OnChange;
                Priv.Dispaccio.Instance.ViewModelOneInstance.LED_4_4_0.OnChange -= LED_OnChange;
                Priv.Dispaccio.Instance.ViewModelOneInstance.LED_4_4_1.OnChange -= LED_OnChange;
                Priv.Dispaccio.Instance.ViewModelOneInstance.LED_BUZ_0.OnChange -= LED_OnChange;
                Priv.Dispaccio.Instance.ViewModelOneInstance.LED_BUZ_1.OnChange -= LED_OnChange;
                // Stores the current rectangle fills in the profile before the panel goes away.
                LEDColorInit(true);
            }
        }

        /// <summary>
        /// Handles a change of any subscribed bit. While VK_MASK is clear, it switches the whole
        /// panel dark instead of evaluating the pair.
        /// </summary>
        private void LED_OnChange(object sender, EventArgs e) {
            var par = (Seltefen.Parametro)sender;

            if (par.ParameterName != string.Empty) {
                if (Priv.Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool) {
                    if (LiveUpdate) {
                        // Drops the two-character suffix, for example "LED_RIS_1" becomes
                        // "LED_RIS", so that both bits of the pair can be looked up.
                        string parNameMaster = par.ParameterName.Substring(0, par.ParameterName.Length - 2);
                        Parametro LED0 = Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(parNameMaster + "_0");
                        Parametro LED1 = Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(parNameMaster + "_1");
                        // A change that leaves either bit set may start a blink, so the timer is
                        // restarted; a change that clears both bits runs a status pass at once.
                        if (LED0.ValueBool || LED1.ValueBool) {
                            if (TTimer == null) {
                                TTimer = new System.Threading.Timer(LEDTimerExpired, null, timerTime, timerTime);
                            } else {
                                // Change also resets the due time, so the next pass comes 150 ms
                                // after this change.
                                TTimer.Change(timerTime, timerTime);
                            }
                        } else {
                            LEDStatusCheck(true);
                        }
                    }
                } else {
                    // With VK_MASK clear, every status is set to Off and all eight rectangles,
                    // LED_8 included, are hidden. The timer is not touched here.
                    for (int lp = 0; lp < LedList.Count; lp++) {
                        LedList[LedList.ElementAt(lp).Key] = LedStatusEnum.Off;
                    }                        
                    //Propagating the changes to UI render
                    this.Dispatcher.Invoke(() => {//Since the code needs to run in the UI thread, execute the code contained in DispatcherOperation in caller thread.The caller thread gets blocked until completion.
                                                  //Set to invisible
                        for (int lp = 0; lp < LedRectangle.Count; lp++) {
                            // Invoke blocks the calling thread until the rectangles are hidden.
                            LedRectangle[LedRectangle.ElementAt(lp).Key].Visibility = Visibility.Hidden;
                        }                        
                    });
                }
            }
        }

        /// <summary>
        /// One pass over LedList. With checkLED true, it reads both bits of each LED, updates
        /// status and visibility on the UI thread, then starts, restarts or stops the timer. With
        /// checkLED false, it only scans the stored statuses and stops at the first blinking one.
        /// </summary>
        private void LEDStatusCheck(bool checkLED = true) {
            enableTimer = false;
            for (int lp = 0; lp < LedList.Count; lp++) {
                if (checkLED) {
                    string master = LedList.ElementAt(lp).Key;
                    var p0 = Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(master + "_0");
                    var p1 = Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(master + "_1");

                    //Propagating the changes to UI render
                    //Since the timer callback is going to take place on a ThreadPool thread, dispatching some things on the UI thread.
                    this.Dispatcher.Invoke(() => {//Since the code needs to run in the UI thread, execute the code contained in DispatcherOperation in caller thread.The caller thread gets blocked until completion.
                        // Both bits set shows the LED even when LiveUpdate is false.
                        if (p0.ValueBool && p1.ValueBool) {
                            LedList[master] = LedStatusEnum.On;
                            {
                                LedRectangle[master].Visibility = Visibility.Visible;
                            }
                        } else if (!p0.ValueBool && !p1.ValueBool) {
                            LedList[master] = LedStatusEnum.Off;
                            if (LiveUpdate)
                            {
                                LedRectangle[master].Visibility = Visibility.Hidden;
                            }
                        } else if (p0.ValueBool && !p1.ValueBool) {
                            LedList[master] = LedStatusEnum.HighSpeed;
                            if (LiveUpdate) {
                                // Toggles on every pass, so passes triggered by events add extra
                                // toggles between ticks.
                                LedRectangle[master].Visibility = LedRectangle[master].Visibility == Visibility.Visible ? Visibility.Hidden : Visibility.Visible;
                            }
                        } else if (!p0.ValueBool && p1.ValueBool) {
                            LedList[master] = LedStatusEnum.LowSpeed;
                            // timeSlow stays as the latest tick left it, so only passes after a
                            // fourth tick toggle slow LEDs.
                            if (timeSlow && LiveUpdate) {
                                LedRectangle[master].Visibility = LedRectangle[master].Visibility == Visibility.Visible ? Visibility.Hidden : Visibility.Visible;
                            }
                        }
                        // Overrides every branch above, so with LiveUpdate off the panel shows
                        // every listed LED lit.
                        if (!LiveUpdate) LedRectangle[master].Visibility = Visibility.Visible;                        
                    });
                }

                // Reads the status that the synchronous Invoke above has already written. Any
                // blinking status means the timer must keep running.
                if (LedList[LedList.ElementAt(lp).Key] != LedStatusEnum.Off && LedList[LedList.ElementAt(lp).Key] != LedStatusEnum.On) {
                    enableTimer = true;
                    if (!checkLED) break;
                }
            }
            lock (timerLock) {
                // While hidden, the timer was disposed and must stay that way, so the pass ends
                // without touching it.
                if (timerHidden) return;
                if (TTimer != null) {
                    // Change(-1, -1) stops the timer without disposing it, so a later pass can
                    // restart it with Change.
                    if (enableTimer) TTimer.Change(timerTime, timerTime);
                    else TTimer.Change(-1, -1);
                } else {
                    if (enableTimer) {
                        TTimer = new System.Threading.Timer(LEDTimerExpired, null, timerTime, timerTime);
                    }
                }
            }
        }

        private void LED_8_Top_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            // The keyboard state is read here on the UI thread, before the work moves to another
            // thread.
            shiftOnClick = System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.LeftShift) || System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.RightShift);
            // A background STA thread keeps the UI thread free while the command runs and does not
            // keep the process alive on exit.
            Thread switchThread = new Thread(() => { SwitchClick(); });
            switchThread.SetApartmentState(ApartmentState.STA);
            switchThread.IsBackground = true;
            switchThread.Start();
        }

        private void SwitchClick() {
            // IsSwitchingAlim works as a guard: a click while it is set is ignored, and it is set
            // before the command is sent.
            if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSwitchingAlim) {
            } else {
                Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSwitchingAlim = true;
                //To force switch gas click press on the SHIFT at the same time as the click
                if (shiftOnClick) {
                    Priv.Dispaccio.Instance.CommonUseIntance.ExecuteCommand("FUNC=#=SWITCHGASFORCED");
                } else {
                    Priv.Dispaccio.Instance.CommonUseIntance.ExecuteCommand("FUNC=#=SWITCHGAS");
                }
            }
        }

        /// <summary>
        /// Pairs the lp-th rectangle in LedRectangle's enumeration with slot lp of the profile
        /// colour list, so that list needs at least eight entries. isSave true copies fills into
        /// the profile, which requires every Fill to be a SolidColorBrush. isSave false paints new
        /// brushes from the profile.
        /// </summary>
        public void LEDColorInit(bool isSave = true) {
            if (isSave) {
                for (int lp = 0; lp < LedRectangle.Count; lp++) {
                    Priv.Dispaccio.Instance.UserProfileSettingsInUse.GiottoSwitchColorSWList[lp] = 
                        ((SolidColorBrush)LedRectangle.ElementAt(lp).Value.Fill).Color;
                }
            } else {
                for (int lp = 0; lp < LedRectangle.Count; lp++) {
                    LedRectangle[LedRectangle.ElementAt(lp).Key].Fill = new SolidColorBrush(Priv.Dispaccio.Instance.UserProfileSettingsInUse.GiottoSwitchColorSWList[lp]);
                }
            }
        }

    }
}

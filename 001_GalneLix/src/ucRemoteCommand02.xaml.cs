using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Seltefen;
using Seltefen.Priv;
using System.Windows.Shapes;

namespace GalneLix
{
	/// <summary>
    /// Logica di interazione per ucRemoteCommand02.xaml
    /// </summary>
    public partial class ucRemoteCommand02 : UserControl, IRefresh
    {

        /// <summary>
        /// Drives the LED blink loop. Refresh creates it, CheckStatus pauses and restarts it around
        /// each tick, and hiding the control disposes and clears it, which is why readers copy it
        /// to a local before use.
        /// </summary>
        private System.Threading.Timer TTimer;
        private ChildControls ch = new ChildControls();
        /// <summary>
        /// Display state of one LED: On and Off are steady, HighSpeed toggles visibility on every
        /// tick, and LowSpeed toggles only when tickCount reaches 2.
        /// </summary>
        private enum LedStatusEnum
        {
            Off,
            On,
            HighSpeed,
            LowSpeed
        }

        /// <summary>
        /// Keyed by each LED's base name, which is also the name of the Ellipse looked up in
        /// CheckStatus and the prefix of its two parameters ending in "_0" and "_1";
        /// VKMASK_OnChange and Refresh walk the keys in insertion order.
        /// </summary>
        private Dictionary<string, LedStatusEnum> LedList = new Dictionary<string, LedStatusEnum>();

        /// <summary>
        /// LowSpeed tick counter: CheckStatus increments it before drawing and resets it after
        /// reaching 2.
        /// </summary>
        int tickCount = 0;

        /// <summary>
        /// Set once Refresh has attached the parameter handlers, so later Refresh calls don't
        /// attach them a second time.
        /// </summary>
        bool init = false;

        public ucRemoteCommand02()
        {
            InitializeComponent();
            // All LEDs start hidden, matching the Off states seeded below, until the first timer
            // tick draws them.
            LED_BEN.Visibility = LED_DIAG.Visibility = LED_RIS.Visibility =  LED_1_4.Visibility = LED_2_4.Visibility = LED_3_4.Visibility = LED_4_4.Visibility = Visibility.Hidden;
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
            // In the designer there is no view model or timer to start or stop.
            if (DesignerProperties.GetIsInDesignMode(this)) return;
            if ((bool)e.NewValue)
            {
                // Becoming visible attaches handlers on the first successful call and starts or
                // resumes the timer.
                Refresh();
            }
            else
            {
                // uso normale della macchina
                TTimer.Dispose();
                // Cleared so the next Refresh builds a new timer and CheckStatus stops
                // rescheduling itself.
                TTimer = null;
            }

        }

        /// <summary>
        /// Runs on a background thread; the IsSwitchingAlim flag prevents a second switch command
        /// while it is set, and this method only sets it, never clears it.
        /// </summary>
        private void SwitchClick()
        {
			if (!Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSwitchingAlim)
            {
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSwitchingAlim = true;


                // Keyboard state has to be read on the UI thread, so the Shift check is marshalled
                // through the Dispatcher.
                if (this.Dispatcher.Invoke(() => Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))) //se premo il pulsante con sopra shift forzo lo switch
                {
                    Dispaccio.Instance.CommonUseIntance.ExecuteCommand("FUNC=#=SWITCHGASFORCED");
                }
                else
                {
                    Dispaccio.Instance.CommonUseIntance.ExecuteCommand("FUNC=#=SWITCHGAS");
                }
				

			}
		}

        private void ucPulsanteImg_OnBtnClick(object sender, EventArgs e)
        {
            // The command runs on its own STA background thread so the UI thread is not blocked
            // meanwhile, and the background flag keeps the thread from holding the process open.
            Thread swC1 = new Thread(() => SwitchClick());
            swC1.SetApartmentState(ApartmentState.STA);
            swC1.IsBackground = true;
            swC1.Start();

        }

        /// <summary>
        /// A mask change recomputes every LED by passing its "_0" parameter as sender, as if that
        /// parameter had changed.
        /// </summary>
        private void VKMASK_OnChange(object sender, EventArgs e)
        {
            for (int i = 0; i < LedList.Count; i++)
            {
                    // forzo il reload dei valori dei led
                LED_OnChange(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(LedList.Keys.ElementAt(i) + "_0"), null);
            }

        }

        /// <summary>
        /// Called with either parameter of a pair: stripping the last two characters of the name
        /// gives the LED key, e.g. "LED_RIS_1" becomes "LED_RIS". Only LedList changes here;
        /// CheckStatus does the drawing.
        /// </summary>
        private void LED_OnChange(object sender, EventArgs e)
        {
            Parametro prm = (Parametro)sender;
            if (prm.ParameterName != String.Empty)
            {
                // With the mask off, every LED is forced to Off regardless of its parameters.
                if (Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool)
                {
                    // cerco la seconda variabile (per avere 2 colori)
                    string nomesecondoPrm = prm.ParameterName.Substring(0, prm.ParameterName.Length - 2);
                    Parametro prm1 = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(nomesecondoPrm + "_0");
                    Parametro prm2 = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(nomesecondoPrm + "_1");
                    // Two bits give four states: both true is On, both false is Off, only "_0"
                    // true is HighSpeed, only "_1" true is LowSpeed.
                    if (prm1.ValueBool && prm2.ValueBool)
                    {
                        LedList[nomesecondoPrm] = LedStatusEnum.On;
                    }
                    else if (!prm1.ValueBool && !prm2.ValueBool)
                    {
                        LedList[nomesecondoPrm] = LedStatusEnum.Off;
                    }
                    else if (prm1.ValueBool && !prm2.ValueBool)
                    {
                        LedList[nomesecondoPrm] = LedStatusEnum.HighSpeed;
                    }
                    else if (!prm1.ValueBool && prm2.ValueBool)
                    {
                        LedList[nomesecondoPrm] = LedStatusEnum.LowSpeed;
                    }

                }
                else
                {
                    //spegne i led della gestione tessera
                    for (int i = 0; i < this.LedList.Count; i++)
                    {
                        LedList[LedList.ElementAt(i).Key] = LedStatusEnum.Off;
                    }
                }
            }
        }

        /// <summary>
        /// Timer callback on a pool thread. The timer is stopped for the duration of the tick so
        /// callbacks can't overlap, and a disposed timer ends the tick at once.
        /// </summary>
        private void CheckStatus(object stateInfo)
        {
            Timer pause = TTimer;
            if (pause != null)
            {
                try { pause.Change(-1, -1); }
                catch (ObjectDisposedException) { return; }
            }
            tickCount++;
            try
            {
                this.Dispatcher.Invoke(() =>
                {

                    // Works on a copy so the LED_1_4 override below affects only what is drawn,
                    // not the states stored by LED_OnChange.
                    Dictionary<string,LedStatusEnum> tempLedList = new Dictionary<string, LedStatusEnum>(LedList);
                    // When LED_1_4 blinks, LED_2_4, LED_3_4, LED_4_4 and LED_RIS blink at the same
                    // speed.
                    if (tempLedList["LED_1_4"] == LedStatusEnum.HighSpeed)
                    {
                        tempLedList["LED_2_4"] = LedStatusEnum.HighSpeed;
                        tempLedList["LED_3_4"] = LedStatusEnum.HighSpeed;
                        tempLedList["LED_4_4"] = LedStatusEnum.HighSpeed;
                        tempLedList["LED_RIS"] = LedStatusEnum.HighSpeed;
                    }

                    if (tempLedList["LED_1_4"] == LedStatusEnum.LowSpeed)
                    {
                        tempLedList["LED_2_4"] = LedStatusEnum.LowSpeed;
                        tempLedList["LED_3_4"] = LedStatusEnum.LowSpeed;
                        tempLedList["LED_4_4"] = LedStatusEnum.LowSpeed;
                        tempLedList["LED_RIS"] = LedStatusEnum.LowSpeed;

                    }

                    // Copying LED_1_4's visibility to the group before toggling means all of them
                    // flip from the same state and stay in phase.
                    if (tempLedList["LED_1_4"] == LedStatusEnum.HighSpeed || tempLedList["LED_1_4"] == LedStatusEnum.LowSpeed)
                    {

                        if (LED_RIS.Visibility != LED_1_4.Visibility) LED_RIS.Visibility = LED_1_4.Visibility;
                        if (LED_2_4.Visibility != LED_1_4.Visibility) LED_2_4.Visibility = LED_1_4.Visibility;
                        if (LED_3_4.Visibility != LED_1_4.Visibility) LED_3_4.Visibility = LED_1_4.Visibility;
                        if (LED_4_4.Visibility != LED_1_4.Visibility) LED_4_4.Visibility = LED_1_4.Visibility;
                    }


                    for (int i = 0; i < tempLedList.Count; i++)
                    {
                        string lName = tempLedList.ElementAt(i).Key;
                        LedStatusEnum lStatus = tempLedList.ElementAt(i).Value;
                        // Found by name in the control's children; a key with no matching Ellipse
                        // is skipped.
                        Ellipse l = ch.GetChildControlByName(this, lName) as Ellipse;
                        if (l != null)
                        {
                            switch (lStatus)
                            {
                                case LedStatusEnum.On:
                                    l.Visibility = Visibility.Visible;
                                    break;

                                case LedStatusEnum.Off:
                                    l.Visibility = Visibility.Hidden;
                                    break;

                                case LedStatusEnum.HighSpeed:
                                    if (l.Visibility == Visibility.Hidden) l.Visibility = Visibility.Visible;
										else l.Visibility = Visibility.Hidden;
                                    break;

                                case LedStatusEnum.LowSpeed:
                                    // tickCount is 1 or 2 here, so LowSpeed toggles every second
                                    // tick, about every 200 ms against 100 ms for HighSpeed.
                                    if (tickCount == 2)
                                    {
                                        if (l.Visibility == Visibility.Hidden) l.Visibility = Visibility.Visible;
										else l.Visibility = Visibility.Hidden;
                                    }

                                    break;
                            }
                        }
                    }
                }
                );

            }
            catch (Exception)
            {

            }

            // Resetting after 2 keeps the counter cycling 1, 2, 1, 2 for the LowSpeed check.
            if (tickCount >= 2) tickCount = 0;
            Timer t = TTimer;
            if (t != null)
            {
                // Resumes ticking every 100 ms; if the control was hidden during the tick the
                // timer is null or disposed and stays stopped.
                try { t.Change(100, 100); }
                catch (ObjectDisposedException) { }
            }

        }
        #region "IRefresh"

        public void Refresh()
        {
            // Handlers are attached only once the view model and VK_MASK exist; until then init
            // stays false and a later Refresh retries, while the timer below still starts.
            if (Dispaccio.Instance.ViewModelOneInstance != null && Dispaccio.Instance.ViewModelOneInstance.VK_MASK != null)
            {
                if (!init)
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
                    //forzo il reload dei valori dei led
                    for (int i = 0; i < LedList.Count; i++)
                    {
                        // Seeds LedList from the current parameter values so LEDs show the right
                        // state before any change event arrives.
                        LED_OnChange(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(LedList.Keys.ElementAt(i) + "_0"), null);
                    }

                    init = true;
                }
            }

            if (TTimer == null)
            {
                // First tick after one second, then every 100 ms; an existing timer is instead
                // resumed at 100 ms.
                TTimer = new Timer(CheckStatus, null, 1000, 100);
            }
            else
            {
                TTimer.Change(100, 100);
            }
        }


    }
    #endregion
}

/*
 * Defines four parameter classes that drive chart-line display and vacuum-mapping behaviour
 * through the shared Dispaccio view model. CHARTLINE_SHOWCORRPOINTS keeps a local value gated by
 * its En flag. ABILACQVACUM_EX turns its boolean into a brush key name. MAPVACMODE_EX checks
 * preconditions before letting the mode turn on and, when it refuses, raises a change event from a
 * background thread. CHARTLINE_AUDIO runs a polling thread that beeps while acquisition conditions
 * hold.
 */
using System;
using System.Threading;
using Seltefen.Priv;

namespace Seltefen
{
    public class ParametroEx_CHARTLINE_SHOWCORRPOINTS : ParametroEx
    {
        /// <summary>
        /// Local state that is not read from a machine value: SetValore is empty, so only the
        /// ValueBool and En setters change it.
        /// </summary>
        bool val;
        bool en;
        public ParametroEx_CHARTLINE_SHOWCORRPOINTS()
        {
            Init();
            Description = "txt_470";
        }

        public override bool ValueBool
        {
            get { return val; }
            set
            {
                val = value;
                ForceUPropertyChangedEvent();
                // Observers are notified only when the option is switched off, not when it is
                // switched on.
                if (!value)
                {
                    Notify();
                }
            }
        }

        public override void SetValore(object Key)
        {

        }

        public bool En
        {
            get { return en; }
            set
            {
                en = value;
                // Disabling clears the field directly, bypassing the ValueBool setter and its
                // Notify call.
                if (!en)
                {
                    val = false;
                }
                ForceUPropertyChangedEvent();
            }
        }

        public override bool Enabled
        {
            get
            { return en; }
        }
    }

    public class ParametroEx_ABILACQVACUM_EX : ParametroEx
    {
        public ParametroEx_ABILACQVACUM_EX()
        {
            ParaNameList.Add("ABILACQVACUM");
            Init();
        }

        public string Brush
        {
            get
            {
                // Brush key name for the UI: green while acquisition is enabled, the default group
                // background otherwise.
                if (this.ValueBool)
                {
                    return "VerdeLight";
                }
                else
                {
                    return "DefaultGroupBG";
                }
            }
        }

    }

    /// <summary>
    /// Questo parametro gestisce la possibilità di modificare la modalità di misura del mappaggio, abilitandola solo quando 
    /// non si sta effettuando un mappaggio e impedendo la possibilità di settare la modalità di misura bursting se il tipo di mappaggio è diverso da adattivo.
    /// </summary>
    public class ParametroEx_MAPVACMODE_EX : ParametroEx
    {
        /// <summary>
        /// Collects the translated refusal reasons during CanGo; it is reset at the start of each
        /// call.
        /// </summary>
        string msg = string.Empty;

        public ParametroEx_MAPVACMODE_EX()
        {
            ParaNameList.Add("MAPVACMODE");
            Init();
        }

        /// <summary>
        /// Checks run in order, and later checks are skipped once one fails: active map control,
        /// then adaptivity status 2, then a non-zero adaptivity map type. Only one of the first two
        /// messages can be set, and the map-type message is appended. On refusal the collected text
        /// is shown as an alert.
        /// </summary>
        public bool CanGo()
        {
            bool Ret = true;
            msg = string.Empty;
            if (Dispaccio.Instance.ViewModelOneInstance.ABILMAPCNTR.Exist && Dispaccio.Instance.ViewModelOneInstance.ABILMAPCNTR.ValueBool)
            {
                Ret = false;
                msg = Dispaccio.Instance.GetTranslation("txt_574") + Environment.NewLine;
            }
            if (Ret)
            {
                if (Common.SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYOBDSTAUS_EX.Value) == 2)
                {
                    Ret = false;
                    msg = Dispaccio.Instance.GetTranslation("txt_512") + Environment.NewLine;
                }
                else
                {
                   Common.SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYOBDSTAUS_EX.Value);
                }
            }
            if (Ret && !Dispaccio.Instance.ViewModelOneInstance.AdaptOBDRis.IsEmptyOrZero)
            {
                // Confirming erases the stored adaptive OBD map; declining does not block the
                // switch.
                if (Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_537"), 1))
                {
                    Dispaccio.Instance.ViewModelOneInstance.AdaptOBDRis.EraseMap();
                }
            }
            if (Ret && Common.SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYMAPTYPE_EX.Value) != 0)
            {
                msg = msg + Dispaccio.Instance.GetTranslation("txt_513");
                Ret = false;
            }
            if (!Ret)
            {
                Dispaccio.Instance.CommonUseIntance.AlertMSGShow( msg , true);
            }
            return Ret;
        }

        public override void SetValore(object Key)
        {
            // Only switching on is gated by CanGo; switching off always goes straight to the base.
            if (Common.SELTEFENConvert.ToBoolean(Key) == true)
            {
                if (CanGo())
                {
                    base.SetValore(Key);
                }
                else
                {
                    // Intervento per resettare il valore quando non si può fare lo switch.
                    Thread t = new Thread(ResetValue);
                    // The refused value is not stored, and ResetValue runs on a background STA
                    // thread so this call returns without waiting.
                    t.SetApartmentState(ApartmentState.STA);
                    t.IsBackground = true;
                    t.Start();
                }
            }
            else
            {
                base.SetValore(Key);
            }
        }

        private void ResetValue()
        {
            // Waits 300 ms, then raises the change event on the MAPVACMODE message parameter.
            System.Threading.Thread.Sleep(300);
            Dispaccio.Instance.GetMessageParameter("MAPVACMODE").DoChangeEvent(true);
        }
    }

    public class ParametroEx_CHARTLINE_AUDIO : ParametroEx
    {
        bool flag = false;
        /// <summary>
        /// The polling thread; loopTh is its stop flag, checked at each loop pass.
        /// </summary>
        private Thread CheckBeepTh;
        private bool loopTh = true;
        public ParametroEx_CHARTLINE_AUDIO()
        {
            Description = "txt_511";
            Init();
            this.CheckBeepTh = new Thread(CheckBeep);
        }

        public override bool ValueBool
        {
            get
            {
                return flag;
            }
            set
            {
                flag = value;
                if (flag)
                {
                    try
                    {
                        this.loopTh = true;
                        // A finished thread cannot be restarted, so a new one is built only when
                        // none is alive. If the old one is still running, setting loopTh back to
                        // true keeps it looping.
                        if (!this.CheckBeepTh.IsAlive)
                        {
                            ThreadStart ts = new ThreadStart(CheckBeep);
                            this.CheckBeepTh = new Thread(ts);
                            this.CheckBeepTh.SetApartmentState(ApartmentState.STA);
                            this.CheckBeepTh.IsBackground = true;
                            this.CheckBeepTh.Priority = ThreadPriority.Lowest;
                            this.CheckBeepTh.Start();
                        }
                    }
                    catch
                    {
                    }
                }
                else
                {
                    // The poller sees this at its next loop check and ends.
                    this.loopTh = false;
                }
            }
        }
        private void CheckBeep()
        {
            try
            {
                while (this.loopTh)
                {
                    // On each 50 ms pass it calls PlayBeep while audio is on, vacuum acquisition
                    // is enabled, MAPVACMODE is on and the line table row has no value yet.
                    if (flag && Dispaccio.Instance.ViewModelOneInstance.ABILACQVACUM.ValueBool && !Dispaccio.Instance.ViewModelOneInstance.LineTableData.RowHasValue 
                        && Dispaccio.Instance.ViewModelOneInstance.MAPVACMODE.ValueBool)
                    {
                        Dispaccio.Instance.CommonUseIntance.PlayBeep(1000, 200);
                    }
                    Thread.Sleep(50);
                }
                
            }
            catch
            {
            }
            
         }
        
        public override bool Enabled
        {
            get
            {
                // Always enabled, whatever the state of other parameters.
                return true;
            }
        }
        
    }

}

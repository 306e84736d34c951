/*
 * Handles a three-way OBD adaptivity mode selector: 0, 1 or 2. Calculate derives the mode from the
 * ADAT, OBD and OBD monitor masks. It gives -1 when the firmware hardware lacks OBD or the masks
 * match no mode. SetValore either rejects a choice of 2 or queues the matching mask writes into
 * Dispaccio.Instance.Plist and runs them together. After a rejection a short-lived thread raises a
 * change event on ADAT_MASK. Brush and Enabled are read from the same computed Value.
 */
using Seltefen.Priv;
using System.Collections.Generic;
using System.Linq;
using Seltefen.Common;

namespace Seltefen
{
    /// <summary>
    /// Custom
    /// </summary>
    public class ParametroEx_ADAPTIVITYOBDSTAUS_EX : ParametroEx
    {
        public ParametroEx_ADAPTIVITYOBDSTAUS_EX() : base()
        {
            ParaNameList.Add(ParametersNameList.ADAT_MASK.ToString());
            ParaNameList.Add(ParametersNameList.OBD_MASK.ToString());
            ParaNameList.Add(ParametersNameList.OBD_MON_MASK.ToString());
            Description = "txt_246";
            CheckEnabledUserLevelDB("ADAPTIVITYOBDSTAUS_EX", EnumUserLevel.Standard);
            Init();
            SetOptions();
        }

        public override void SetOptions()
        {
            // Options is created once and then cleared, so calling SetOptions again rebuilds the
            // three entries with fresh translations.
            if (Options == null)
                Options = new Dictionary<object, ComboboxItemDefinition>();

            Options.Clear();
            Options.Add(0, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_266")));//"Standalone"
            Options.Add(1, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_340")));//"ADAPT + OBD II"
            Options.Add(2, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_341")));//"ADAPT + OBD II MONITOR"
        }

        protected override void Calculate()
        {
            //0 Standalone
            //1 ADAPT + OBD II
            //2 ADAPT + OBD II MONITOR

            int val = -1;

            // The null-conditional chain means a missing firmware or hardware description leaves
            // val at -1.
            if (Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse?.Hardware?.OBD == true)
            {
                bool isAdat = Dispaccio.Instance.ViewModelOneInstance.ADAT_MASK.ValueBool;
                bool isOBD = Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool;
                bool isMonOBD = Dispaccio.Instance.ViewModelOneInstance.OBD_MON_MASK.ValueBool;

                // ADAT without OBD, or OBD without ADAT, matches neither branch and leaves -1.
                if (!isAdat && !isOBD)
                {
                    val = 0;
                }
                else if (isAdat == true && isOBD == true)
                {
                    // The monitor mask true gives 1 and false gives 2; SetValore keeps the same
                    // pairing by setting OBD_MON_MASK only for key 1.
                    if (isMonOBD)
                    {
                        val = 1;
                    }
                    else { val = 2; }
                }
            }

            ValueInternal = val;
            return;
        }

        public override KeyValuePair<object, ComboboxItemDefinition> SelectedValue
        {
            get
            {
                KeyValuePair<object, ComboboxItemDefinition> retVal = new KeyValuePair<object, ComboboxItemDefinition>();
                try
                {
                    // ElementAt picks by position, not by key. Value -1 throws out of range, and
                    // the catch returns the default pair with a null key.
                    retVal = Options.ElementAt(Common.SELTEFENConvert.ToInt32(Value));
                }
                catch
                {
                }
                return retVal;
            }
            set
            {
                base.SelectedValue = value;
            }
        }

        public override void SetValore(object Key)
        {
            Common.Shared shared = new Common.Shared();
            bool isComunicable = true;

            // Mode 2 is refused when the map status is 1, with alert txt_342, or when
            // OBDPIDIndex(6) returns -1, with alert txt_343.
            if (Common.SELTEFENConvert.ToInt32(Key) == 2 && Common.SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYMAPSTAUS_EX.Value) == 1)
            {
                isComunicable = false;
                Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_342"), true);
                System.Threading.Thread th = new System.Threading.Thread(ResetValue);
                th.SetApartmentState(System.Threading.ApartmentState.STA);
                th.IsBackground = true;
                th.Priority = System.Threading.ThreadPriority.Highest;
                th.Start();
            }
            else if ((Common.SELTEFENConvert.ToInt32(Key) == 2 && shared.OBDPIDIndex(6) == -1))
            {
                isComunicable = false;
                Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_343"), true);
                System.Threading.Thread th = new System.Threading.Thread(ResetValue);
                th.SetApartmentState(System.Threading.ApartmentState.STA);
                th.IsBackground = true;
                th.Priority = System.Threading.ThreadPriority.Highest;
                th.Start();
            }
            else if (Common.SELTEFENConvert.ToInt32(Key) == 2 && Dispaccio.Instance.ViewModelOneInstance.MAPVACMODE.ValueBool)
            {
                // When MAPVACMODE is on, mode 2 needs confirmation; if confirmed, MAPVACMODE false
                // is queued first and sent by the same Execute below.
                if (Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_514"), 1))
                {
                    Dispaccio.Instance.Plist.Add(ParametersNameList.MAPVACMODE.ToString(), false);
                }
                else
                {
                    isComunicable = false;
                    System.Threading.Thread th = new System.Threading.Thread(ResetValue);
                    th.SetApartmentState(System.Threading.ApartmentState.STA);
                    th.IsBackground = true;
                    th.Priority = System.Threading.ThreadPriority.Highest;
                    th.Start();
                }
            }

            // Every rejected path leaves isComunicable false, so nothing is queued or executed.
            if (isComunicable)
            {
                //0 Standalone
                //1 ADAPT + OBD II
                //2 ADAPT + OBD II MONITOR
                Dispaccio.Instance.Plist.Add(ParametersNameList.OBD_MON_MASK.ToString(), Common.SELTEFENConvert.ToInt32(Key) == 1);
                // Key 0 sets all three masks false; key 1 sets all three true; key 2 sets OBD and
                // ADAT true and the monitor mask false.
                Dispaccio.Instance.Plist.Add(ParametersNameList.OBD_MASK.ToString(), Common.SELTEFENConvert.ToInt32(Key) > 0);
                Dispaccio.Instance.Plist.Add(ParametersNameList.ADAT_MASK.ToString(), Common.SELTEFENConvert.ToInt32(Key) > 0);
                // TIMER_ADAT is always written as 65535 when a mode is applied.
                Dispaccio.Instance.Plist.Add(ParametersNameList.TIMER_ADAT.ToString(), 65535);
                if (Common.SELTEFENConvert.ToInt32(Key) == 2)
                {
                    // Only mode 2 erases the gas calibration line, and only when LineCampGas
                    // exists.
                    Dispaccio.Instance.ViewModelOneInstance.LineCampGas?.EraseMap();
                }

                int max = Common.SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.MAX_ORE_ADAT.Value);
                // A MAX_ORE_ADAT value of zero or less is replaced by 65535; a positive value is
                // written back unchanged.
                if (max > 0)
                {
                    Dispaccio.Instance.Plist.Add(ParametersNameList.MAX_ORE_ADAT.ToString(), max);
                }
                else
                {
                    Dispaccio.Instance.Plist.Add(ParametersNameList.MAX_ORE_ADAT.ToString(), 65535);
                }

                shared.AccodaMascheraBitOBD(Common.SELTEFENConvert.ToInt32(Key) == 0);
                // The queued writes are executed before the OBD adaptivity boxes are refreshed.
                Dispaccio.Instance.Plist.Execute();
                shared.RefreshAdatBoxOBD();
            }
        }

        private void ResetValue()
        {
            // Runs on its own thread and waits 500 ms before raising a change event on ADAT_MASK,
            // one of the names in ParaNameList.
            System.Threading.Thread.Sleep(500);
            Models.MessageParameter p = Dispaccio.Instance.GetMessageParameter(ParametersNameList.ADAT_MASK.ToString());
            if (p.Exist())
            {
                p.DoChangeEvent(true);
            }
        }

        public override bool Enabled
        {
            get
            {
                // Any nonzero Value, including -1, passes the first test; the user level must also
                // be at least EnabledUserLevel.
                return (Common.SELTEFENConvert.ToInt32(Value) != 0 && !(Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel < EnabledUserLevel));
            }
        }

        public string Brush
        {
            get
            {
                //Extract value
                Calculate();

                int color = Common.SELTEFENConvert.ToInt32(Value);
                if (color == 1)
                {
                    return "GialloAcceso";
                }
                else if (color == 2)
                {
                    return "VerdeAcceso";
                }
                else
                {
                    return "Transparent";
                }
            }

            // Assignments are ignored; the colour comes only from the getter.
            set
            {
            }
        }

        public override string ValueMeasure
        {
            get
            {
                // Options has no key for -1, so that value gives empty text.
                ComboboxItemDefinition item;
                return Options.TryGetValue(Common.SELTEFENConvert.ToInt32(Value), out item) ? item.Value : string.Empty;
            }
        }

        public override bool ValueBool
        {
            get
            {
                // Reads true whenever OBD is disabled; the setter discards assignments.
                return !Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool;
            }

            set
            {
            }
        }

    }
}

/*
 * Defines parameter entries on top of ParametroEx that derive, limit or fan out values through the
 * shared ViewModelOneInstance reached via Jalvevia.Dispaccio.Instance. Constructors that depend on
 * other parameters add those names to ParaNameList before calling Init, and several then call
 * SetOptions to fill their selection lists. Calculate overrides write a display value into
 * ValueInternal from other parameters, such as per-bank averages of injector readings, and one
 * entry turns two of those averages into a percentage. SetValore overrides either limit a chosen
 * key, keeping each low threshold below its high partner, or queue writes for many cylinder slots
 * in Plist and send them with one Execute call. Visible and Enabled overrides gate entries by user
 * level, the cylinder count N_CIL and MONOFUEL_MASK.
 */
using Jalvevia = Seltefen.Priv;
using Seltefen.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Seltefen
{
    /// <summary>
    /// Shown only when the TIMECURRLIMIT parameter exists and the current user level reaches
    /// VisibleUserLevel. It registers no dependency names.
    /// </summary>
    public class ParametroEx_GC124 : ParametroEx
    {
        public ParametroEx_GC124()
        {
            CheckVisibleUserLevelDB("gc124", EnumUserLevel.Expert);
            Init();
        }

        public override bool Visible
        {
            get
            {
                // Existence is tested first, so an absent TIMECURRLIMIT hides the entry at every
                // user level, Fentalia included.
                if (Jalvevia.Dispaccio.Instance.ViewModelOneInstance.TIMECURRLIMIT.Exist)
                {
                    if (Jalvevia.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= VisibleUserLevel)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
        }
    }

    /// <summary>
    /// Upper member of the PRESMAPTHLOW/PRESMAPTHHIGH pair. SetValore keeps it strictly above the
    /// current low value.
    /// </summary>
    public class ParametroEx_PRESMAPTHHIGH : ParametroEx
    {
        public ParametroEx_PRESMAPTHHIGH()
        {
            ParaNameList.Add(ParametersNameList.PRESMAPTHHIGH.ToString());
            Init();
            SetOptions();
        }

        /// <summary>
        /// A requested key that is not above low is replaced by the first option key that exceeds
        /// low, taken in Options enumeration order. If no key does, the request is stored
        /// unchanged. Example: low = 5 and keys 0..10 enumerated ascending, so a request of 3
        /// becomes 6, while a request of 8 is stored as 8.
        /// </summary>
        public override void SetValore(Object Key)
        {
            int k = SELTEFENConvert.ToInt32(Key);
            int low = SELTEFENConvert.ToInt32(Jalvevia.Dispaccio.Instance.ViewModelOneInstance.PRESMAPTHLOW.Value);
            if (k <= low)
            {
                int j = k;
                foreach (var item in Options)
                {
                    j = SELTEFENConvert.ToInt32(item.Key);
                    if (j > low)
                    {
                        k = j;
                        break;
                    }
                }
            }
            // UpdateValue receives the adjusted key, so the stored value can differ from the one
            // the user picked.
            Jalvevia.Dispaccio.Instance.ViewModelOneInstance.PRESMAPTHHIGH.UpdateValue(k);

            // The change event is raised from a separate background thread after a 100 ms pause.
            // SetValore therefore returns at once, and the event follows the UpdateValue call
            // above.
            var thread = new System.Threading.Thread(ResetValue);
            thread.SetApartmentState(System.Threading.ApartmentState.STA);
            thread.IsBackground = true;
            thread.Priority = System.Threading.ThreadPriority.Highest;
            thread.Start();
        }

        /// <summary>
        /// Runs on the thread started by SetValore. It raises the change event with true on the
        /// message parameter named by ParaNameList[0], which is the PRESMAPTHHIGH name added by the
        /// constructor.
        /// </summary>
        private void ResetValue()
        {
            System.Threading.Thread.Sleep(100);
            Jalvevia.Dispaccio.Instance.GetMessageParameter(ParaNameList[0]).DoChangeEvent(true);
        }
    }

    /// <summary>
    /// Lower member of the PRESMAPTHLOW/PRESMAPTHHIGH pair. SetValore keeps it strictly below the
    /// current high value.
    /// </summary>
    public class ParametroEx_PRESMAPTHLOW : ParametroEx
    {
        public ParametroEx_PRESMAPTHLOW()
        {
            ParaNameList.Add(ParametersNameList.PRESMAPTHLOW.ToString());
            Init();
            SetOptions();
        }

        /// <summary>
        /// When the request is at or above high, options are walked in enumeration order and k
        /// takes each key below high, until the first key at or above high stops the walk. With
        /// ascending keys, k ends as the largest key below high. Example: high = 5 and keys 0..10
        /// give a request of 7 the value 4. If the first key already reaches high, the request is
        /// kept.
        /// </summary>
        public override void SetValore(Object Key)
        {
            int k = SELTEFENConvert.ToInt32(Key);
            int high = SELTEFENConvert.ToInt32(Jalvevia.Dispaccio.Instance.ViewModelOneInstance.PRESMAPTHHIGH.Value);
            if (k >= high)
            {
                int j = k;
                foreach (var item in Options)
                {
                    j = SELTEFENConvert.ToInt32(item.Key);
                    if (j >= high)
                    {
                        break;
                    }
                    else
                    {
                        k = j;
                    }
                }
            }
            Jalvevia.Dispaccio.Instance.ViewModelOneInstance.PRESMAPTHLOW.UpdateValue(k);

            // Uses the same delayed change event as the high threshold: a background thread waits
            // 100 ms, then ResetValue raises the event for PRESMAPTHLOW.
            var thread = new System.Threading.Thread(ResetValue);
            thread.SetApartmentState(System.Threading.ApartmentState.STA);
            thread.IsBackground = true;
            thread.Priority = System.Threading.ThreadPriority.Highest;
            thread.Start();
        }

        private void ResetValue()
        {
            System.Threading.Thread.Sleep(100);
            Jalvevia.Dispaccio.Instance.GetMessageParameter(ParaNameList[0]).DoChangeEvent(true);
        }
    }

    /// <summary>
    /// Uses the same limiting scheme as PRESMAPTHHIGH, here applied to PRESPRESSTHHIGH against
    /// PRESPRESSTHLOW. A change to one pair leaves the other pair untouched.
    /// </summary>
    public class ParametroEx_PRESPRESSTHHIGH : ParametroEx
    {
        public ParametroEx_PRESPRESSTHHIGH()
        {
            ParaNameList.Add(ParametersNameList.PRESPRESSTHHIGH.ToString());
            Init();
            SetOptions();
        }

        /// <summary>
        /// Example: with PRESPRESSTHLOW = 2 and keys 0..10 ascending, a request of 2 is raised to
        /// 3. A request at or below low with no larger key is kept as requested.
        /// </summary>
        public override void SetValore(Object Key)
        {
            int k = SELTEFENConvert.ToInt32(Key);
            int low = SELTEFENConvert.ToInt32(Jalvevia.Dispaccio.Instance.ViewModelOneInstance.PRESPRESSTHLOW.Value);
            if (k <= low)
            {
                int j = k;
                foreach (var item in Options)
                {
                    j = SELTEFENConvert.ToInt32(item.Key);
                    if (j > low)
                    {
                        k = j;
                        break;
                    }
                }
            }
            Jalvevia.Dispaccio.Instance.ViewModelOneInstance.PRESPRESSTHHIGH.UpdateValue(k);

            // ResetValue raises the change event for PRESPRESSTHHIGH 100 ms later on this
            // background thread.
            var thread = new System.Threading.Thread(ResetValue);
            thread.SetApartmentState(System.Threading.ApartmentState.STA);
            thread.IsBackground = true;
            thread.Priority = System.Threading.ThreadPriority.Highest;
            thread.Start();
        }

        private void ResetValue()
        {
            System.Threading.Thread.Sleep(100);
            Jalvevia.Dispaccio.Instance.GetMessageParameter(ParaNameList[0]).DoChangeEvent(true);
        }
    }

    /// <summary>
    /// Mirrors PRESPRESSTHHIGH, keeping PRESPRESSTHLOW below the high threshold.
    /// </summary>
    public class ParametroEx_PRESPRESSTHLOW : ParametroEx
    {
        public ParametroEx_PRESPRESSTHLOW()
        {
            ParaNameList.Add(ParametersNameList.PRESPRESSTHLOW.ToString());
            Init();
            SetOptions();
        }

        /// <summary>
        /// The clash test uses &gt;=, so a request equal to high is also lowered. Example: high = 6
        /// and keys 0..10 ascending turn a request of 6 into 5.
        /// </summary>
        public override void SetValore(Object Key)
        {
            int k = SELTEFENConvert.ToInt32(Key);
            int high = SELTEFENConvert.ToInt32(Jalvevia.Dispaccio.Instance.ViewModelOneInstance.PRESPRESSTHHIGH.Value);
            if (k >= high)
            {
                int j = k;
                foreach (var item in Options)
                {
                    j = SELTEFENConvert.ToInt32(item.Key);
                    if (j >= high)
                    {
                        break;
                    }
                    else
                    {
                        k = j;
                    }
                }
            }
            Jalvevia.Dispaccio.Instance.ViewModelOneInstance.PRESPRESSTHLOW.UpdateValue(k);

            var thread = new System.Threading.Thread(ResetValue);
            thread.SetApartmentState(System.Threading.ApartmentState.STA);
            thread.IsBackground = true;
            thread.Priority = System.Threading.ThreadPriority.Highest;
            thread.Start();
        }

        private void ResetValue()
        {
            System.Threading.Thread.Sleep(100);
            Jalvevia.Dispaccio.Instance.GetMessageParameter(ParaNameList[0]).DoChangeEvent(true);
        }
    }

    /// <summary>
    /// Editable by everyone, except when the hardware shares the switch with the serial line or
    /// MONOFUEL_MASK is set. In those two cases only Fentalia level may edit it.
    /// </summary>
    public class ParametroEx_DIAGSWITCH : ParametroEx
    {
        /// <summary>
        /// MONOFUEL_MASK is registered because Enabled reads it. HasSwitchAndSerialShared is read
        /// from the firmware in use and is not registered as a name.
        /// </summary>
        public ParametroEx_DIAGSWITCH()
        {
            ParaNameList.Add(ParametersNameList.MONOFUEL_MASK.ToString());
            Init();
        }

        public override bool Enabled
        {
            get
            {
                bool t = true;
                // Outside the two restricted cases t stays true, so every level may edit.
                if (Jalvevia.Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware.HasSwitchAndSerialShared || Jalvevia.Dispaccio.Instance.ViewModelOneInstance.MONOFUEL_MASK.ValueBool)
                {
                    t = (Jalvevia.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Fentalia);
                }
                return t;
            }
        }
    }

    /// <summary>
    /// Registers MONOFUEL_MASK like the diagnostic switch entry does, but Enabled here returns true
    /// at every level and for every mask value.
    /// </summary>
    public class ParametroEx_DIAGEVGAS : ParametroEx
    {
        public ParametroEx_DIAGEVGAS()
        {
            ParaNameList.Add(ParametersNameList.MONOFUEL_MASK.ToString());
            Init();
        }

        public override bool Enabled
        {
            get
            {
                return true;
            }
        }
    }

    /// <summary>
    /// Average injection time of the active injectors assigned to bank index 0, checked across the
    /// fixed eight cylinder slots.
    /// </summary>
    public class ParametroEx_AVARAGETINJB1_EX : ParametroEx
    {
        /// <summary>
        /// Registers VK_MASK plus the bank, status and time names of each of the eight slots before
        /// Init.
        /// </summary>
        public ParametroEx_AVARAGETINJB1_EX()
        {
            ConversionModel = "milli-intero2";
            ParaNameList.Add(ParametersNameList.VK_MASK.ToString());
            for (int i = 0; i < 8; i++)
            {
                ParaNameList.Add("BANCATE_CIL_" + i.ToString());
                ParaNameList.Add("INJ_STATUS_N" + i.ToString());
                ParaNameList.Add("TIME_ON_INJ_N" + i.ToString());
            }
            Init();
        }

        public override string Description
        {
            get
            {
                return Jalvevia.Dispaccio.Instance.GetTranslation("txt_186") + " (" + Jalvevia.Dispaccio.Instance.GetTranslation("txt_027") + ")";
            }
            set
            {
            }
        }

        /// <summary>
        /// A slot counts when its INJ_STATUS ValueBool is true and its BANCATE_CIL value is 0. The
        /// TIME_ON_INJ values of those slots are summed and divided by their count. Example: slots
        /// 0, 1 and 2 active on bank 0 with 3.0, 3.2 and 3.4 give 3.2.
        /// </summary>
        protected override void Calculate()
        {
            double somma = 0;
            int count = 0;
            for (int i = 0; i < 8; i++)
            {
                if (Jalvevia.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("INJ_STATUS_N" + i.ToString()).ValueBool && SELTEFENConvert.ToInt32(Jalvevia.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("BANCATE_CIL_" + i.ToString()).Value) == 0)
                {
                    count++;
                    somma += SELTEFENConvert.ToDouble(Jalvevia.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("TIME_ON_INJ_N" + i.ToString()).Value);
                }
            }

            // With no counted slot the result is 0 rather than a division by zero. The percentage
            // entry treats a 0 average as no data and shows "---".
            if (count > 0)
            {
                ValueInternal = somma / count;
            }
            else
            {
                ValueInternal = 0;
            }
        }
    }

    /// <summary>
    /// Bank index 1 counterpart of the bank 0 average. The percentage entry compares the two
    /// values.
    /// </summary>
    public class ParametroEx_AVARAGETINJB2_EX : ParametroEx
    {
        public ParametroEx_AVARAGETINJB2_EX()
        {
            ConversionModel = "milli-intero2";
            ParaNameList.Add(ParametersNameList.VK_MASK.ToString());
            for (int i = 0; i < 8; i++)
            {
                ParaNameList.Add("BANCATE_CIL_" + i.ToString());
                ParaNameList.Add("INJ_STATUS_N" + i.ToString());
                ParaNameList.Add("TIME_ON_INJ_N" + i.ToString());
            }
            Init();
        }

        public override string Description
        {
            get
            {
                return Jalvevia.Dispaccio.Instance.GetTranslation("txt_187") + " (" + Jalvevia.Dispaccio.Instance.GetTranslation("txt_027") + ")";
            }
            set
            {
            }
        }

        /// <summary>
        /// Uses the same averaging as bank 0, except that the BANCATE_CIL value must be 1. A slot
        /// with any other bank value falls in neither average.
        /// </summary>
        protected override void Calculate()
        {
            double somma = 0;
            int count = 0;
            for (int i = 0; i < 8; i++)
            {
                if (Jalvevia.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("INJ_STATUS_N" + i.ToString()).ValueBool && SELTEFENConvert.ToInt32(Jalvevia.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("BANCATE_CIL_" + i.ToString()).Value) == 1)
                {
                    count++;
                    somma += SELTEFENConvert.ToDouble(Jalvevia.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("TIME_ON_INJ_N" + i.ToString()).Value);
                }
            }

            if (count > 0)
            {
                ValueInternal = somma / count;
            }
            else
            {
                ValueInternal = 0;
            }
        }
    }

    /// <summary>
    /// Percentage difference of the bank 2 average from the bank 1 average, truncated or rounded to
    /// an integer by SELTEFENConvert.ToInt32.
    /// </summary>
    public class ParametroEx_AVARAGETINJBPERC_EX : ParametroEx
    {
        /// <summary>
        /// Registers the bank, status and time names of all eight slots, while Calculate reads the
        /// two bank averages directly.
        /// </summary>
        public ParametroEx_AVARAGETINJBPERC_EX()
        {
            for (int i = 0; i < 8; i++)
            {
                ParaNameList.Add("BANCATE_CIL_" + i.ToString());
                ParaNameList.Add("INJ_STATUS_N" + i.ToString());
                ParaNameList.Add("TIME_ON_INJ_N" + i.ToString());
            }
            Init();
        }

        public override string Description
        {
            get
            {
                return Jalvevia.Dispaccio.Instance.GetTranslation("txt_188") + " (" + Jalvevia.Dispaccio.Instance.GetTranslation("txt_290") + ")";
            }
            set
            {
            }
        }

        /// <summary>
        /// Example: bank 1 average 4.0 and bank 2 average 4.2 give (4.2 - 4.0) * 100 / 4.0 = 5,
        /// stored as "5". If either average is 0 or negative the value is "---", which also keeps a
        /// zero b1 out of the divisor. The result reflects whatever the two average entries last
        /// calculated.
        /// </summary>
        protected override void Calculate()
        {
            string retvalue = "---";
            double b1 = Jalvevia.Dispaccio.Instance.ViewModelOneInstance.AVARAGETINJB1_EX.ValueDouble;
            double b2 = Jalvevia.Dispaccio.Instance.ViewModelOneInstance.AVARAGETINJB2_EX.ValueDouble;
            if (b1 > 0 && b2 > 0)
            {
                retvalue = SELTEFENConvert.ToInt32((b2 - b1) * 100 / b1).ToString();
            }
            ValueInternal = retvalue;
        }

        /// <summary>
        /// Adds a leading "+" to positive percentages, so 5 shows as "+5", while -3 and 0 keep
        /// their own text.
        /// </summary>
        public override string ValueMeasure
        {
            get
            {
                object v = ValueInternal;
                if (SELTEFENConvert.ToInt32(v) > 0)
                {
                    v = "+" + v.ToString();
                }
                return SELTEFENConvert.ToString(v);
            }
        }
    }

    /// <summary>
    /// Displays the injection time for cylinder slot Nc. The label, visibility and button state all
    /// follow from Nc.
    /// </summary>
    public class ParametroEx_TIME_ON_INJ_N_EX : ParametroEx
    {
        /// <summary>
        /// Zero-based cylinder slot index, set once by the constructor. Description and Visible
        /// compare or shift it, so slot 0 appears as cylinder 1.
        /// </summary>
        int Nc;
        public ParametroEx_TIME_ON_INJ_N_EX(int n)
        {
            Nc = n;
            // Order matters: Calculate and ImgName read ParaNameList[0] as the time and
            // ParaNameList[1] as the status.
            ParaNameList.Add("TIME_ON_INJ_N" + Nc.ToString());
            ParaNameList.Add("INJ_STATUS_N" + Nc.ToString());
            Init();
        }

        public override bool Visible
        {
            get
            {
                // Slots beyond the configured cylinder count are hidden, except at Fentalia level,
                // where all slots are shown.
                return ((Nc < SELTEFENConvert.ToInt32(Jalvevia.Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value)) || (Jalvevia.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Fentalia));
            }
        }

        /// <summary>
        /// The time is shown only while the slot's INJ_STATUS is nonzero. A zero status shows "---"
        /// instead of the last time value.
        /// </summary>
        protected override void Calculate()
        {
            if (SELTEFENConvert.ToInt32(Jalvevia.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(ParaNameList[1]).Value) != 0)
            {
                ValueInternal = Jalvevia.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(ParaNameList[0]).Value;
            }
            else
            {
                ValueInternal = "---";
            }
        }
        public override string Description
        {
            get
            {
                if (Jalvevia.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Fentalia)
                {
                    // At Fentalia level the raw injector status is appended after the cylinder
                    // number, for example "3.1".
                    return (Nc + 1).ToString() + "." + Jalvevia.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("INJ_STATUS_N" + Nc.ToString()).Value.ToString();
                }
                else
                {
                    return (Nc + 1).ToString();
                }
            }
            set
            {
            }
        }

        public bool BtnEnabled
        {
            get
            {
                // The button works only for a configured cylinder and only while MONOFUEL_MASK is
                // off, even at Fentalia level.
                return ((Nc < SELTEFENConvert.ToInt32(Jalvevia.Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value)) && !Jalvevia.Dispaccio.Instance.ViewModelOneInstance.MONOFUEL_MASK.ValueBool);
            }
        }

        /// <summary>
        /// Status icon name: "no.png" for a zero INJ_STATUS and "ok.png" for any other value,
        /// matching the test in Calculate.
        /// </summary>
        public string ImgName
        {
            get
            {
                if (SELTEFENConvert.ToInt32(Jalvevia.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(ParaNameList[1]).Value) == 0)
                {
                    return "no.png";
                }
                else
                {
                    return "ok.png";
                }
            }
        }

        /// <summary>
        /// Always enabled; Visible and BtnEnabled are what limit interaction with unconfigured
        /// slots.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                return true;
            }
        }
    }

    /// <summary>
    /// Follows the same scheme as the time entry, for RIS_INJ of slot Nc. The value is shown only
    /// while INJ_STATUS is nonzero, otherwise "---".
    /// </summary>
    public class ParametroEx_RIS_INJ_N_EX : ParametroEx
    {
        int Nc;
        public ParametroEx_RIS_INJ_N_EX(int n)
        {
            Nc = n;
            // Index 0 is the value and index 1 the status, as Calculate reads them.
            ParaNameList.Add("RIS_INJ_N" + Nc.ToString());
            ParaNameList.Add("INJ_STATUS_N" + Nc.ToString());
            Init();
        }

        protected override void Calculate()
        {
            if (SELTEFENConvert.ToInt32(Jalvevia.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(ParaNameList[1]).Value) != 0)
            {
                ValueInternal = Jalvevia.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(ParaNameList[0]).Value;
            }
            else
            {
                ValueInternal = "---";
            }
        }

        /// <summary>
        /// Same visibility rule as the time entry: slots below N_CIL, or every slot at Fentalia
        /// level.
        /// </summary>
        public override bool Visible
        {
            get
            {
                return ((Nc < SELTEFENConvert.ToInt32(Jalvevia.Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value)) || (Jalvevia.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Fentalia));
            }
        }

        public override bool Enabled
        {
            get
            {
                return true;
            }
        }
    }

    /// <summary>
    /// Edits one offset that is written to the INJ_OFFSET of every cylinder marked by BANCATE_CIL.
    /// It displays the offset of the first slot that Shared.GetFirstInjOnBancata1 reports.
    /// </summary>
    public class ParametroEx_MODIFICABANCATA2_EX : ParametroEx
    {
        /// <summary>
        /// Helper whose GetFirstInjOnBancata1 result, -1 when it finds no slot, drives both
        /// SelectedValue and Enabled.
        /// </summary>
        Shared sh = new Shared();
        public ParametroEx_MODIFICABANCATA2_EX()
        {
            ParaNameList.Add(ParametersNameList.INJ_OFFSET_N0.ToString());
            ParaNameList.Add(ParametersNameList.INJ_OFFSET_N1.ToString());
            ParaNameList.Add(ParametersNameList.INJ_OFFSET_N2.ToString());
            ParaNameList.Add(ParametersNameList.INJ_OFFSET_N3.ToString());
            ParaNameList.Add(ParametersNameList.INJ_OFFSET_N4.ToString());
            ParaNameList.Add(ParametersNameList.INJ_OFFSET_N5.ToString());
            ParaNameList.Add(ParametersNameList.INJ_OFFSET_N6.ToString());
            ParaNameList.Add(ParametersNameList.INJ_OFFSET_N7.ToString());
            CheckEnabledUserLevelDB("MODIFICABANCATA2_EX", EnumUserLevel.Standard);
            Init();
            SetOptions();
        }

        public override string Description
        {
            get
            {
                return Jalvevia.Dispaccio.Instance.GetTranslation("txt_197") + " (" + Jalvevia.Dispaccio.Instance.GetTranslation("txt_290") + ")";
            }
            set
            {
            }
        }

        /// <summary>
        /// Rebuilds 101 integer keys from -50 to 50. Positive labels get a "+" sign, so 7 is "+7",
        /// 0 is "0" and -3 is "-3".
        /// </summary>
        public override void SetOptions()
        {
            if (Options == null) Options = new Dictionary<object, ComboboxItemDefinition>();

            Options.Clear();
            for (int i = -50; i <= 50; i++)
            {
                string ss = string.Empty;
                if (i > 0)
                {
                    ss = "+" + i.ToString();
                }
                else
                {
                    ss = i.ToString();
                }
                Options.Add(i, new ComboboxItemDefinition(ss));
            }
        }

        public override KeyValuePair<Object, ComboboxItemDefinition> SelectedValue
        {
            get
            {
                // With no slot found (-1), key 0 is selected. Otherwise the current INJ_OFFSET of
                // that slot is read and matched to the keys as text, so a stored 12 selects key
                // 12. An offset outside -50..50 matches no key and yields the default pair with a
                // null key.
                int idx = sh.GetFirstInjOnBancata1();
                if (idx == -1)
                {
                    idx = 0;
                }
                else
                {
                    idx = SELTEFENConvert.ToInt32(Jalvevia.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("INJ_OFFSET_N" + idx.ToString()).Value);
                }
                return Options.FirstOrDefault(x => (x.Key.ToString() == idx.ToString()));
            }
            set
            {
                // Null keys, such as the default pair from an unmatched lookup, are ignored, so
                // they write nothing.
                if (value.Key != null) SetValore(value.Key);
            }
        }

        /// <summary>
        /// Queues one Plist write per slot, among the eight, whose BANCATE_CIL ValueBool is true,
        /// all with the same key, then sends them with Execute. With no such slot nothing is queued
        /// here, but Execute is still called.
        /// </summary>
        public override void SetValore(Object Key)
        {
            for (int i = 0; i < 8; i++)
            {
                if (Jalvevia.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("BANCATE_CIL_" + i.ToString()).ValueBool)
                {
                    Jalvevia.Dispaccio.Instance.Plist.Add("INJ_OFFSET_N" + i.ToString(), Key);
                }
            }

            Jalvevia.Dispaccio.Instance.Plist.Execute();
        }

        public override bool Enabled
        {
            get
            {
                // Requires the enabled user level. Below Fentalia it also requires at least one
                // cylinder to be assigned to bank 2.
                return ((Jalvevia.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnabledUserLevel) && ((Jalvevia.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Fentalia) || (sh.GetFirstInjOnBancata1() > -1)));
            }
        }
    }

    /// <summary>
    /// Selects a 0..50 step whose value is kept in ApplicationStatus.SaltoPerCorrAutom. It
    /// registers no parameter names.
    /// </summary>
    public class ParametroEx_MAXRANGEPERSALTO_EX : ParametroEx
    {
        public ParametroEx_MAXRANGEPERSALTO_EX()
        {
            Init();
            SetOptions();
        }

        public override string Description
        {
            get
            {
                return Jalvevia.Dispaccio.Instance.GetTranslation("txt_198") + " (" + Jalvevia.Dispaccio.Instance.GetTranslation("txt_290") + ")";
            }
            set
            {
            }
        }

        public override void SetOptions()
        {
            if (Options == null) Options = new Dictionary<object, ComboboxItemDefinition>();

            Options.Clear();
            for (int i = 0; i <= 50; i++)
            {
                Options.Add(i, new ComboboxItemDefinition(i.ToString()));
            }
        }

        /// <summary>
        /// A stored 0 is treated as unset: the getter writes 10 back and returns it, so the first
        /// read shows 10. Choosing option 0 therefore reads back as 10.
        /// </summary>
        public override object Value
        {
            get
            {
                if (Jalvevia.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SaltoPerCorrAutom == 0)
                {
                    Jalvevia.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SaltoPerCorrAutom = 10;
                }
                return Jalvevia.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SaltoPerCorrAutom;
            }
            // The setter does nothing; SelectedValue and SetValore are the write path.
            set
            {
            }
        }

        public override KeyValuePair<Object, ComboboxItemDefinition> SelectedValue
        {
            get
            {
                // Value is read once into v, which also applies the 0-to-10 default before the
                // keys are matched by their text.
                Object v = Value;
                return Options.FirstOrDefault(x => (x.Key.ToString() == v.ToString()));
            }
            set
            {
                if (value.Key != null) SetValore(value.Key);
            }
        }

        /// <summary>
        /// Stores the key as an int directly in ApplicationStatus. No Plist write or change event
        /// is issued here.
        /// </summary>
        public override void SetValore(Object Key)
        {
            Jalvevia.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SaltoPerCorrAutom = SELTEFENConvert.ToInt32(Key);
        }

        public override bool Enabled
        {
            get
            {
                return true;
            }
        }
    }

    /// <summary>
    /// Per-slot injector offset entry. Its value comes from the base class through the single
    /// registered INJ_OFFSET name.
    /// </summary>
    public class ParametroEx_INJ_OFFSET_N_EX : ParametroEx
    {
        int Nc;
        public ParametroEx_INJ_OFFSET_N_EX(int n)
        {
            Nc = n;
            ParaNameList.Add("INJ_OFFSET_N" + Nc.ToString());
            Init();
        }

        public override bool Visible
        {
            get
            {
                return ((Nc < SELTEFENConvert.ToInt32(Jalvevia.Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value)) || (Jalvevia.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Fentalia));
            }
        }

        public override string Description
        {
            get
            {
                return (Nc + 1).ToString();
            }
            set
            {
            }
        }

        /// <summary>
        /// Reads convert Value to double. Writes are routed through SetValore, so a double assigned
        /// here takes the same path as any SetValore call.
        /// </summary>
        public override double ValueDouble
        {
            get
            {
                return SELTEFENConvert.ToDouble(Value);
            }
            set
            {
                SetValore(value);
            }
        }

    }

    /// <summary>
    /// Shows the bank of slot Nc one-based, with visibility limited like the other per-slot
    /// entries.
    /// </summary>
    public class ParametroEx_BANCATE_CIL_EX : ParametroEx
    {
        int Nc;
        public ParametroEx_BANCATE_CIL_EX(int n)
        {
            Nc = n;
            ParaNameList.Add("BANCATE_CIL_" + Nc.ToString());
            Init();
        }

        public override bool Visible
        {
            get
            {
                return ((Nc < SELTEFENConvert.ToInt32(Jalvevia.Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value)) || (Jalvevia.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Fentalia));
            }
        }

        /// <summary>
        /// The raw bank index is shifted by one into text: a stored 0 displays "1" and a stored 1
        /// displays "2".
        /// </summary>
        protected override void Calculate()
        {
            ValueInternal = (SELTEFENConvert.ToInt32(Jalvevia.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(ParaNameList[0]).Value) + 1).ToString();
        }
    }

    /// <summary>
    /// Number of banks, 1 or 2. It is derived from, and written to, the BANCATE_CIL value of each
    /// slot up to the maximum cylinder count.
    /// </summary>
    public class ParametroEx_NUM_BANCATE_EX : ParametroEx
    {
        /// <summary>
        /// Starts at 4 but is replaced in the constructor by Shared.GetMaxCilinder. It bounds both
        /// the registered names and every loop here.
        /// </summary>
        int nMaxCil = 4;
        public ParametroEx_NUM_BANCATE_EX()
        {
            Shared sh = new Shared();
            nMaxCil = sh.GetMaxCilinder();
            for (int i = 0; i < nMaxCil; i++)
            {
                ParaNameList.Add("BANCATE_CIL_" + i.ToString());
            }
            // Description is given a translation key here, while the other entries build
            // translated text in their getters.
            Description = "txt_552";
            Init();
        }

        /// <summary>
        /// Only two choices exist, keys 1 and 2.
        /// </summary>
        public override void SetOptions()
        {
            if (Options == null) Options = new Dictionary<object, ComboboxItemDefinition>();

            Options.Clear();
            Options.Add(1, new ComboboxItemDefinition("1"));
            Options.Add(2, new ComboboxItemDefinition("2"));
        }

        /// <summary>
        /// Any slot with bank value 1 makes the count 2. Otherwise, including when every slot is 0,
        /// it is 1.
        /// </summary>
        protected override void Calculate()
        {
            int bancate = 1;
            for (int i = 0; i < nMaxCil; i++)
            {
                if (SELTEFENConvert.ToInt32(Jalvevia.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("BANCATE_CIL_" + i.ToString()).Value) == 1)
                {
                    bancate = 2;
                }
            }
            ValueInternal = bancate;
        }

        /// <summary>
        /// Choosing 1 puts every slot on bank 0. Choosing 2 puts the first ceil(N_CIL / 2) slots on
        /// bank 0 and the remaining slots up to nMaxCil on bank 1. Example: N_CIL = 5 and nMaxCil =
        /// 8 give Nhalf = 3, so slots 0 to 2 get 0 and slots 3 to 7 get 1.
        /// </summary>
        public override void SetValore(Object Key)
        {
            if (SELTEFENConvert.ToInt32(Key) == 1)
            {
                for (int i = 0; i < nMaxCil; i++)
                {
                    Jalvevia.Dispaccio.Instance.Plist.Add("BANCATE_CIL_" + i.ToString(), 0);
                }
            }
            else
            {
                int Nhalf = (int)Math.Ceiling(Jalvevia.Dispaccio.Instance.ViewModelOneInstance.N_CIL.ValueDouble / 2);
                for (int i = 0; i < nMaxCil; i++)
                {
                    if (i < Nhalf)
                    {
                        Jalvevia.Dispaccio.Instance.Plist.Add("BANCATE_CIL_" + i.ToString(), 0);
                    }
                    else
                    {
                        Jalvevia.Dispaccio.Instance.Plist.Add("BANCATE_CIL_" + i.ToString(), 1);
                    }
                }
            }
            // All bank writes are queued first and then sent together by this single Execute call.
            Jalvevia.Dispaccio.Instance.Plist.Execute(false, true, true);
        }

        /// <summary>
        /// True when the calculated count is 2. The setter ignores assignments.
        /// </summary>
        public override bool ValueBool
        {
            get
            {
                return (ValueDouble > 1);
            }
            set
            {
            }
        }
    }

    /// <summary>
    /// Average of RIS_INJ readings over active slots on bank index 0, with the same counting and
    /// zero fallback as the injection time averages. Example: two counted slots reading 10 and 12
    /// give 11.
    /// </summary>
    public class ParametroEx_AVARAGETINJG1_EX : ParametroEx
    {
        public ParametroEx_AVARAGETINJG1_EX()
        {
            ConversionModel = "milli-intero2";
            ParaNameList.Add(ParametersNameList.VK_MASK.ToString());
            for (int i = 0; i < 8; i++)
            {
                ParaNameList.Add("BANCATE_CIL_" + i.ToString());
                ParaNameList.Add("INJ_STATUS_N" + i.ToString());
                ParaNameList.Add("TIME_ON_INJ_N" + i.ToString());
            }
            Init();
        }

        public override string Description
        {
            get
            {
                return Jalvevia.Dispaccio.Instance.GetTranslation("txt_554") + " (" + Jalvevia.Dispaccio.Instance.GetTranslation("txt_027") + ")";
            }
            set
            {
            }
        }

        protected override void Calculate()
        {
            double somma = 0;
            int count = 0;
            for (int i = 0; i < 8; i++)
            {
                if (Jalvevia.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("INJ_STATUS_N" + i.ToString()).ValueBool && SELTEFENConvert.ToInt32(Jalvevia.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("BANCATE_CIL_" + i.ToString()).Value) == 0)
                {
                    count++;
                    somma += SELTEFENConvert.ToDouble(Jalvevia.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("RIS_INJ_N" + i.ToString()).Value);
                }
            }

            // With no counted slot the average is 0.
            if (count > 0)
            {
                ValueInternal = somma / count;
            }
            else
            {
                ValueInternal = 0;
            }
        }
    }

    /// <summary>
    /// Bank index 1 counterpart: a slot counts only when its INJ_STATUS is true and its BANCATE_CIL
    /// is 1.
    /// </summary>
    public class ParametroEx_AVARAGETINJG2_EX : ParametroEx
    {
        public ParametroEx_AVARAGETINJG2_EX()
        {
            ConversionModel = "milli-intero2";
            ParaNameList.Add(ParametersNameList.VK_MASK.ToString());
            for (int i = 0; i < 8; i++)
            {
                ParaNameList.Add("BANCATE_CIL_" + i.ToString());
                ParaNameList.Add("INJ_STATUS_N" + i.ToString());
                ParaNameList.Add("TIME_ON_INJ_N" + i.ToString());
            }
            Init();
        }

        public override string Description
        {
            get
            {
                return Jalvevia.Dispaccio.Instance.GetTranslation("txt_555") + " (" + Jalvevia.Dispaccio.Instance.GetTranslation("txt_027") + ")";
            }
            set
            {
            }
        }

        protected override void Calculate()
        {
            double somma = 0;
            int count = 0;
            for (int i = 0; i < 8; i++)
            {
                if (Jalvevia.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("INJ_STATUS_N" + i.ToString()).ValueBool && SELTEFENConvert.ToInt32(Jalvevia.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("BANCATE_CIL_" + i.ToString()).Value) == 1)
                {
                    count++;
                    somma += SELTEFENConvert.ToDouble(Jalvevia.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("RIS_INJ_N" + i.ToString()).Value);
                }
            }

            if (count > 0)
            {
                ValueInternal = somma / count;
            }
            else
            {
                ValueInternal = 0;
            }
        }
    }
    /// <summary>
    /// Shows the TIMER_BENZ hours and TIMER_BENZ_MIN minutes as a single hours.minutes text.
    /// </summary>
    public class ParametroEx_OREBENZINA_EX : ParametroEx
    {
        public ParametroEx_OREBENZINA_EX()
        {
            ParaNameList.Add(ParametersNameList.TIMER_BENZ.ToString());
            ParaNameList.Add(ParametersNameList.TIMER_BENZ_MIN.ToString());
            Init();
        }

        /// <summary>
        /// Both parts are turned into total minutes first, so minutes beyond 59 carry into hours.
        /// Example: 3 and 5 give 185 minutes and "3.05", while 2 and 75 give 195 minutes and
        /// "3.15". Flooring TotalHours instead of using Hours keeps whole days in the hour count,
        /// so 25 hours shows "25.00".
        /// </summary>
        protected override void Calculate()
        {
            Int32 min = SELTEFENConvert.ToInt32(Jalvevia.Dispaccio.Instance.ViewModelOneInstance.TIMER_BENZ.Value) * 60 + SELTEFENConvert.ToInt32(Jalvevia.Dispaccio.Instance.ViewModelOneInstance.TIMER_BENZ_MIN.Value);
            TimeSpan span = new TimeSpan(0, min, 0);
            ValueInternal = Math.Floor(span.TotalHours).ToString() + "." + span.Minutes.ToString("00");
        }

        /// <summary>
        /// Returns the calculated hours.minutes string as it is.
        /// </summary>
        public override string ValueMeasure
        {
            get
            {
                return Value.ToString();
            }
        }
    }
}

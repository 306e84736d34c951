/*
 * Each class here is a ParametroEx subclass that binds one or more named parameters of the shared
 * view model reached through Dispaccio.Instance. Each one overrides how those parameters are
 * computed, offered as options, shown, enabled or written. Values are read from
 * ViewModelOneInstance through SELTEFENConvert. Writes go through base.SetValore, through
 * UpdateValue on view-model parameters, or through a batch queued in Dispaccio.Instance.Plist and
 * committed by one Execute call. Constructors that list names add them to ParaNameList before
 * calling Init, and option lists are built after Init. Two classes share the COMP_SMAG_ACTIVE_0
 * word: ParametroEx_CHKCOMPACCEL owns bit 15 and ParametroEx_COMBOATTSMAG owns bits 0-7.
 */
using Seltefen.Common;
using Seltefen.Priv;
using System;
using System.Linq;

namespace Seltefen
{
    public class ParametroEx_TIPOSEQFASE : ParametroEx
    {
        public ParametroEx_TIPOSEQFASE()
            : base()
        {
            Description = "txt_104";

            // TIPOSEQ and the eight NUMSEQINJG0 to NUMSEQINJG7 entries are the values Calculate
            // reads, though only the first N_CIL of the eight are compared.
            ParaNameList.Add("TIPOSEQ");
            ParaNameList.Add("NUMSEQINJG0");
            ParaNameList.Add("NUMSEQINJG1");
            ParaNameList.Add("NUMSEQINJG2");
            ParaNameList.Add("NUMSEQINJG3");
            ParaNameList.Add("NUMSEQINJG4");
            ParaNameList.Add("NUMSEQINJG5");
            ParaNameList.Add("NUMSEQINJG6");
            ParaNameList.Add("NUMSEQINJG7");
            Init();
        }

        /// <summary>
        /// Builds a translated text from TIPOSEQ. For 0 it checks whether every NUMSEQINJGk equals
        /// its own index k. With N_CIL 4 and values 0,1,2,3 the result is txt_102. With 0,2,1,3 the
        /// loop stops at k=1 and the result is txt_103, with any positive CalcAnticipo result
        /// appended, for example "(2)".
        /// </summary>
        protected override void Calculate()
        {
            int t = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.TIPOSEQ.Value);

            string msg = string.Empty;

            if (t == 0)
            {
                bool kk = true;
                // If N_CIL is 0 or negative the loop never runs, kk stays true, and the txt_102
                // branch is taken.
                int nc = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value);
                for (int k = 0; k < nc; k++)
                {
                    int v = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("NUMSEQINJG" + k.ToString()).Value);
                    if (k != v)
                    {
                        kk = false;
                        break;
                    }
                }

                if (kk)
                {
                    msg = Dispaccio.Instance.GetTranslation("txt_102");
                }
                else
                {
                    Shared shared = new Shared();
                    // CalcAnticipo runs on a new Shared instance and only when the sequence
                    // differs from the identity order; zero or negative results add nothing to the
                    // text.
                    int anticipoMessageType = shared.CalcAnticipo();
                    msg = Dispaccio.Instance.GetTranslation("txt_103");
                    if (anticipoMessageType > 0)
                    {
                        msg = msg + " (" + anticipoMessageType.ToString() + ")";
                    }
                }
            }
            else if (t == 1 || t == 2)
            {
                msg = Dispaccio.Instance.GetTranslation("txt_102");
            }
            // Any TIPOSEQ other than 0, 1 or 2 leaves msg empty, so ValueInternal becomes an empty
            // string.
            ValueInternal = msg;

        }

        /// <summary>
        /// Recomputes CalcAnticipo on each read rather than storing it; assignments are accepted
        /// and ignored.
        /// </summary>
        public override bool ValueBool
        {
            get
            {
                Shared shared = new Shared();
                return shared.CalcAnticipo() > 0;
            }
            set
            {
            }
        }
    }

    public class ParametroEx_SuperExpertFile : ParametroEx
    {
        /// <summary>
        /// Overwritten on each ValueBool read, so it holds only the outcome of the latest check.
        /// </summary>
        private bool val;

        public ParametroEx_SuperExpertFile()
            : base()
        {
            Init();
        }

        /// <summary>
        /// The getter runs the verify command only if the file exists, then reports whether the
        /// file still exists afterwards. A missing file, a removed file or any exception all yield
        /// false. The setter sends the create or destroy command and does not wait for or check its
        /// result.
        /// </summary>
        public override bool ValueBool
        {
            get
            {
                val = false;
                try
                {
                    if (System.IO.File.Exists(Dispaccio.Instance.Folders.FileSecurityCheck))
                    {
                        Dispaccio.Instance.CommonUseIntance.ExecuteCommand("FUNC=#=VerifySecurityCheckFile");
                        val = System.IO.File.Exists(Dispaccio.Instance.Folders.FileSecurityCheck);
                    }
                }
                catch
                {
                }
                return val;
            }
            set
            {
                if (value)
                {
                    Dispaccio.Instance.CommonUseIntance.ExecuteCommand("FUNC=#=CreateSecurityCheckFile");
                }
                else
                {
                    Dispaccio.Instance.CommonUseIntance.ExecuteCommand("FUNC=#=DestroySecurityCheckFile");
                }
            }
        }

        /// <summary>
        /// Left empty so the base write path does nothing; the file state changes only through the
        /// ValueBool setter.
        /// </summary>
        public override void SetValore(object Key)
        {
        }

        public override bool Enabled
        {
            get
            {
                return Dispaccio.Instance.DistributionInUse.SuperExpertPerm;
            }
        }
    }

    public class ParametroEx_CYC : ParametroEx
    {
        public ParametroEx_CYC()
            : base()
        {
            Description = "txt_105";
            Init();
            SetOptions();
        }

        /// <summary>
        /// Value is not a device parameter but ApplicationStatus.PhaseShift directly. The setter
        /// unboxes with (int), so the object passed in must be a boxed int.
        /// </summary>
        public override object Value
        {
            get
            {
                return Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.PhaseShift;
            }
            set
            {
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.PhaseShift = (int)value;
            }
        }

        public override void SetValore(object Key)
        {
            this.Value = Key;
        }

        /// <summary>
        /// Clear runs before adding, so repeated calls do not hit duplicate keys. The keys are the
        /// ints 1, 2 and 3, labelled with the same digits.
        /// </summary>
        public override void SetOptions()
        {
            if (Options == null)
            {
                Options = new System.Collections.Generic.Dictionary<object, ComboboxItemDefinition>();
            }

            Options.Clear();

            Options.Add(1, new ComboboxItemDefinition("1"));
            Options.Add(2, new ComboboxItemDefinition("2"));
            Options.Add(3, new ComboboxItemDefinition("3"));
        }

        public override bool Enabled
        {
            get
            {
                return true;
            }
        }
    }

    public class ParametroEx_NUMSEQINJG_EX : ParametroEx
    {
        /// <summary>
        /// A 1-based position; the bound parameter index is num-1, so n=3 binds NUMSEQINJG2.
        /// </summary>
        private int num = 1;

        public ParametroEx_NUMSEQINJG_EX(int n)
            : base()
        {
            num = n;
            ParaNameList.Add("NUMSEQINJG" + (num - 1));
            Init();
            SetOptions();
        }

        /// <summary>
        /// Rebuilds the options on every read so the list follows the current N_CIL.
        /// </summary>
        public override string Description
        {
            get
            {
                SetOptions();
                return Dispaccio.Instance.GetTranslation("txt_114") + " # " + num;
            }
        }

        /// <summary>
        /// Keys run from 0 to N_CIL-1 with labels from 1 to N_CIL. With N_CIL 4 the list is {0:"1",
        /// 1:"2", 2:"3", 3:"4"}, the same 0-based values that ParametroEx_TIPOSEQFASE compares with
        /// each index.
        /// </summary>
        public override void SetOptions()
        {
            int nc = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value);

            if (Options == null)
            {
                Options = new System.Collections.Generic.Dictionary<object, ComboboxItemDefinition>();
            }

            Options.Clear();

            for (int i = 1; i <= nc; i++)
            {
                Options.Add(i - 1, new ComboboxItemDefinition(i.ToString()));
            }
        }

        /// <summary>
        /// With N_CIL 4, positions 1 to 4 are shown and positions 5 to 8 are hidden.
        /// </summary>
        public override bool Visible
        {
            get
            {
                int nc = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value);
                return num <= nc;
            }
        }

        /// <summary>
        /// If STATO_ALIM or STATO_COM equals 3, the new key is not written and the txt_031 alert is
        /// shown. A background STA thread at highest priority then runs ResetValue. In all other
        /// states the key goes to base.SetValore.
        /// </summary>
        public override void SetValore(object Key)
        {
            if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.Value) == 3 || SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.STATO_COM.Value) == 3)
            {
                Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_031"), true);

                System.Threading.Thread th = new System.Threading.Thread(new System.Threading.ThreadStart(ResetValue));
                th.SetApartmentState(System.Threading.ApartmentState.STA);
                th.IsBackground = true;
                th.Priority = System.Threading.ThreadPriority.Highest;
                th.Start();
            }
            else
            {
                base.SetValore(Key);
            }
        }

        /// <summary>
        /// Runs on the separate thread started by SetValore. It waits 100 ms and then calls
        /// DoChangeEvent(true) on the message parameter named by the first ParaNameList entry,
        /// which is this instance's NUMSEQINJG name.
        /// </summary>
        private void ResetValue()
        {
            System.Threading.Thread.Sleep(100);
            Dispaccio.Instance.GetMessageParameter(this.ParaNameList[0]).DoChangeEvent(true);
        }
    }

    public class ParametroEx_FUELRESTOREBTN_EX : ParametroEx
    {
        public ParametroEx_FUELRESTOREBTN_EX()
            : base()
        {
            ParaNameList.Add("MONOFUEL_MASK");
            // Passes the key FUELRESTOREBTN with Standard as the default; the Enabled getter below
            // compares the user level with EnabledUserLevel.
            CheckEnabledUserLevelDB("FUELRESTOREBTN", EnumUserLevel.Standard);
            Init();
        }

        /// <summary>
        /// The button is enabled when MONOFUEL_MASK is on and the user level reaches
        /// EnabledUserLevel. Fentalia gets it even with the mask off.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                // Attenzione ai gradi di sicurezza
                return (((Dispaccio.Instance.ViewModelOneInstance.MONOFUEL_MASK.ValueBool) && ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= (int)EnabledUserLevel))
                    || (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Fentalia));
            }
        }
    }

    public class ParametroEx_MINON_INJGASEXIT_EX : ParametroEx
    {
        public ParametroEx_MINON_INJGASEXIT_EX()
            : base()
        {
            ParaNameList.Add("MINON_INJGASEXIT");
            // Adds the names of MinPwr_EX as well, because Visible depends on MinPwr_EX's value.
            Dispaccio.Instance.ViewModelOneInstance.MinPwr_EX.ParaNameList.ForEach(x => ParaNameList.Add(x));
            Init();
            SetOptions();
        }

        /// <summary>
        /// Copies the MINON_INJ_GAS options and then appends steps of 50 up to 6000, each rounded
        /// down to a multiple of 8 and labelled in thousandths. If the last copied key is 1000,
        /// i=1050 gives k=1048 labelled "1.05", and i=1100 gives 1096 labelled "1.10". New keys
        /// stay at least 43 apart, so they do not collide with each other.
        /// </summary>
        public override void SetOptions()
        {
            if (Options == null)
            {
                Options = new System.Collections.Generic.Dictionary<object, ComboboxItemDefinition>();
            }

            Options.Clear();

            foreach (System.Collections.Generic.KeyValuePair<object, ComboboxItemDefinition> i in Dispaccio.Instance.ViewModelOneInstance.MINON_INJ_GAS.Options)
            {
                Options.Add(i.Key, i.Value);
            }

            int lastValue = -1;
            try
            {
                // Takes the last key in the dictionary's enumeration order. If Options is empty,
                // ElementAt(-1) throws, lastValue stays -1, and the first step is i=49, giving
                // k=48 labelled "0.05".
                lastValue = SELTEFENConvert.ToInt32(Options.Keys.ElementAt(Options.Count - 1));
            }
            catch
            {
            }
            for (int i = (lastValue + 50); i <= 6000; i = i + 50)
            {
                int k = (i / 8) * 8;
                string value = ((double)k / 1000d).ToString("0.00");
                Options.Add(k, new ComboboxItemDefinition(value));
            }
        }

        /// <summary>
        /// Keeps the chosen key at least MINON_INJ_GAS + 248. With MINON_INJ_GAS 1000 and key 1096,
        /// the threshold is 1248, so the first option key reaching 1248 in enumeration order is
        /// written instead. If no option reaches the threshold, the requested key is written
        /// unchanged.
        /// </summary>
        public override void SetValore(object Key)
        {
            int mig = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.MINON_INJ_GAS.Value);
            int k = SELTEFENConvert.ToInt32(Key);
            if ((mig + 248) > k)
            {
                for (int i = 0; i < Options.Count; i++)
                {
                    if (SELTEFENConvert.ToInt32(Options.ElementAt(i).Key) >= (mig + 248))
                    {
                        k = SELTEFENConvert.ToInt32(Options.ElementAt(i).Key);
                        break;
                    }
                }
            }
            base.SetValore(k);
        }

        public override bool Visible
        {
            get
            {
                // The level test casts UserLevel to int and compares it with the literal 100
                // rather than with an enum member.
                return SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.MinPwr_EX.Value) == 5 || (int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= 100;
            }
        }
    }

    public class ParametroEx_CHKCOMPTEMPACQUA : ParametroEx
    {
        public ParametroEx_CHKCOMPTEMPACQUA()
            : base()
        {
            Description = "txt_115";

            // Passes the key CHKCOMPTEMPACQUA_EX with Expert as the default; Enabled compares the
            // user level with the resulting EnabledUserLevel.
            CheckEnabledUserLevelDB("CHKCOMPTEMPACQUA_EX", EnumUserLevel.Expert);

            ParaNameList.Add("COMP_TEMP_ACQUA_ACTIVE_0");
            ParaNameList.Add("COMP_TEMP_ACQUA_ACTIVE_1");
            Init();
        }

        public override bool Enabled
        {
            get
            {
                return (((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= ((int)this.EnabledUserLevel)));
            }
        }

        /// <summary>
        /// Writes the same key to both the _0 and _1 flags, so one checkbox drives the pair.
        /// </summary>
        public override void SetValore(object Key)
        {
            Dispaccio.Instance.ViewModelOneInstance.COMP_TEMP_ACQUA_ACTIVE_0.UpdateValue(Key);
            Dispaccio.Instance.ViewModelOneInstance.COMP_TEMP_ACQUA_ACTIVE_1.UpdateValue(Key);
        }
    }

    public class ParametroEx_CHKCOMPTEMPGAS : ParametroEx
    {
        public ParametroEx_CHKCOMPTEMPGAS()
            : base()
        {
            Description = "txt_116";
            ParaNameList.Add("COMP_TEMP_GAS_ACTIVE_0");
            ParaNameList.Add("COMP_TEMP_GAS_ACTIVE_1");

            CheckEnabledUserLevelDB("CHKCOMPTEMPGAS_EX", EnumUserLevel.Expert);

            Init();
        }

        public override bool Enabled
        {
            get
            {
                return (((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= ((int)this.EnabledUserLevel)));
            }
        }

        /// <summary>
        /// Like the water-temperature box, one key is written to both gas-temperature flags.
        /// </summary>
        public override void SetValore(object Key)
        {
            Dispaccio.Instance.ViewModelOneInstance.COMP_TEMP_GAS_ACTIVE_0.UpdateValue(Key);
            Dispaccio.Instance.ViewModelOneInstance.COMP_TEMP_GAS_ACTIVE_1.UpdateValue(Key);
        }
    }

    public class ParametroEx_CHKCOMPPRESSGAS : ParametroEx
    {
        public ParametroEx_CHKCOMPPRESSGAS()
            : base()
        {
            Description = "txt_117";
            ParaNameList.Add("COMP_PRESS_GAS_ACTIVE_0");
            ParaNameList.Add("COMP_PRESS_GAS_ACTIVE_1");

            CheckEnabledUserLevelDB("CHKCOMPPRESSGAS_EX", EnumUserLevel.Expert);

            Init();
        }

        public override bool Enabled
        {
            get
            {
                return (((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= ((int)this.EnabledUserLevel)));
            }
        }

        /// <summary>
        /// One key is written to both gas-pressure flags.
        /// </summary>
        public override void SetValore(object Key)
        {
            Dispaccio.Instance.ViewModelOneInstance.COMP_PRESS_GAS_ACTIVE_0.UpdateValue(Key);
            Dispaccio.Instance.ViewModelOneInstance.COMP_PRESS_GAS_ACTIVE_1.UpdateValue(Key);
        }
    }

    public class ParametroEx_CHKCOMPVBAT : ParametroEx
    {
        public ParametroEx_CHKCOMPVBAT()
            : base()
        {
            Description = "txt_591";
            ParaNameList.Add("COMP_VBAT_ACTIVE_0");
            ParaNameList.Add("COMP_VBAT_ACTIVE_1");
            // ID_TIPO_INJ joins the two flags in the list because Enabled reads it to find the
            // injector.
            ParaNameList.Add("ID_TIPO_INJ");
            Init();
        }

        public override bool Enabled
        {
            get
            {
                bool enabled = false;
                // ID_TIPO_INJ is turned into a string and compared as text with CodInjector, and
                // then with CodInjectorAlter converted to text.
                string injector = Dispaccio.Instance.ViewModelOneInstance.ID_TIPO_INJ.Value.ToString();
                // The injector is looked up by its code first, then by its alternate code. If
                // neither matches, the box is disabled below Fentalia.
                Models.Injector selectedInjector = Dispaccio.Instance.InjectorList.FirstOrDefault(x => x.CodInjector == injector) ?? Dispaccio.Instance.InjectorList.FirstOrDefault(x => x.CodInjectorAlter.ToString() == injector);
                // Battery compensation needs nonzero V10 and V16 on the injector, unless the level
                // is Fentalia. Expert level is required in both cases.
                enabled = (selectedInjector != null && selectedInjector.V10 != 0 && selectedInjector.V16 != 0) || (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Fentalia);
                return (((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= ((int)EnumUserLevel.Expert)) && enabled);
            }
        }

        /// <summary>
        /// Writes one key to both battery flags; Enabled is not checked here.
        /// </summary>
        public override void SetValore(object Key)
        {
            Dispaccio.Instance.ViewModelOneInstance.COMP_VBAT_ACTIVE_0.UpdateValue(Key);
            Dispaccio.Instance.ViewModelOneInstance.COMP_VBAT_ACTIVE_1.UpdateValue(Key);
        }
    }

    public class ParametroEx_CHKCOMPTMORTO : ParametroEx
    {
        public ParametroEx_CHKCOMPTMORTO()
            : base()
        {
            Description = "par_215";
            ParaNameList.Add("COMP_TMORTO_ACTIVE");
            ParaNameList.Add("ID_TIPO_INJ");
            Init();
        }

        public override bool Enabled
        {
            get
            {
                bool enabled = false;
                string injector = Dispaccio.Instance.ViewModelOneInstance.ID_TIPO_INJ.Value.ToString();
                Models.Injector selectedInjector = Dispaccio.Instance.InjectorList.FirstOrDefault(x => x.CodInjector == injector) ?? Dispaccio.Instance.InjectorList.FirstOrDefault(x => x.CodInjectorAlter.ToString() == injector);
                // Same lookup as the battery box, but this one requires nonzero B1 and B3.
                // Fentalia bypasses that test, and Expert level is still needed. With no SetValore
                // override, writes use the base path for COMP_TMORTO_ACTIVE.
                enabled = (selectedInjector != null && selectedInjector.B1 != 0 && selectedInjector.B3 != 0) || (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Fentalia);
                return (((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= ((int)EnumUserLevel.Expert)) && enabled);
            }
        }
    }

    /// <summary>
    /// Enabled is not overridden here, so the base rules apply; SetValore mirrors one key into both
    /// MULTIAIR flags.
    /// </summary>
    public class ParametroEx_CHKCOMPMULTIAIR : ParametroEx
    {
        public ParametroEx_CHKCOMPMULTIAIR()
            : base()
        {
            Description = "txt_025";
            ParaNameList.Add("COMP_MULTIAIR_ACTIVE_0");
            ParaNameList.Add("COMP_MULTIAIR_ACTIVE_1");
            Init();
        }

        public override void SetValore(object Key)
        {
            Dispaccio.Instance.ViewModelOneInstance.COMP_MULTIAIR_ACTIVE_0.UpdateValue(Key);
            Dispaccio.Instance.ViewModelOneInstance.COMP_MULTIAIR_ACTIVE_1.UpdateValue(Key);
        }
    }

    public class ParametroEx_TAB_BADBIT_ACTIVE : ParametroEx
    {
        public ParametroEx_TAB_BADBIT_ACTIVE()
            : base()
        {
            ParaNameList.Add("TAB_BADBIT_ACTIVE");
            VisibleUserLevel = EnumUserLevel.Expert;
            Init();
        }

        /// <summary>
        /// Turning the table off queues TAB_BADBIT_ACTIVE=0 and fills all 15 entries, TAB_BADBIT_0
        /// to TAB_BADBIT_14, with the current TICK_BAD_BIT value. All of it is committed by a
        /// single Execute. Turning the table on goes through base.SetValore and leaves the entries
        /// as they are.
        /// </summary>
        public override void SetValore(object Key)
        {
            if (!SELTEFENConvert.ToBoolean(Key))
            {
                Dispaccio.Instance.Plist.Add("TAB_BADBIT_ACTIVE", 0);
                Dispaccio.Instance.Plist.Add("TAB_BADBIT_0", Dispaccio.Instance.ViewModelOneInstance.TICK_BAD_BIT.Value);
                Dispaccio.Instance.Plist.Add("TAB_BADBIT_1", Dispaccio.Instance.ViewModelOneInstance.TICK_BAD_BIT.Value);
                Dispaccio.Instance.Plist.Add("TAB_BADBIT_2", Dispaccio.Instance.ViewModelOneInstance.TICK_BAD_BIT.Value);
                Dispaccio.Instance.Plist.Add("TAB_BADBIT_3", Dispaccio.Instance.ViewModelOneInstance.TICK_BAD_BIT.Value);
                Dispaccio.Instance.Plist.Add("TAB_BADBIT_4", Dispaccio.Instance.ViewModelOneInstance.TICK_BAD_BIT.Value);
                Dispaccio.Instance.Plist.Add("TAB_BADBIT_5", Dispaccio.Instance.ViewModelOneInstance.TICK_BAD_BIT.Value);
                Dispaccio.Instance.Plist.Add("TAB_BADBIT_6", Dispaccio.Instance.ViewModelOneInstance.TICK_BAD_BIT.Value);
                Dispaccio.Instance.Plist.Add("TAB_BADBIT_7", Dispaccio.Instance.ViewModelOneInstance.TICK_BAD_BIT.Value);
                Dispaccio.Instance.Plist.Add("TAB_BADBIT_8", Dispaccio.Instance.ViewModelOneInstance.TICK_BAD_BIT.Value);
                Dispaccio.Instance.Plist.Add("TAB_BADBIT_9", Dispaccio.Instance.ViewModelOneInstance.TICK_BAD_BIT.Value);
                Dispaccio.Instance.Plist.Add("TAB_BADBIT_10", Dispaccio.Instance.ViewModelOneInstance.TICK_BAD_BIT.Value);
                Dispaccio.Instance.Plist.Add("TAB_BADBIT_11", Dispaccio.Instance.ViewModelOneInstance.TICK_BAD_BIT.Value);
                Dispaccio.Instance.Plist.Add("TAB_BADBIT_12", Dispaccio.Instance.ViewModelOneInstance.TICK_BAD_BIT.Value);
                Dispaccio.Instance.Plist.Add("TAB_BADBIT_13", Dispaccio.Instance.ViewModelOneInstance.TICK_BAD_BIT.Value);
                Dispaccio.Instance.Plist.Add("TAB_BADBIT_14", Dispaccio.Instance.ViewModelOneInstance.TICK_BAD_BIT.Value);
                Dispaccio.Instance.Plist.Execute();
            }
            else
            {
                base.SetValore(Key);
            }
        }
        public override bool Visible
        {
            get
            {
                // Besides Exist, the box is shown at Expert level or above, or at any level while
                // the table is active.
                return Exist && (((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= (int)this.VisibleUserLevel) || this.ValueBool);
            }
        }
    }

    public class ParametroEx_TICKBADBIT : ParametroEx
    {
        public ParametroEx_TICKBADBIT()
            : base()
        {
            ParaNameList.Add("TICK_BAD_BIT");
            ParaNameList.Add("TAB_BADBIT_ACTIVE");
            CheckEnabledUserLevelDB("TICKBADBIT_EX", EnumUserLevel.Standard);

            Init();
        }

        /// <summary>
        /// The setter always queues TICK_BAD_BIT. It copies the value into all 15 table entries
        /// only while TAB_BADBIT_ACTIVE is off, then commits the batch. With the table active, only
        /// the single value changes.
        /// </summary>
        public override double ValueDouble
        {
            get
            {
                return SELTEFENConvert.ToDouble(Value);
            }
            set
            {
                Dispaccio.Instance.Plist.Add("TICK_BAD_BIT", value);

                if (!Dispaccio.Instance.ViewModelOneInstance.TAB_BADBIT_ACTIVE.ValueBool)
                {
                    Dispaccio.Instance.Plist.Add("TAB_BADBIT_0", value);
                    Dispaccio.Instance.Plist.Add("TAB_BADBIT_1", value);
                    Dispaccio.Instance.Plist.Add("TAB_BADBIT_2", value);
                    Dispaccio.Instance.Plist.Add("TAB_BADBIT_3", value);
                    Dispaccio.Instance.Plist.Add("TAB_BADBIT_4", value);
                    Dispaccio.Instance.Plist.Add("TAB_BADBIT_5", value);
                    Dispaccio.Instance.Plist.Add("TAB_BADBIT_6", value);
                    Dispaccio.Instance.Plist.Add("TAB_BADBIT_7", value);
                    Dispaccio.Instance.Plist.Add("TAB_BADBIT_8", value);
                    Dispaccio.Instance.Plist.Add("TAB_BADBIT_9", value);
                    Dispaccio.Instance.Plist.Add("TAB_BADBIT_10", value);
                    Dispaccio.Instance.Plist.Add("TAB_BADBIT_11", value);
                    Dispaccio.Instance.Plist.Add("TAB_BADBIT_12", value);
                    Dispaccio.Instance.Plist.Add("TAB_BADBIT_13", value);
                    Dispaccio.Instance.Plist.Add("TAB_BADBIT_14", value);
                }
                Dispaccio.Instance.Plist.Execute();
            }
        }

        public override bool Visible
        {
            get
            {
                // Visible only while the table is off, which makes it the counterpart of
                // ParametroEx_TAB_BADBIT_ACTIVE.
                return !Dispaccio.Instance.ViewModelOneInstance.TAB_BADBIT_ACTIVE.ValueBool;
            }
        }

        public bool BtnEnabled
        {
            get
            {
                // Uses exact equality with 1d, so a value of exactly 1 disables the button at any
                // level.
                return ValueDouble != 1d && (((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= ((int)this.EnabledUserLevel)));
            }
        }
    }

    public class ParametroEx_CHKCOMPACCEL : ParametroEx
    {
        public ParametroEx_CHKCOMPACCEL()
            : base()
        {
            Description = "txt_119";
            ParaNameList.Add("COMP_SMAG_ACTIVE_0");
            Init();
        }

        /// <summary>
        /// True when the stored word is negative. A 16-bit value with bit 15 set comes back from
        /// ToInt32 as negative, so this reads the flag that SetValore places in bit 15.
        /// </summary>
        public override bool ValueBool
        {
            get
            {
                return SELTEFENConvert.ToInt32(this.Value) < 0;
            }
            set
            {
                SetValore(value);
            }
        }

        /// <summary>
        /// Keeps bits 0-7 of the current word, clears bits 8-14 and sets bit 15 from Key. BitArray
        /// built from int[] starts at the least significant bit. For a current value of 5 with Key
        /// true, bits 0, 2 and 15 are set, the bytes are {0x05, 0x80}, and BitConverter.ToInt16
        /// gives -32763 on a little-endian machine.
        /// </summary>
        public override void SetValore(object Key)
        {
            int v = SELTEFENConvert.ToInt32(this.Value);
            System.Collections.BitArray bits1 = new System.Collections.BitArray(new int[] { v });
            System.Collections.BitArray outB = new System.Collections.BitArray(16);

            for (int j = 0; j < 8; j++)
            {
                outB[j] = bits1[j];
            }

            if (SELTEFENConvert.ToBoolean(Key))
            {
                outB[15] = true;
            }
            else
            {
                outB[15] = false;
            }

            var bytes = new byte[2];
            outB.CopyTo(bytes, 0);
            var vout = BitConverter.ToInt16(bytes, 0);
            Dispaccio.Instance.ViewModelOneInstance.COMP_SMAG_ACTIVE_0.UpdateValue(vout);
        }
    }

    public class ParametroEx_COMBOATTSMAG : ParametroEx
    {
        public ParametroEx_COMBOATTSMAG()
            : base()
        {
            ParaNameList.Add("COMP_SMAG_ACTIVE_0");
            Init();
            SetOptions();
        }

        /// <summary>
        /// Does nothing until ViewModelOneInstance exists. After that it asks COMP_SMAG_ACTIVE_0 to
        /// build its options for this instance's Value and takes that parameter's Options.
        /// </summary>
        public override void SetOptions()
        {
            if (Dispaccio.Instance.ViewModelOneInstance != null)
            {
                Dispaccio.Instance.ViewModelOneInstance.COMP_SMAG_ACTIVE_0.SetOptions(Value);
                Options = Dispaccio.Instance.ViewModelOneInstance.COMP_SMAG_ACTIVE_0.Options;
            }
        }

        /// <summary>
        /// Shows only bits 0-7 of the shared word and drops the bit-15 flag. A stored -32763 is
        /// 0xFFFF8005 as an int, so the displayed value is 5.
        /// </summary>
        protected override void Calculate()
        {
            int v = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.COMP_SMAG_ACTIVE_0.Value);
            System.Collections.BitArray bits1 = new System.Collections.BitArray(new int[] { v });
            System.Collections.BitArray outB = new System.Collections.BitArray(16);

            for (int j = 0; j < 8; j++)
            {
                outB[j] = bits1[j];
            }

            var bytes = new byte[2];
            outB.CopyTo(bytes, 0);
            var vout = BitConverter.ToInt16(bytes, 0);
            this.ValueInternal = vout;
        }

        public override void SetValore(object Key)
        {
            int v = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.COMP_SMAG_ACTIVE_0.Value);
            int[] toTest;
            toTest = new int[] { v };
            System.Collections.BitArray bits1 = new System.Collections.BitArray(toTest);
            // Reads bit 31 of the current int as the flag. A negative Int16 widened to Int32 is
            // sign-extended, so bit 31 matches bit 15.
            bool checkComp = bits1[bits1.Length - 1];
            // Only the low 8 bits of Key survive; 300 becomes 44. With a current -32763 and Key 7,
            // the flag is kept and the result is -32761.
            v = SELTEFENConvert.ToInt32(Key);
            toTest[0] = v;
            bits1 = new System.Collections.BitArray(toTest);
            System.Collections.BitArray outB = new System.Collections.BitArray(16);

            for (int j = 0; j < 8; j++)
            {
                outB[j] = bits1[j];
            }

            if (checkComp)
            {
                outB[15] = true;
            }
            else
            {
                outB[15] = false;
            }

            var bytes = new byte[2];
            outB.CopyTo(bytes, 0);
            var vout = BitConverter.ToInt16(bytes, 0);
            Dispaccio.Instance.ViewModelOneInstance.COMP_SMAG_ACTIVE_0.UpdateValue(vout);
        }
    }
}

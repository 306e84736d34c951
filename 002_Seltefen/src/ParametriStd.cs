/*
 * Defines UI wrappers over device parameters, each deriving from ParametroEx. Every constructor
 * registers the parameter names it depends on, where there are any, and then calls Init. Classes
 * with combobox choices also call SetOptions. Visible and Enabled overrides compare the current
 * user level in Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus against thresholds,
 * sometimes together with a mask or injector data. SetValore overrides either queue several values
 * with Dispaccio.Instance.Plist.Add and send them with one Execute, or pass the key to paired
 * parameters through UpdateValue. Calculate overrides build a display string into ValueInternal.
 * The two cutoff classes share one formula, so editing either total recomputes the same pair of
 * derived values.
 */
using Seltefen.Common;
using Seltefen.Priv;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Seltefen
{
    #region Parametri monomorfi
    /// <summary>
    /// Edits the total cutoff percentage and, from it and the current TOTCICLICUTOFF, derives
    /// DECPERCCUTOFF and DECSTEPCUTOFF in the same write.
    /// </summary>
    public class ParametroEx_TOTPERCCUTOFF : ParametroEx
    {
        public ParametroEx_TOTPERCCUTOFF()
        {
            ParaNameList.Add(ParametersNameList.TOTPERCCUTOFF.ToString());
            // Visible reads ABILSMAGCUTOFF_MASK, and it is registered here alongside the edited
            // value.
            ParaNameList.Add(ParametersNameList.ABILSMAGCUTOFF_MASK.ToString());
            CheckVisibleUserLevelDB("TOTPERCCUTOFF_EX", EnumUserLevel.Standard);

            Init();
            SetOptions();
        }

        /// <summary>
        /// Shown when the level reaches VisibleUserLevel and the mask is set, or at Expert_PlusPlus
        /// and above whatever the mask says.
        /// </summary>
        public override bool Visible
        {
            get
            {
                //tolgo la visualizzazione di cutoff anche per levels tra 0 e 10 che erano visibili nella correzione dei cilindri
                return (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= VisibleUserLevel && Dispaccio.Instance.ViewModelOneInstance.ABILSMAGCUTOFF_MASK.ValueBool) || Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.Expert_PlusPlus;
            }
        }
        /// <summary>
        /// Turns the new percentage and the stored cycle total into a percent increment and a step
        /// count. Example: key 20 with 10 cycles gives ratio 2, so DECPERCCUTOFF is -2 and
        /// DECSTEPCUTOFF is 1. Key 3 with 10 cycles gives round(3.33) - 1 = 2 steps and a percent
        /// of -1.
        /// </summary>
        public override void SetValore(object Key)
        {
            int TotPercCutoffVal = Key.ToInt32();
            int TotCicliCutoffVal = Dispaccio.Instance.ViewModelOneInstance.TOTCICLICUTOFF.ValueDouble.ToInt32();

            // A zero on either side returns before anything is queued, so not even TOTPERCCUTOFF
            // itself is written. This also keeps both divisions below away from zero.
            if (TotCicliCutoffVal == 0 || TotPercCutoffVal == 0)
            {
                return;
            }
            int TotPercCutoffAbs = Math.Abs(TotPercCutoffVal);
            // When the percentage is at least the cycle count, each step moves one or more
            // percent. Otherwise the step count grows and the percent stays at 1.
            bool StepInferioreA1 = TotPercCutoffAbs >= TotCicliCutoffVal;
            int VDecStepCutoff = 1;
            int VDecPercCutoff = 1;

            if (StepInferioreA1)
            {
                // Math.Round with no mode rounds ties to even, so a ratio of 2.5 gives 2, not 3.
                VDecPercCutoff = Math.Round((double)TotPercCutoffAbs / TotCicliCutoffVal, 0).ToInt32();
            }
            else
            {
                // Subtracts one from the rounded cycles-per-percent ratio. For 10 cycles and 3
                // percent: 10/3 = 3.33, rounded to 3, minus 1 = 2.
                VDecStepCutoff = Math.Round((double)TotCicliCutoffVal / TotPercCutoffAbs, 0).ToInt32() - 1;
            }

            // The sign is inverted. A positive or zero total percentage yields a negative
            // DECPERCCUTOFF, and a negative total yields a positive one.
            if (TotPercCutoffVal >= 0)
            {
                VDecPercCutoff = VDecPercCutoff * -1;
            }

            Dispaccio.Instance.Plist.Add(ParametersNameList.DECPERCCUTOFF.ToString(), VDecPercCutoff);
            Dispaccio.Instance.Plist.Add(ParametersNameList.DECSTEPCUTOFF.ToString(), VDecStepCutoff);

            //scrivo per ultimo TOTPERCCUTOFF per far aggiornare la UI solo una volta
            Dispaccio.Instance.Plist.Add(ParametersNameList.TOTPERCCUTOFF.ToString(), TotPercCutoffVal);
            // The three queued values are sent by this single call.
            Dispaccio.Instance.Plist.Execute();
        }
    }

    /// <summary>
    /// Mirror of ParametroEx_TOTPERCCUTOFF, driven from the cycle total. The stored percentage is
    /// read back, and the same formula recomputes both derived values.
    /// </summary>
    public class ParametroEx_TOTCICLICUTOFF : ParametroEx
    {
        public ParametroEx_TOTCICLICUTOFF()
        {
            ParaNameList.Add(ParametersNameList.TOTCICLICUTOFF.ToString());
            ParaNameList.Add(ParametersNameList.ABILSMAGCUTOFF_MASK.ToString());
            // The fallback level here is Expert, against Standard for the percentage field.
            CheckVisibleUserLevelDB("TOTCICLICUTOFF_EX", EnumUserLevel.Expert);


            Init();
            SetOptions();
        }

        public override bool Visible
        {
            get
            {

                //tolgo la visualizzazione di cutoff anche per levels tra 0 e 10 che erano visibili nella correzione dei cilindri
                return (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= VisibleUserLevel && Dispaccio.Instance.ViewModelOneInstance.ABILSMAGCUTOFF_MASK.ValueBool) || Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.Expert_PlusPlus;
            }
        }
        /// <summary>
        /// Example: 8 cycles with a stored percentage of -2 gives 2 &lt; 8, so the step count is
        /// round(8/2) - 1 = 3. Because the percentage is negative, DECPERCCUTOFF keeps the positive
        /// 1.
        /// </summary>
        public override void SetValore(object Key)
        {
            int TotCicliCutoffVal = Key.ToInt32();
            int TotPercCutoffVal = Dispaccio.Instance.ViewModelOneInstance.TOTPERCCUTOFF.ValueDouble.ToInt32();
            // Either total at zero returns with nothing queued, including the new cycle total.
            if (TotPercCutoffVal == 0 || TotCicliCutoffVal == 0)
            {
                return;
            }
            int TotPercCutoffAbs = Math.Abs(TotPercCutoffVal);
            bool TotPercCutoffGreaterEqual = TotPercCutoffAbs >= TotCicliCutoffVal;
            int VDecStepCutoff = 1;
            int VDecPercCutoff = 1;

            if (TotPercCutoffGreaterEqual)
            {
                // For 30 percent over 10 cycles this gives 3, and the sign check below makes it
                // -3.
                VDecPercCutoff = Math.Round((double)TotPercCutoffAbs / TotCicliCutoffVal, 0).ToInt32();
            }
            else
            {
                VDecStepCutoff = Math.Round((double)TotCicliCutoffVal / TotPercCutoffAbs, 0).ToInt32() - 1;
            }

            if (TotPercCutoffVal >= 0)
            {
                VDecPercCutoff = VDecPercCutoff * -1;
            }

            Dispaccio.Instance.Plist.Add(ParametersNameList.DECPERCCUTOFF.ToString(), VDecPercCutoff);
            Dispaccio.Instance.Plist.Add(ParametersNameList.DECSTEPCUTOFF.ToString(), VDecStepCutoff);

            //scrivo per ultimo TOTCICLICUTOFF per far aggiornare la UI solo una volta
            Dispaccio.Instance.Plist.Add(ParametersNameList.TOTCICLICUTOFF.ToString(), TotCicliCutoffVal);

            Dispaccio.Instance.Plist.Execute();
        }

    }

    /// <summary>
    /// Read-only text listing the firing sequence, built from the TABREADTINJ entries for the first
    /// N_CIL cylinders.
    /// </summary>
    public class ParametroEx_FIREORDER : ParametroEx
    {
        public ParametroEx_FIREORDER()
        {
            Description = "txt_097";
            ParaNameList.Add(ParametersNameList.N_CIL.ToString());
            ParaNameList.Add(ParametersNameList.TABREADTINJ0.ToString());
            ParaNameList.Add(ParametersNameList.TABREADTINJ1.ToString());
            ParaNameList.Add(ParametersNameList.TABREADTINJ2.ToString());
            ParaNameList.Add(ParametersNameList.TABREADTINJ3.ToString());
            ParaNameList.Add(ParametersNameList.TABREADTINJ4.ToString());
            ParaNameList.Add(ParametersNameList.TABREADTINJ5.ToString());
            ParaNameList.Add(ParametersNameList.TABREADTINJ6.ToString());
            ParaNameList.Add(ParametersNameList.TABREADTINJ7.ToString());

            Init();
        }

        protected override void Calculate()
        {
            int N_Cil = Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value.ToInt32();
            // Starts with a space and gets one more space after each number. With four cylinders
            // stored as 0, 2, 3, 1, the result is " 1 3 4 2 ".
            string FireOrderStr = " ";

            int TABREADTINJ0 = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(ParametersNameList.TABREADTINJ0.ToString()).Value.ToInt32();
            // A TABREADTINJ0 of 100 or more skips the list entirely, leaving the single space.
            // N_CIL of zero has the same result.
            if (TABREADTINJ0 < 100)
            {
                for (int i = 0; i < N_Cil; i++)
                {
                    // Names are built as "TABREADTINJ" plus the index. One is added so the stored
                    // zero-based values display starting from 1.
                    FireOrderStr += (Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("TABREADTINJ" + i).Value.ToInt32() + 1).ToString() + " ";

                }
            }
            ValueInternal = FireOrderStr;
        }

    }

    /// <summary>
    /// Maps TIPOSEQ 0, 1 and 2 to the translations txt_098, txt_099 and txt_100. Any other value
    /// leaves the text empty.
    /// </summary>
    public class ParametroEx_TIPOSEQ : ParametroEx
    {
        public ParametroEx_TIPOSEQ()
        {
            Description = "txt_101";
            ParaNameList.Add(ParametersNameList.TIPOSEQ.ToString());

            Init();
        }

        protected override void Calculate()
        {
            int TipoSeq = Dispaccio.Instance.ViewModelOneInstance.TIPOSEQ.Value.ToInt32();
            string TipoSeqDescr = string.Empty;

            if (TipoSeq == 0)
            {
                TipoSeqDescr = Dispaccio.Instance.GetTranslation("txt_098");
            }
            else
            {
                if (TipoSeq == 1)
                {
                    TipoSeqDescr = Dispaccio.Instance.GetTranslation("txt_099");
                }
                else
                {
                    if (TipoSeq == 2)
                    {
                        TipoSeqDescr = Dispaccio.Instance.GetTranslation("txt_100");
                    }
                }
            }

            ValueInternal = TipoSeqDescr;
        }
    }

    /// <summary>
    /// Describes whether the injection order is the default one. For TIPOSEQ 0 it checks the
    /// NUMSEQINJG table against the cylinder index, and the registered names cover TIPOSEQ and
    /// NUMSEQINJG0 to NUMSEQINJG7.
    /// </summary>
    public class ParametroEx_TIPOSEQFASE : ParametroEx
    {
        public ParametroEx_TIPOSEQFASE()
        {
            Description = "txt_104";
            ParaNameList.Add(ParametersNameList.TIPOSEQ.ToString());
            ParaNameList.Add(ParametersNameList.NUMSEQINJG0.ToString());
            ParaNameList.Add(ParametersNameList.NUMSEQINJG1.ToString());
            ParaNameList.Add(ParametersNameList.NUMSEQINJG2.ToString());
            ParaNameList.Add(ParametersNameList.NUMSEQINJG3.ToString());
            ParaNameList.Add(ParametersNameList.NUMSEQINJG4.ToString());
            ParaNameList.Add(ParametersNameList.NUMSEQINJG5.ToString());
            ParaNameList.Add(ParametersNameList.NUMSEQINJG6.ToString());
            ParaNameList.Add(ParametersNameList.NUMSEQINJG7.ToString());
            Init();
        }

        protected override void Calculate()
        {
            int TipoSeq = Dispaccio.Instance.ViewModelOneInstance.TIPOSEQ.Value.ToInt32();
            string DefaultStr = string.Empty;

            // Only TIPOSEQ 0 inspects the table. Values 1 and 2 give txt_102 directly, and any
            // other value leaves the text empty.
            if (TipoSeq == 0)
            {
                bool DefaultSequence = true;
                int Ncil = Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value.ToInt32();

                for (int i = 0; i < Ncil; i++)
                {
                    // Substring(0, 10) of "NUMSEQINJG0" is "NUMSEQINJG", so index i reads
                    // NUMSEQINJG followed by i.
                    int NumSeqInjgVal = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(ParametersNameList.NUMSEQINJG0.ToString().Substring(0, 10) + i).Value.ToInt32();
                    // The sequence is the default only if every entry equals its own index, and
                    // the loop stops at the first mismatch. With N_CIL at zero the loop never
                    // runs, so txt_102 is shown.
                    if (i != NumSeqInjgVal) { DefaultSequence = false; break; }
                }

                if (DefaultSequence)
                {
                    DefaultStr = Dispaccio.Instance.GetTranslation("txt_102");
                }
                else
                {
                    Shared Calc = new Shared();
                    int NumAnticipi = 0;
                    // CalcAnticipo runs on a fresh Shared instance each time, and its count is
                    // appended only when it is above zero, for example "(2)".
                    NumAnticipi = Calc.CalcAnticipo();
                    DefaultStr = Dispaccio.Instance.GetTranslation("txt_103");
                    if (NumAnticipi > 0)
                    {
                        DefaultStr = DefaultStr + " (" + NumAnticipi.ToString() + ")";
                    }
                }
            }
            else
            {
                if (TipoSeq == 1 || TipoSeq == 2)
                {
                    DefaultStr = Dispaccio.Instance.GetTranslation("txt_102");
                }
            }

            ValueInternal = DefaultStr;
        }

        /// <summary>
        /// Recomputed from CalcAnticipo on every read, whatever TIPOSEQ is. The setter discards
        /// assigned values.
        /// </summary>
        public override bool ValueBool
        {
            get
            {
                bool res = false;
                Shared Calc = new Shared();
                res = Calc.CalcAnticipo() > 0;

                return res;
            }
            set
            {
            }
        }
    }

    /// <summary>
    /// A boolean backed by the existence of the file at Folders.FileSecurityCheck. Reads ask for
    /// verification, and writes ask for the file to be created or removed.
    /// </summary>
    public class ParametroEx_SuperExpertFile : ParametroEx
    {
        private bool val;
        public ParametroEx_SuperExpertFile()
        {
            Init();
        }

        public override bool ValueBool
        {
            get
            {
                // val is reset on every read, so it never carries a result from an earlier read.
                val = false;
                try
                {
                    // True only if the file exists both before and after VerifySecurityCheckFile
                    // runs. Any exception is swallowed and leaves the result false.
                    if (System.IO.File.Exists(Dispaccio.Instance.Folders.FileSecurityCheck))
                    {
                        Dispaccio.Instance.CommonUseIntance.ExecuteCommand("FUNC=#=VerifySecurityCheckFile");
                        val = System.IO.File.Exists(Dispaccio.Instance.Folders.FileSecurityCheck);
                    }
                }
                catch { }

                return val;
            }
            // The setter only dispatches the command and does not touch val. The next read checks
            // the file again.
            set
            {
                if (value == true)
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
        /// An empty override, so base handling never runs. Changes go only through the ValueBool
        /// setter.
        /// </summary>
        public override void SetValore(object Key)
        {
        }

        /// <summary>
        /// Editable only when the distribution in use grants SuperExpertPerm.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                return Dispaccio.Instance.DistributionInUse.SuperExpertPerm;
            }
        }
    }

    /// <summary>
    /// Exposes ApplicationStatus.PhaseShift as a combobox with the choices 1, 2 and 3. It is always
    /// enabled and has no registered parameter names.
    /// </summary>
    public class ParametroEx_CYC : ParametroEx
    {
        public ParametroEx_CYC()
        {
            Description = "txt_105";
            Init();
            SetOptions();
        }

        public override object Value
        {
            get
            {
                return Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.PhaseShift;
            }
            set
            {
                // The cast unboxes, so the value must be a boxed int. A boxed long or a string
                // throws InvalidCastException.
                Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.PhaseShift = (int)value;
            }
        }

        /// <summary>
        /// Routes through the Value setter and bypasses base handling.
        /// </summary>
        public override void SetValore(object Key)
        {
            Value = Key;
        }

        public override void SetOptions()
        {
            if (Options == null)
            {
                Options = new Dictionary<object, ComboboxItemDefinition>();
            }
            // Clearing first lets SetOptions be called more than once, because Dictionary.Add
            // throws on a key that is already present.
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

    /// <summary>
    /// One instance per sequence position. num is the 1-based position, and the edited parameter is
    /// the zero-based NUMSEQINJG entry.
    /// </summary>
    public class ParametroEx_NUMSEQINJG_EX : ParametroEx
    {
        private int num = 1;

        public ParametroEx_NUMSEQINJG_EX(int n)
        {
            num = n;
            // For n = 3 this registers "NUMSEQINJG2".
            ParaNameList.Add(ParametersNameList.NUMSEQINJG0.ToString().Substring(0, 10) + (num - 1));
            Init();
            SetOptions();
        }
        /// <summary>
        /// Rebuilds the options on every read so the cylinder choices follow the current N_CIL. The
        /// text is then the txt_114 translation, " # " and the position.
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
        /// Keys are zero-based and labels one-based. N_CIL = 4 gives {0:"1", 1:"2", 2:"3", 3:"4"}.
        /// N_CIL of zero leaves no options.
        /// </summary>
        public override void SetOptions()
        {
            int Ncil = Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value.ToInt32();
            if (Options == null)
            {
                Options = new Dictionary<object, ComboboxItemDefinition>();
            }
            Options.Clear();

            for (int i = 1; i <= Ncil; i++)
            {
                Options.Add(i - 1, new ComboboxItemDefinition(i.ToString()));
            }
        }
        /// <summary>
        /// Positions above N_CIL are hidden, so instance 5 is hidden with four cylinders.
        /// </summary>
        public override bool Visible
        {
            get
            {
                int Ncil = Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value.ToInt32();
                return num <= Ncil;
            }
        }

        public override void SetValore(object Key)
        {
            // questo parametro non viene impostato durante funzionamento normale se non sotto istruzione o dall'Operator tab
            // quindi durante funzionamento devo emettere un messaggio di errore
            if (Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.Value.ToInt32() == 3 || Dispaccio.Instance.ViewModelOneInstance.STATO_COM.Value.ToInt32() == 3)
            {
                Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_031"), true);
                // The reset runs on a separate STA thread with the highest priority. It is a
                // background thread, so it does not keep the process alive at exit.
                System.Threading.Thread tThr = new System.Threading.Thread(ResetValue);
                tThr.SetApartmentState(System.Threading.ApartmentState.STA);
                tThr.IsBackground = true;
                tThr.Priority = System.Threading.ThreadPriority.Highest;
                tThr.Start();
            }
            else
            {
                base.SetValore(Key);
            }
        }

        /// <summary>
        /// After a 100 ms pause, raises DoChangeEvent(true) on the message parameter for this
        /// instance's NUMSEQINJG name.
        /// </summary>
        private void ResetValue()
        {
            System.Threading.Thread.Sleep(100);
            Dispaccio.Instance.GetMessageParameter(ParaNameList[0]).DoChangeEvent(true);
        }
    }

    /// <summary>
    /// A button whose only override is Enabled. It watches MONOFUEL_MASK.
    /// </summary>
    public class ParametroEx_FUELRESTOREBTN_EX : ParametroEx
    {
        public ParametroEx_FUELRESTOREBTN_EX()
        {
            ParaNameList.Add(ParametersNameList.MONOFUEL_MASK.ToString());

            CheckEnabledUserLevelDB("FUELRESTOREBTN", EnumUserLevel.Standard);
            Init();
        }

        /// <summary>
        /// The mono-fuel branch needs both the mask and EnabledUserLevel. The other branch tests
        /// EnumUserLevel.Fentalia with ==, not &gt;=.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                // in mono fuel e per dispositivi ALT abilitato per tutti, visibile per tutti
                // in caso di Bifuel abilitato per Fentalia e visibilie per Fentalia
                return (Dispaccio.Instance.ViewModelOneInstance.MONOFUEL_MASK.ValueBool && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnabledUserLevel) || (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Fentalia);
            }
        }

    }

    /// <summary>
    /// A combobox that extends the MINON_INJ_GAS choices up to 6000 and keeps the chosen value at
    /// least 248 above MINON_INJ_GAS.
    /// </summary>
    public class ParametroEx_MINON_INJGASEXIT_EX : ParametroEx
    {
        public ParametroEx_MINON_INJGASEXIT_EX()
        {
            ParaNameList.Add(ParametersNameList.MINON_INJGASEXIT.ToString());
            // MinPwr_EX must already be constructed when this runs, because its ParaNameList is
            // read here. Its names are added because Visible reads MinPwr_EX.
            Dispaccio.Instance.ViewModelOneInstance.MinPwr_EX.ParaNameList.ForEach(x => ParaNameList.Add(x));

            Init();
            SetOptions();
        }

        public override void SetOptions()
        {
            if (Options == null)
            {
                Options = new Dictionary<object, ComboboxItemDefinition>();
            }
            Options.Clear();

            foreach (KeyValuePair<object, ComboboxItemDefinition> i in Dispaccio.Instance.ViewModelOneInstance.MINON_INJ_GAS.Options)
            {
                Options.Add(i.Key, i.Value);
            }

            int MaxVal = -1;
            try
            {
                // MaxVal is the last key in enumeration order. With no copied options,
                // ElementAt(-1) throws, the catch keeps -1, and the loop starts at 49.
                MaxVal = Options.Keys.ElementAt(Options.Count - 1).ToInt32();
            }
            catch { }

            // Each step of 50 is floored to a multiple of 8 and labelled in thousandths. Flooring
            // lowers a value by at most 7, so every new key stays above MaxVal, and the steps
            // never collide. With MaxVal 1000, the keys are 1048 ("1.05"), 1096, 1144, 1200, 1248
            // and so on, ending at 6000 ("6.00").
            for (int i = MaxVal + 50; i <= 6000; i = i + 50)
            {
                int i1 = (i / 8) * 8;
                string iStr = (i1 / 1000.0d).ToString("0.00");
                Options.Add(i1, new ComboboxItemDefinition(iStr));
            }
        }
        /// <summary>
        /// A key below MINON_INJ_GAS + 248 is replaced by the first option key in enumeration order
        /// that reaches that floor. Example: MINON_INJ_GAS 1000 and key 1100 give a floor of 1248,
        /// which the 1250 step produces. If no option reaches the floor, the original key is kept.
        /// </summary>
        public override void SetValore(object Key)
        {
            int MinOnInjGasVal = Dispaccio.Instance.ViewModelOneInstance.MINON_INJ_GAS.Value.ToInt32();
            int KeyVal = Key.ToInt32();

            if (MinOnInjGasVal + 248 > KeyVal)
            {
                for (int i = 0; i < Options.Count; i++)
                {
                    if (Options.ElementAt(i).Key.ToInt32() >= MinOnInjGasVal + 248)
                    {
                        KeyVal = Options.ElementAt(i).Key.ToInt32();
                        break;
                    }
                }
            }

            base.SetValore(KeyVal);
        }

        public override bool Visible
        {
            get
            {
                // Shown when MinPwr_EX is 5, or for Expert_PlusPlus and above.
                return (Dispaccio.Instance.ViewModelOneInstance.MinPwr_EX.Value.ToInt32() == 5 || Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.Expert_PlusPlus);
            }
        }
    }

    /// <summary>
    /// One checkbox drives both COMP_TEMP_ACQUA_ACTIVE_0 and _1. Enabled depends only on
    /// EnabledUserLevel.
    /// </summary>
    public class ParametroEx_CHKCOMPTEMPACQUA : ParametroEx
    {
        public ParametroEx_CHKCOMPTEMPACQUA()
        {
            Description = "txt_115";
            CheckEnabledUserLevelDB("CHKCOMPTEMPACQUA_EX", EnumUserLevel.Expert);

            ParaNameList.Add(ParametersNameList.COMP_TEMP_ACQUA_ACTIVE_0.ToString());
            ParaNameList.Add(ParametersNameList.COMP_TEMP_ACQUA_ACTIVE_1.ToString());
            Init();
        }

        public override bool Enabled
        {
            get
            {
                bool res = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnabledUserLevel;
                return res;
            }
        }

        /// <summary>
        /// The same key goes to both entries through UpdateValue, not through base.SetValore.
        /// </summary>
        public override void SetValore(object Key)
        {
            Dispaccio.Instance.ViewModelOneInstance.COMP_TEMP_ACQUA_ACTIVE_0.UpdateValue(Key);
            Dispaccio.Instance.ViewModelOneInstance.COMP_TEMP_ACQUA_ACTIVE_1.UpdateValue(Key);
        }
    }

    /// <summary>
    /// Same pattern as the water checkbox, for COMP_TEMP_GAS_ACTIVE_0 and _1.
    /// </summary>
    public class ParametroEx_CHKCOMPTEMPGAS : ParametroEx
    {
        public ParametroEx_CHKCOMPTEMPGAS()
        {
            Description = "txt_116";
            ParaNameList.Add(ParametersNameList.COMP_TEMP_GAS_ACTIVE_0.ToString());
            ParaNameList.Add(ParametersNameList.COMP_TEMP_GAS_ACTIVE_1.ToString());
            CheckEnabledUserLevelDB("CHKCOMPTEMPGAS_EX", EnumUserLevel.Expert);
            Init();
        }

        public override bool Enabled
        {
            get
            {
                bool res = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnabledUserLevel;
                return res;
            }
        }

        public override void SetValore(object Key)
        {
            Dispaccio.Instance.ViewModelOneInstance.COMP_TEMP_GAS_ACTIVE_0.UpdateValue(Key);
            Dispaccio.Instance.ViewModelOneInstance.COMP_TEMP_GAS_ACTIVE_1.UpdateValue(Key);
        }
    }

    /// <summary>
    /// Same pattern for COMP_PRESS_GAS_ACTIVE_0 and _1, with its own level key CHKCOMPPRESSGAS_EX.
    /// </summary>
    public class ParametroEx_CHKCOMPPRESSGAS : ParametroEx
    {
        public ParametroEx_CHKCOMPPRESSGAS()
        {
            Description = "txt_117";
            ParaNameList.Add(ParametersNameList.COMP_PRESS_GAS_ACTIVE_0.ToString());
            ParaNameList.Add(ParametersNameList.COMP_PRESS_GAS_ACTIVE_1.ToString());
            CheckEnabledUserLevelDB("CHKCOMPPRESSGAS_EX", EnumUserLevel.Expert);
            Init();
        }

        public override bool Enabled
        {
            get
            {
                bool res = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnabledUserLevel;
                return res;
            }
        }

        public override void SetValore(object Key)
        {
            Dispaccio.Instance.ViewModelOneInstance.COMP_PRESS_GAS_ACTIVE_0.UpdateValue(Key);
            Dispaccio.Instance.ViewModelOneInstance.COMP_PRESS_GAS_ACTIVE_1.UpdateValue(Key);
        }
    }

    /// <summary>
    /// One checkbox over COMP_VBAT_ACTIVE_0 and _1. ID_TIPO_INJ is also registered because Enabled
    /// reads the selected injector.
    /// </summary>
    public class ParametroEx_CHKCOMPVBAT : ParametroEx
    {
        public ParametroEx_CHKCOMPVBAT()
        {
            Description = "txt_591";
            ParaNameList.Add(ParametersNameList.COMP_VBAT_ACTIVE_0.ToString());
            ParaNameList.Add(ParametersNameList.COMP_VBAT_ACTIVE_1.ToString());
            ParaNameList.Add(ParametersNameList.ID_TIPO_INJ.ToString());
            Init();
        }

        public override bool Enabled
        {
            get
            {
                //il controllo di vBat è abilitato in base alle tensioni settate nel tipo di iniettore selezionato:
                //se V10 e V16 sono diverse da 0 la funzione è abilitata
                bool EnabledByInjector = false;

                //cerco per codice
                Models.Injector Inj = Dispaccio.Instance.InjectorList.Where(x => x.CodInjector == Dispaccio.Instance.ViewModelOneInstance.ID_TIPO_INJ.Value.ToString()).FirstOrDefault();
                if (Inj == null)
                {
                    //cerco per codice alternativo
                    Inj = Dispaccio.Instance.InjectorList.Where(x => x.CodInjectorAlter.ToString() == Dispaccio.Instance.ViewModelOneInstance.ID_TIPO_INJ.Value.ToString()).FirstOrDefault();
                }

                // FirstOrDefault takes the first match, so duplicate codes in InjectorList resolve
                // to the earliest entry.
                if (Inj != null)
                {
                    if (Inj.V10 != 0 && Inj.V16 != 0)
                    {
                        EnabledByInjector = true;
                    }
                }

                // Fentalia level overrides the injector check, but the Expert minimum below still
                // applies.
                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Fentalia)
                {
                    EnabledByInjector = true;
                }

                // Both conditions are required: at least Expert level and an injector with nonzero
                // V10 and V16 (or the Fentalia override). An unknown injector code disables the
                // switch.
                bool res = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.Expert && EnabledByInjector;
                return res;

            }
        }

        /// <summary>
        /// Writes the key to both entries. Enabled is not checked here.
        /// </summary>
        public override void SetValore(object Key)
        {
            Dispaccio.Instance.ViewModelOneInstance.COMP_VBAT_ACTIVE_0.UpdateValue(Key);
            Dispaccio.Instance.ViewModelOneInstance.COMP_VBAT_ACTIVE_1.UpdateValue(Key);
        }
    }

    /// <summary>
    /// Enabled needs the selected injector to have nonzero B1 and B3. Writes use base handling,
    /// since SetValore is not overridden.
    /// </summary>
    public class ParametroEx_CHKCOMPTMORTO : ParametroEx
    {
        public ParametroEx_CHKCOMPTMORTO()
        {
            Description = "par_215";
            ParaNameList.Add(ParametersNameList.COMP_TMORTO_ACTIVE.ToString());
            ParaNameList.Add(ParametersNameList.ID_TIPO_INJ.ToString());
            Init();
        }

        public override bool Enabled
        {
            get
            {
                bool EnabledByInjector = false;

                //cerco per codice
                Models.Injector Inj = Dispaccio.Instance.InjectorList.Where(x => x.CodInjector == Dispaccio.Instance.ViewModelOneInstance.ID_TIPO_INJ.Value.ToString()).FirstOrDefault();
                if (Inj == null)
                {
                    //cerco per codice alternativo
                    Inj = Dispaccio.Instance.InjectorList.Where(x => x.CodInjectorAlter.ToString() == Dispaccio.Instance.ViewModelOneInstance.ID_TIPO_INJ.Value.ToString()).FirstOrDefault();
                }

                if (Inj != null)
                {
                    // The injector must have nonzero B1 and B3. An unknown code leaves the switch
                    // disabled unless the Fentalia override applies.
                    if (Inj.B1 != 0 && Inj.B3 != 0)
                    {
                        EnabledByInjector = true;
                    }
                }

                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Fentalia)
                {
                    EnabledByInjector = true;
                }

                // Even with the injector condition met, levels below Expert stay disabled.
                bool res = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.Expert && EnabledByInjector;
                return res;

            }
        }
    }

    /// <summary>
    /// One checkbox over COMP_MULTIAIR_ACTIVE_0 and _1, with no level or injector gate of its own.
    /// </summary>
    public class ParametroEx_CHKCOMPMULTIAIR : ParametroEx
    {
        public ParametroEx_CHKCOMPMULTIAIR()
        {
            Description = "txt_025";
            ParaNameList.Add(ParametersNameList.COMP_MULTIAIR_ACTIVE_0.ToString());
            ParaNameList.Add(ParametersNameList.COMP_MULTIAIR_ACTIVE_1.ToString());
            Init();
        }

        public override void SetValore(object Key)
        {
            Dispaccio.Instance.ViewModelOneInstance.COMP_MULTIAIR_ACTIVE_0.UpdateValue(Key);
            Dispaccio.Instance.ViewModelOneInstance.COMP_MULTIAIR_ACTIVE_1.UpdateValue(Key);
        }
    }

    /// <summary>
    /// VisibleUserLevel is set directly to Expert instead of being read through
    /// CheckVisibleUserLevelDB.
    /// </summary>
    public class ParametroEx_TAB_BADBIT_ACTIVE : ParametroEx
    {
        public ParametroEx_TAB_BADBIT_ACTIVE()
        {
            ParaNameList.Add(ParametersNameList.TAB_BADBIT_ACTIVE.ToString());
            VisibleUserLevel = EnumUserLevel.Expert;
            Init();
        }

        public override void SetValore(object Key)
        {
            // Questo parametro agisce sulla tabella del rumore, normalmente se TAB_BADBIT_ACTIVE == 0 non scorrono i dati in tabella, quindi come sulla vecchia app
            // all'utente si offre la possibilitàdi reinizializzare la tabella per la scrittura tramite l'abilitazione del parametro
            // quando il parametro viene disabilitato riscrivo tutti i valori della tabella con TICK_BAD_BIT
            if (Key.ToBoolean() == false)
            {
                Dispaccio.Instance.Plist.Add(ParametersNameList.TAB_BADBIT_ACTIVE.ToString(), 0);
                Dispaccio.Instance.Plist.Add(ParametersNameList.TAB_BADBIT_0.ToString(), Dispaccio.Instance.ViewModelOneInstance.TICK_BAD_BIT.Value);
                Dispaccio.Instance.Plist.Add(ParametersNameList.TAB_BADBIT_1.ToString(), Dispaccio.Instance.ViewModelOneInstance.TICK_BAD_BIT.Value);
                Dispaccio.Instance.Plist.Add(ParametersNameList.TAB_BADBIT_2.ToString(), Dispaccio.Instance.ViewModelOneInstance.TICK_BAD_BIT.Value);
                Dispaccio.Instance.Plist.Add(ParametersNameList.TAB_BADBIT_3.ToString(), Dispaccio.Instance.ViewModelOneInstance.TICK_BAD_BIT.Value);
                Dispaccio.Instance.Plist.Add(ParametersNameList.TAB_BADBIT_4.ToString(), Dispaccio.Instance.ViewModelOneInstance.TICK_BAD_BIT.Value);
                Dispaccio.Instance.Plist.Add(ParametersNameList.TAB_BADBIT_5.ToString(), Dispaccio.Instance.ViewModelOneInstance.TICK_BAD_BIT.Value);
                Dispaccio.Instance.Plist.Add(ParametersNameList.TAB_BADBIT_6.ToString(), Dispaccio.Instance.ViewModelOneInstance.TICK_BAD_BIT.Value);
                Dispaccio.Instance.Plist.Add(ParametersNameList.TAB_BADBIT_7.ToString(), Dispaccio.Instance.ViewModelOneInstance.TICK_BAD_BIT.Value);
                Dispaccio.Instance.Plist.Add(ParametersNameList.TAB_BADBIT_8.ToString(), Dispaccio.Instance.ViewModelOneInstance.TICK_BAD_BIT.Value);
                Dispaccio.Instance.Plist.Add(ParametersNameList.TAB_BADBIT_9.ToString(), Dispaccio.Instance.ViewModelOneInstance.TICK_BAD_BIT.Value);
                Dispaccio.Instance.Plist.Add(ParametersNameList.TAB_BADBIT_10.ToString(), Dispaccio.Instance.ViewModelOneInstance.TICK_BAD_BIT.Value);
                Dispaccio.Instance.Plist.Add(ParametersNameList.TAB_BADBIT_11.ToString(), Dispaccio.Instance.ViewModelOneInstance.TICK_BAD_BIT.Value);
                Dispaccio.Instance.Plist.Add(ParametersNameList.TAB_BADBIT_12.ToString(), Dispaccio.Instance.ViewModelOneInstance.TICK_BAD_BIT.Value);
                Dispaccio.Instance.Plist.Add(ParametersNameList.TAB_BADBIT_13.ToString(), Dispaccio.Instance.ViewModelOneInstance.TICK_BAD_BIT.Value);
                Dispaccio.Instance.Plist.Add(ParametersNameList.TAB_BADBIT_14.ToString(), Dispaccio.Instance.ViewModelOneInstance.TICK_BAD_BIT.Value);
                Dispaccio.Instance.Plist.Execute();
            }
            else
            {
                base.SetValore(Key);
            }
        }
        /// <summary>
        /// Needs Exist. While ValueBool is true the flag stays visible at any user level, so
        /// someone below Expert can still see it while it is active.
        /// </summary>
        public override bool Visible
        {
            get
            {
                return Exist && (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= VisibleUserLevel || ValueBool);
            }
        }
    }
    #endregion
}

/*
 * Subclasses of ParametroEx that adapt raw configuration parameters for the UI: lambda probe
 * limits and emulation groups, signed ADC offsets, map/line buttons, the contribution map and the
 * minimum-power settings. Each constructor adds the names of the raw parameters it depends on to
 * ParaNameList, sometimes passes a key and level to CheckVisibleUserLevelDB, and then calls Init
 * (and SetOptions where there is a list of choices). The overrides read shared state from the
 * Dispaccio.Instance singleton, mainly ViewModelOneInstance, the firmware hardware, the current
 * user level and the distribution code. They then decide Visible, Enabled and the shown value.
 * SetValore writes back through UpdateValue on a single parameter or through the Plist batch. The
 * last four classes copy MinPwr_EX's ParaNameList in their constructors, so MinPwr_EX must be
 * built before them.
 */
using Seltefen.Common;
using Seltefen.Models;
using Seltefen.Priv;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace Seltefen
{
    /// <summary>
    /// Edits HIGH_POST and keeps it inside the limits of the probe type currently selected in
    /// TIPO_SONDA.
    /// </summary>
    public class ParametroEx_HIGPOST : ParametroEx
    {
        public ParametroEx_HIGPOST()
        {
            ParaNameList.Add("HIGH_POST");
            Init();
            SetOptions();
        }

        /// <summary>
        /// Works in integer arithmetic: the raw value is scaled by 196/10 and compared with the
        /// sensor's LowPost and HighPost, and an out-of-range value is replaced by the limit scaled
        /// back by 10/196. Example: HighPost 800, Key 50 gives 9800/10 = 980 &gt; 800, so the value
        /// becomes 8000/196 = 40 (truncated).
        /// </summary>
        public override void SetValore(object Key)
        {
            int val_highpost = SELTEFENConvert.ToInt32(Key);
            // The sensor whose CodSensor equals the string form of TIPO_SONDA supplies both
            // limits.
            LambdaSensor list_lambd = Dispaccio.Instance.LambdaSensorList.FirstOrDefault(x => x.CodSensor == SELTEFENConvert.ToString(Dispaccio.Instance.ViewModelOneInstance.TIPO_SONDA.Value));
            // Low limit example: LowPost 200, Key 3 gives 588/10 = 58 < 200, so the value becomes
            // 2000/196 = 10.
            if (((val_highpost * 196) / 10) < list_lambd.LowPost) val_highpost = ((list_lambd.LowPost * 10) / 196);
            if (((val_highpost * 196) / 10) > list_lambd.HighPost) val_highpost = ((list_lambd.HighPost * 10) / 196);
            Dispaccio.Instance.ViewModelOneInstance.HIGH_POST.UpdateValue(val_highpost);
        }
    }

    /// <summary>
    /// A group entry tied to ENUM_LAMBD_MASK whose visibility depends on the lambda emulation menu
    /// and on a user level that varies by distribution.
    /// </summary>
    public class ParametroEx_GROUPEMULLAMBDA : ParametroEx
    {
        public ParametroEx_GROUPEMULLAMBDA()
        {
            ParaNameList.Add("ENUM_LAMBD_MASK");

            // Contains is case-sensitive. Every distribution code containing GALDARO except
            // exactly 05GALDARO_FCA passes SuperExpert instead of Expert.
            if (Dispaccio.Instance.DistributionInUse.CodDistribution.Contains("GALDARO") && Dispaccio.Instance.DistributionInUse.CodDistribution != "05GALDARO_FCA")
            {
                CheckVisibleUserLevelDB("gc016", EnumUserLevel.SuperExpert);
            }
            else
            {
                CheckVisibleUserLevelDB("gc016", EnumUserLevel.Expert);
            }
                
            Init();
        }

        /// <summary>
        /// Shown only when the menu manager reports lambda emulation and the user level reaches
        /// VisibleUserLevel, for which the constructor passed key gc016 to CheckVisibleUserLevelDB.
        /// </summary>
        public override bool Visible
        {
            get
            {
                if ((Dispaccio.Instance.ViewModelOneInstance.MenuBtnManager.HasLambdaEmulation) &&
                (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= VisibleUserLevel))
                    return (true);
                return (false);
            }
        }
    }

    /// <summary>
    /// Same visibility rule as the group above, with key gc014 and SuperExpert passed to
    /// CheckVisibleUserLevelDB for every distribution.
    /// </summary>
    public class ParametroEx_GROUPEMULLAMBDAANT : ParametroEx
    {
        public ParametroEx_GROUPEMULLAMBDAANT()
        {
            ParaNameList.Add("ENUM_LAMBD_MASK");

                
            CheckVisibleUserLevelDB("gc014", EnumUserLevel.SuperExpert);
                
            Init();
        }

        /// <summary>
        /// Both lambda emulation availability and the user level are required; either one alone
        /// hides the group.
        /// </summary>
        public override bool Visible
        {
            get
            {
                if ((Dispaccio.Instance.ViewModelOneInstance.MenuBtnManager.HasLambdaEmulation) &&
                (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= VisibleUserLevel))
                    return (true);
                return (false);
            }
        }
    }

    /// <summary>
    /// Same visibility rule, with key gc015 and Expert passed to CheckVisibleUserLevelDB.
    /// </summary>
    public class ParametroEx_GROUPEMULLAMBDAPOST : ParametroEx
    {
        public ParametroEx_GROUPEMULLAMBDAPOST()
        {
            ParaNameList.Add("ENUM_LAMBD_MASK");


            CheckVisibleUserLevelDB("gc015", EnumUserLevel.Expert);

            Init();
        }

        public override bool Visible
        {
            get
            {
                if ((Dispaccio.Instance.ViewModelOneInstance.MenuBtnManager.HasLambdaEmulation) &&
                (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= VisibleUserLevel))
                    return (true);
                return (false);
            }
        }
    }

    /// <summary>
    /// Same visibility rule, with key gc094 and SuperExpert passed to CheckVisibleUserLevelDB.
    /// </summary>
    public class ParametroEx_GROUPEMULLAMBDATAB : ParametroEx
    {
        public ParametroEx_GROUPEMULLAMBDATAB()
        {
            ParaNameList.Add("ENUM_LAMBD_MASK");
            CheckVisibleUserLevelDB("gc094", EnumUserLevel.SuperExpert);

            Init();
        }

        public override bool Visible
        {
            get
            {
                if ((Dispaccio.Instance.ViewModelOneInstance.MenuBtnManager.HasLambdaEmulation) &&
                (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= VisibleUserLevel))
                    return (true);
                return (false);
            }
        }
    }

    /// <summary>
    /// The switch that enables lambda emulation, refusing to turn it on while the probe setup does
    /// not allow it. OBD_TIPO_INIT is listed as well as the mask itself.
    /// </summary>
    public class ParametroEx_ENUMLAMBDMASK : ParametroEx
    {
        public ParametroEx_ENUMLAMBDMASK()
        {
            ParaNameList.Add("ENUM_LAMBD_MASK");
            ParaNameList.Add("OBD_TIPO_INIT");

            Init();
        }

        /// <summary>
        /// Only a request to enable (Key converting to true) is checked; turning the mask off
        /// always passes. Each refusal shows a translated alert before returning false.
        /// </summary>
        public bool CanGo(object Key)
        {
            bool go_ahead = true;

            if (SELTEFENConvert.ToBoolean(Key) == true)
            {
                int Sond1Pos = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.POS_SONDA1.Value);
                int Sond2Pos = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.SONDA2_MASK.Value);

                // A probe type of 0 blocks enabling with alert txt_485, and the position checks
                // are skipped.
                if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.TIPO_SONDA.Value) == 0)
                {
                    Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_485"), true);
                    go_ahead = false;
                }
                else
                {

                    // With probe 1 at position 0, enabling needs a second output channel and a
                    // nonzero probe 2 position. Failing this returns at once, so the user-level
                    // check below is not reached.
                    if (Sond1Pos == 0)
                    {
                        if (Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware.NumLambdaOutputChannels < 2 || Sond2Pos == 0)
                        {
                            Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_485"), true);
                            go_ahead = false;
                            return go_ahead;
                        }
                    }

                    // Below Fentalia, position 1 on either probe blocks enabling. The second probe
                    // counts only when the hardware has at least two output channels.
                    if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel < EnumUserLevel.Fentalia)
                    {
                        if (Sond1Pos == 1 || (Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware.NumLambdaOutputChannels >= 2 && Sond2Pos == 1))
                        {
                            Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_484"), true);
                            go_ahead = false;
                        }
                    }
                }






            }

            return go_ahead;
        }


        /// <summary>
        /// The mask is written only when CanGo allows it; otherwise the stored value stays as it
        /// was, and CanGo has already shown the alert.
        /// </summary>
        public override void SetValore(object Key)
        {
            if (CanGo(Key) == true)
            {
                Dispaccio.Instance.ViewModelOneInstance.ENUM_LAMBD_MASK.UpdateValue(Key);
            }
        }
    }

    /// <summary>
    /// Second lambda output, shown only on hardware with more than one lambda output channel.
    /// </summary>
    public class ParametroEx_LAMBDAOUT2 : ParametroEx
    {
        public ParametroEx_LAMBDAOUT2()
        {
            ParaNameList.Add("LAMBDA_OUT_2");
            Init();
        }

        /// <summary>
        /// Reuses the par_004 translation with " 2" appended; the setter ignores assignments, so
        /// the text cannot be replaced.
        /// </summary>
        public override String Description
        {
            get
            {
                return (Dispaccio.Instance.GetTranslation("par_004") + " 2");
            }
            set
            {
            }
        }

        public override bool Visible
        {
            get
            {
                 // Needs both more than one output channel and at least SuperExpert.
                 return ((Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware.NumLambdaOutputChannels > 1) && (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.SuperExpert));
            }
        }
    }

    /// <summary>
    /// Front end for ABIL_EMU_LEVEL_GAS; TIPO_SONDA is listed as well, and the enabled state
    /// depends on the selected probe.
    /// </summary>
    public class ParametroEx_ABIL_EMU_LEVEL_GAS_EX : ParametroEx
    {
        public ParametroEx_ABIL_EMU_LEVEL_GAS_EX()
        {
            ParaNameList.Add("ABIL_EMU_LEVEL_GAS");
            ParaNameList.Add("TIPO_SONDA");
            Init();
        }

        public override String Description
        {
            get
            {
                // The label comes from the translation code stored on the raw parameter, not from
                // a fixed key.
                string transl = Dispaccio.Instance.ViewModelOneInstance.ABIL_EMU_LEVEL_GAS.CodTranslation;
                return (Dispaccio.Instance.GetTranslation(transl));
            }
            set
            {
            }
        }

        public String DescriptionToolTip
        {
            get
            {
                return (Dispaccio.Instance.GetTranslation("txt_476"));     //da disabilitare senza sonda standard               
            }
        }

        /// <summary>
        /// Editable only when the sensor matching TIPOSONDA_EX has CodSensor "0"; any other probe
        /// disables it.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                if (Dispaccio.Instance.LambdaSensorList.FirstOrDefault(x => x.CodSensor == Dispaccio.Instance.ViewModelOneInstance.TIPOSONDA_EX.Value.ToString()).CodSensor != "0") return (false);
                return (true);

            }
        }
    }

    /// <summary>
    /// Shows the input ADC offset as a signed byte scaled by 0.0196 and writes edits back as the
    /// raw unsigned byte.
    /// </summary>
    public class ParametroEx_ADC_OFFSET_LAMBDA_IN_EX : ParametroEx
    {
        public ParametroEx_ADC_OFFSET_LAMBDA_IN_EX()
        {
            ParaNameList.Add("ADC_OFFSET_LAMBDA_IN");

            Init();
        }

        /// <summary>
        /// The stored byte is reinterpreted as signed through the sbyte cast, then scaled and
        /// rounded to two decimals. Example: raw 250 becomes -6, and -6 × 0.0196 = -0.1176 shows as
        /// -0.12; raw 10 shows as 0.2.
        /// </summary>
        protected override void Calculate()
        {
            double val = 0.0;
            // With no listed parameter the value stays 0.0.
            if (ParaNameList.Count > 0)
            {
                val = (sbyte)(0 | Convert.ToByte(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(ParaNameList[0]).Value)) * 0.0196;
                val = Math.Round(val, 2);
            }

            ValueInternal = val;
        }

        /// <summary>
        /// Convert.ToSByte throws OverflowException outside -128..127. The cast to byte stores the
        /// value in two's complement, so -6 is written as 250, the reverse of Calculate's cast.
        /// </summary>
        public override void SetValore(object Key)
        {
            byte val = (byte)(0 | Convert.ToSByte(Key));
            if (ParaNameList.Count > 0) Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(ParaNameList[0]).UpdateValue(val);
        }
    }

    /// <summary>
    /// Same conversion as the input offset, applied to ADC_OFFSET_LAMBDA_OUT.
    /// </summary>
    public class ParametroEx_ADC_OFFSET_LAMBDA_OUT_EX : ParametroEx
    {
        public ParametroEx_ADC_OFFSET_LAMBDA_OUT_EX()
        {
            ParaNameList.Add("ADC_OFFSET_LAMBDA_OUT");

            Init();
        }

        protected override void Calculate()
        {
            double val = 0.0;
            if (ParaNameList.Count > 0)
            {
                // Example: raw 200 reads as sbyte -56, and -56 × 0.0196 = -1.0976 shows as -1.1.
                val = (sbyte)(0 | Convert.ToByte(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(ParaNameList[0]).Value)) * 0.0196;
                val = Math.Round(val, 2);
            }

            ValueInternal = val;
        }

        /// <summary>
        /// Key must fit in a signed byte; -1 is stored as 255.
        /// </summary>
        public override void SetValore(object Key)
        {
            byte val = (byte)(0 | Convert.ToSByte(Key));
            if (ParaNameList.Count > 0) Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(ParaNameList[0]).UpdateValue(val);
        }
    }

    /// <summary>
    /// Shows SIMP_MAP_MASK inverted, so the control is checked when the raw flag is false.
    /// </summary>
    public class ParametroEx_SIMPMAPMASK_EX : ParametroEx
    {
        public ParametroEx_SIMPMAPMASK_EX()
        {
            ParaNameList.Add("SIMP_MAP_MASK");
            Init();
        }

        public override bool ValueBool
        {
            get { return (!SELTEFENConvert.ToBoolean(this.Value)); }
            // The negation makes the written flag the opposite of what the user ticked, keeping
            // the getter consistent.
            set { SetValore(!value); }
        }
    }

    /// <summary>
    /// Has no parameter names of its own; only its visibility carries logic.
    /// </summary>
    public class ParametroEx_WARNING_ADATENABLED_EX : ParametroEx
    {
        public ParametroEx_WARNING_ADATENABLED_EX()
        {
            Init();
        }

        /// <summary>
        /// Visible only while ADATMAPENABLED_EX holds SADINAM; the stored value is cast straight to
        /// EnumSimpleADAT_TYPE.
        /// </summary>
        public override bool Visible
        {
            get
            {
                return ((EnumSimpleADAT_TYPE)Dispaccio.Instance.ViewModelOneInstance.ADATMAPENABLED_EX.Value == EnumSimpleADAT_TYPE.SADINAM ||
                    (EnumSimpleADAT_TYPE)Dispaccio.Instance.ViewModelOneInstance.ADATMAPENABLED_EX.Value == EnumSimpleADAT_TYPE.SADINAM);
            }
        }
    }

    /// <summary>
    /// Button tied to MAT_RETTA_MASK. Description holds a translation key rather than text.
    /// </summary>
    public class ParametroEx_btnLINELIST_EX : ParametroEx
    {
        public ParametroEx_btnLINELIST_EX()
        {
            ParaNameList.Add("MAT_RETTA_MASK");
            this.Description = "txt_075";
            CheckVisibleUserLevelDB("btnLINELIST_EX", EnumUserLevel.Expert);
            Init();
        }

        /// <summary>
        /// Needs MapLineBothAvail equal to 2, a user level of at least VisibleUserLevel, and
        /// MAT_RETTA_MASK off.
        /// </summary>
        public override bool Visible
        {
            get
            {
                return (!Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK.ValueBool &&
                    Dispaccio.Instance.ViewModelOneInstance.MenuBtnManager.MapLineBothAvail == 2 &&
                    (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= VisibleUserLevel));
            }
        }

        /// <summary>
        /// Uses the same conditions as Visible except that MAT_RETTA_MASK must be on. When the
        /// other two conditions hold, exactly one of Visible and ValueBool is true.
        /// </summary>
        public override bool ValueBool
        {
            get
            {
                return (Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK.ValueBool &&
                    Dispaccio.Instance.ViewModelOneInstance.MenuBtnManager.MapLineBothAvail == 2 &&
                    (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= VisibleUserLevel));
            }
        }
    }

    /// <summary>
    /// Like the line-list button, but it also depends on a saved file being present on disk.
    /// </summary>
    public class ParametroEx_btnSAVEDMAPLINE_EX : ParametroEx
    {
        public ParametroEx_btnSAVEDMAPLINE_EX()
        {
            ParaNameList.Add("MAT_RETTA_MASK");
            this.Description = "txt_506";
            CheckVisibleUserLevelDB("btnSAVEDMAPLINE_EX", EnumUserLevel.Expert);
            Init();
        }

        /// <summary>
        /// File.Exists is checked on every read, so the button appears or disappears as
        /// LineToMapSavingFile is created or deleted.
        /// </summary>
        public override bool Visible
        {
            get
            {
                return (!Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK.ValueBool &&
                    Dispaccio.Instance.ViewModelOneInstance.MenuBtnManager.MapLineBothAvail == 2 &&
                    File.Exists(Dispaccio.Instance.Folders.LineToMapSavingFile) &&
                    (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= VisibleUserLevel));
            }
        }

        /// <summary>
        /// The checked state tests MapToLineSavingFile, a different file from the one Visible
        /// tests.
        /// </summary>
        public override bool ValueBool
        {
            get
            {
                return (Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK.ValueBool &&
                    Dispaccio.Instance.ViewModelOneInstance.MenuBtnManager.MapLineBothAvail == 2 &&
                    File.Exists(Dispaccio.Instance.Folders.MapToLineSavingFile) &&
                    (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= VisibleUserLevel));
            }
        }
    }

    /// <summary>
    /// Button whose visibility depends on the user level alone.
    /// </summary>
    public class ParametroEx_btnModAxis_EX : ParametroEx
    {
        public ParametroEx_btnModAxis_EX()
        {
            this.Description = "txt_074";
            CheckVisibleUserLevelDB("btnModAxis_EX", EnumUserLevel.Expert);
            Init();
        }

        public override bool Visible
        {
            get
            {
                return ((Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= VisibleUserLevel));
            }
        }
    }

    /// <summary>
    /// Contribution-map toggle. Its ValueBool is a plain auto-property that is not bound to any raw
    /// parameter, and SetValore discards writes.
    /// </summary>
    public class ParametroEx_SHOW_CONTRIB : ParametroEx
    {
        public ParametroEx_SHOW_CONTRIB()
        {
            // Description is set after Init here, unlike the buttons above that set it before.
            Init();
            this.Description = "txt_303";
        }

        public override bool ValueBool { get; set; }

        public override void SetValore(object Key)
        {

        }

        public override bool Enabled
        {
            get
            {
                return (true);
            }
        }

        public override bool Visible
        {
            get
            {
                // DALDENO distributions show it from Expert, others from SuperExpert, and both
                // need ContribMapEnabled. Fentalia and above see it regardless.
                if ((Dispaccio.Instance.DistributionInUse.CodDistribution.Contains("10DALDENO") &&
                    Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.Expert && Dispaccio.Instance.ViewModelOneInstance.MenuBtnManager.ContribMapEnabled) ||
                    (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.SuperExpert && Dispaccio.Instance.ViewModelOneInstance.MenuBtnManager.ContribMapEnabled))
                {
                    return (true);
                }
                
                
                return (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.Fentalia);
            }
        }

        /// <summary>
        /// Exists only when the menu manager reports a contribution map, whatever the user level.
        /// </summary>
        public override bool Exist
        {
            get
            {
                return Dispaccio.Instance.ViewModelOneInstance.MenuBtnManager.HasContribMap;
            }
        }
    }

    /// <summary>
    /// Visible only when DIVMAPPAPRINC exists and the user level reaches VisibleUserLevel (key
    /// gc148).
    /// </summary>
    public class ParametroEx_GC148_EX : ParametroEx
    {
        public ParametroEx_GC148_EX()
        {
            CheckVisibleUserLevelDB("gc148", EnumUserLevel.Expert);
            Init();
        }

        public override bool Visible
        {
            get
            {
                if (Dispaccio.Instance.ViewModelOneInstance.DIVMAPPAPRINC.Exist)
                {
                    if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= VisibleUserLevel)
                    {
                        return (true);
                    }
                    return (false);
                }
                return (false);
            }
        }
    }

    /// <summary>
    /// Merges three raw flags into one combo value: bit 0 MINPWR_BENZ_MASK (1), bit 1
    /// MINPWR_RIENTRO_MASK (2), bit 2 ABILBENZLOWTINJGAS (4). Option 5 is 1 + 4.
    /// </summary>
    public class ParametroEx_MinPwr : ParametroEx
    {
        public ParametroEx_MinPwr()
        {
            this.Description = "txt_087";
            ParaNameList.Add("MINPWR_BENZ_MASK");
            ParaNameList.Add("MINPWR_RIENTRO_MASK");
            ParaNameList.Add("ABILBENZLOWTINJGAS");
            Init();
            SetOptions();
        }

        /// <summary>
        /// Options is cleared before filling, so calling this again rebuilds the list instead of
        /// duplicating it. Option 5 is offered only when ABILBENZLOWTINJGAS exists.
        /// </summary>
        public override void SetOptions()
        {
            if (Options == null) Options = new Dictionary<object, ComboboxItemDefinition>();

            Options.Clear();
            Options.Add(0, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_088")));
            Options.Add(1, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_089")));
            Options.Add(2, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_090")));
            if (Dispaccio.Instance.ViewModelOneInstance.ABILBENZLOWTINJGAS.Exist)
                Options.Add(5, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_590")));
        }

        protected override void Calculate()
        {
            // CopyTo packs bit 0 as the lowest bit of the int. Example: BENZ true, RIENTRO false,
            // LOWTINJ true gives 1 + 4 = 5. If ABILBENZLOWTINJGAS is absent, bit 2 is forced to
            // false.
            BitArray temp = new BitArray(3);
            temp[0] = Dispaccio.Instance.ViewModelOneInstance.MINPWR_BENZ_MASK.ValueBool;
            temp[1] = Dispaccio.Instance.ViewModelOneInstance.MINPWR_RIENTRO_MASK.ValueBool;
            temp[2] = Dispaccio.Instance.ViewModelOneInstance.ABILBENZLOWTINJGAS.Exist ? Dispaccio.Instance.ViewModelOneInstance.ABILBENZLOWTINJGAS.ValueBool : false;
            int[] array = new int[1];
            temp.CopyTo(array, 0);

            // Combinations with no option, such as 3, are still stored. SelectedValue then finds
            // no match and returns the default pair.
            ValueInternal = array[0];
            UpdateShowInjRows();
        }

        public override KeyValuePair<object, ComboboxItemDefinition> SelectedValue
        {
            get
            {
                // Options and Value are matched by their string forms, so an int key 1 matches a
                // Value of 1 whatever its boxed type.
                KeyValuePair<object, ComboboxItemDefinition> current =
                        Options.FirstOrDefault(x => x.Key.ToString() == Value.ToString());
                // Every read of the selection also refreshes the bound ShowRpm and ShowTInjGas
                // rows.
                UpdateShowInjRows();

                return (current);
            }
            set
            {
                SetValore(value.Key);
            }
        }

        /// <summary>
        /// Splits the chosen option back into the three flags and sends them as one Plist batch.
        /// Any key other than 1, 2 or 5 writes all three flags as 0, the same as option 0.
        /// </summary>
        public override void SetValore(object Key)
        {
            bool AbilMinPower = true;
            int _Key = SELTEFENConvert.ToInt32(Key);

            // While SERVIZI_EX is on, a nonzero choice shows alert txt_301, but the write below
            // still happens.
            if (Dispaccio.Instance.ViewModelOneInstance.SERVIZI_EX.ValueBool)
            {
                if (SELTEFENConvert.ToInt32(Key) != 0)
                {
                    Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_301"), true);
                }
            }

            int Val1 = 0, Val2 = 0, Val3 = 0, Val4 = 0;
            if (_Key == 1) Val1 = 1;
            else if (_Key == 2) Val2 = 1;
            else if (_Key == 5)
            {
                Val1 = 1;
                Val3 = 1;

                // Option 5 also sets MINON_INJGASEXIT to the first key, in the options'
                // enumeration order, that is at least MINON_INJ_GAS + 744. Example: MINON_INJ_GAS
                // 100 gives a threshold of 844. If no key reaches it, 0 is sent.
                int minon_inj_gas = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.MINON_INJ_GAS.Value);
                for (int i = 0; i < Dispaccio.Instance.ViewModelOneInstance.MINON_INJGASEXIT_EX.Options.Count; i++)
                {
                    if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.MINON_INJGASEXIT_EX.Options.ElementAt(i).Key) >= minon_inj_gas + 744)
                    {
                        Val4 = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.MINON_INJGASEXIT_EX.Options.ElementAt(i).Key);
                        break;
                    }
                }
            }

            // Values are queued with Add and sent together by Execute. MINON_INJGASEXIT is queued
            // only for option 5.
            if (AbilMinPower)
            {
                Dispaccio.Instance.Plist.Add("MINPWR_BENZ_MASK", Val1);
                Dispaccio.Instance.Plist.Add("MINPWR_RIENTRO_MASK", Val2);
                Dispaccio.Instance.Plist.Add("ABILBENZLOWTINJGAS", Val3);
                if (_Key == 5) Dispaccio.Instance.Plist.Add("MINON_INJGASEXIT", Val4);
                Dispaccio.Instance.Plist.Execute();
            }
        }

        /// <summary>
        /// After a 500 ms pause, raises the change event of MINPWR_BENZ_MASK if that parameter
        /// exists.
        /// </summary>
        private void ResetValue()
        {
            Thread.Sleep(500);

            MessageParameter par = Dispaccio.Instance.GetMessageParameter(ParaNameList[0]);
            if (par.Exist()) par.DoChangeEvent(true);
        }

        /// <summary>
        /// Tells the views bound to ShowRpm and ShowTInjGas that the rows to show may have changed.
        /// </summary>
        private void UpdateShowInjRows()
        {
            PropertyChangedCustom("ShowRpm");
            PropertyChangedCustom("ShowTInjGas");
        }

        /// <summary>
        /// Read on each access, so it follows MONOFUEL_MASK changes without any recalculation.
        /// </summary>
        public override bool Enabled
        {
            get
            {

                // A monofuel vehicle locks this choice for everyone except users at exactly
                // Fentalia.
                return (!Dispaccio.Instance.ViewModelOneInstance.MONOFUEL_MASK.ValueBool || Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Fentalia);
            }
        }

        public bool ShowRpm
        {
            get
            {
                // The rpm rows belong to options 0, 1 and 2, and the gas injection time rows to
                // option 5. Fentalia and above see both sets.
                return ((ValueDouble < 5) || (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.Fentalia));
            }
        }

        /// <summary>
        /// True only for option 5 below Fentalia; it and ShowRpm are never both false.
        /// </summary>
        public bool ShowTInjGas
        {
            get
            {
                return ((ValueDouble == 5) || (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.Fentalia));
            }
        }
    }

    /// <summary>
    /// Low threshold for minimum power. MinPwr_EX's names are copied when the constructor runs, so
    /// later changes to that list are not picked up.
    /// </summary>
    public class ParametroEx_MINPOWERSOL : ParametroEx
    {
        public ParametroEx_MINPOWERSOL()
        {
            ParaNameList.Add("MINPOWER_SOL");

            Dispaccio.Instance.ViewModelOneInstance.MinPwr_EX.ParaNameList.ForEach(x => ParaNameList.Add(x));

            Init();
            SetOptions();
        }

        /// <summary>
        /// Setting the low value also moves MINPOWER_SOH to low + 4, which keeps the rule that the
        /// SOH setter enforces. Example: Key 10 sets SOH to 14.
        /// </summary>
        public override void SetValore(object Key)
        {
            if (ParaNameList.Count > 0)
            {
                Dispaccio.Instance.ViewModelOneInstance.MINPOWER_SOL.UpdateValue(Key);
                Dispaccio.Instance.ViewModelOneInstance.MINPOWER_SOH.UpdateValue(SELTEFENConvert.ToInt32(Key) + 4);
            }
        }

        public override bool Visible
        {
            get
            {
                // Hidden when the minimum-power option is 0, unless the user is Fentalia or above.
                return (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.MinPwr_EX.Value) != 0 || Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.Fentalia);
            }
        }
    }

    /// <summary>
    /// Flag shown with the minimum-power settings; visibility uses VisibleUserLevel from key
    /// MINPWRMASK_EX.
    /// </summary>
    public class ParametroEx_MINPWRMASK : ParametroEx
    {
        public ParametroEx_MINPWRMASK()
        {
            ParaNameList.Add("MINPWR_MASK");

            Dispaccio.Instance.ViewModelOneInstance.MinPwr_EX.ParaNameList.ForEach(x => ParaNameList.Add(x));

            CheckVisibleUserLevelDB("MINPWRMASK_EX", EnumUserLevel.Expert);

            Init();
        }

        /// <summary>
        /// Either a nonzero minimum-power option or a high enough user level is enough to show it.
        /// </summary>
        public override bool Visible
        {
            get
            {
                return (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.MinPwr_EX.Value) != 0) ||
                                (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= VisibleUserLevel);
            }
        }

        /// <summary>
        /// Gives the flag as 1 or 0 so it can be used in numeric comparisons.
        /// </summary>
        public override double ValueDouble
        {
            get
            {
                if (ValueBool == true) return 1;
                return 0;
            }
        }
    }

    /// <summary>
    /// High threshold for minimum power; it must stay at least 4 above MINPOWER_SOL.
    /// </summary>
    public class ParametroEx_MINPOWERSOH : ParametroEx
    {
        public ParametroEx_MINPOWERSOH()
        {
            ParaNameList.Add("MINPOWER_SOH");

            Dispaccio.Instance.ViewModelOneInstance.MinPwr_EX.ParaNameList.ForEach(x => ParaNameList.Add(x));

            Init();
            SetOptions();
        }

        /// <summary>
        /// Example: with SOL 10, Key 14 is stored and Key 13 is rejected.
        /// </summary>
        public override void SetValore(object Key)
        {
            int KeyValue = SELTEFENConvert.ToInt32(Key);
            int MinPwrSOL = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.MINPOWER_SOL.Value);

            if (KeyValue >= MinPwrSOL + 4)
            {
                Dispaccio.Instance.ViewModelOneInstance.MINPOWER_SOH.UpdateValue(Key);
            }
            else
            {
                // A rejected value is not written. A background STA thread at highest priority
                // calls ResetValue, and this method returns before that thread runs.
                Thread m_ResetValue = new Thread(new ThreadStart(ResetValue));
                m_ResetValue.SetApartmentState(ApartmentState.STA);
                m_ResetValue.IsBackground = true;
                m_ResetValue.Priority = ThreadPriority.Highest;
                m_ResetValue.Start();
            }

            return;
        }

        /// <summary>
        /// The 500 ms pause delays the event until after SetValore has returned.
        /// DoChangeEvent(true) then fires for the stored MINPOWER_SOH, if it exists, so views
        /// showing the rejected entry are notified.
        /// </summary>
        private void ResetValue()
        {
            Thread.Sleep(500);

            MessageParameter par = Dispaccio.Instance.GetMessageParameter(ParaNameList[0]);
            if (par.Exist()) par.DoChangeEvent(true);
        }

        public override bool Visible
        {
            get
            {
                // Only users at exactly Expert see it with a nonzero option; other levels see it
                // only from Fentalia up.
                return ((SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.MinPwr_EX.Value) != 0 && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Expert) ||
                                (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.Fentalia));
            }
        }
    }

    /// <summary>
    /// Engine-cycle count for minimum power; it also lists MinPwr_EX's parameter names, copied when
    /// the constructor runs.
    /// </summary>
    public class ParametroEx_CICLIMOTMINPOW : ParametroEx
    {
        public ParametroEx_CICLIMOTMINPOW()
        {
            ParaNameList.Add("CICLIMOTMINPOW");

            Dispaccio.Instance.ViewModelOneInstance.MinPwr_EX.ParaNameList.ForEach(x => ParaNameList.Add(x));

            Init();
            SetOptions();
        }

        public override bool Visible
        {
            get
            {
                // Shown below Fentalia only for option 2, and only at exactly Expert.
                return ((SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.MinPwr_EX.Value) == 2 && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Expert) ||
                           (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.Fentalia));
            }
        }
    }
}

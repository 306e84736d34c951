/*
 * Defines ParametroEx subclasses that stand between the settings views and the shared view model
 * reached through Dispaccio.Instance. Each constructor registers the parameter names it wraps in
 * ParaNameList before calling Init, and SetOptions for combobox parameters. Edits arrive through
 * SetValore. It may reject an edit with a translated alert, clamp it against the limits of the
 * selected LambdaSensor, convert it to a stored byte, or split one choice into several masks sent
 * as a Plist batch. Overrides of Visible, Enabled, Description and ValueBool recompute display
 * state on every read from other parameters, the firmware's lambda output channel count, saved
 * files and the current user level.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using Seltefen.Common;
using Seltefen.Forms.Views._11_DatiMotore._03_Aperto;
using Seltefen.Html.LambdaSensor;
using Seltefen.Models;
using Seltefen.Priv;
using Seltefen.Priv.Form_libs;


namespace Seltefen
{



    #region EX

    public class ParametroEx_POSSONDA1 : ParametroEx
    {
        public ParametroEx_POSSONDA1()
        {
            ParaNameList.Add(ParametersNameList.POS_SONDA1.ToString());
            Init();
            SetOptions();
        }

        /// <summary>
        /// Rejects keys 0 and 1 only when ENUM_LAMBD_MASK is on and the user is below Expert. For
        /// example, key 1 at a lower level shows txt_064 and returns without writing. Key 2, or any
        /// key at Expert or above, goes straight to POS_SONDA1.UpdateValue.
        /// </summary>
        public override void SetValore(object Key)
        {
            if ((Dispaccio.Instance.ViewModelOneInstance.ENUM_LAMBD_MASK.ValueBool)
             && ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel < (int)EnumUserLevel.Expert)
             && (SELTEFENConvert.ToInt32(Key) < 2))
            {
                Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_064"), true);
                // The rejected edit leaves the stored value untouched, and the change event is
                // raised from a separate STA background thread, so SetValore returns at once
                // instead of waiting out the delay; a background thread does not keep the process
                // alive.
                Thread thr = new Thread(ResetValue);
                thr.SetApartmentState(ApartmentState.STA);
                thr.IsBackground = true;
                thr.Priority = ThreadPriority.Highest;
                thr.Start();
                return;
            }

            Dispaccio.Instance.ViewModelOneInstance.POS_SONDA1.UpdateValue(Key);
        }

        /// <summary>
        /// Runs on the thread started by SetValore. It waits 500 ms, then raises the change event
        /// of the first registered parameter, whose stored value SetValore left as it was. Nothing
        /// is raised when that message parameter does not exist.
        /// </summary>
        private void ResetValue()
        {
            Thread.Sleep(500);
            MessageParameter par = Dispaccio.Instance.GetMessageParameter(this.ParaNameList[0]);

            if (par.Exist())
            {
                par.DoChangeEvent(true);
            }
        }
    }

    /// <summary>
    /// Applies the same low-value rule as ParametroEx_POSSONDA1, but writes SONDA2_MASK and is
    /// shown only on hardware with at least two lambda output channels.
    /// </summary>
    public class ParametroEx_POSSONDA2 : ParametroEx
    {
        public ParametroEx_POSSONDA2()
        {
            ParaNameList.Add(ParametersNameList.SONDA2_MASK.ToString());
            Init();
            SetOptions();
        }

        /// <summary>
        /// Rebuilds the options on every read, then returns the par_089 translation with " 2"
        /// appended; assignments to Description are discarded.
        /// </summary>
        public override string Description
        {
            get
            {
                SetOptions();
                return Dispaccio.Instance.GetTranslation("par_089") + " 2";
            }
            set { }
        }

        public override void SetValore(object Key)
        { 
            if (Dispaccio.Instance.ViewModelOneInstance.ENUM_LAMBD_MASK.ValueBool &&
                (int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel < (int)EnumUserLevel.Expert &&
                SELTEFENConvert.ToInt32(Key)<2)
            {
                Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_064"), true);
                Thread thr = new Thread(ResetValue);
                thr.SetApartmentState(ApartmentState.STA);
                thr.IsBackground = true;
                thr.Priority = ThreadPriority.Highest;
                thr.Start();
                return;
            }

            Dispaccio.Instance.ViewModelOneInstance.SONDA2_MASK.UpdateValue(Key);
        }

        /// <summary>
        /// Same delayed change event as in ParametroEx_POSSONDA1, here for the SONDA2_MASK
        /// parameter registered in the constructor.
        /// </summary>
        private void ResetValue()
        {
            Thread.Sleep(500);
            MessageParameter par = Dispaccio.Instance.GetMessageParameter(this.ParaNameList[0]);

            if (par.Exist())
            {
                par.DoChangeEvent(true);
            }
        }
        /// <summary>
        /// A firmware channel count of 1 hides this parameter; 2 or more shows it, whatever the
        /// user level.
        /// </summary>
        public override bool Visible => Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware.NumLambdaOutputChannels >= 2;
    }

    public class ParametroEx_LOWANT : ParametroEx
    {
        public ParametroEx_LOWANT()
        {
            ParaNameList.Add(ParametersNameList.LOW_ANT.ToString());
            Init();
            SetOptions();
        }

        /// <summary>
        /// Clamps the edit so that value * 196 / 10, in integer arithmetic, lies between the LowAnt
        /// and HighAnt limits of the sensor whose CodSensor matches the text of TIPO_SONDA, then
        /// writes LOW_ANT.
        /// </summary>
        public override void SetValore(object Key)
        {
            int value = SELTEFENConvert.ToInt32(Key);

            LambdaSensor sonda = Dispaccio.Instance.LambdaSensorList.FirstOrDefault(x => x.CodSensor == SELTEFENConvert.ToString(Dispaccio.Instance.ViewModelOneInstance.TIPO_SONDA.Value));

            // Example with LowAnt 980: key 40 gives 40 * 196 / 10 = 784, which is below 980, so
            // value becomes 980 * 10 / 196 = 50. A key whose scaled value already lies within the
            // limits is written unchanged.
            if (value * 196 / 10 < sonda.LowAnt)
                value = sonda.LowAnt * 10 / 196;

            // The upper check runs after the lower one, so when both could apply, the
            // HighAnt-derived value is the one written.
            if (value * 196 / 10 > sonda.HighAnt)
                value = sonda.HighAnt * 10 / 196;

            Dispaccio.Instance.ViewModelOneInstance.LOW_ANT.UpdateValue(value);
        }
    }

    public class ParametroEx_HIGANT : ParametroEx
    {
        public ParametroEx_HIGANT()
        {
            ParaNameList.Add(ParametersNameList.HIGH_ANT.ToString());
            Init();
            SetOptions();
        }
        /// <summary>
        /// Uses the same LowAnt/HighAnt window and arithmetic as ParametroEx_LOWANT and differs
        /// only in writing HIGH_ANT; LOW_ANT and HIGH_ANT are not checked against each other here.
        /// </summary>
        public override void SetValore(object Key)
        {
            int value = SELTEFENConvert.ToInt32(Key);

            LambdaSensor sonda = Dispaccio.Instance.LambdaSensorList.FirstOrDefault(x => x.CodSensor == SELTEFENConvert.ToString(Dispaccio.Instance.ViewModelOneInstance.TIPO_SONDA.Value));

            if (value * 196 / 10 < sonda.LowAnt)
                value = sonda.LowAnt * 10 / 196;

            if (value * 196 / 10 > sonda.HighAnt)
                value = sonda.HighAnt * 10 / 196;

            Dispaccio.Instance.ViewModelOneInstance.HIGH_ANT.UpdateValue(value);
        }
    }

    public class ParametroEx_LOWPOST : ParametroEx
    {
        public ParametroEx_LOWPOST()
        {
            ParaNameList.Add(ParametersNameList.LOW_POST.ToString());
            Init();
            SetOptions();
        }
        /// <summary>
        /// Same clamping as ParametroEx_LOWANT, but against the sensor's LowPost and HighPost
        /// limits, and the result goes to LOW_POST.
        /// </summary>
        public override void SetValore(object Key)
        {
            int value = SELTEFENConvert.ToInt32(Key);

            LambdaSensor sonda = Dispaccio.Instance.LambdaSensorList.FirstOrDefault(x => x.CodSensor == SELTEFENConvert.ToString(Dispaccio.Instance.ViewModelOneInstance.TIPO_SONDA.Value));

            if (value * 196 / 10 < sonda.LowPost)
                value = sonda.LowPost * 10 / 196;

            if (value * 196 / 10 > sonda.HighPost)
                value = sonda.HighPost * 10 / 196;

            Dispaccio.Instance.ViewModelOneInstance.LOW_POST.UpdateValue(value);
        }
    }

    public class ParametroEx_HIGPOST : ParametroEx
    {
        public ParametroEx_HIGPOST()
        {
            ParaNameList.Add(ParametersNameList.HIGH_POST.ToString());
            Init();
            SetOptions();
        }
        /// <summary>
        /// Same LowPost/HighPost clamping as ParametroEx_LOWPOST, with the result written to
        /// HIGH_POST.
        /// </summary>
        public override void SetValore(object Key)
        {
            int value = SELTEFENConvert.ToInt32(Key);

            LambdaSensor sonda = Dispaccio.Instance.LambdaSensorList.FirstOrDefault(x => x.CodSensor == SELTEFENConvert.ToString(Dispaccio.Instance.ViewModelOneInstance.TIPO_SONDA.Value));

            if (value * 196 / 10 < sonda.LowPost)
                value = sonda.LowPost * 10 / 196;

            if (value * 196 / 10 > sonda.HighPost)
                value = sonda.HighPost * 10 / 196;

            Dispaccio.Instance.ViewModelOneInstance.HIGH_POST.UpdateValue(value);
        }
    }

    public class ParametroEx_GROUPEMULLAMBDA : ParametroEx
    {
        public ParametroEx_GROUPEMULLAMBDA()
        {
            ParaNameList.Add(ParametersNameList.ENUM_LAMBD_MASK.ToString());

            // Distribution codes containing GALDARO need SuperExpert for this group, except
            // 05GALDARO_LANRERIA, which uses Expert like all other distributions.
            if ((Dispaccio.Instance.DistributionInUse.CodDistribution.Contains("GALDARO")) && (Dispaccio.Instance.DistributionInUse.CodDistribution!="05GALDARO_LANRERIA"))
                CheckVisibleUserLevelDB("gc016", EnumUserLevel.SuperExpert);
            else
                CheckVisibleUserLevelDB("gc016", EnumUserLevel.Expert);

            Init();
        }
        /// <summary>
        /// Shown only when the menu manager reports lambda emulation and the user level reaches
        /// VisibleUserLevel. The constructor passes key gc016 and a default level to
        /// CheckVisibleUserLevelDB.
        /// </summary>
        public override bool Visible
        {
            get
            {
                if ((Dispaccio.Instance.ViewModelOneInstance.MenuBtnManager.HasLambdaEmulation) && ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= (int)VisibleUserLevel))
                    return (true);

                return (false);
            }
        }
    }

    public class ParametroEx_GROUPEMULLAMBDAANT : ParametroEx
    {
        public ParametroEx_GROUPEMULLAMBDAANT()
        {
            ParaNameList.Add(ParametersNameList.ENUM_LAMBD_MASK.ToString());

            // Passes key gc014 with SuperExpert; Visible applies the same emulation and user level
            // test as ParametroEx_GROUPEMULLAMBDA.
            CheckVisibleUserLevelDB("gc014", EnumUserLevel.SuperExpert);
            Init();
        }

        public override bool Visible
        {
            get
            {
                if ((Dispaccio.Instance.ViewModelOneInstance.MenuBtnManager.HasLambdaEmulation) && ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= (int)VisibleUserLevel))
                    return (true);

                return (false);
            }
        }
    }

    public class ParametroEx_GROUPEMULLAMBDAPOST : ParametroEx
    {
        public ParametroEx_GROUPEMULLAMBDAPOST()
        {
            ParaNameList.Add(ParametersNameList.ENUM_LAMBD_MASK.ToString());

            // Passes key gc015 with Expert; visibility follows the same emulation and level test
            // as the other emulation groups.
            CheckVisibleUserLevelDB("gc015", EnumUserLevel.Expert);
            Init();
        }

        public override bool Visible
        {
            get
            {
                if ((Dispaccio.Instance.ViewModelOneInstance.MenuBtnManager.HasLambdaEmulation) && ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= (int)VisibleUserLevel))
                    return (true);

                return (false);
            }
        }
    }


    public class ParametroEx_GROUPEMULLAMBDATAB : ParametroEx
    {
        public ParametroEx_GROUPEMULLAMBDATAB()
        {
            ParaNameList.Add(ParametersNameList.ENUM_LAMBD_MASK.ToString());

            // Passes key gc094 with SuperExpert; visibility follows the same emulation and level
            // test as the other emulation groups.
            CheckVisibleUserLevelDB("gc094", EnumUserLevel.SuperExpert);
            Init();
        }
        public override bool Visible
        {
            get
            {
                if ((Dispaccio.Instance.ViewModelOneInstance.MenuBtnManager.HasLambdaEmulation) && ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= (int)VisibleUserLevel))
                    return (true);

                return (false);
            }
        }
    }

    public class ParametroEx_ENUMLAMBDMASK : ParametroEx
    {
        public ParametroEx_ENUMLAMBDMASK()
        {
            ParaNameList.Add(ParametersNameList.ENUM_LAMBD_MASK.ToString());
            ParaNameList.Add(ParametersNameList.OBD_TIPO_INIT.ToString());
            Init();
        }


        /// <summary>
        /// Checks only when the key converts to true, so turning the mask off always passes. The
        /// checks are chained with else if, so the first failing check shows its alert and the
        /// remaining ones are skipped.
        /// </summary>
        public bool CanGo(object Key)
        {
            bool canGo = true;

            if (SELTEFENConvert.ToBoolean(Key) == true)
            {
                var sondazero = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.POS_SONDA1.Value);
                var sonda2por = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.SONDA2_MASK.Value);

                // A sensor type of SonNotPres blocks enabling with txt_485.
                if (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.TIPO_SONDA.Value) == (int)ENUM_LAMBDA_SENSOR.SonNotPres)
                {
                    Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_485"), true);
                    canGo = false;
                }
                else if (sondazero == 0 && (Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware.NumLambdaOutputChannels < 2 || sonda2por == 0))
                {
                    // Reached when POS_SONDA1 is 0 and there is no usable second position: either
                    // fewer than two output channels, or SONDA2_MASK is also 0. With two channels
                    // and SONDA2_MASK 3, a POS_SONDA1 of 0 passes this test.
                    Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_485"), true);
                    canGo = false;
                }
                else if ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel < (int)EnumUserLevel.Expert && sondazero != (int)_18_SENSOR_LAMBDA.UEGOCENTRALE && (Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware.NumLambdaOutputChannels < 2 || sonda2por != (int)_18_SENSOR_LAMBDA.UEGOCENTRALE))
                {
                    // Reached below Expert when neither position is UEGOCENTRALE. The second
                    // position counts only with two or more channels, so a single-channel unit
                    // needs POS_SONDA1 itself to be UEGOCENTRALE.
                    Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_484"), true);
                    canGo = false;
                }
            }


            return canGo;
        }

        /// <summary>
        /// Writes ENUM_LAMBD_MASK only when CanGo passes; otherwise the stored value stays as it
        /// was and only the alert is shown.
        /// </summary>
        public override void SetValore(object Key)
        {
            if (CanGo(Key))
                Dispaccio.Instance.ViewModelOneInstance.ENUM_LAMBD_MASK.UpdateValue(Key);
        }
    }

    public class ParametroEx_LAMBDAOUT2 : ParametroEx
    {
        public ParametroEx_LAMBDAOUT2()
        {
            ParaNameList.Add(ParametersNameList.LAMBDA_OUT_2.ToString());
            Init();
        }

        public override string Description
        {
            get
            {
                // Returns the par_004 translation with " 2" appended; assignments are ignored.
                return Dispaccio.Instance.GetTranslation("par_004") + " 2";
            }
            set { }
        }

        /// <summary>
        /// Needs more than one lambda output channel and a user level of at least ExpertOmniAX,
        /// comparing the enum values directly.
        /// </summary>
        public override bool Visible => Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware.NumLambdaOutputChannels > 1 && Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.ExpertOmniAX;
    }

    public class ParametroEx_ABIL_EMU_LEVEL_GAS_EX : ParametroEx
    {
        public ParametroEx_ABIL_EMU_LEVEL_GAS_EX()
        {
            ParaNameList.Add(ParametersNameList.ABIL_EMU_LEVEL_GAS.ToString());
            ParaNameList.Add(ParametersNameList.TIPO_SONDA.ToString());
            Init();
        }

        #region public members


        public override string Description
        {
            get
            {
                // The label comes from the CodTranslation of ABIL_EMU_LEVEL_GAS rather than from a
                // fixed key.
                string translation = Dispaccio.Instance.ViewModelOneInstance.ABIL_EMU_LEVEL_GAS.CodTranslation;
                return (Dispaccio.Instance.GetTranslation(translation));
            }
            set { }
        }

        public string DescriptionToolTip
        {
            get
            {
                return Dispaccio.Instance.GetTranslation("txt_476");
            }
        }

        public override bool Enabled
        {
            get
            {
                // Enabled only when the sensor found for TIPOSONDA_EX has CodSensor "0". Because
                // the match is made by CodSensor, this amounts to the text of TIPOSONDA_EX's value
                // being "0".
                if (Dispaccio.Instance.LambdaSensorList.FirstOrDefault(x => x.CodSensor == Dispaccio.Instance.ViewModelOneInstance.TIPOSONDA_EX.Value.ToString()).CodSensor != "0")
                    return false;

                return true;
            }
        }

        #endregion
    }

    public class ParametroEx_ADC_OFFSET_LAMBDA_IN_EX : ParametroEx
    {
        public ParametroEx_ADC_OFFSET_LAMBDA_IN_EX()
        {
            ParaNameList.Add(ParametersNameList.ADC_OFFSET_LAMBDA_IN.ToString());
            Init();
        }

        #region public members

        /// <summary>
        /// Reads the stored byte, reinterprets it as a signed byte, scales it by 0.0196 and rounds
        /// to two decimals. A stored 250 becomes -6, and -6 * 0.0196 = -0.1176 shows as -0.12; a
        /// stored 5 gives 0.098, which shows as 0.1. With no registered name the value is 0.
        /// </summary>
        protected override void Calculate()
        {
            double val = 0;
            if (ParaNameList.Count > 0)
            {
                var value = 0 | System.Convert.ToByte(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(ParaNameList[0]).Value);
                val = unchecked((sbyte)value) * 0.0196;
                val = Math.Round(val, 2);
            }

            ValueInternal = val;
        }

        /// <summary>
        /// Takes the signed step count, not the scaled value, and stores its two's-complement byte,
        /// so key -6 is written as 250. Convert.ToSByte throws OverflowException for numbers
        /// outside -128..127.
        /// </summary>
        public override void SetValore(object Key)
        {
            byte value = (byte)(0 | System.Convert.ToSByte(Key));

            if (this.ParaNameList.Count > 0)
                Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(this.ParaNameList[0]).UpdateValue(value);
        }


        #endregion

    }

    public class ParametroEx_ADC_OFFSET_LAMBDA_OUT_EX : ParametroEx
    {
        public ParametroEx_ADC_OFFSET_LAMBDA_OUT_EX()
        {
            ParaNameList.Add(ParametersNameList.ADC_OFFSET_LAMBDA_OUT.ToString());
            Init();
        }

        #region public members

        /// <summary>
        /// Same signed-byte conversion and scaling as ParametroEx_ADC_OFFSET_LAMBDA_IN_EX, applied
        /// to ADC_OFFSET_LAMBDA_OUT.
        /// </summary>
        protected override void Calculate()
        {
            double val = 0;
            if (ParaNameList.Count > 0)
            {
                var value = 0 | System.Convert.ToByte(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(ParaNameList[0]).Value);
                val = unchecked((sbyte)value) * 0.0196;
                val = Math.Round(val, 2);
            }

            ValueInternal = val;
        }

        /// <summary>
        /// Like the input offset, this expects the signed step count and stores its byte form, so
        /// key -1 is written as 255.
        /// </summary>
        public override void SetValore(object Key)
        {
            byte value = (byte)(0 | System.Convert.ToSByte(Key));

            if (this.ParaNameList.Count > 0)
                Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(this.ParaNameList[0]).UpdateValue(value);
        }


        #endregion

    }

    public class ParametroEx_SIMPMAPMASK_EX : ParametroEx
    {
        public ParametroEx_SIMPMAPMASK_EX()
        {
            ParaNameList.Add(ParametersNameList.SIMP_MAP_MASK.ToString());
            Init();
        }
        /// <summary>
        /// Exposes the inverse of the stored SIMP_MAP_MASK: a stored true reads as false, and
        /// setting ValueBool to true writes false through SetValore.
        /// </summary>
        public override bool ValueBool
        {
            get
            {
                return (!SELTEFENConvert.ToBoolean(Value));
            }
            set
            {
                SetValore(!value);
            }
        }
    }

    public class ParametroEx_WARNING_ADATENABLED_EX : ParametroEx
    {
        public ParametroEx_WARNING_ADATENABLED_EX()
        {
            Init();
        }
        /// <summary>
        /// Registers no parameter name; this is shown only while the ADATMAPENABLED_EX value, cast
        /// to EnumSimpleADAT_TYPE, equals SADINAM.
        /// </summary>
        public override bool Visible
        {
            get
            {
                return (((EnumSimpleADAT_TYPE)Dispaccio.Instance.ViewModelOneInstance.ADATMAPENABLED_EX.Value == EnumSimpleADAT_TYPE.SADINAM) ||
                        ((EnumSimpleADAT_TYPE)Dispaccio.Instance.ViewModelOneInstance.ADATMAPENABLED_EX.Value == EnumSimpleADAT_TYPE.SADINAM));
            }
        }
    }




    public class ParametroEx_btnLINELIST_EX : ParametroEx
    {
        public ParametroEx_btnLINELIST_EX()
        {
            ParaNameList.Add(ParametersNameList.MAT_RETTA_MASK.ToString());
            // Description is given a translation key here, while the Description overrides above
            // return translated text.
            Description = "txt_075";
            CheckVisibleUserLevelDB("btnLINELIST_EX", EnumUserLevel.Expert);
            Init();
        }

        /// <summary>
        /// Visible and ValueBool share the availability and user level checks but need opposite
        /// states of MAT_RETTA_MASK. When those checks pass, exactly one of them is true: with the
        /// mask off the button shows, and with the mask on it reports as set.
        /// </summary>
        public override bool Visible
        {
            get
            {
                if (!Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK.ValueBool && (Dispaccio.Instance.ViewModelOneInstance.MenuBtnManager.MapLineBothAvail == (int)EnumProtocolStatus.AVAILABLE) && (int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= (int)VisibleUserLevel)
                    return (true);

                return (false);
            }
        }

        public override bool ValueBool
        {
            get
            {
                if (Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK.ValueBool && (Dispaccio.Instance.ViewModelOneInstance.MenuBtnManager.MapLineBothAvail == (int)EnumProtocolStatus.AVAILABLE) && (int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= (int)VisibleUserLevel)
                    return (true);

                return (false);
            }
        }
    }

    public class ParametroEx_btnSAVEDMAPLINE_EX : ParametroEx
    {
        public ParametroEx_btnSAVEDMAPLINE_EX()
        {
            ParaNameList.Add(ParametersNameList.MAT_RETTA_MASK.ToString());
            Description = "txt_506";
            CheckVisibleUserLevelDB("btnSAVEDMAPLINE_EX", EnumUserLevel.Expert);
            Init();
        }

        /// <summary>
        /// Beyond the opposite MAT_RETTA_MASK states, Visible needs LineToMapSavingFile to exist
        /// and ValueBool needs MapToLineSavingFile to exist; each read checks the file system
        /// again.
        /// </summary>
        public override bool Visible
        {
            get
            {
                if (!Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK.ValueBool && (Dispaccio.Instance.ViewModelOneInstance.MenuBtnManager.MapLineBothAvail == (int)EnumProtocolStatus.AVAILABLE) && System.IO.File.Exists(Dispaccio.Instance.Folders.LineToMapSavingFile) && ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= (int)VisibleUserLevel))
                    return (true);

                return (false);
            }
        }

        public override bool ValueBool
        {
            get
            {
                if (Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK.ValueBool && (Dispaccio.Instance.ViewModelOneInstance.MenuBtnManager.MapLineBothAvail == (int)EnumProtocolStatus.AVAILABLE) && System.IO.File.Exists(Dispaccio.Instance.Folders.MapToLineSavingFile) && ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= (int)VisibleUserLevel))
                    return (true);

                return (false);
            }
        }
    }

    public class ParametroEx_btnModAxis_EX : ParametroEx
    {
        public ParametroEx_btnModAxis_EX()
        {
            Description = "txt_074";
            CheckVisibleUserLevelDB("btnModAxis_EX", EnumUserLevel.Expert);
            Init();
        }

        /// <summary>
        /// Registers no parameter, so visibility depends only on the user level compared with
        /// VisibleUserLevel.
        /// </summary>
        public override bool Visible
        {
            get
            {
                if ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= (int)VisibleUserLevel)
                    return (true);

                return (false);
            }
        }
    }

    public class ParametroEx_SHOW_CONTRIB : ParametroEx
    {
        /// <summary>
        /// Holds the toggle state in memory only. It starts false and is never written to a
        /// parameter.
        /// </summary>
        private bool val = false;
        public ParametroEx_SHOW_CONTRIB()
        {
            Init();
            this.Description = "txt_303";
        }

        public override bool ValueBool
        {
            get
            {
                return this.val;
            }
            set
            {
                this.val = value;
            }
        }

        /// <summary>
        /// Does nothing, so only the ValueBool setter changes the toggle state.
        /// </summary>
        public override void SetValore(object Key)
        {

        }
        public override bool Enabled
        {
            get
            {
                return true;
            }
        }

        public override bool Visible
        {
            get
            {
                // This is visible at Expert and above in all cases. At ExpertOmniAX it needs the
                // contribution map enabled. At Operator level it also needs a distribution
                // containing 10DALDENO.
                if (((Dispaccio.Instance.DistributionInUse.CodDistribution.Contains("10DALDENO")) && ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= (int)EnumUserLevel.Operator) && ((Dispaccio.Instance.ViewModelOneInstance.MenuBtnManager.ContribMapEnabled))) ||
                    (((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= (int)EnumUserLevel.ExpertOmniAX) && (Dispaccio.Instance.ViewModelOneInstance.MenuBtnManager.ContribMapEnabled)) ||
                    ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= (int)EnumUserLevel.Expert)
                    )
                    return true;

                return false;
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
                // A missing DIVMAPPAPRINC hides this regardless of user level; only after that is
                // the level compared.
                if (!Dispaccio.Instance.ViewModelOneInstance.DIVMAPPAPRINC.Exist)
                    return (false);

                if ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= (int)VisibleUserLevel)
                    return (true);

                return (false);
            }
        }
    }

    public class ParametroEx_MinPwr : ParametroEx
    {
        public ParametroEx_MinPwr()
        {
            this.Description = "txt_087";
            ParaNameList.Add(ParametersNameList.MINPWR_BENZ_MASK.ToString());
            ParaNameList.Add(ParametersNameList.MINPWR_RIENTRO_MASK.ToString());

            ParaNameList.Add(ParametersNameList.ABILBENZLOWTINJGAS.ToString());

            Init();
            SetOptions();
        }

        /// <summary>
        /// Rebuilds the options from scratch: keys 0, 1 and 2 always, and key 5 only when
        /// ABILBENZLOWTINJGAS exists.
        /// </summary>
        public override void SetOptions()
        {
            if (this.Options == null)
                this.Options = new Dictionary<object, ComboboxItemDefinition>();

            Options.Clear();
            this.Options.Add(0, new ComboboxItemDefinition(Seltefen.Priv.Dispaccio.Instance.GetTranslation("txt_088")));
            this.Options.Add(1, new ComboboxItemDefinition(Seltefen.Priv.Dispaccio.Instance.GetTranslation("txt_089")));
            this.Options.Add(2, new ComboboxItemDefinition(Seltefen.Priv.Dispaccio.Instance.GetTranslation("txt_090")));

            if (Dispaccio.Instance.ViewModelOneInstance.ABILBENZLOWTINJGAS.Exist)
                this.Options.Add(5, new ComboboxItemDefinition(Seltefen.Priv.Dispaccio.Instance.GetTranslation("txt_590")));
        }

        /// <summary>
        /// Packs the masks into bits: MINPWR_BENZ_MASK counts 1, MINPWR_RIENTRO_MASK counts 2 and
        /// ABILBENZLOWTINJGAS counts 4, taken as 0 when that parameter does not exist. Benz with
        /// low T gives 1 + 4 = 5, which matches option 5; benz and rientro together give 3, which
        /// has no option.
        /// </summary>
        protected override void Calculate()
        {
            System.Collections.BitArray bits = new System.Collections.BitArray(3);
            bits[0] = Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.MINPWR_BENZ_MASK.ValueBool;
            bits[1] = Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.MINPWR_RIENTRO_MASK.ValueBool;

            if (Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ABILBENZLOWTINJGAS.Exist)
                bits[2] = Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.ABILBENZLOWTINJGAS.ValueBool;
            else
                bits[2] = false;

            int[] array = new int[1];
            // BitArray.CopyTo into an int array places bit 0 in the lowest bit of array[0], so the
            // three flags become a number from 0 to 7.
            bits.CopyTo(array, 0);

            this.ValueInternal = array[0];

            UpdateShowInjRows();
        }

        public override KeyValuePair<object, ComboboxItemDefinition> SelectedValue
        {
            get
            {
                // Matches on the text of the keys, so option 5 matches a value of 5. A value with
                // no option, such as 3, yields the default pair with a null key. Every read also
                // calls UpdateShowInjRows.
                KeyValuePair<object, ComboboxItemDefinition> option =
                        Options.FirstOrDefault(x => x.Key.ToString() == (this.Value.ToString()));

                UpdateShowInjRows();

                return option;
            }

            set
            {
                this.SetValore(value.Key);
            }
        }

        /// <summary>
        /// Maps the chosen option back onto the masks and sends them as one Plist batch: 0 clears
        /// all, 1 sets benz, 2 sets rientro, and 5 sets benz and low T plus MINON_INJGASEXIT. Any
        /// other key writes all zeros, the same as 0.
        /// </summary>
        public override void SetValore(object Key)
        {
            bool canGo = true;
            int value = Common.SELTEFENConvert.ToInt32(Key);

            // The txt_301 alert only informs; the write still goes ahead.
            if (Dispaccio.Instance.ViewModelOneInstance.SERVIZI_EX.ValueBool && (Common.SELTEFENConvert.ToInt32(Key) != 0))
                Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_301"), true);

            int benz = 0;
            int rientro = 0;
            int enableLowT = 0;
            int limitT = 0;

            switch (value)
            {
                case 0:
                    
                    break;
                case 1:
                    benz = 1;
                    break;
                case 2:
                    rientro = 1;
                    break;
                case 5:
                    benz = 1;
                    enableLowT = 1;

                    int minOnHours = Common.SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.MINON_INJ_GAS.Value);
                    // Picks the first MINON_INJGASEXIT_EX option, in the options' enumeration
                    // order, whose key is at least MINON_INJ_GAS + 744. With MINON_INJ_GAS at 100
                    // the threshold is 844. If no key reaches it, limitT stays 0 and 0 is written.
                    for (int i = 0; i < Dispaccio.Instance.ViewModelOneInstance.MINON_INJGASEXIT_EX.Options.Count; i++)
                    {
                        var myvalue = Common.SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.MINON_INJGASEXIT_EX.Options.ElementAt(i).Key);
                        if (myvalue >= (minOnHours + 744))
                        {
                            limitT = Common.SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.MINON_INJGASEXIT_EX.Options.ElementAt(i).Key);
                            break;
                        }
                    }
                        
                    break;           
            }

            if (canGo)
            {
                Dispaccio.Instance.Plist.Add(ParametersNameList.MINPWR_BENZ_MASK.ToString(), benz);
                Dispaccio.Instance.Plist.Add(ParametersNameList.MINPWR_RIENTRO_MASK.ToString(), rientro);
                Dispaccio.Instance.Plist.Add(ParametersNameList.ABILBENZLOWTINJGAS.ToString(), enableLowT);
                // MINON_INJGASEXIT is queued only for option 5, so the other options leave it as
                // it was.
                if(value == 5)
                    Dispaccio.Instance.Plist.Add(ParametersNameList.MINON_INJGASEXIT.ToString(), limitT);

                // Execute runs only after every entry for this choice has been queued, so the
                // masks go out together.
                Dispaccio.Instance.Plist.Execute();
            }
        }

        private void ResetValue()
        {
            Thread.Sleep(500);
            MessageParameter par = Dispaccio.Instance.GetMessageParameter(this.ParaNameList[0]);

            if (par.Exist())
            {
                par.DoChangeEvent(true);
            }
        }
        public override bool Enabled
        {
            get
            {
                // Editing is blocked only when MONOFUEL_MASK is on, unless the user level is
                // Fentalia.
                if (!Dispaccio.Instance.ViewModelOneInstance.MONOFUEL_MASK.ValueBool || Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel == EnumUserLevel.Fentalia)
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Values below 5 (options 0, 1 and 2) show the rpm row; users at Expert and above always
        /// see it.
        /// </summary>
        public bool ShowRpm
        {
            get
            {
                return ValueDouble < 5 || Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.Expert;
            }
        }

        /// <summary>
        /// Below Expert, only option 5 shows the gas injection row; users at Expert and above
        /// always see it.
        /// </summary>
        public bool ShowTInjGas
        {
            get
            {
                return ValueDouble == 5 || Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.Expert;
            }
        }
    }

    #endregion
}

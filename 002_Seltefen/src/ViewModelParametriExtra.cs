/*
 * Defines derived parameters built on ParametroEx that turn stored or device values into display
 * text, numbers and combobox choices for the view model. Several derive their value from other
 * parameters read through Dispaccio.Instance.ViewModelOneInstance: a window-title tag comes from
 * NOMEFILE01, two counts come from NOMEFILE09 and NOMEFILE10, and a configuration name is decoded
 * from the BIF_NOME_FILE_xx byte sequence. The settings classes mirror integer fields of
 * Dispaccio.Instance.UserProfileSettingsInUse. Calculate and ResetVal copy the profile value into
 * ValueInternal, SetValore takes the chosen combobox key, and WriteVal copies it back, so a choice
 * reaches the profile only when WriteVal runs. The switch-type class also keeps SwitchType and two
 * Visibility properties in step with the stored choice.
 */
using System;
using System.Windows.Controls;
using System.ComponentModel;
using Microsoft.Win32;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using Seltefen.Common;
using System.Drawing.Imaging;
using System.Windows.Media;
using System.Drawing;
using System.Threading;
using System.Windows;
using Seltefen.Priv;
using System.Text;
using Seltefen.Models;
using Brush = System.Windows.Media.Brush;

namespace Seltefen
{
    //=======PARAMETRI EX AGGIUNTE
    
    // Parametri aggiunti

    /// <summary>
    /// Classe estesa relativa al titolo della finestra principale
    /// Compone il testo del titolo
    /// </summary>
    public class ParametroEx_CONFIGTYPE : ParametroEx
    {
        public ParametroEx_CONFIGTYPE()
            : base()
        {
            // Registers NOMEFILE01 as the parameter this one is derived from, before Init is
            // called.
            ParaNameList.Add("NOMEFILE01");
            Init();
        }

        public override String Description
        {
            get
            {
                string desc = string.Empty;
                // Text is produced only when ApplicationStatus.KeyPresent is true, or when
                // Execution.Ver is set and the distribution has a non-empty HKSerial; otherwise
                // the getter returns an empty string.
                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.KeyPresent || (Execution.Ver && Dispaccio.Instance.DistributionInUse.HKSerial != string.Empty) )
                {
                    // The NOMEFILE01 value picks the label: 0 gives txt_524, 1 gives txt_523 plus
                    // the brand name, 2 gives txt_525 plus the brand name, and any other number
                    // falls to txt_526.
                    int ConverterTypeInUse = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.NOMEFILE01.Value);
                    if (ConverterTypeInUse== 1)
                    {
                        desc = Dispaccio.Instance.GetTranslation("txt_523") + " " + Dispaccio.Instance.DistributionInUse.BrandName;
                    }
                    else if (ConverterTypeInUse == 0)
                    {
                        desc = Dispaccio.Instance.GetTranslation("txt_524");
                    }
                    else if (ConverterTypeInUse == 2)
                    {
                        desc = Dispaccio.Instance.GetTranslation("txt_525") + " " + Dispaccio.Instance.DistributionInUse.BrandName;
                    }
                    else
                    {
                        desc = Dispaccio.Instance.GetTranslation("txt_526");
                    }


                    // Example: a value of 0 yields " *** " followed by the txt_524 translation and
                    // " *** ", so the label stands out when composed into the title.
                    desc = " *** " + desc + " *** ";

                }
                return desc;
            }
        }

        /// <summary>
        /// Does not call the base implementation. It starts a new thread that waits 2000 ms and
        /// then calls SetMainWindowTitle, so the caller returns at once and the title is rebuilt
        /// later from the values current at that moment. The thread is a default foreground thread
        /// and is neither joined nor tracked.
        /// </summary>
        public override void ForceUPropertyChangedEvent()
        {
            ThreadStart starter = delegate ()
            {
                Thread.Sleep(2000);
                Dispaccio.Instance.CommonUseIntance.SetMainWindowTitle();
            };


            Thread newWindowThread = new Thread(starter);
            newWindowThread.Start();
        }
    }
    // Parametri aggiunti

    /// <summary>
    /// Classe estesa relativa al numero di cylindri della lambda Adapter 1
    /// determinato come il valore di NOMEFILE09
    /// limitato tra 1 e 10
    /// </summary>
    public class ParametroEx_ADABOXY1 : ParametroEx
    {
        public ParametroEx_ADABOXY1()
            : base()
        {
            ParaNameList.Add("NOMEFILE09");
            Init();
        }
        
        /// <summary>
        /// Reads NOMEFILE09 as a double and truncates it toward zero; 0 or anything above 10
        /// becomes 5, while other values pass unchanged. Example: 7.9 gives 7, and 12 gives 5.
        /// </summary>
        protected override void Calculate()
        {
            int tmp=(int)Dispaccio.Instance.ViewModelOneInstance.NOMEFILE09.ValueDouble;
            if (tmp == 0 || tmp > 10)
            {
                tmp = 5;//default 5
            }
            ValueInternal = tmp;
        }
    }
    // Parametri aggiunti

    /// <summary>
    /// Classe estesa relativa al numero di cylindri della lambda Adapter 2
    /// determinato come il valore di NOMEFILE10
    /// limitato tra 1 e 10
    /// </summary>
    public class ParametroEx_ADABOXY2 : ParametroEx
    {
        public ParametroEx_ADABOXY2()
            : base()
        {
            ParaNameList.Add("NOMEFILE10");
            Init();
        }

        /// <summary>
        /// Same rule as ParametroEx_ADABOXY1, but it reads NOMEFILE10 and falls back to 10: for
        /// example 0 or 15 gives 10, and 3.4 gives 3.
        /// </summary>
        protected override void Calculate()
        {
            int tmp = (int)Dispaccio.Instance.ViewModelOneInstance.NOMEFILE10.ValueDouble;
            if (tmp == 0 || tmp > 10)
            {
                tmp = 10;//default 10
            }
            ValueInternal = tmp;
        }
    }
    /// <summary>
    /// Sets only a translation key as Description and registers no source parameter names in its
    /// constructor.
    /// </summary>
    public class ParametroEx_BtnEraseOBDAdat : ParametroEx
    {
        public ParametroEx_BtnEraseOBDAdat()
            : base()
        {
            Description = "txt_260";
            Init();
        }
    }
    // Parametri aggiunti.
    /// <summary>
    /// Estensione che collega alla variabile corretta 
    /// e interpreta le informazioni dal file del nome di configurazione.
    /// Se non trova caratteri inferiori a 20h nei parametri BIF_NOME_FILE_xx,
    /// dovrebbe essere un file legacy, e restituisce allora il nome file letto dalla centralina.
    /// </summary>
    public class ParametroEx_EncodedConfigurationName : ParametroEx
    {
        public ParametroEx_EncodedConfigurationName()
        {
            ParaNameList.Add("BIF_NOME_FILE_00");
            Init();
        }
        /// <summary>
        /// The getter rebuilds the text on each read from the current BIF_NOME_FILE_xx parameters;
        /// the setter just forwards to the base Value.
        /// </summary>
        public override Object Value
        {
            get
            {
                bool ConfIsNotLegacy = false;
                int CharacterCount = 0;
                StringBuilder output = new StringBuilder();
                // Field layout of the encoded name: each entry claims the next run of bytes, and
                // the lengths sum to 27, so the fields span BIF_NOME_FILE_00 to BIF_NOME_FILE_26.
                Dictionary<string, byte[]> MaskParams = new Dictionary<string, byte[]>()
                {
                    {"CarModel",new byte[10]},       //Model of the car
                    {"CarYear",new byte[1]},         //Year of the car
                    {"EngineDisplacement",new byte[1]},//Engine capacity in decimeters cube
                    {"EngineKW",new byte[2]},        //Engine power 2 bytes
                    {"EngineCylinders",new byte[1]},  //Number of cylinders
                    {"EngineCode",new byte[6]},       //Std engine code ECE
                    {"GasInjectors",new byte[1]},     //Type of gas injectors (injector code)
                    {"GasNozzles",new byte[1]},       //Nozzles diameter (mm)
                    {"ByteFlag_01",new byte[1]},     //Single byte for specific binary options
                    {"FWVersion",new byte[2]},       //Firmware version in Major Minor format
                    {"CfgVersion",new byte[1]},     //Configurator version
                };
                // If BIF_NOME_FILE_00 does not exist, nothing is appended and the getter returns
                // an empty string.
                if (Dispaccio.Instance.ViewModelOneInstance.BIF_NOME_FILE_00.Exist)
                {
                    // Scans from BIF_NOME_FILE_00 upward over at most 255 entries, stopping at the
                    // first missing parameter. A byte below 32 marks the name as encoded, while a
                    // run of only bytes of 32 or more is treated as a legacy plain-text name.
                    for (int i = 0; i < 255; i++)
                    {
                        String ParNameTMP = "BIF_NOME_FILE_" + i.ToString("00");
                        Parametro Param = Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(ParNameTMP);
                        if (Param == null || !Param.Exist)
                        {
                            break;
                        }

                        CharacterCount++;
                        if (Convert.ToByte(Param.Value) < 32)//Char space, stop reading if found something else (< 20h).
                        {
                            ConfIsNotLegacy=true;
                            break;
                        }
                    }

                    if(ConfIsNotLegacy)
                    {
                        int Cardinale = 0;
                        // Fills each field from consecutive parameters, with Cardinale holding the
                        // running offset: CarModel takes 00 to 09, CarYear takes 10,
                        // EngineDisplacement takes 11, EngineKW takes 12 and 13, and so on up to
                        // CfgVersion at 26. The order comes from enumerating the dictionary with
                        // ElementAt, so the initializer order defines the layout. All 27
                        // parameters are expected to exist, because the result of
                        // GetParametroByName is dereferenced directly.
                        for (int mp = 0; mp < MaskParams.Count; mp++)
                        {
                            String Name = MaskParams.ElementAt(mp).Key;
                            for (int j = Cardinale; j < Cardinale + MaskParams[Name].Length; j++)
                            {
                                String ParNameTMP = "BIF_NOME_FILE_" + j.ToString("00");
                                MaskParams[Name][j - Cardinale] = Convert.ToByte(Dispaccio.Instance.ViewModelOneInstance.GetParametroByName(ParNameTMP).Value);
                            }
                            Cardinale += MaskParams[Name].Length;
                            if (!ConfIsNotLegacy)
                                break;
                        }

                        // Bit 0 of ByteFlag_01 is the AdBlueEmulation flag and bit 1 is the
                        // Cruscotto flag; for example 0x03 sets both, and 0x02 sets only
                        // Cruscotto.
                        bool AdBlueEmulation = Convert.ToBoolean(MaskParams["ByteFlag_01"][0] & 0x01);
                        bool Cruscotto = Convert.ToBoolean(MaskParams["ByteFlag_01"][0] >> 1 & 0x01);
                        output.Append(SELTEFENConvert.ByteArrayToString(MaskParams["CarModel"]));
                        output.Append("_");
                        // The year is stored as an offset added to 1970, and the displacement is
                        // stored in units of 100, so a displacement byte of 16 prints 1600.
                        output.Append((MaskParams["CarYear"][0] + 1970).ToString());
                        output.Append("_");
                        output.Append((MaskParams["EngineDisplacement"][0] * 100).ToString());
                        output.Append("_");
                        // EngineKW is big-endian: bytes 0x01 and 0x2C give 256 + 44 = 300.
                        output.Append(((MaskParams["EngineKW"][1] + (MaskParams["EngineKW"][0] << 8))).ToString());
                        output.Append("_");
                        output.Append(MaskParams["EngineCylinders"][0].ToString());
                        output.Append("_");
                        output.Append(SELTEFENConvert.ByteArrayToString(MaskParams["EngineCode"]));
                        output.Append("_");
                        // The injector name is looked up by comparing CodInjector with the byte's
                        // decimal text. With no match, the null result appends nothing, leaving an
                        // empty field between the underscores.
                        output.Append(Dispaccio.Instance.InjectorList.FirstOrDefault(x => x.CodInjector == MaskParams["GasInjectors"][0].ToString())?.Name);
                        output.Append("_");
                        // The nozzle byte is multiplied by 5 and zero-padded to three digits: 4
                        // prints 020, and 20 prints 100.
                        output.Append(String.Format("{0:000}", MaskParams["GasNozzles"][0] * 5));
                        output.Append("_");
                        output.Append(AdBlueEmulation ? Dispaccio.Instance.GetTranslation("txt_233") : Dispaccio.Instance.GetTranslation("txt_232"));
                        output.Append("_");
                        output.Append(Cruscotto ? Dispaccio.Instance.GetTranslation("par_025") : Dispaccio.Instance.GetTranslation("txt_436"));
                        output.Append("_");
                        // Firmware prints as two-digit major and minor parts, so bytes 1 and 5
                        // give 01.05.
                        output.Append(string.Format("{0:00}.{1:00}", MaskParams["FWVersion"][0], MaskParams["FWVersion"][1]));
                        output.Append("_");
                        output.Append(string.Format("{0}", MaskParams["CfgVersion"][0]));
                    }
                    else
                    {
                        // For a legacy name, the file name held in
                        // ApplicationStatus.FileNameIntoECU is shown unchanged.
                        output.Append(Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.FileNameIntoECU);
                    }
                }
                string toBeReturned = output.ToString();
                if (!String.IsNullOrEmpty(toBeReturned))
                    return toBeReturned;
                return String.Empty;
            }
            set
            {
                base.Value = value;
            }
        }
    }

    public class ParametroEX_SettingsStartingWindowState : ParametroEx
    {
        public ParametroEX_SettingsStartingWindowState()
        {
            Description = "txt_651";
            Init();
            SetOptions();
        }


        /// <summary>
        /// ResetVal discards an unsaved choice by reloading the profile value. WriteVal is the step
        /// that stores the choice back into the profile.
        /// </summary>
        public void ResetVal()
        {
            ValueInternal = Dispaccio.Instance.UserProfileSettingsInUse.StartingWindowState;
        }

        public void WriteVal()
        {
            Dispaccio.Instance.UserProfileSettingsInUse.StartingWindowState = (int)(ValueInternal);

        }

        /// <summary>
        /// Keys 0 to 3 are boxed ints, which matches the (Int32) unboxing in SetValore; a key boxed
        /// as any other type would throw InvalidCastException there.
        /// </summary>
        public override void SetOptions()
        {
            if (Options == null)
                Options = new Dictionary<object, ComboboxItemDefinition>();
            Options.Clear();
            Options.Add(0, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_652")));
            Options.Add(1, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_653")));
            Options.Add(2, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_654")));
            Options.Add(3, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_655")));

        }

        protected override void Calculate()
        {
            ValueInternal = Dispaccio.Instance.UserProfileSettingsInUse.StartingWindowState;
        }

        public override void SetValore(object Key)
        {
            ValueInternal = (Int32)(Key);
        }

        /// <summary>
        /// Returns true unconditionally, independent of distribution or device state.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                return true;//Always enabled
            }
        }
    }

    /// <summary>
    /// Follows the same load, select and write cycle as the starting window state setting, backed
    /// by the profile's BluetoothUsage with options keyed 0 to 2.
    /// </summary>
    public class ParametroEX_SettingsBluetoothUsage : ParametroEx
    {
        public ParametroEX_SettingsBluetoothUsage()
        {
            Description = "txt_657";
            Init();
            SetOptions();
        }


        public void ResetVal()
        {
            ValueInternal = Dispaccio.Instance.UserProfileSettingsInUse.BluetoothUsage;
        }

        public void WriteVal()
        {
            Dispaccio.Instance.UserProfileSettingsInUse.BluetoothUsage = (int)(ValueInternal);

        }

        public override void SetOptions()
        {
            if (Options == null)
                Options = new Dictionary<object, ComboboxItemDefinition>();
            Options.Clear();
            Options.Add(0, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_658")));
            Options.Add(1, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_659")));
            Options.Add(2, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_660")));

        }

        protected override void Calculate()
        {
            ValueInternal = Dispaccio.Instance.UserProfileSettingsInUse.BluetoothUsage;
        }

        public override void SetValore(object Key)
        {
            ValueInternal = (Int32)(Key);
        }

        public override bool Enabled
        {
            get
            {
                return true;//Always enabled
            }
        }

        /// <summary>
        /// Visible follows Enabled, which is always true, so this setting is always shown.
        /// </summary>
        public override bool Visible
        {
            get
            {
                return Enabled;
            }
        }
    }

    // Parametri aggiunti

    /// <summary>
    /// Classe estesa relativa al tipo di commutatore selezionato
    /// </summary>
    public class ParametroEx_SettingsSwitchType : ParametroEx
    {
        /// <summary>
        /// PR083Visibility and PR151Visibility are plain auto-properties assigned in recalculate,
        /// which the constructor calls; after construction exactly one of them is Visible.
        /// </summary>
        public System.Windows.Visibility PR083Visibility
        {
            get;
            set;
        }

        public System.Windows.Visibility PR151Visibility
        {
            get;
            set;
        } = System.Windows.Visibility.Collapsed;

        /// <summary>
        /// Auto-property with a private setter that raises no change event itself; WriteVal names
        /// SwitchType explicitly when notifying.
        /// </summary>
        public EnumSwitchType SwitchType {
            get;
            private set;
        }

        public ParametroEx_SettingsSwitchType()
        {
            Description = "txt_636";
            Init();
            SetOptions();
            // Runs recalculate once with the stored profile value, which can also rewrite that
            // value in the profile.
            recalculate(Dispaccio.Instance.UserProfileSettingsInUse.SettingsSwitchType);
        }


        public void ResetVal()
        {
            ValueInternal = Dispaccio.Instance.UserProfileSettingsInUse.SettingsSwitchType;
            // Casts the reloaded int straight to EnumSwitchType so SwitchType matches
            // ValueInternal.
            SwitchType = (EnumSwitchType)Dispaccio.Instance.UserProfileSettingsInUse.SettingsSwitchType;
        }

        /// <summary>
        /// Stores the chosen key in the profile, then calls the base notification methods, naming
        /// SwitchType explicitly because its setter raises nothing.
        /// </summary>
        public void WriteVal()
        {
            Dispaccio.Instance.UserProfileSettingsInUse.SettingsSwitchType = (int)(ValueInternal);

            ForceUPropertyChangedEvent();
            PropertyChangedCustom("SwitchType");
        }

        public override void SetOptions()
        {
            if (Options == null)
                Options = new Dictionary<object, ComboboxItemDefinition>();
            Options.Clear();
            Options.Add(0, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("switch_000")));
            Options.Add(1, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("switch_001")));

        }

        protected override void Calculate()
        {
            ValueInternal = Dispaccio.Instance.UserProfileSettingsInUse.SettingsSwitchType;
        }

        /// <summary>
        /// Unboxes Key as Int32, then parses its text into EnumSwitchType. Enum.TryParse accepts
        /// numeric text, so keys 0 and 1 map to the enum members with those values, and on failure
        /// SwitchType keeps its previous value.
        /// </summary>
        public override void SetValore(object Key)
        {
            ValueInternal = (Int32)(Key);
            if(Enum.TryParse<EnumSwitchType>(Convert.ToString(Key), out EnumSwitchType par))
            {
                SwitchType = par;
            }
        }

        /// <summary>
        /// Enabled and Visible both follow the distribution's EnableSwitchSelection flag.
        /// </summary>
        public override bool Enabled {
            get {
                return Dispaccio.Instance.DistributionInUse.EnableSwitchSelection;
            }
        }

        public override bool Visible {
            get {
                return Enabled;
            }
        }

        /// <summary>
        /// When switch selection is disabled, the key is forced to 0. Key 1 selects PR151 and sets
        /// PR151Visibility to Visible. Every other key, such as 0 or 2, falls through to PR083 and
        /// writes 0 into the profile, so the profile holds only 0 or 1 after this runs.
        /// </summary>
        private void recalculate(Int32 key)
        {
            if (!Dispaccio.Instance.DistributionInUse.EnableSwitchSelection)
                key = 0;

            if (key == 1)
            {
                PR083Visibility = System.Windows.Visibility.Collapsed;
                PR151Visibility = System.Windows.Visibility.Visible;
                Dispaccio.Instance.UserProfileSettingsInUse.SettingsSwitchType = 1;
                SwitchType = EnumSwitchType.PR151;
                return;
            }
            PR083Visibility = System.Windows.Visibility.Visible;
            PR151Visibility = System.Windows.Visibility.Collapsed;
            Dispaccio.Instance.UserProfileSettingsInUse.SettingsSwitchType = 0;
            SwitchType = EnumSwitchType.PR083;
        }
    }
    /// <summary>
    /// Profile-backed SettingsSWTheme choice with options keyed 0 to 2, using the same ResetVal,
    /// SetValore and WriteVal cycle; it is always enabled and visible.
    /// </summary>
    public class ParametroEX_SettingsTheme : ParametroEx
    {
        public ParametroEX_SettingsTheme()
        {
            Description = "txt_683";
            Init();
            SetOptions();
        }


        public void ResetVal()
        {
            ValueInternal = Dispaccio.Instance.UserProfileSettingsInUse.SettingsSWTheme;
        }

        public void WriteVal()
        {
            Dispaccio.Instance.UserProfileSettingsInUse.SettingsSWTheme = (int)(ValueInternal);

        }

        public override void SetOptions()
        {
            if (Options == null)
                Options = new Dictionary<object, ComboboxItemDefinition>();
            Options.Clear();
            Options.Add(0, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_684")));
            Options.Add(1, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_685")));
            Options.Add(2, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_686")));

        }

        protected override void Calculate()
        {
            ValueInternal = Dispaccio.Instance.UserProfileSettingsInUse.SettingsSWTheme;
        }

        public override void SetValore(object Key)
        {
            ValueInternal = (Int32)(Key);
        }

        public override bool Enabled
        {
            get
            {
                return true;//Always enabled
            }
        }

        public override bool Visible
        {
            get
            {
                return Enabled;
            }
        }
    }
}

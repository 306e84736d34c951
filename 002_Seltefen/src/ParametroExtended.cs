/*
 * Derived settings that sit on top of the raw parameters held by the shared view model at
 * Priv.Dispaccio.Instance.ViewModelOneInstance. Every constructor calls Init, and most first add
 * to ParaNameList the raw parameter names the class reads. Calculate turns raw values into the
 * shown value by setting ValueInternal. SetValore turns a user choice back into raw writes, either
 * batched with Plist.Add and sent by Plist.Execute, or sent one by one through MotoreComunicazione
 * or UpdateValue. SetOptions builds combo-box choices, and Visible and Enabled gate them on user
 * level and on other parameters, so several classes depend on each other's state through the view
 * model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Seltefen.Common;
using Seltefen.Models;
using System.Drawing;

namespace Seltefen
{
    /// <summary>
    /// Merges the eight RIT_COMM_TIME_0..7 parameters into one value: their shared value when all
    /// eight are equal, or -1 when any differs.
    /// </summary>
    public class ParametroEx_RITCOMMTIMESAME : ParametroEx
    {
        /// <summary>
        /// Value as of the last Options rebuild. It starts at -2, so it is not the -1 "mixed"
        /// marker. It lets SetOptions notice when Value moves into or out of -1, because the option
        /// set differs between those two states.
        /// </summary>
        int lastV = -2;
        public ParametroEx_RITCOMMTIMESAME()
        {
            Description = "txt_041";
            ParaNameList.Add("RIT_COMM_TIME_0");
            ParaNameList.Add("RIT_COMM_TIME_1");
            ParaNameList.Add("RIT_COMM_TIME_2");
            ParaNameList.Add("RIT_COMM_TIME_3");
            ParaNameList.Add("RIT_COMM_TIME_4");
            ParaNameList.Add("RIT_COMM_TIME_5");
            ParaNameList.Add("RIT_COMM_TIME_6");
            ParaNameList.Add("RIT_COMM_TIME_7");
            Init();
            SetOptions();
        }
        /// <summary>
        /// Compares times 1..7 against time 0 with exact double equality and stops at the first
        /// mismatch. For example, times 3,3,3,5,3,3,3,3 give -1, while eight 3s give 3.
        /// </summary>
        protected override void Calculate()
        {
            bool bool_all_the_same = true;
            double v0 = Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.RIT_COMM_TIME_0.ValueDouble;
            for (int i = 1; i < 8; i++)
            {
                if (v0 != Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("RIT_COMM_TIME_" + i.ToString()).ValueDouble)
                {
                    bool_all_the_same = false;
                    break;
                }
            }

            if (bool_all_the_same)
            { ValueInternal = v0; }
            else
            { ValueInternal = -1; }

            // Options are rebuilt here because the set of choices depends on whether the result
            // just computed is -1.
            SetOptions();
            ForceUpdateOptions();

            // PARTCALDMASK_EX's Enabled and TMP_PART_CALD_EX's Visible both test this value for >
            // -1. When the times diverge, the mask is switched off, and both are told to refresh
            // so the UI follows the new state.
            if(Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.PARTCALDMASK_EX != null)
            {
                if (!bool_all_the_same && Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.PARTCALDMASK_EX.ValueBool)
                {
                    Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.PARTCALDMASK_EX.ValueBool = false;
                }
                Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.PARTCALDMASK_EX.ForceUPropertyChangedEvent();
            }
            
            Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.TMP_PART_CALD_EX?.ForceUPropertyChangedEvent();
        }
        /// <summary>
        /// -1 is only the display entry for mixed times, so choosing it writes nothing. Any other
        /// key is written to all eight times in a single batch.
        /// </summary>
        public override void SetValore(object Key)
        {
            if (SELTEFENConvert.ToInt32(Key) != -1)
            {
                Seltefen.Priv.Dispaccio.Instance.Plist.Add("RIT_COMM_TIME_0", Key);
                Seltefen.Priv.Dispaccio.Instance.Plist.Add("RIT_COMM_TIME_1", Key);
                Seltefen.Priv.Dispaccio.Instance.Plist.Add("RIT_COMM_TIME_2", Key);
                Seltefen.Priv.Dispaccio.Instance.Plist.Add("RIT_COMM_TIME_3", Key);
                Seltefen.Priv.Dispaccio.Instance.Plist.Add("RIT_COMM_TIME_4", Key);
                Seltefen.Priv.Dispaccio.Instance.Plist.Add("RIT_COMM_TIME_5", Key);
                Seltefen.Priv.Dispaccio.Instance.Plist.Add("RIT_COMM_TIME_6", Key);
                Seltefen.Priv.Dispaccio.Instance.Plist.Add("RIT_COMM_TIME_7", Key);
                Seltefen.Priv.Dispaccio.Instance.Plist.Execute();
            }
        }

        public override void SetOptions()
        {
            // A new empty dictionary is made only on the first call, or when Value crosses the -1
            // boundary. For example, lastV 5 with Value -1 gives a rebuild and sets lastV to -1.
            // lastV changes only when a rebuild happens.
            if ((lastV == -1 && SELTEFENConvert.ToInt32(Value) != -1) || (lastV != -1 && SELTEFENConvert.ToInt32(Value) == -1) || Options == null)
            {
                Options = new Dictionary<object, ComboboxItemDefinition>();
                lastV = SELTEFENConvert.ToInt32(Value);
            }
            // Options are filled only when empty. The -1 state gets a single translated entry
            // keyed -1. Any other value copies RIT_COMM_TIME_0's choices.
            if (Options.Count == 0)
            {
                if(SELTEFENConvert.ToInt32(Value) == -1)
                {
                    Options.Add(-1, new ComboboxItemDefinition(Seltefen.Priv.Dispaccio.Instance.GetTranslation("txt_589")));
                    return;
                }

                foreach (KeyValuePair<object, ComboboxItemDefinition> item in Seltefen.Priv.Dispaccio.Instance.ViewModelOneInstance.RIT_COMM_TIME_0.Options)
                {
                    // Dictionary.Add throws on a duplicate key, and the empty catch skips that
                    // entry.
                    try{ Options.Add(item.Key, item.Value); }
                    catch { }
                }
            }           
        }
    }

    /// <summary>
    /// Shows RISC_INJ_TEMP as an on/off switch: ValueBool is true unless the raw value is 127.
    /// </summary>
    public class ParametroEx_RISCINJTEMP : ParametroEx
    {
        public ParametroEx_RISCINJTEMP()
        {
            ParaNameList.Add("RISC_INJ_TEMP");
            Init();
        }

        public override bool ValueBool { get => SELTEFENConvert.ToInt32(Value) != 127; set => SetValore(value); }

        /// <summary>
        /// A bool true picks the key of the second entry in Options. If there is at most one
        /// option, the key stays K_Riscalda_OFF. A bool false writes K_Riscalda_OFF. A non-bool key
        /// is written unchanged.
        /// </summary>
        public override void SetValore(object Key)
        {
            object _key = EnumConstByte.K_Riscalda_OFF;
            if (Key.GetType() == typeof(bool))
            {
                if ((bool)Key)
                {
                    if (Options.Count > 1)
                    {
                        _key = Options.ToList()[1].Key;
                    }                    
                }
                else
                {
                    _key = EnumConstByte.K_Riscalda_OFF;
                }
            }
            else
            {
                _key = Key;
            } 
            Priv.Dispaccio.Instance.Plist.Add(ParaNameList[0], _key);
            // Any key other than 127 also writes MAX_TINJ_HEAT, using the same formula as the
            // txt_062 option in ParametroEx_MAXTINJHEAT.SetOptions. It is MINON_INJ_GAS halved and
            // rounded to a multiple of 16. For example, 1000 gives 1000/2/16 = 31.25, which rounds
            // to 31, giving 496. Math.Round rounds midpoints to even.
            if (SELTEFENConvert.ToInt32(_key) != 127)
            {
                int val = (int)(Math.Round((double)(Priv.Dispaccio.Instance.ViewModelOneInstance.MINON_INJ_GAS.ValueDouble /2.0 / 16.0), 0) * 16);
                Priv.Dispaccio.Instance.Plist.Add("MAX_TINJ_HEAT", val);
            }
            Priv.Dispaccio.Instance.Plist.Execute();
        }
    }

    public class ParametroEx_MAXTINJHEAT : ParametroEx
    {
        /// <summary>
        /// MINON_INJ_GAS value used for the last Options rebuild. The three-entry list below is
        /// derived from it.
        /// </summary>
        double _lastV = 0;

        public ParametroEx_MAXTINJHEAT()
        {
            ParaNameList.Add("MAX_TINJ_HEAT");
            ParaNameList.Add("RISC_INJ_TEMP");
            CheckVisibleUserLevelDB("MAXTINJHEAT_EX", EnumUserLevel.Expert);
            Init();
        }

        /// <summary>
        /// Options are brought up to date before base.Calculate, so the value is computed against
        /// the current choices.
        /// </summary>
        protected override void Calculate()
        {
            SetOptions();
            base.Calculate();
            ForceUpdateOptions();
        }

        public override void SetOptions()
        {
            // Rebuilds on the first call, or when the user level, MINON_INJ_GAS or the dictionary
            // in use has changed since the last build. The three cache fields are refreshed before
            // the list is filled.
            if (Options == null 
                || _userLevelOptions != Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel
                || _lastV != Priv.Dispaccio.Instance.ViewModelOneInstance.MINON_INJ_GAS.ValueDouble
                || _languageCreate != Priv.Dispaccio.Instance.DictionarInUse.CodDictionar)
            {
                _userLevelOptions = Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel;
                _lastV = Priv.Dispaccio.Instance.ViewModelOneInstance.MINON_INJ_GAS.ValueDouble;
                _languageCreate = Priv.Dispaccio.Instance.DictionarInUse.CodDictionar;
                Options = new Dictionary<object, ComboboxItemDefinition>();

                    
                // Expert and above get 255 raw steps with keys 0, 16, …, 4064. Each label is the
                // key divided by 1000 with two decimals, so key 1600 shows "1.60".
                if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.Expert)
                {
                    for (int i = 0; i < 255; i++)
                    {
                        double mstim = (i * 16) / 1000.0;
                        string nmstim = mstim.ToString("0.00");
                        Options.Add(i * 16, new ComboboxItemDefinition(nmstim));
                    }
                    return;
                }


                // Lower levels get three keys, each rounded to a multiple of 16: half, two thirds
                // and all of MINON_INJ_GAS. For example, 900 gives 900/32 = 28.125, which becomes
                // 448; 600/16 = 37.5 rounds to even 38, which becomes 608; and 900/16 = 56.25
                // becomes 896.
                int mintime = (int)(Math.Round((double)(_lastV / 2.0 / 16.0), 0) * 16);
                Options.Add(mintime, new ComboboxItemDefinition(Seltefen.Priv.Dispaccio.Instance.GetTranslation("txt_062")));
                int midtime = (int)(Math.Round((double)((_lastV * 2.0 / 3.0) / 16.0), 0) * 16);
                // The +1 bumps keep the three keys distinct so Dictionary.Add does not throw. For
                // example, MINON_INJ_GAS 0 gives min 0, mid 0 bumped to 1, and max 0 bumped to 1
                // and then to 2.
                if (midtime == mintime)
                {
                    midtime = midtime + 1;
                }
                Options.Add(midtime, new ComboboxItemDefinition(Seltefen.Priv.Dispaccio.Instance.GetTranslation("txt_121")));
                int maxtime = (int)(Math.Round((double)(_lastV / 16.0), 0) * 16);
                if (maxtime == mintime)
                {
                    maxtime = maxtime + 1;
                }
                if (maxtime == midtime)
                {
                    maxtime = maxtime + 1;
                }
                // The maximum key is capped at 0xff0 (4080).
                if (maxtime > 0xff0)
                {
                    maxtime = 0xff0;
                }
                Options.Add(maxtime, new ComboboxItemDefinition(Seltefen.Priv.Dispaccio.Instance.GetTranslation("txt_061")));
            }
        }

        /// <summary>
        /// Expert and above see this whenever Exist is true. Lower levels also need RISCINJTEMP_EX
        /// switched on and a level of at least VisibleUserLevel.
        /// </summary>
        public override bool Visible
        {
            get
            {
                bool visible = Exist;
                if (visible && Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel < EnumUserLevel.Expert)
                {
                    visible = Priv.Dispaccio.Instance.ViewModelOneInstance.RISCINJTEMP_EX.ValueBool &&
                              Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= VisibleUserLevel;
                }
                return visible;
            }
        }
    }

    /// <summary>
    /// Visible when heating is switched on through RISCINJTEMP_EX, or when the user level reaches
    /// VisibleUserLevel; either condition alone is enough.
    /// </summary>
    public class ParametroEx_RISCINJTEMP_gc006 : ParametroEx
    {
        public ParametroEx_RISCINJTEMP_gc006()
        {
            ParaNameList.Add("RISC_INJ_TEMP");
            CheckVisibleUserLevelDB("gc006", EnumUserLevel.Expert);
            Init();
        }
        public override bool Visible
        {
            get
            {
                return Priv.Dispaccio.Instance.ViewModelOneInstance.RISCINJTEMP_EX.ValueBool
                       ||
                       Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= VisibleUserLevel;
            }
        }
    }

    /// <summary>
    /// Reads no raw parameter, and visibility depends on the user level alone.
    /// </summary>
    public class ParametroEx_RISCINJTEMP_gc113 : ParametroEx
    {
        public ParametroEx_RISCINJTEMP_gc113()
        {
            CheckVisibleUserLevelDB("gc113", EnumUserLevel.Expert);
            Init();
        }
        public override bool Visible
        {
            get
            {
                return Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= VisibleUserLevel;
            }
        }
    }


    /// <summary>
    /// Reads no raw parameter and is always visible.
    /// </summary>
    public class ParametroEx_RISCINJTEMP_ALL : ParametroEx
    {
        public ParametroEx_RISCINJTEMP_ALL()
        {
            Init();
        }
        public override bool Visible
        {
            get
            {

                return true;
            }
        }
    }

    public class ParametroEx_PARTCALDMASK_EX : ParametroEx
    {
        public ParametroEx_PARTCALDMASK_EX()
        {
            ParaNameList.Add("PART_CALD_MASK");
            Init();
        }

        /// <summary>
        /// Enabled only while the eight communication times are equal, meaning RITCOMMTIMESAME_EX
        /// is above -1. SuperExpert and above may edit it regardless.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                bool enabled = Priv.Dispaccio.Instance.ViewModelOneInstance.RITCOMMTIMESAME_EX.ValueDouble > -1;
                if (!enabled) enabled = Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.SuperExpert;
                return enabled;
            }
        }
    }

    public class ParametroEx_TMP_PART_CALD_EX : ParametroEx
    {
        public ParametroEx_TMP_PART_CALD_EX()
        {
            ParaNameList.Add("TMP_PART_CALD");
            ParaNameList.Add("PART_CALD_MASK");
            Init();
            SetOptions();
        }

        /// <summary>
        /// When the times are equal, this requires PART_CALD_MASK on and a user level of at least
        /// the threshold. The threshold comes from the distribution's UI record for
        /// TMP_PART_CALD_EX when that record gives a level above 0, and defaults to SuperExpert
        /// otherwise. SuperExpert and above always see it.
        /// </summary>
        public override bool Visible
        {
            get
            {
                bool visible = Priv.Dispaccio.Instance.ViewModelOneInstance.RITCOMMTIMESAME_EX.ValueDouble > -1;
                EnumUserLevel nivel = EnumUserLevel.SuperExpert;
                if (visible)
                {                    
                    var record = Priv.Dispaccio.Instance.DistributionComponentUIList.FirstOrDefault(x => x.CodComponent == "TMP_PART_CALD_EX");
                    if (record != null && record.VisibleUserLevel > 0)
                    {
                        nivel = (EnumUserLevel)record.VisibleUserLevel;
                    }

                    visible = Priv.Dispaccio.Instance.ViewModelOneInstance.PART_CALD_MASK.ValueBool
                                        && Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= nivel;
                }
                if (!visible) visible = Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.SuperExpert;
                return visible;
            }
        }

        public override bool Enabled
        {
            get
            {
                bool enabled = Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.Expert;
                return enabled;
            }
        }
    }

    public class ParametroEx_ADDINJBENZ : ParametroEx
    {
        public ParametroEx_ADDINJBENZ()
        {
            ParaNameList.Add("ADDINJBENZ");
            Init();
            SetOptions();
        }

        /// <summary>
        /// Reads the raw byte as signed, so values above 127 lose 256, then scales by 1000/32 with
        /// integer division that truncates. For example, raw 10 gives 10*1000/32 = 312.
        /// </summary>
        protected override void Calculate()
        {
            //é un intero
            int tt = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.ADDINJBENZ.Value);
            if (tt > 127)
                tt = tt - 256;

            tt = tt * 1000 / 32;

            ValueInternal = tt;
        }
        /// <summary>
        /// The same rounding maps 312 back to raw 10: 312*32/1000.0 = 9.984, which rounds to 10.
        /// The value is sent on its own, not through the Plist batch.
        /// </summary>
        public override void SetValore(object Key)
        {
            int val = SELTEFENConvert.ToInt32(Key);
            // Rounding to the nearest step reverses Calculate: -1750*32/1000 = -56, and the +256
            // below turns it back into raw 200.
            val = (int)Math.Round(val * 32 / 1000.0);
            if (val < 0)
                val = (int)(val + 256);
            Priv.Dispaccio.Instance.MotoreComunicazione.RichiestaAggiornamentoParametro(val, ParaNameList[0]);
        }
    }


    public class ParametroEx_TEMPOFORZACOM : ParametroEx
    {
        public ParametroEx_TEMPOFORZACOM()
        {
            ParaNameList.Add("TEMPO_FORZA_COM");
            Init();
            SetOptions();
        }


        /// <summary>
        /// Restituisce la Key del valore selezionato nella comboBox (senza il *) 
        /// O quella del valore da salvare sul display
        /// </summary>
        public override KeyValuePair<object, ComboboxItemDefinition> SelectedValue
        {
            // Value is held ×1000 relative to the option keys, so it is divided back before
            // matching. For example, Value 45000 looks up key "45". The special key 1638375 is
            // matched unchanged. Keys are compared as strings.
            get
            {
                object new_val = Value;
                string vv = new_val?.ToString();
                if (new_val != null && (int)new_val != 1638375) 
                    vv = (SELTEFENConvert.ToInt32(new_val) / 1000).ToString();
                
                KeyValuePair<object, ComboboxItemDefinition> dict;
                dict = new KeyValuePair<object, ComboboxItemDefinition>();
                if (new_val != null)
                    dict = Options.FirstOrDefault(x => x.Key.ToString() == vv.ToString());
                return dict;
            }
            // Multiplies the chosen key by 1000 before writing, except for 1638375, which is
            // written as is. This mirrors the getter.
            set
            {
                if (value.Key != null)
                {
                    int val = SELTEFENConvert.ToInt32(value.Key);
                    if (val != 1638375)
                        val = val * 1000;
                    SetValore(val);
                }
            }
        }

        public override void SetValore(object Key)
        {
            Priv.Dispaccio.Instance.MotoreComunicazione.RichiestaAggiornamentoParametro(Key, ParaNameList[0]);
        }
        /// <summary>
        /// For one distribution code, the list is the translated special entry followed by keys 0
        /// to 1500. Every other distribution uses the base options.
        /// </summary>
        public override void SetOptions()
        {
            if(Priv.Dispaccio.Instance.DistributionInUse.CodDistribution== "21MELDEVELTA200_H")
            {
                if (Options == null)
                {
                    Options = new Dictionary<object, ComboboxItemDefinition>();
                }
                Options.Clear();
                Options.Add(1638375, new ComboboxItemDefinition(Seltefen.Priv.Dispaccio.Instance.GetTranslation("txt_035")));

                for (int i = 0; i <= 1500; i++)
                {
                    Options.Add(i, new ComboboxItemDefinition(i.ToString()));
                }
            }
            else
            {
                base.SetOptions();
            }
        }
    }

    public class ParametroEx_STACCAPOMPA : ParametroEx
    {
        public ParametroEx_STACCAPOMPA()
        {
            ParaNameList.Add("ABILSTACCAPOMPA_MASK");
            Init();
        }
        protected override void Calculate()
        {
            ValueInternal = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.ABILSTACCAPOMPA_MASK.Value);
        }

        /// <summary>
        /// Switching this on is dropped while SERVIZI_MASK is on. Switching it off is always sent.
        /// </summary>
        public override void SetValore(object Key)
        {
            bool shouldSave = true;
            if (SELTEFENConvert.ToBoolean(Key))
            {
                var powerStaging = Priv.Dispaccio.Instance.ViewModelOneInstance.SERVIZI_MASK.ValueBool;
                shouldSave &= !powerStaging;
            }

            if (shouldSave)
            {
                Priv.Dispaccio.Instance.MotoreComunicazione.RichiestaAggiornamentoParametro(Key, ParaNameList[0]);
            }
        }

        /// <summary>
        /// Locked while SERVIZI_MASK is on, matching the write guard in SetValore.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                if (Priv.Dispaccio.Instance.ViewModelOneInstance.SERVIZI_MASK.ValueBool)
                {
                    return false;
                }
                return true;
            }
        }
    }

    /// <summary>
    /// Wraps ABILULTRALOWPOWER_MASK with no behaviour beyond the base class.
    /// </summary>
    public class ParametroEx_ABILULTRALOWPOWER_MASK_EX : ParametroEx
    {
        public ParametroEx_ABILULTRALOWPOWER_MASK_EX()
        {
            ParaNameList.Add("ABILULTRALOWPOWER_MASK");
            Init();
        }
    }


    public class ParametroEx_TIPOSENSMAP : ParametroEx
    {
        public ParametroEx_TIPOSENSMAP()
        {
            ParaNameList.Add("TIPO_SENS_MAP");
            Init();
            SetOptions();
        }
        public override void SetOptions()
        {
            // A fresh dictionary is built on every call, so the list always reflects the current
            // user level and selection.
            Options = new Dictionary<object, ComboboxItemDefinition>();
            Options.Clear();

            if (Priv.Dispaccio.Instance.ViewModelOneInstance != null)
            {
                foreach (PressureSensor sensor in Priv.Dispaccio.Instance.PressureSensorList)
                {
                    //fulGas
                    if (Priv.Dispaccio.Instance.DistributionInUse.CodDistribution != "00FENTALIA_MANUALE")
                    {
                        // Sensors whose UserLevelMin is above the current level are hidden. The
                        // exception is the sensor currently stored in TIPO_SENS_MAP, which is
                        // still listed, in red, so the current setting can be shown.
                        if (sensor.UserLevelMin <= (int)Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel)
                        { Options.Add(sensor.CodPressureSensor, new ComboboxItemDefinition(sensor.Name)); }
                        else if(Priv.Dispaccio.Instance.ViewModelOneInstance.TIPO_SENS_MAP.Value != null && sensor.CodPressureSensor == Priv.Dispaccio.Instance.ViewModelOneInstance.TIPO_SENS_MAP.Value.ToString())
                        {
                            Options.Add(sensor.CodPressureSensor, new ComboboxItemDefinition(sensor.Name, Color.Red));
                        }
                    }
                    //manu
                    else
                    {
                        // For the one distribution code tested above, every sensor is listed
                        // whatever the user level.
                        Options.Add(sensor.CodPressureSensor, new ComboboxItemDefinition(sensor.Name));
                    }
                }


            }
        }



        /// <summary>
        /// Looks up the chosen sensor. If it has an integrated gas temperature sensor, that sensor
        /// is selected first through TIPOSENSTEMGAS_EX, which happens before this batch runs. The
        /// switch is made only when SELRPMTEMP1 does not exist or FILO_RPM_MASK is on.
        /// </summary>
        public override void SetValore(object Key)
        {
            var correspondingmap = Priv.Dispaccio.Instance.PressureSensorList
                    .FirstOrDefault(x => x.CodPressureSensor == Key.ToString());

            TemperatureSensor gastemp = Priv.Dispaccio.Instance.GasTemperatureSensorList
                .FirstOrDefault(x => x.CodSensor == correspondingmap.IntegratedGasTemperatureSensorId);

            if (gastemp != null)
            {
                if (!Priv.Dispaccio.Instance.ViewModelOneInstance.SELRPMTEMP1.Exist
                    || Priv.Dispaccio.Instance.ViewModelOneInstance.FILO_RPM_MASK.ValueBool)
                {
                    //cambio il sensore temp associato a quella mappa
                    Priv.Dispaccio.Instance.ViewModelOneInstance.TIPOSENSTEMGAS_EX.SetValore(gastemp.CodSensor);
                }
            }

            // The sensor code and its eight calibration values from the sensor record go out
            // together in one batch.
            Priv.Dispaccio.Instance.Plist.Add("TIPO_SENS_MAP", Key);
            Priv.Dispaccio.Instance.Plist.Add("PRESMAPTHLOW", correspondingmap.LIM_MAP_LOW);
            Priv.Dispaccio.Instance.Plist.Add("PRESMAPTHHIGH", correspondingmap.LIM_MAP_HIG);
            Priv.Dispaccio.Instance.Plist.Add("PRESPRESSTHLOW", correspondingmap.LIM_PRESS_LOW);
            Priv.Dispaccio.Instance.Plist.Add("PRESPRESSTHHIGH", correspondingmap.LIM_PRESS_HIG);
            Priv.Dispaccio.Instance.Plist.Add("PRESMAPM", correspondingmap.MAP_M);
            Priv.Dispaccio.Instance.Plist.Add("PRESMAPQ", correspondingmap.MAP_Q);
            Priv.Dispaccio.Instance.Plist.Add("PRESPRESM", correspondingmap.PRESS_M);
            Priv.Dispaccio.Instance.Plist.Add("PRESPRESQ", correspondingmap.PRESS_Q);
            Priv.Dispaccio.Instance.Plist.Execute();
        }

        /// <summary>
        /// Shows the label of the matching option, or "---" when the stored value matches no
        /// option.
        /// </summary>
        public override string ValueMeasure
        {
            get
            {
                string ret = "---";
                if (SelectedValue.Value != null)
                {
                    ret = SelectedValue.Value.Value; 
                }
                return ret;
            }
        }
    }

    public class ParametroEx_TIPOSENSLEVEL : ParametroEx
    {
        /// <summary>
        /// Mirrors the Extended flag of the sensor recorded in OldGasSensor.
        /// </summary>
        public bool LevelsVisibility { get; set; }
        /// <summary>
        /// Code of the sensor whose Extended flag was last copied into LevelsVisibility.
        /// </summary>
        public string OldGasSensor { get; set; }

        public ParametroEx_TIPOSENSLEVEL()
        {
            ParaNameList.Add("TIPO_SENS_LEVEL");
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

            if (Priv.Dispaccio.Instance.ViewModelOneInstance != null)
            {
                foreach (GasLevelSensor sensor in Priv.Dispaccio.Instance.GasLevelSensorList)
                {
                    Options.Add(sensor.CodSensor, new ComboboxItemDefinition(sensor.Name));
                }
            }
        }

        /// <summary>
        /// On the first pass where the selection resolves to a string key, this records that sensor
        /// and its Extended flag. After that, only SetValore updates them.
        /// </summary>
        protected override void Calculate()
        {
            ValueInternal = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.TIPO_SENS_LEVEL.Value);

            if (string.IsNullOrEmpty(OldGasSensor))
            {
                string codGasSensor = Priv.Dispaccio.Instance.ViewModelOneInstance.TIPOSENSLEVEL_EX.SelectedValue.Key as string;
                if (!string.IsNullOrEmpty(codGasSensor))
                {
                    OldGasSensor = codGasSensor;
                    LevelsVisibility = Priv.Dispaccio.Instance.GasLevelSensorList.FirstOrDefault(x => x.CodSensor == codGasSensor).Extended;                    
                }
            }
        }
        /// <summary>
        /// Raises IsSkippingInstallerData while the sensor code, its mask flags, its six levels
        /// (Level1..6 to LEV0..5) and its delay are batched. LevelsVisibility is updated only when
        /// the sensor actually changes.
        /// </summary>
        public override void SetValore(object Key)
        {
            GasLevelSensor gls = Priv.Dispaccio.Instance.GasLevelSensorList.FirstOrDefault(x => x.CodSensor == Key.ToString());
            Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSkippingInstallerData = true;
            Priv.Dispaccio.Instance.Plist.Add(ParaNameList[0], Key);
            Priv.Dispaccio.Instance.Plist.Add("INV_MASK", gls.INV);
            Priv.Dispaccio.Instance.Plist.Add("GEN_CTR_MASK", gls.GEN_CTR);
            Priv.Dispaccio.Instance.Plist.Add("DIRUP_MASK", gls.DIRUP);
            Priv.Dispaccio.Instance.Plist.Add("VALUP_MASK", gls.VALUP);
            Priv.Dispaccio.Instance.Plist.Add("DIRDW_MASK", gls.DIRDW);
            Priv.Dispaccio.Instance.Plist.Add("VALDW_MASK", gls.VALDW);
            Priv.Dispaccio.Instance.Plist.Add("SENS_LEVEL_LEV0", gls.Level1);
            Priv.Dispaccio.Instance.Plist.Add("SENS_LEVEL_LEV1", gls.Level2);
            Priv.Dispaccio.Instance.Plist.Add("SENS_LEVEL_LEV2", gls.Level3);
            Priv.Dispaccio.Instance.Plist.Add("SENS_LEVEL_LEV3", gls.Level4);
            Priv.Dispaccio.Instance.Plist.Add("SENS_LEVEL_LEV4", gls.Level5);
            Priv.Dispaccio.Instance.Plist.Add("SENS_LEVEL_LEV5", gls.Level6);
            Priv.Dispaccio.Instance.Plist.Add("LEVEL_TIMER", gls.Delay);
            if (gls.CodSensor != OldGasSensor)
            {
                LevelsVisibility = gls.Extended;
                OldGasSensor = Key.ToString();
            }
            Priv.Dispaccio.Instance.Plist.Execute();
            // The flag is cleared on a background thread 2 seconds after Execute returns, not when
            // the writes finish.
            new Thread(() => { Thread.Sleep(2000); Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsSkippingInstallerData = false; }).Start();
        }
    }

    public class ParametroEx_VALLEVELRC : ParametroEx
    {
        public ParametroEx_VALLEVELRC()
        {
            ParaNameList.Add("VAL_LEVEL_RC");
            ParaNameList.Add("VK_MASK");
            Init();
        }
        /// <summary>
        /// Shows "---" unless VK_MASK is on, and the raw VAL_LEVEL_RC otherwise.
        /// </summary>
        protected override void Calculate()
        {
            object tt = "---";
            if (Priv.Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool)
            {
                tt = Priv.Dispaccio.Instance.ViewModelOneInstance.VAL_LEVEL_RC.Value;
            }

            ValueInternal = tt;
        }
    }

    public class ParametroEx_BLOCFASTREADKEYMASK : ParametroEx
    {
        public ParametroEx_BLOCFASTREADKEYMASK()
        {
            ParaNameList.Add("BLOCFASTREADKEY_MASK");
            Init();
        }
        /// <summary>
        /// If TIMEDISFASTREAD's stored value matches none of its options, its
        /// DefaultCurrentKitValue is written first. The mask itself is then written.
        /// </summary>
        public override void SetValore(object Key)
        {
            if (Priv.Dispaccio.Instance.ViewModelOneInstance.TIMEDISFASTREAD.SelectedValue.Key == null)
            {
                Priv.Dispaccio.Instance.ViewModelOneInstance.TIMEDISFASTREAD.UpdateValue(Priv.Dispaccio.Instance.ViewModelOneInstance.TIMEDISFASTREAD.DefaultCurrentKitValue);
            }

            Priv.Dispaccio.Instance.ViewModelOneInstance.BLOCFASTREADKEY_MASK.UpdateValue(Key);
        }
    }
}

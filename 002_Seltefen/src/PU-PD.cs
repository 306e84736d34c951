/*
 * Defines ParametroEx subclasses, each showing one UI value built over one or more device
 * parameters and reading shared state through the Dispaccio.Instance singleton and its
 * ViewModelOneInstance. The two "SAME" classes merge a group of parameters into one value, or -1
 * when the group differs. Writing to them queues the chosen value for every member in
 * Dispaccio.Instance.Plist and then calls Execute. Other classes rescale raw values (ADDINJBENZ,
 * TEMPOFORZACOM), build option lists from other parameters, the user level or sensor tables
 * (MAXTINJHEAT, TIPOSENSMAP), or gate Visible and Enabled on other wrappers. They are coupled:
 * recalculating RITCOMMTIMESAME can switch PARTCALDMASK_EX off and raises change events on it and
 * on TMP_PART_CALD_EX, whose Enabled and Visible read RITCOMMTIMESAME_EX.
 */
using Seltefen.Common;
using Seltefen.Models;
using Seltefen.Priv;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Seltefen
{
    #region ADATORISCAL
    /// <summary>
    /// Merges the fifteen TAB_OBD_CORR parameters into one combo box: their shared value when all
    /// agree, otherwise -1, which means mixed and cannot be written back.
    /// </summary>
    public class ParametroEx_ADATOBDMAXCORRSAME : ParametroEx
    {
        /// <summary>
        /// Value seen when Options was last rebuilt. It starts at -2, which is neither -1 nor a
        /// value that SetOptions treats as -1, so a first value of -1 counts as a switch.
        /// </summary>
        int lastV = -2;
        public ParametroEx_ADATOBDMAXCORRSAME()
        {
            Description = "txt_597";
            this.ParaNameList.Add(ParametersNameList.TAB_OBD_CORR_0.ToString());
            this.ParaNameList.Add(ParametersNameList.TAB_OBD_CORR_1.ToString());
            this.ParaNameList.Add(ParametersNameList.TAB_OBD_CORR_2.ToString());
            this.ParaNameList.Add(ParametersNameList.TAB_OBD_CORR_3.ToString());
            this.ParaNameList.Add(ParametersNameList.TAB_OBD_CORR_4.ToString());
            this.ParaNameList.Add(ParametersNameList.TAB_OBD_CORR_5.ToString());
            this.ParaNameList.Add(ParametersNameList.TAB_OBD_CORR_6.ToString());
            this.ParaNameList.Add(ParametersNameList.TAB_OBD_CORR_7.ToString());
            this.ParaNameList.Add(ParametersNameList.TAB_OBD_CORR_8.ToString());
            this.ParaNameList.Add(ParametersNameList.TAB_OBD_CORR_9.ToString());
            this.ParaNameList.Add(ParametersNameList.TAB_OBD_CORR_10.ToString());
            this.ParaNameList.Add(ParametersNameList.TAB_OBD_CORR_11.ToString());
            this.ParaNameList.Add(ParametersNameList.TAB_OBD_CORR_12.ToString());
            this.ParaNameList.Add(ParametersNameList.TAB_OBD_CORR_13.ToString());
            this.ParaNameList.Add(ParametersNameList.TAB_OBD_CORR_14.ToString());

            // SetOptions reads this.Value, so it runs after Init.
            Init();
            SetOptions();
        }

        protected override void Calculate()
        {
            bool allTheSame = true;
            // Index 0 is read through its typed property and indices 1 to 14 by building the name
            // from the index, so the loop bound 15 must match the number of names added above.
            // Doubles are compared exactly. Example: all fifteen at 3 gives 3, but TAB_OBD_CORR_7
            // at 4 stops the loop there and gives -1.
            double firstV = Dispaccio.Instance.ViewModelOneInstance.TAB_OBD_CORR_0.ValueDouble;
            for (int i = 1; i < 15; i++)
            {
                if (firstV != Dispaccio.Instance.ViewModelOneInstance.GetParametroByName($"TAB_OBD_CORR_{i}").ValueDouble)
                {
                    allTheSame = false;
                    break;
                }
            }
            if (allTheSame)
                ValueInternal = firstV;
            else
                ValueInternal = -1;


            // The options depend on whether the value is -1, so they are refreshed on every
            // recalculation and then pushed with ForceUpdateOptions.
            SetOptions();

            ForceUpdateOptions();
        }

        public override void SetValore(object Key)
        {
            // Picking the -1 (mixed) entry sends nothing. Any other key is queued for all fifteen
            // parameters.
            if (SELTEFENConvert.ToInt32(Key) != -1)
            {
                Dispaccio.Instance.Plist.Add(ParametersNameList.TAB_OBD_CORR_0.ToString(), Key);
                Dispaccio.Instance.Plist.Add(ParametersNameList.TAB_OBD_CORR_1.ToString(), Key);
                Dispaccio.Instance.Plist.Add(ParametersNameList.TAB_OBD_CORR_2.ToString(), Key);
                Dispaccio.Instance.Plist.Add(ParametersNameList.TAB_OBD_CORR_3.ToString(), Key);
                Dispaccio.Instance.Plist.Add(ParametersNameList.TAB_OBD_CORR_4.ToString(), Key);
                Dispaccio.Instance.Plist.Add(ParametersNameList.TAB_OBD_CORR_5.ToString(), Key);
                Dispaccio.Instance.Plist.Add(ParametersNameList.TAB_OBD_CORR_6.ToString(), Key);
                Dispaccio.Instance.Plist.Add(ParametersNameList.TAB_OBD_CORR_7.ToString(), Key);
                Dispaccio.Instance.Plist.Add(ParametersNameList.TAB_OBD_CORR_8.ToString(), Key);
                Dispaccio.Instance.Plist.Add(ParametersNameList.TAB_OBD_CORR_9.ToString(), Key);
                Dispaccio.Instance.Plist.Add(ParametersNameList.TAB_OBD_CORR_10.ToString(), Key);
                Dispaccio.Instance.Plist.Add(ParametersNameList.TAB_OBD_CORR_11.ToString(), Key);
                Dispaccio.Instance.Plist.Add(ParametersNameList.TAB_OBD_CORR_12.ToString(), Key);
                Dispaccio.Instance.Plist.Add(ParametersNameList.TAB_OBD_CORR_13.ToString(), Key);
                Dispaccio.Instance.Plist.Add(ParametersNameList.TAB_OBD_CORR_14.ToString(), Key);

                // Execute runs once, after all fifteen entries are queued.
                Dispaccio.Instance.Plist.Execute();
            }
        }

        public override void SetOptions()
        {
            // b1 is a switch from -1 to a real value and b2 is a switch from a real value to -1.
            // Either switch, or no list yet, discards Options. Example: lastV -1 and Value 5
            // rebuilds; lastV 5 and Value 7 keeps the current list.
            bool b1 = lastV == -1 && SELTEFENConvert.ToInt32(this.Value) != -1;
            bool b2 = lastV != -1 && SELTEFENConvert.ToInt32(this.Value) == -1;
            if (b1 || b2 || Options == null)
            {
                Options = new Dictionary<object, ComboboxItemDefinition>();
                lastV = SELTEFENConvert.ToInt32(this.Value);                
            }

            // Options is empty only just after a reset, so the list is rebuilt only on a switch.
            if (Options.Count == 0)
            {
                if (SELTEFENConvert.ToInt32(this.Value) == -1)
                {
                    // Copies TAB_OBD_CORR_0's entries into a separate dictionary, so the -1 entry
                    // added below stays out of that parameter's list.
                    Options = new Dictionary<object, ComboboxItemDefinition>(Dispaccio.Instance.ViewModelOneInstance.TAB_OBD_CORR_0.Options);

                    // Checks first because Dictionary.Add throws on a duplicate key, and the
                    // copied dictionary may already hold -1.
                    var tempV = Options.FirstOrDefault(x => x.Key.ToString() == "-1");
                    // The key type is object, so the default KeyValuePair returned when nothing
                    // matches has a null Key.
                    if (tempV.Key == null)
                    {
                        Options.Add(-1, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation(("txt_589"))));
                    }
                }
                else
                {
                    // Assigns the same dictionary instance rather than a copy, so entries later
                    // changed in TAB_OBD_CORR_0's list show up here too.
                    Options = Dispaccio.Instance.ViewModelOneInstance.TAB_OBD_CORR_0.Options;
                }

            }
        }

    }
    #endregion

    #region RITCOMMTIMESAME
    /// <summary>
    /// Merges the eight RIT_COMM_TIME parameters the same way. Each recalculation also refreshes
    /// PARTCALDMASK_EX and TMP_PART_CALD_EX, whose states depend on this merged value.
    /// </summary>
    public class ParametroEx_RITCOMMTIMESAME : ParametroEx
    {
        /// <summary>
        /// Starts at -2 for the same reason as in the OBD class: a first value of -1 then counts as
        /// a switch.
        /// </summary>
        int lastV = -2;
        public ParametroEx_RITCOMMTIMESAME()
        {
            Description = "txt_041";
            this.ParaNameList.Add(ParametersNameList.RIT_COMM_TIME_0.ToString());
            this.ParaNameList.Add(ParametersNameList.RIT_COMM_TIME_1.ToString());
            this.ParaNameList.Add(ParametersNameList.RIT_COMM_TIME_2.ToString());
            this.ParaNameList.Add(ParametersNameList.RIT_COMM_TIME_3.ToString());
            this.ParaNameList.Add(ParametersNameList.RIT_COMM_TIME_4.ToString());
            this.ParaNameList.Add(ParametersNameList.RIT_COMM_TIME_5.ToString());
            this.ParaNameList.Add(ParametersNameList.RIT_COMM_TIME_6.ToString());
            this.ParaNameList.Add(ParametersNameList.RIT_COMM_TIME_7.ToString());
            Init();
            SetOptions();
        }

        protected override void Calculate()
        {
            bool allTheSame = true;
            double firstV = Dispaccio.Instance.ViewModelOneInstance.RIT_COMM_TIME_0.ValueDouble;
            // The bound 8 must match the eight names added in the constructor. Example: all at 10
            // gives 10; any one differing gives -1.
            for (int i = 1; i < 8; i++)
            {
                if (firstV != Dispaccio.Instance.ViewModelOneInstance.GetParametroByName($"RIT_COMM_TIME_{i}").ValueDouble)
                {
                    allTheSame = false;
                    break;
                }
            }
            if (allTheSame)
                ValueInternal = firstV;
            else
                ValueInternal = -1;

            SetOptions();

            ForceUpdateOptions();
            //come da spec 022a del registro sistemi, abilitare necessità partenza che funziona con la maschera viene definito con la mask 
            //PART_CALD_MASK e attivo quando RIT_COMM_TIME > 0 altrimenti viene annullato
            if (Dispaccio.Instance.ViewModelOneInstance.PARTCALDMASK_EX != null)
            {
                // A mixed group switches the mask off if it is on. The change event is raised in
                // every case so that PARTCALDMASK_EX re-reads Enabled, which tests this value
                // against -1. The null checks let recalculation run before those wrappers exist.
                if (!allTheSame && Dispaccio.Instance.ViewModelOneInstance.PARTCALDMASK_EX.ValueBool)
                    Dispaccio.Instance.ViewModelOneInstance.PARTCALDMASK_EX.ValueBool = false;
                Dispaccio.Instance.ViewModelOneInstance.PARTCALDMASK_EX.ForceUPropertyChangedEvent();
            }
            // TMP_PART_CALD_EX's Visible also reads this value, so it gets a change event too.
            Dispaccio.Instance.ViewModelOneInstance.TMP_PART_CALD_EX?.ForceUPropertyChangedEvent();
        }

        public override void SetValore(object Key)
        {
            // As in the OBD class, -1 is ignored and any other key goes to all eight parameters,
            // followed by one Execute.
            if (SELTEFENConvert.ToInt32(Key) != -1)
            {
                Dispaccio.Instance.Plist.Add(ParametersNameList.RIT_COMM_TIME_0.ToString(), Key);
                Dispaccio.Instance.Plist.Add(ParametersNameList.RIT_COMM_TIME_1.ToString(), Key);
                Dispaccio.Instance.Plist.Add(ParametersNameList.RIT_COMM_TIME_2.ToString(), Key);
                Dispaccio.Instance.Plist.Add(ParametersNameList.RIT_COMM_TIME_3.ToString(), Key);
                Dispaccio.Instance.Plist.Add(ParametersNameList.RIT_COMM_TIME_4.ToString(), Key);
                Dispaccio.Instance.Plist.Add(ParametersNameList.RIT_COMM_TIME_5.ToString(), Key);
                Dispaccio.Instance.Plist.Add(ParametersNameList.RIT_COMM_TIME_6.ToString(), Key);
                Dispaccio.Instance.Plist.Add(ParametersNameList.RIT_COMM_TIME_7.ToString(), Key);
               

                Dispaccio.Instance.Plist.Execute();

            }
        }

        public override void SetOptions()
        {
            // Same switch logic as the OBD class: the list is rebuilt only when the value crosses
            // between -1 and a real value, or when no list exists yet.
            bool b1 = lastV == -1 && SELTEFENConvert.ToInt32(this.Value) != -1;
            bool b2 = lastV != -1 && SELTEFENConvert.ToInt32(this.Value) == -1;
            if (b1 || b2 || Options == null)
            {
                Options = new Dictionary<object, ComboboxItemDefinition>();
                lastV = SELTEFENConvert.ToInt32(this.Value);
            }

            if (Options.Count == 0)
            {
                // Unlike the OBD class, in the mixed state the list holds only the single -1
                // entry.
                if (SELTEFENConvert.ToInt32(this.Value) == -1)
                {
                    Options.Add(-1, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation(("txt_589"))));
                }
                else
                {
                    // Copies the entries one by one into this class's own dictionary instead of
                    // sharing RIT_COMM_TIME_0's. Any exception from Add is swallowed, and that
                    // entry is skipped.
                    foreach (var temp in Dispaccio.Instance.ViewModelOneInstance.RIT_COMM_TIME_0.Options)
                    {
                        try
                        {
                            Options.Add(temp.Key, temp.Value);
                        }
                        catch { }

                    }
                }

            }
        }

    }
    #endregion

    #region RISCINJTEMP
    /// <summary>
    /// Shows RISC_INJ_TEMP both as an on/off switch and as a raw value. Writing any value other
    /// than 127 also queues a derived MAX_TINJ_HEAT.
    /// </summary>
    public class ParametroEx_RISCINJTEMP : ParametroEx
    {
        public ParametroEx_RISCINJTEMP()
        {
            this.ParaNameList.Add(ParametersNameList.RISC_INJ_TEMP.ToString());

            Init();
        }

        public override bool ValueBool
        {
            // The switch reads as off only when the raw value is 127.
            get { return !(SELTEFENConvert.ToInt32(Value) == 127); }
            set { SetValore(value); }
        }


        public override void SetValore(object Key)
        {
            // A bool true selects the key of the second entry as Options enumerates it, and only
            // when there is more than one entry; otherwise the value stays K_Riscalda_OFF. Any
            // non-bool Key is sent as given.
            object riscinjtempValue = EnumConstByte.K_Riscalda_OFF;
            if (Key.GetType() == typeof(bool))
            {
                if (((bool)Key) == true)
                {
                    if (Options.Count > 1)
                    {
                        riscinjtempValue = Options.ToList()[1].Key;
                    }
                }
                else
                {
                    riscinjtempValue = EnumConstByte.K_Riscalda_OFF;
                }
            }
            else
            {
                riscinjtempValue = Key;
            }

            Dispaccio.Instance.Plist.Add(ParametersNameList.RISC_INJ_TEMP.ToString(), riscinjtempValue);

            if (SELTEFENConvert.ToInt32(riscinjtempValue) != 127)
            {
                // Half of MINON_INJ_GAS, rounded to a multiple of 16 with Math.Round's default
                // midpoint-to-even rule. Example: 1000 gives 500/16 = 31.25, then 31, then 496;
                // 1040 gives 32.5, which rounds to 32, then 512. This is the same formula as F2 in
                // ParametroEx_MAXTINJHEAT.SetOptions, so the written value equals the first option
                // offered to users below level 30.
                int ff = (int)(Math.Round(Dispaccio.Instance.ViewModelOneInstance.MINON_INJ_GAS.ValueDouble / 2 / 16, 0) * 16);
                Dispaccio.Instance.Plist.Add(ParametersNameList.MAX_TINJ_HEAT.ToString(), ff);
            }

            // A single Execute sends RISC_INJ_TEMP, plus MAX_TINJ_HEAT when it was queued.
            Dispaccio.Instance.Plist.Execute();
        }

    }
    #endregion

    #region MAXTINJHEAT
    /// <summary>
    /// Combo box for MAX_TINJ_HEAT. Its option list depends on the user level, on MINON_INJ_GAS and
    /// on the active dictionary, and visibility also depends on RISCINJTEMP_EX.
    /// </summary>
    public class ParametroEx_MAXTINJHEAT : ParametroEx
    {
        /// <summary>
        /// The MINON_INJ_GAS value that the current Options were built from.
        /// </summary>
        private double _lastV;

        public ParametroEx_MAXTINJHEAT()
        {
            this.ParaNameList.Add(ParametersNameList.MAX_TINJ_HEAT.ToString());
            this.ParaNameList.Add(ParametersNameList.RISC_INJ_TEMP.ToString());
            this.CheckVisibleUserLevelDB("MAXTINJHEAT_EX", EnumUserLevel.Expert);
            Init();
        }

        protected override void Calculate()
        {
            // SetOptions returns at once unless one of its inputs changed, so calling it on every
            // recalculation is cheap. The base value is computed next, then the options are
            // pushed.
            SetOptions();
            base.Calculate();

            
            ForceUpdateOptions();
        }

        public override void SetOptions()
        {
            // The list is rebuilt when there is none, or when the user level, MINON_INJ_GAS or the
            // dictionary code differs from what was recorded at the last build.
            if (Options == null || _userLevelOptions != Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel || _lastV != Dispaccio.Instance.ViewModelOneInstance.MINON_INJ_GAS.ValueDouble || _languageCreate != Dispaccio.Instance.DictionarInUse.CodDictionar)
            {
                _userLevelOptions = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel;
                _lastV = Dispaccio.Instance.ViewModelOneInstance.MINON_INJ_GAS.ValueDouble;
                _languageCreate = Dispaccio.Instance.DictionarInUse.CodDictionar;
                Options = new Dictionary<object, ComboboxItemDefinition>();
                // At level 30 and above there are 255 keys: 0, 16, and so on up to 4064. Each is
                // labeled in thousandths with two decimals, so i = 10 gives key 160 labeled
                // "0.16", using the current culture's decimal separator.
                if ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= 30)
                {
                    for (int i = 0; i < 255; i++)
                    {
                        var valueDouble = (i * 16) / 1000.0;
                        var valueText = valueDouble.ToString("0.00");
                        Options.Add(i * 16, new ComboboxItemDefinition(valueText));
                    }
                }
                else
                {
                    // Below level 30 there are three keys, at 1/2, 2/3 and the whole of
                    // MINON_INJ_GAS, each rounded to a multiple of 16. Example: 1200 gives 608
                    // (37.5 rounds to even 38), 800 and 1200.
                    int F2 = (int)(Math.Round(_lastV / 2 / 16, 0) * 16);
                    Options.Add(F2, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_062")));
                    int F3 = (int)(Math.Round(_lastV * 2 / 3 / 16, 0) * 16);
                    // Dictionary.Add throws on a duplicate key, so colliding keys are bumped by 1.
                    // Example: MINON_INJ_GAS 0 gives F2 0, F3 1 and F4 2.
                    if (F3 == F2)
                        F3 = F3 + 1;
                    Options.Add(F3, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_121")));
                    int F4 = (int)(Math.Round(_lastV / 16, 0) * 16);
                    if (F4 == F2)
                        F4 = F4 + 1;
                    if (F4 == F3)
                        F4 = F4 + 1;
                    // F4 is capped at 4080, which is 255 times 16. The cap is applied after the
                    // bumps.
                    if (F4 > 4080)
                    {
                        F4 = 4080;
                    }
                    Options.Add(F4, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_061")));
                }
            }
        }

        public override bool Visible
        {
            get
            {
                // A parameter that does not exist is never shown. Below level 30, it also needs
                // RISCINJTEMP_EX switched on and the user at VisibleUserLevel or above.
                bool ret = this.Exist;
                if (ret)
                {
                    if ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel < 30)
                        ret = Dispaccio.Instance.ViewModelOneInstance.RISCINJTEMP_EX.ValueBool && (int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= (int)this.VisibleUserLevel;

                }
                return ret;
            }
        }
    }
    #endregion

    #region RISCINJTEMP gc006
    /// <summary>
    /// Wraps RISC_INJ_TEMP again with a different visibility rule: shown when RISCINJTEMP_EX is on
    /// or when the user reaches VisibleUserLevel. This is an OR, where MAXTINJHEAT uses an AND.
    /// </summary>
    public class ParametroEx_RISCINJTEMP_gc006 : ParametroEx
    {
        //solo per il gc006
        public ParametroEx_RISCINJTEMP_gc006()
        {
            this.ParaNameList.Add(ParametersNameList.RISC_INJ_TEMP.ToString());
            this.CheckVisibleUserLevelDB("gc006", EnumUserLevel.Expert); 
            Init();
        }

        public override bool Visible
        {
            get
            {
                return Dispaccio.Instance.ViewModelOneInstance.RISCINJTEMP_EX.ValueBool || (int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= (int)this.VisibleUserLevel;
            }
        }

    }
    #endregion
    #region RISCINJTEMP gc113
    /// <summary>
    /// Lists no parameter names; visibility depends only on the user level against
    /// VisibleUserLevel.
    /// </summary>
    public class ParametroEx_RISCINJTEMP_gc113 : ParametroEx
    {
        //solo per il gc113
        public ParametroEx_RISCINJTEMP_gc113()
        {
            this.CheckVisibleUserLevelDB("gc113", EnumUserLevel.Expert);
            Init();
        }

        public override bool Visible
        {
            get
            {
                return (int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= (int)this.VisibleUserLevel;
            }
        }

    }
    #endregion

    #region ParametroEx_RISCINJTEMP_ALL
        /// <summary>
        /// Lists no parameter names and is always visible.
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
    #endregion


    #region PART_CALD_MASK
    /// <summary>
    /// Wrapper for PART_CALD_MASK. It is editable while the RIT_COMM_TIME group agrees, meaning
    /// RITCOMMTIMESAME_EX is not -1; a mixed group leaves it editable only at user level 100 and
    /// above.
    /// </summary>
    public class ParametroEx_PARTCALDMASK_EX : ParametroEx
    {
        public ParametroEx_PARTCALDMASK_EX()
        {
            this.ParaNameList.Add(ParametersNameList.PART_CALD_MASK.ToString());

            Init();
        }

        public override bool Enabled
        {
            get
            {
                bool ret = Dispaccio.Instance.ViewModelOneInstance.RITCOMMTIMESAME_EX.ValueDouble > -1;
                if (!ret)
                    ret = (int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= 100;
                return ret;

            }
        }
    }
    #endregion

    #region TMP_PART_CALD_EX
    public class ParametroEx_TMP_PART_CALD_EX : ParametroEx
    {
        public ParametroEx_TMP_PART_CALD_EX()
        {
            this.ParaNameList.Add(ParametersNameList.TMP_PART_CALD.ToString());
            this.ParaNameList.Add(ParametersNameList.PART_CALD_MASK.ToString());
            Init();
            SetOptions();
        }

        public override bool Visible
        {
            get
            {
                // visibleLevel defaults to SuperExpert and is overridden by a positive
                // VisibleUserLevel in the DistributionComponentUIList entry named
                // "TMP_PART_CALD_EX". When the group agrees, the wrapper is shown only if
                // PART_CALD_MASK is on and the user reaches that level.
                bool ret = Dispaccio.Instance.ViewModelOneInstance.RITCOMMTIMESAME_EX.ValueDouble > -1;
                EnumUserLevel visibleLevel = EnumUserLevel.SuperExpert;
                if (ret)
                {
                    var dcui = Dispaccio.Instance.DistributionComponentUIList.FirstOrDefault(x => x.CodComponent == "TMP_PART_CALD_EX");
                    if (dcui != null && dcui.VisibleUserLevel > 0)
                        visibleLevel = (EnumUserLevel)dcui.VisibleUserLevel;
                    ret = Dispaccio.Instance.ViewModelOneInstance.PART_CALD_MASK.ValueBool && (int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= (int)visibleLevel;
                }
                // Level 100 and above always sees the field, whatever the group or the mask says.
                if (!ret)
                    ret = (int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= 100;
                return ret;
            }
        }

        public override bool Enabled
        {
            get
            {
                // Editing needs level 30, independent of whether the field is visible.
                return (int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= 30;
            }
        }

    }
    #endregion

    #region ADDINJBENZ
    /// <summary>
    /// Converts the raw ADDINJBENZ byte to a signed value and back, scaled by 1000/32.
    /// </summary>
    public class ParametroEx_ADDINJBENZ : ParametroEx
    {
        public ParametroEx_ADDINJBENZ()
        {
            this.ParaNameList.Add(ParametersNameList.ADDINJBENZ.ToString());
            Init();
            SetOptions();
        }

        protected override void Calculate()
        {
            int adInj = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.ADDINJBENZ.Value);
            // The raw value is read as a signed byte, so 128 to 255 map to -128 to -1.
            if (adInj > 127)
                adInj -= 256;
            // Integer division truncates toward zero. Example: raw 250 gives -6, then -6000/32 =
            // -187.5, which truncates to -187; raw 10 gives 10000/32 = 312. Rounding in SetValore
            // turns both back into the same raw bytes.
            adInj = (adInj * 1000) / 32;
            ValueInternal = adInj;
        }

        /// <summary>
        /// The reverse scaling: the value times 32, divided by 1000 and rounded, then negatives are
        /// stored as a byte. Example: -187 gives -5984 / 1000 = -5.984, rounded to -6, stored as 250.
        /// </summary>
        public override void SetValore(object Key)
        {
            int adInj = SELTEFENConvert.ToInt32(Key);
            adInj = (int)Math.Round((adInj * 32) / 1000.0);
            if (adInj < 0)
                adInj += 256;
            // Sends the single parameter directly through MotoreComunicazione rather than queuing
            // it in Plist.
            Dispaccio.Instance.MotoreComunicazione.RichiestaAggiornamentoParametro(adInj, ParaNameList[0]);
        }
    }
    #endregion

    #region TEMPOFORZACOM
    /// <summary>
    /// Wraps TEMPO_FORZA_COM, whose options are in units of 1000 raw counts. The key 1638375 is
    /// passed through unscaled in both directions.
    /// </summary>
    public class ParametroEx_TEMPOFORZACOM : ParametroEx
    {
        public ParametroEx_TEMPOFORZACOM()
        {
            this.ParaNameList.Add(ParametersNameList.TEMPO_FORZA_COM.ToString());
            Init();
            SetOptions();
        }

        public override KeyValuePair<object, ComboboxItemDefinition> SelectedValue
        {
            get
            {
                var value = Value;
                var vv = value?.ToString();
                // Example: raw 45000 gives "45", which matches option key 45. Keys are compared as
                // strings, so the key's boxed type does not matter.
                if (value != null && (int)value != 1638375)
                {
                    vv = (SELTEFENConvert.ToInt32(value) / 1000).ToString();
                }


                var retValue = new KeyValuePair<object, ComboboxItemDefinition>();
                if (value != null)
                {
                    retValue = Options.FirstOrDefault(x => x.Key.ToString() == vv.ToString());
                }
                return retValue;
            }
            set
            {
                if (value.Key != null)
                {
                    var vv = SELTEFENConvert.ToInt32(value.Key);
                    // Multiplies by 1000 on the way back, so option 45 is written as 45000.
                    if (vv != 1638375)
                    {
                        vv *= 1000;
                    }
                    SetValore(vv);
                }
            }
        }

        public override void SetValore(object Key)
        {
            Dispaccio.Instance.MotoreComunicazione.RichiestaAggiornamentoParametro(Key, ParaNameList[0]);
        }

        public override void SetOptions()
        {
            // Only the distribution code "21MELDEVELTA200_H" gets this fixed list: the special
            // key, then 0 to 1500. Every other distribution uses the base options.
            if (Dispaccio.Instance.DistributionInUse.CodDistribution == "21MELDEVELTA200_H")
            {
                if (Options == null)
                    Options = new Dictionary<object, ComboboxItemDefinition>();
                // Clear is needed because Options can already hold entries from an earlier call,
                // and Add would throw on a repeated key.
                Options.Clear();
                Options.Add(1638375, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation(("txt_035"))));
                for (int i = 0; i <= 1500; i++)
                {
                    Options.Add(i, new ComboboxItemDefinition(i.ToString())); ;
                }
            }
            else
            {
                base.SetOptions();
            }
        }
    }
        #endregion

        #region STACCAPOMPA
        /// <summary>
        /// Wraps ABILSTACCAPOMPA_MASK as a switch that cannot be turned on while SERVIZI_MASK is
        /// on.
        /// </summary>
        public class ParametroEx_STACCAPOMPA : ParametroEx
    {
        public ParametroEx_STACCAPOMPA()
        {
          this.ParaNameList.Add(ParametersNameList.ABILSTACCAPOMPA_MASK.ToString());
            Init();
        }

        protected override void Calculate()
        {
            ValueInternal = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.ABILSTACCAPOMPA_MASK.Value);
        }

        public override void SetValore(object Key)
        {
            // A refused request is dropped silently, with no error. Switching off is always sent.
            bool sendCmnd = true;
            //1021 02 servizi acceso non si può settare stacca pompa
            if (SELTEFENConvert.ToBoolean(Key))
            {
                sendCmnd = !Dispaccio.Instance.ViewModelOneInstance.SERVIZI_MASK.ValueBool;
            }
            if (sendCmnd)
                Dispaccio.Instance.MotoreComunicazione.RichiestaAggiornamentoParametro(Key, ParaNameList[0]);
        }

        public override bool Enabled
        {
            get
            {
                // Enabled follows the same SERVIZI_MASK check that SetValore applies.
                if (Dispaccio.Instance.ViewModelOneInstance.SERVIZI_MASK.ValueBool)
                    return false;
                else
                    return true;
            }
        }
    }

    #endregion   

    #region ABILULTRALOWPOWER_MASK_EX
    /// <summary>
    /// Wraps ABILULTRALOWPOWER_MASK with the base behavior only.
    /// </summary>
    public class ParametroEx_ABILULTRALOWPOWER_MASK_EX : ParametroEx
    {
        public ParametroEx_ABILULTRALOWPOWER_MASK_EX()
        {            
            ParaNameList.Add(ParametersNameList.ABILULTRALOWPOWER_MASK.ToString());
            Init();
        }
    }
    #endregion

    #region TIPOSENSMAP
    /// <summary>
    /// Selects the pressure sensor type. Writing it also sends that sensor's limits and calibration
    /// values and, when the sensor has one, its integrated gas temperature sensor.
    /// </summary>
    public class ParametroEx_TIPOSENSMAP : ParametroEx
    {
        public ParametroEx_TIPOSENSMAP()
        {
            this.ParaNameList.Add(ParametersNameList.TIPO_SENS_MAP.ToString());
    
            Init();
            SetOptions();
        }

        public override void SetOptions()
        {
            // Builds a new dictionary on every call, so nothing carries over between calls.
            Options = new Dictionary<object, ComboboxItemDefinition>();
            Options.Clear();
            if (Dispaccio.Instance.ViewModelOneInstance != null)
            {
                foreach (var pressureSensor in Dispaccio.Instance.PressureSensorList)
                {
                    // Distribution "00FENTALIA_MANUALE" lists every sensor. Elsewhere, only
                    // sensors whose UserLevelMin is within the user level are listed, plus the
                    // currently selected one shown in red, so the current value still displays.
                    if (Dispaccio.Instance.DistributionInUse.CodDistribution != "00FENTALIA_MANUALE")
                    {
                        if (pressureSensor.UserLevelMin <= (int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel)
                        {
                            Options.Add(pressureSensor.CodPressureSensor, new ComboboxItemDefinition(pressureSensor.Name));
                        }
                        else if (Dispaccio.Instance.ViewModelOneInstance.TIPO_SENS_MAP.Value != null && pressureSensor.CodPressureSensor == Dispaccio.Instance.ViewModelOneInstance.TIPO_SENS_MAP.Value.ToString())
                        {
                            Options.Add(pressureSensor.CodPressureSensor, new ComboboxItemDefinition(pressureSensor.Name, System.Drawing.Color.Red));
                        }
                    }
                    else
                        Options.Add(pressureSensor.CodPressureSensor, new ComboboxItemDefinition(pressureSensor.Name));
                }
            }
        }

        public override void SetValore(object Key)
        {
            // Key must match a CodPressureSensor, because ps is dereferenced below without a
            // check.
            PressureSensor ps = Dispaccio.Instance.PressureSensorList.FirstOrDefault(x => x.CodPressureSensor == Key.ToString());

            TemperatureSensor tmpsensor = Dispaccio.Instance.GasTemperatureSensorList.FirstOrDefault(x => x.CodSensor == ps.IntegratedGasTemperatureSensorId);
            if (tmpsensor != null)
            {
                // The gas temperature sensor is set only when SELRPMTEMP1 does not exist or
                // FILO_RPM_MASK is on.
                if (!Dispaccio.Instance.ViewModelOneInstance.SELRPMTEMP1.Exist || Dispaccio.Instance.ViewModelOneInstance.FILO_RPM_MASK.ValueBool)
                {
                    Dispaccio.Instance.ViewModelOneInstance.TIPOSENSTEMGAS_EX.SetValore(tmpsensor.CodSensor);
                }
            }

            // The sensor code and its eight limit and calibration values are queued together and
            // sent by one Execute.
            Dispaccio.Instance.Plist.Add(ParametersNameList.TIPO_SENS_MAP.ToString(), Key);
            Dispaccio.Instance.Plist.Add(ParametersNameList.PRESMAPTHLOW.ToString(), ps.LIM_MAP_LOW);
            Dispaccio.Instance.Plist.Add(ParametersNameList.PRESMAPTHHIGH.ToString(), ps.LIM_MAP_HIG);
            Dispaccio.Instance.Plist.Add(ParametersNameList.PRESPRESSTHLOW.ToString(), ps.LIM_PRESS_LOW);
            Dispaccio.Instance.Plist.Add(ParametersNameList.PRESPRESSTHHIGH.ToString(), ps.LIM_PRESS_HIG);
            Dispaccio.Instance.Plist.Add(ParametersNameList.PRESMAPM.ToString(), ps.MAP_M);
            Dispaccio.Instance.Plist.Add(ParametersNameList.PRESMAPQ.ToString(), ps.MAP_Q);
            Dispaccio.Instance.Plist.Add(ParametersNameList.PRESPRESM.ToString(), ps.PRESS_M);
            Dispaccio.Instance.Plist.Add(ParametersNameList.PRESPRESQ.ToString(), ps.PRESS_Q);
            Dispaccio.Instance.Plist.Execute();
        }

        public override string ValueMeasure
        {
            get
            {
                // Shows the selected option's text, or "---" when no option matches the value.
                string ret = "---";
                if (this.SelectedValue.Value != null)
                {
                    ret = this.SelectedValue.Value.Value;
                }
                return ret;
            }
        }
    }
    #endregion
}

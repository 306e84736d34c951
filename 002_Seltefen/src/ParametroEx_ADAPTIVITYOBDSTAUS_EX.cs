/*
 * Derives the status codes, LED values, colour names, enable flags and texts shown on an OBD
 * adaptivity panel from parameter values held in Dispaccio.Instance.ViewModelOneInstance. Each
 * class fills ParaNameList with the parameters it is tied to and then calls Init. Writes follow
 * one pattern: SetValore adds name/value pairs to Dispaccio.Instance.Plist, and nothing is sent
 * until Plist.Execute runs. ParametroEx_OBDRESETERRORIMODE folds two OBD capability bits and three
 * enable masks into a mode from 0 to 12, and the OBDSWICTHTOBENZ, OBDSELECTIVERESET and
 * OBDSPIAPERM classes read that mode rather than the masks. When a change is refused, the control
 * is put back by raising the change event of the underlying mask parameter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Seltefen.Common;
using Seltefen.Priv;
using Seltefen.Models;

namespace Seltefen
{
    /// <summary>
    /// Three-way selector over ADAT_MASK, OBD_MASK and OBD_MON_MASK: 0 turns both masks off, 1
    /// turns both on with the monitor bit set, and 2 turns both on without it. Calculate reads this
    /// state back from the masks, and SetValore writes it.
    /// </summary>
    public class ParametroEx_ADAPTIVITYOBDSTAUS_EX : ParametroEx
    {
        public ParametroEx_ADAPTIVITYOBDSTAUS_EX()
        {
            ParaNameList.Add("ADAT_MASK");
            ParaNameList.Add("OBD_MASK");
            ParaNameList.Add("OBD_MON_MASK");
            Description = "txt_246";
            CheckEnabledUserLevelDB("ADAPTIVITYOBDSTAUS_EX", EnumUserLevel.Standard);
            Init();
            SetOptions();
        }


        /// <summary>
        /// Clears before adding, because Dictionary.Add throws on a duplicate key and this override
        /// can run again after the constructor.
        /// </summary>
        public override void SetOptions()
        {
            if (Options == null)
            {
                Options = new Dictionary<object, ComboboxItemDefinition>();
            }
            Options.Clear();
            Options.Add(0, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_266")));
            Options.Add(1, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_340")));
            Options.Add(2, new ComboboxItemDefinition(Dispaccio.Instance.GetTranslation("txt_341")));
        }

        protected override void Calculate()
        {
            // Stays -1 when the firmware hardware has no OBD or when ADAT_MASK and OBD_MASK
            // disagree. No option has that key, so SelectedValue and ValueMeasure show nothing for
            // it.
            int _res = -1;
            if (Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware.OBD)
            {
                bool _ADAtiv = Dispaccio.Instance.ViewModelOneInstance.ADAT_MASK.ValueBool;
                bool _OBDAtiv = Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool;
                bool _OBDMon = Dispaccio.Instance.ViewModelOneInstance.OBD_MON_MASK.ValueBool;
                if (!_ADAtiv && !_OBDAtiv)
                {
                    _res = 0;
                }
                else if (_ADAtiv && _OBDAtiv)
                {
                    if (_OBDMon)
                    {
                        _res = 1;
                    }
                    else
                    {
                        _res = 2;
                    }
                }
            }
            ValueInternal = _res;
        }

        #region Proprietà visuali
        public override KeyValuePair<object, ComboboxItemDefinition> SelectedValue
        {
            get
            {
                var _val = new KeyValuePair<object, ComboboxItemDefinition>();
                try
                {
                    // Picks the option by its position in Options, not by its key. A Value of -1
                    // makes ElementAt throw, and the empty catch then returns a default pair whose
                    // key and definition are null.
                    _val = Options.ElementAt(Value.ToInt32());
                }
                catch { }

                return _val;
            }
            set
            {
                base.SelectedValue = value;
            }
        }


        #endregion

        #region Funzioni di esecuzione

        public override void SetValore(object Key)
        {
            Shared _shared = new Shared();

            bool _set = true;
            // Only Key 2 is checked, and only the first matching case runs. The first refuses when
            // ADAPTIVITYMAPSTAUS_EX is 1, the second refuses when OBD PID 0x06 has no index, and
            // the third asks whether MAPVACMODE may be turned off.
            if (Key.ToInt32() == 2 &&
                Dispaccio.Instance.ViewModelOneInstance.ADAPTIVITYMAPSTAUS_EX.Value.ToInt32() == 1)
            {
                _set = false;
                Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_342"), true);
                // The refused choice is still showing in the control, so ResetValue raises the
                // ADAT_MASK change event later to redraw it. SetApartmentState has to come before
                // Start, because .NET rejects it on a thread that has already started.
                Thread t = new Thread(new ThreadStart(ResetValue)) { IsBackground = true, Priority = ThreadPriority.Highest };
                t.SetApartmentState(ApartmentState.STA);
                t.Start();
            }
            else if (Key.ToInt32() == 2 && _shared.OBDPIDIndex(0x06) == -1)
            {
                _set = false;
                Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_343"), true);
                Thread t = new Thread(new ThreadStart(ResetValue)) { IsBackground = true, Priority = ThreadPriority.Highest };
                t.SetApartmentState(ApartmentState.STA);
                t.Start();
            }
            else if (Key.ToInt32() == 2 && Dispaccio.Instance.ViewModelOneInstance.MAPVACMODE.ValueBool == true)
            {
                // If the user confirms, MAPVACMODE=false goes into the same Plist batch as the
                // masks below. If the user declines, nothing is queued and the control is reset.
                if (Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(Dispaccio.Instance.GetTranslation("txt_514"), 1))
                {
                    Dispaccio.Instance.Plist.Add("MAPVACMODE", false);
                }
                else
                {
                    _set = false;
                    Thread t = new Thread(new ThreadStart(ResetValue)) { IsBackground = true, Priority = ThreadPriority.Highest };
                    t.SetApartmentState(ApartmentState.STA);
                    t.Start();
                }
            }

            if (_set)
            {
                // Inverse of Calculate: Key 1 gives monitor true and both masks true, Key 2 gives
                // monitor false and both masks true, and Key 0 gives all three false.
                Dispaccio.Instance.Plist.Add("OBD_MON_MASK", (Key.ToInt32() == 1));
                Dispaccio.Instance.Plist.Add("OBD_MASK", (Key.ToInt32() > 0));
                Dispaccio.Instance.Plist.Add("ADAT_MASK", (Key.ToInt32() > 0));
                // TIMER_ADAT is set to 0xFFFF on every accepted change, whatever the key.
                Dispaccio.Instance.Plist.Add("TIMER_ADAT", 0xFFFF);
                if (Key.ToInt32() == 2)
                {
                    // Only the move to mode 2 erases the map. The null-conditional operator skips
                    // this when LineCampGas is null.
                    Dispaccio.Instance.ViewModelOneInstance.LineCampGas?.EraseMap();
                }
                // A positive MAX_ORE_ADAT is written back unchanged, while zero or a negative
                // value is replaced by 0xFFFF. For example 0 becomes 65535 and 40 stays 40.
                var _respmax = Dispaccio.Instance.ViewModelOneInstance.MAX_ORE_ADAT.Value.ToInt32();
                if (_respmax > 0)
                {
                    Dispaccio.Instance.Plist.Add("MAX_ORE_ADAT", _respmax);
                }
                else
                {
                    Dispaccio.Instance.Plist.Add("MAX_ORE_ADAT", 0xFFFF);
                }
                // Gets true only for Key 0. It runs before Execute, and RefreshAdatBoxOBD runs
                // after it.
                _shared.AccodaMascheraBitOBD(Key.ToInt32() == 0);
                Dispaccio.Instance.Plist.Execute();
                _shared.RefreshAdatBoxOBD();
            }
        }

        private void ResetValue()
        {
            // Runs on the background thread started by SetValore. The 500 ms pause lets the
            // refused selection settle before the ADAT_MASK change event is raised. The event is
            // raised only when GetMessageParameter returns an existing parameter.
            Thread.Sleep(500);
            var pm = Dispaccio.Instance.GetMessageParameter("ADAT_MASK");
            if (pm.Exist())
            {
                pm.DoChangeEvent(true);
            }
        }

        #endregion

        #region Proprietà bool (attivo, abilitato, ecc. )
        public override bool Enabled
        {
            get
            {
                // False in state 0 and true in states 1, 2 and -1, provided the user level reaches
                // the level set through CheckEnabledUserLevelDB.
                return (Value.ToInt32() != 0) && ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= (int)EnabledUserLevel);
            }
        }
        #endregion

        #region Descrizione
        public string Brush
        {
            get
            {
                // Recalculates before reading Value, so the colour reflects the current masks.
                // That means a read of this getter also updates ValueInternal. State 1 is yellow,
                // 2 is green, and 0 or -1 is transparent.
                Calculate();
                var _res = Value.ToInt32();
                if (_res == 1)
                {
                    return "GialloAcceso";
                }
                else if (_res == 2)
                {
                    return "VerdeAcceso";
                }
                return "Transparent";
            }
            set
            {
            }
        }

        public override string ValueMeasure
        {
            get
            {
                ComboboxItemDefinition _opt;
                // The key is looked up as a boxed int. It matches keys 0, 1 and 2, and -1 gives an
                // empty string.
                return Options.TryGetValue(Value.ToInt32(), out _opt) ? _opt.Value : string.Empty;
            }
        }

        #endregion

        #region MyRegion

        public override bool ValueBool
        {
            get
            {
                // Reports the inverse of OBD_MASK, not the selector state. The setter ignores any
                // value.
                return !Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool;
            }
            set
            {
            }
        }

        #endregion
    }

    /// <summary>
    /// LED value: 1 only when both OBD_MASK and STATUSOBDCOM_MASK are on, otherwise 0.
    /// </summary>
    public class ParametroEx_ADAPTIVITIOBDLED : ParametroEx
    {
        public ParametroEx_ADAPTIVITIOBDLED()
        {
            ParaNameList.Add("STATUSOBDCOM_MASK");
            ParaNameList.Add("OBD_MASK");
            Init();
        }

        #region Settaggio dei valori

        public override double ValueDouble
        {
            get
            {
                double _val = 1;
                if (!Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool
                    || !Dispaccio.Instance.ViewModelOneInstance.STATUSOBDCOM_MASK.ValueBool)
                {
                    _val = 0;
                }
                return _val;
            }
        }

        #endregion
    }




    /// <summary>
    /// Stability indicator. 0 means all conditions are met, 1 means OBDC_SLOWE_MASK, OBD_MASK or
    /// VK_MASK is off, and 2 means those are on but RPM or vacuum is not OK.
    /// </summary>
    public class ParametroEx_ADAPTIVITYOBDSTABILITY_EX : ParametroEx
    {
        public ParametroEx_ADAPTIVITYOBDSTABILITY_EX()
        {
            ParaNameList.Add("OBDC_SLOWE_MASK");
            ParaNameList.Add("OBD_MASK");
            ParaNameList.Add("VK_MASK");
            ParaNameList.Add("TEMP_1");
            ParaNameList.Add("TEMPER_ADAT");
            ParaNameList.Add("OBDC_RPMOK_MASK");
            ParaNameList.Add("OBDC_VACOK_MASK");
            Init();
            // Set after Init, so the state is -1 until Calculate first runs. Brush shows that
            // state as green.
            ValueInternal = -1;
        }

        protected override void Calculate()
        {
            ValueInternal = 0;
            // The first group takes priority. With OBD_MASK off and OBDC_RPMOK_MASK also off, the
            // result is 1, not 2.
            if (!Dispaccio.Instance.ViewModelOneInstance.OBDC_SLOWE_MASK.ValueBool
                || !Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool
                || !Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool)
            {
                ValueInternal = 1;
            }
            else if (!Dispaccio.Instance.ViewModelOneInstance.OBDC_RPMOK_MASK.ValueBool
                || !Dispaccio.Instance.ViewModelOneInstance.OBDC_VACOK_MASK.ValueBool)
            {
                ValueInternal = 2;
            }
        }

        #region Descrizione
        public override string Description
        {
            get
            {
                var _descr = Dispaccio.Instance.GetTranslation("txt_252");
                var _valor = Value;
                // For state 1 the text names the first failing cause in a fixed order: OBD_MASK
                // off, then VK_MASK off, then TEMP_1 below TEMPER_ADAT, and anything else gets
                // txt_257. The setter ignores any value.
                if (Value.ToInt32() == 1)
                {
                    if (!Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool)
                    {
                        _descr = Dispaccio.Instance.GetTranslation("txt_254");
                    }
                    else if (!Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool)
                    {
                        _descr = Dispaccio.Instance.GetTranslation("txt_255");
                    }
                    else if (Dispaccio.Instance.ViewModelOneInstance.TEMP_1.Value.ToInt32() < Dispaccio.Instance.ViewModelOneInstance.TEMPER_ADAT.Value.ToInt32())
                    {
                        _descr = Dispaccio.Instance.GetTranslation("txt_256");
                    }
                    else
                    {
                        _descr = Dispaccio.Instance.GetTranslation("txt_257");
                    }
                }
                else if (Value.ToInt32() == 2)
                {
                    _descr = Dispaccio.Instance.GetTranslation("txt_253");
                }
                return _descr;
            }
            set
            {
            }
        }

        public string Brush
        {
            get
            {
                // Green is the default, so both 0 and -1 show green.
                string _brush = "VerdeAcceso";
                var _valor = Value;
                if (Value.ToInt32() == 1)
                {
                    _brush = "RossoAcceso";
                }
                else if (Value.ToInt32() == 2)
                {
                    _brush = "GialloAcceso";
                }
                return _brush;
            }
        }
        #endregion
    }

    /// <summary>
    /// Button that is enabled only when OBD_MASK is on and the user level meets the configured
    /// level. ParaNameList also includes every name from OBDRESETERRORIMODE.
    /// </summary>
    public class ParametroEx_ADAPTIVITYMILBUTTON_EX : ParametroEx
    {
        public ParametroEx_ADAPTIVITYMILBUTTON_EX()
        {
            ParaNameList.Add("OBD_MASK");
            ParaNameList.AddRange(Dispaccio.Instance.ViewModelOneInstance.OBDRESETERRORIMODE.ParaNameList);
            ParaNameList.Add("ABILERASEKEYOFF_MASK");
            ParaNameList.Add("ABILERASEKEYON_MASK");
            CheckEnabledUserLevelDB("ADAPTIVITYMILBUTTON_EX", EnumUserLevel.Standard);
            Description = "txt_327";
            Init();
        }

        public override bool Enabled
        {
            get
            {
                bool _res = false;
                if (((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= (int)EnabledUserLevel)
                    && Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool)
                {
                    // At user level 30 or above the next four checks are skipped. Below level 30,
                    // any one of OBDSELECTIVERESET, OBDSWICTHTOBENZ, ABILERASEKEYOFF_MASK or
                    // ABILERASEKEYON_MASK being on disables the button.
                    if ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= 30
                    || (!Dispaccio.Instance.ViewModelOneInstance.OBDSELECTIVERESET.ValueBool
                        && !Dispaccio.Instance.ViewModelOneInstance.OBDSWICTHTOBENZ.ValueBool
                        && !Dispaccio.Instance.ViewModelOneInstance.ABILERASEKEYOFF_MASK.ValueBool
                        && !Dispaccio.Instance.ViewModelOneInstance.ABILERASEKEYON_MASK.ValueBool))
                    {
                        _res = true;
                    }
                }
                return _res;
            }
        }
    }

    /// <summary>
    /// Combines capability and enable bits into a mode from 1 to 12, or 0 when OBD_PID00_A has no
    /// value. The OBDSWICTHTOBENZ, OBDSELECTIVERESET and OBDSPIAPERM classes read their state from
    /// this mode.
    /// </summary>
    public class ParametroEx_OBDRESETERRORIMODE : ParametroEx
    {
        public ParametroEx_OBDRESETERRORIMODE()
        {
            ParaNameList.Add("OBD_PID00_A");
            ParaNameList.Add("ABILERASESELECTERROR_MASK");
            ParaNameList.Add("ABILOBDRETBENZ_MASK");
            ParaNameList.Add("ABILERASEFULLERR_MASK");
            Init();
        }

        protected override void Calculate()
        {
            var _valbyte = 0;
            if (Dispaccio.Instance.ViewModelOneInstance.OBD_PID00_A.Value != null)
            {
                var shd = new Shared();
                // A BitArray built from one byte puts the least significant bit at index 0, so
                // ba[7] is the 0x80 bit of OBD_PID00_A.
                BitArray ba = new BitArray(new byte[] { (byte)Dispaccio.Instance.ViewModelOneInstance.OBD_PID00_A.Value });
                bool bitOBD7 = ba[7];
                bool bitOBD9 = shd.OBDPIDIndex(1) != -1;
                bool bitERASESELECTERROR = Dispaccio.Instance.ViewModelOneInstance.ABILERASESELECTERROR_MASK.ValueBool;
                bool bitOBDRETBENZ = Dispaccio.Instance.ViewModelOneInstance.ABILOBDRETBENZ_MASK.ValueBool;
                bool bitERASEFULLERR = Dispaccio.Instance.ViewModelOneInstance.ABILERASEFULLERR_MASK.ValueBool;
                byte[] _res = new byte[] { 0 };
                // CopyTo into a byte puts element 0 in bit 0. That gives _val = OBD7*1 + OBD9*2 +
                // ERASESELECTERROR*4 + OBDRETBENZ*8 + ERASEFULLERR*16, a number from 0 to 31.
                var ba2 = new BitArray(new bool[] { bitOBD7, bitOBD9, bitERASESELECTERROR,
                    bitOBDRETBENZ, bitERASEFULLERR, false, false, false });
                ba2.CopyTo(_res, 0);
                var _val = _res[0];
                // Every value from 0 to 31 has a case. For example, OBD7 with OBDRETBENZ and
                // ERASEFULLERR gives 1+8+16 = 25, which is mode 4. The mode has ERASESELECTERROR
                // set exactly in modes 5–9, OBDRETBENZ set exactly in modes 3, 4, 7, 8, 10 and 11,
                // and ERASEFULLERR set exactly in modes 2, 4, 6, 8 and 11.
                switch (_val)
                {
                    case 0:
                    case 1:
                    case 2:
                        _valbyte = 1;
                        break;
                    case 16:
                    case 17:
                    case 18:
                    case 19:
                        _valbyte = 2;
                        break;
                    case 8:
                    case 9:
                    case 10:
                        _valbyte = 3;
                        break;
                    case 24:
                    case 25:
                    case 26:
                        _valbyte = 4;
                        break;
                    case 4:
                    case 5:
                    case 6:
                        _valbyte = 5;
                        break;
                    case 20:
                    case 21:
                    case 22:
                    case 23:
                        _valbyte = 6;
                        break;
                    case 12:
                    case 13:
                    case 14:
                    case 15:
                        _valbyte = 7;
                        break;
                    case 28:
                    case 29:
                    case 30:
                    case 31:
                        _valbyte = 8;
                        break;
                    case 7:
                        _valbyte = 9;
                        break;
                    case 11:
                        _valbyte = 10;
                        break;
                    case 27:
                        _valbyte = 11;
                        break;
                    // Both capability bits on with no enable mask gives value 3, which is mode 12.
                    // Modes 9, 10 and 11 cover the same capability bits combined with single mask
                    // patterns.
                    case 3:
                        _valbyte = 12;
                        break;
                }
            }
            ValueInternal = _valbyte;
        }
    }

    /// <summary>
    /// Checkbox for ABILOBDRETBENZ_MASK. It reads its state from the OBDRESETERRORIMODE mode
    /// instead of the mask itself.
    /// </summary>
    public class ParametroEx_OBDSWICTHTOBENZ : ParametroEx
    {
        public ParametroEx_OBDSWICTHTOBENZ()
        {
            ParaNameList.AddRange(Dispaccio.Instance.ViewModelOneInstance.OBDRESETERRORIMODE.ParaNameList);
            Description = "txt_360";
            Init();
        }

        public override bool Enabled
        {
            get
            {
                // Enabled in the modes where OBDRETBENZ is set, and also in modes 9 and 12.
                int _selViwMode = Dispaccio.Instance.ViewModelOneInstance.OBDRESETERRORIMODE.Value.ToInt32();
                return (_selViwMode == 3) || (_selViwMode == 4) || (_selViwMode == 7) || (_selViwMode == 8) || (_selViwMode == 9)
                    || (_selViwMode == 10) || (_selViwMode == 11) || (_selViwMode == 12);
            }
        }

        public override object Value
        {
            get
            {
                int _selViwMode = Dispaccio.Instance.ViewModelOneInstance.OBDRESETERRORIMODE.Value.ToInt32();
                // True exactly in the modes where ABILOBDRETBENZ_MASK is set, as traced in the
                // OBDRESETERRORIMODE switch. Mode 0 gives false.
                return (_selViwMode == 3) || (_selViwMode == 4) || (_selViwMode == 7) || (_selViwMode == 8) || (_selViwMode == 10) || (_selViwMode == 11);
            }
        }

        #region Visibilità

        public override bool Visible
        {
            get
            {
                return Dispaccio.Instance.ViewModelOneInstance.ABILOBDRETBENZ_MASK.Exist;
            }
        }

        #endregion

        #region Funzioni di esecuzione

        public override void SetValore(object Key)
        {
            // Queued first. Everything below is added to the same Plist batch before Execute.
            Dispaccio.Instance.Plist.Add("ABILOBDRETBENZ_MASK", Key);
            if (Key.ToBoolean())
            {
                var trovatoNonZero = false;
                // Covers ERRORESELETTIVO_12 through ERRORESELETTIVO_24, thirteen parameters
                // formatted with two digits. The loop stops at the first nonzero value.
                for (int i = 12; i <= 24; i++)
                {
                    if (Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("ERRORESELETTIVO_" + i.ToString("00")).Value.ToInt32() != 0)
                    {
                        trovatoNonZero = true;
                        break;
                    }
                }
                // Only when all thirteen are zero does each one get UseValueFromDefaultFile
                // queued. Any nonzero entry leaves the whole range untouched.
                if (!trovatoNonZero)
                {
                    for (int i = 12; i <= 24; i++)
                    {
                        Dispaccio.Instance.Plist.Add("ERRORESELETTIVO_" + i.ToString("00"), EnumConstByte.UseValueFromDefaultFile);
                    }
                }
            }
            Shared shard = new Shared();
            BitArray ba = new BitArray(new byte[] { (byte)Dispaccio.Instance.ViewModelOneInstance.OBD_PID00_A.Value });
            bool bitOBD7 = ba[7];
            bool bitOBD9 = shard.OBDPIDIndex(1) != -1;
            // OBD_PID07_ABIL=1 is queued only when bit 7 of OBD_PID00_A is set and OBD PID index 1
            // is not found. This is the same pair of bits that OBDRESETERRORIMODE calls OBD7 and
            // OBD9.
            if (bitOBD7 && !bitOBD9)
            {
                Dispaccio.Instance.Plist.Add("OBD_PID07_ABIL", 1);
            }

            Dispaccio.Instance.Plist.Execute();
        }

        #endregion
    }

    /// <summary>
    /// Checkbox for ABILERASESELECTERROR_MASK, following the same pattern as OBDSWICTHTOBENZ.
    /// </summary>
    public class ParametroEx_OBDSELECTIVERESET : ParametroEx
    {
        public ParametroEx_OBDSELECTIVERESET()
        {
            ParaNameList.AddRange(Dispaccio.Instance.ViewModelOneInstance.OBDRESETERRORIMODE.ParaNameList);
            Description = "txt_359";
            Init();
        }

        public override bool Enabled
        {
            get
            {
                int _selViwMode = Dispaccio.Instance.ViewModelOneInstance.OBDRESETERRORIMODE.Value.ToInt32();
                // Enabled in modes 5 to 12.
                return (_selViwMode == 5) || (_selViwMode == 6) || (_selViwMode == 7) || (_selViwMode == 8) || (_selViwMode == 9)
                    || (_selViwMode == 10) || (_selViwMode == 11) || (_selViwMode == 12);
            }
        }

        public override object Value
        {
            get
            {
                int _selViwMode = Dispaccio.Instance.ViewModelOneInstance.OBDRESETERRORIMODE.Value.ToInt32();
                // True exactly in modes 5 to 9, which are the modes where
                // ABILERASESELECTERROR_MASK is set.
                return (_selViwMode == 5) || (_selViwMode == 6) || (_selViwMode == 7) || (_selViwMode == 8) || (_selViwMode == 9);
            }
        }

        #region Funzioni di esecuzione

        public override void SetValore(object Key)
        {
            Dispaccio.Instance.Plist.Add("ABILERASESELECTERROR_MASK", Key);

            Shared shard = new Shared();
            BitArray ba = new BitArray(new byte[] { (byte)Dispaccio.Instance.ViewModelOneInstance.OBD_PID00_A.Value });
            bool bitOBD7 = ba[7];
            bool bitOBD9 = shard.OBDPIDIndex(1) != -1;
            if (bitOBD7 && !bitOBD9)
            {
                Dispaccio.Instance.Plist.Add("OBD_PID07_ABIL", 1);
            }

            Dispaccio.Instance.Plist.Execute();
        }

        #endregion

        #region Visibilità

        public override bool Visible
        {
            get
            {
                return Dispaccio.Instance.ViewModelOneInstance.ABILERASESELECTERROR_MASK.Exist;
            }
        }

        #endregion
    }

    /// <summary>
    /// Checkbox for ABILERASEFULLERR_MASK, driven by the OBDRESETERRORIMODE mode.
    /// </summary>
    public class ParametroEx_OBDSPIAPERM : ParametroEx
    {
        public ParametroEx_OBDSPIAPERM()
        {
            ParaNameList.Add("ABILERASEFULLERR_MASK");
            ParaNameList.AddRange(Dispaccio.Instance.ViewModelOneInstance.OBDRESETERRORIMODE.ParaNameList);
            Init();
        }

        public override bool Enabled
        {
            get
            {
                int _selViwMode = Dispaccio.Instance.ViewModelOneInstance.OBDRESETERRORIMODE.Value.ToInt32();
                // Enabled in the modes where ERASEFULLERR is set, and also in mode 12.
                switch (_selViwMode)
                {
                    case 2:
                    case 4:
                    case 6:
                    case 8:
                    case 11:
                    case 12:
                        return true;
                    default:
                        return false;
                }
            }
        }

        public override object Value
        {
            get
            {
                int _selViwMode = Dispaccio.Instance.ViewModelOneInstance.OBDRESETERRORIMODE.Value.ToInt32();
                // True exactly in modes 2, 4, 6, 8 and 11, which are the modes where
                // ABILERASEFULLERR_MASK is set.
                switch (_selViwMode)
                {
                    case 2:
                    case 4:
                    case 6:
                    case 8:
                    case 11:
                        return true;
                    default:
                        return false;
                }
            }
        }

        #region Funzioni di esecuzione

        public override void SetValore(object Key)
        {
            Dispaccio.Instance.Plist.Add("ABILERASEFULLERR_MASK", Key);
            Shared shard = new Shared();
            // Same OBD_PID07_ABIL rule as in the other two reset checkboxes, queued in the same
            // batch before Execute.
            BitArray ba = new BitArray(new byte[] { (byte)Dispaccio.Instance.ViewModelOneInstance.OBD_PID00_A.Value });
            bool bitOBD7 = ba[7];
            bool bitOBD9 = shard.OBDPIDIndex(1) != -1;
            if (bitOBD7 && !bitOBD9)
            {
                Dispaccio.Instance.Plist.Add("OBD_PID07_ABIL", 1);
            }

            Dispaccio.Instance.Plist.Execute();
        }

        #endregion
    }

    /// <summary>
    /// Declares only its dependencies and inherits all behaviour.
    /// </summary>
    public class ParametroEx_OBDREADLOADENGINE : ParametroEx
    {
        public ParametroEx_OBDREADLOADENGINE()
        {
            ParaNameList.Add("PTRLOADVALVETR_MASK");
            ParaNameList.Add("VALVETRONI_MASK");
            Init();
        }
    }

    /// <summary>
    /// Checkbox for ABILERASEKEYON_MASK.
    /// </summary>
    public class ParametroEx_OBDSPIAKEYON : ParametroEx
    {
        public ParametroEx_OBDSPIAKEYON()
        {
            ParaNameList.Add("ABILERASEKEYON_MASK");
            Init();
        }

        public override bool Enabled
        {
            get
            {
                bool _enab = true;
                // Once the checkbox is on it stays enabled so that it can be turned off. While it
                // is off, it is disabled if OBDSWICTHTOBENZ, OBDSELECTIVERESET or
                // ABILERASEKEYOFF_MASK is on, unless the user level is 30 or above.
                if (!ValueBool
                    && (Dispaccio.Instance.ViewModelOneInstance.OBDSWICTHTOBENZ.ValueBool
                    || Dispaccio.Instance.ViewModelOneInstance.OBDSELECTIVERESET.ValueBool
                    || Dispaccio.Instance.ViewModelOneInstance.ABILERASEKEYOFF_MASK.ValueBool))
                {
                    _enab = false;
                }
                return _enab
                    || ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= 30);
            }
        }
    }

    /// <summary>
    /// LED value: 0 when idle, 1 when the erase is done, 2 when it has been sent but not yet done.
    /// </summary>
    public class ParametroEx_OBDSPIAKEYONLED : ParametroEx
    {
        public ParametroEx_OBDSPIAKEYONLED()
        {
            ParaNameList.Add("OBD_NUM_ECU");
            ParaNameList.Add("OBD_MASK");
            ParaNameList.Add("ABILERASEKEYON_MASK");
            ParaNameList.Add("ERASEINVIATA_MASK");
            ParaNameList.Add("ERASEESEGUITA_MASK");
            Init();
        }

        public override double ValueDouble
        {
            get
            {
                double _res = 0;
                // All four conditions must hold before ERASEESEGUITA_MASK is consulted: at least
                // one ECU, OBD on, erase-on-key-on enabled and the erase sent. If any one fails,
                // the value stays 0.
                if (Dispaccio.Instance.ViewModelOneInstance.OBD_NUM_ECU.Value.ToInt32() > 0
                    && Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool
                    && Dispaccio.Instance.ViewModelOneInstance.ABILERASEKEYON_MASK.ValueBool
                    && Dispaccio.Instance.ViewModelOneInstance.ERASEINVIATA_MASK.ValueBool)
                {
                    _res = Dispaccio.Instance.ViewModelOneInstance.ERASEESEGUITA_MASK.ValueBool ? 1 : 2;
                }
                return _res;
            }
        }

        public override bool Visible
        {
            get
            {
                return Dispaccio.Instance.ViewModelOneInstance.ABILERASEKEYON_MASK.Exist;
            }
        }
    }

    /// <summary>
    /// Checkbox for ABILERASEKEYOFF_MASK. It uses the same enable rule as OBDSPIAKEYON, with
    /// ABILERASEKEYON_MASK as the other option.
    /// </summary>
    public class ParametroEx_OBDSPIAKEYOFF : ParametroEx
    {
        public ParametroEx_OBDSPIAKEYOFF()
        {
            ParaNameList.Add("ABILERASEKEYOFF_MASK");
            Init();
        }

        public override bool Enabled
        {
            get
            {
                bool _enab = true;
                if (!ValueBool
                    && (Dispaccio.Instance.ViewModelOneInstance.OBDSWICTHTOBENZ.ValueBool
                    || Dispaccio.Instance.ViewModelOneInstance.OBDSELECTIVERESET.ValueBool
                    || Dispaccio.Instance.ViewModelOneInstance.ABILERASEKEYON_MASK.ValueBool))
                {
                    _enab = false;
                }
                return _enab
                    || ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= 30);
            }
        }

        public override void SetValore(object Key)
        {
            // Turning the option on while FILO_RPM_MASK is set is refused. The alert is shown and
            // the mask's change event is raised at once, so the control redraws with the stored
            // value. Turning it off, or turning it on without FILO_RPM_MASK, goes through the base
            // SetValore.
            if (Key.ToBoolean() && Dispaccio.Instance.ViewModelOneInstance.FILO_RPM_MASK.ValueBool)
            {
                Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_091"), true);
                var pm = Dispaccio.Instance.GetMessageParameter("ABILERASEKEYOFF_MASK");
                if (pm.Exist())
                {
                    pm.DoChangeEvent(true);
                }
            }
            else
            {
                base.SetValore(Key);
            }
        }
    }

    /// <summary>
    /// Status button for the error-reset feature, with states 1 to 6 mapped to colours by Brush and
    /// BrushIcon.
    /// </summary>
    public class ParametroEx_OBDSELECTERRORBUTTON : ParametroEx
    {


        #region inizializzazione e costruttore
        public ParametroEx_OBDSELECTERRORBUTTON()
        {
            ParaNameList.Add("OBD_MASK");
            ParaNameList.Add("OBD_NUM_ECU");
            ParaNameList.Add("STATO_ALIM");
            ParaNameList.Add("STATUSREQ07_MASK");
            ParaNameList.Add("NUMLATENCYERROR");
            ParaNameList.Add("ERASEINVIATA_MASK");
            ParaNameList.Add("ERASEESEGUITA_MASK");
            Init();
            // Starting state. It stays 1 whenever OBD_MASK is off or no ECU is counted, because
            // Calculate leaves ValueInternal unchanged in that case.
            ValueInternal = 1;
        }

        #endregion

        protected override void Calculate()
        {
            if (Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool
                && Dispaccio.Instance.ViewModelOneInstance.OBD_NUM_ECU.Value.ToInt32() > 0)
            {
                // Checked in order, with the first failing condition giving the state. 1 means
                // neither reset mask is on, 2 means STATO_ALIM is not 3, 3 means STATUSREQ07_MASK
                // is off, 4 means NUMLATENCYERROR is 0, 5 means the erase was sent and done, and 6
                // means anything else.
                if (!Dispaccio.Instance.ViewModelOneInstance.ABILERASESELECTERROR_MASK.ValueBool
                    && !Dispaccio.Instance.ViewModelOneInstance.ABILOBDRETBENZ_MASK.ValueBool)
                {
                    ValueInternal = 1;
                }
                else if (Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.Value.ToInt32() != 3)
                {
                    ValueInternal = 2;
                }
                else if (!Dispaccio.Instance.ViewModelOneInstance.STATUSREQ07_MASK.ValueBool)
                {
                    ValueInternal = 3;
                }
                else if (Dispaccio.Instance.ViewModelOneInstance.NUMLATENCYERROR.Value.ToInt32() == 0)
                {
                    ValueInternal = 4;
                }
                else if (Dispaccio.Instance.ViewModelOneInstance.ERASEINVIATA_MASK.ValueBool
                    && Dispaccio.Instance.ViewModelOneInstance.ERASEESEGUITA_MASK.ValueBool)
                {
                    ValueInternal = 5;
                }
                else
                {
                    ValueInternal = 6;
                }
            }
            // Runs on every calculation, including when the state is unchanged, so Brush and
            // BrushIcon are re-read.
            ForceUpdateColors();
        }

        public override bool Enabled
        {
            get
            {
                // States 2 to 6 are enabled for everyone, while state 1 is enabled only at user
                // level 30 or above.
                return (Value.ToInt32() > 1) || ((int)Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= 30);
            }
        }

        public string Brush
        {
            get
            {
                var _res = "GrigioChiaro";
                // State 1 and any unlisted value show light grey.
                switch (Value.ToInt32())
                {
                    case 2:
                        _res = "RossoAcceso";
                        break;
                    case 3:
                        _res = "ViolaAcceso";
                        break;
                    case 4:
                        _res = "VerdeAcceso";
                        break;
                    case 5:
                        _res = "Azzurro";
                        break;
                    case 6:
                        _res = "GialloAcceso";
                        break;
                }
                return _res;
            }
        }

        public string BrushIcon
        {
            get
            {
                var _res = "Transparent";
                // Only states 4, 5 and 6 get an icon colour, and these match Brush for those
                // states.
                switch (Value.ToInt32())
                {
                    case 4:
                        _res = "VerdeAcceso";
                        break;
                    case 5:
                        _res = "Azzurro";
                        break;
                    case 6:
                        _res = "GialloAcceso";
                        break;
                }
                return _res;
            }
        }

    }

    /// <summary>
    /// Multi-line info text on the OBD link, built from OBD_NUM_ECU, OBD_TIPO_INIT and OBD_ECU_ADR.
    /// </summary>
    public class ParametroEx_ADAPTIVITYOBDINFO : ParametroEx
    {
        public ParametroEx_ADAPTIVITYOBDINFO()
        {
            ParaNameList.Add("OBD_NUM_ECU");
            ParaNameList.Add("OBD_TIPO_INIT");
            ParaNameList.Add("OBD_ECU_ADR");
            ParaNameList.Add("OBD_MASK");
            Init();
        }

        public override string Description
        {
            get
            {
                var _descr = Dispaccio.Instance.GetTranslation("txt_366") + Environment.NewLine;
                // With OBD_MASK off only the header and "---" are shown. With it on, three
                // labelled lines follow the header.
                if (Dispaccio.Instance.ViewModelOneInstance.OBD_MASK.ValueBool)
                {
                    _descr += Dispaccio.Instance.GetTranslation("txt_367") + " " +
                        Dispaccio.Instance.ViewModelOneInstance.OBD_NUM_ECU.Value.ToInt32().ToString() + Environment.NewLine;
                    _descr += Dispaccio.Instance.GetTranslation("txt_368") + " " +
                        Dispaccio.Instance.ViewModelOneInstance.OBD_TIPO_INIT.SelectedValue.Value.Value + Environment.NewLine;
                    // The ECU address is formatted as eight uppercase hex digits. For example 255
                    // becomes "000000FF".
                    _descr += Dispaccio.Instance.GetTranslation("txt_369") + " " +
                        Dispaccio.Instance.ViewModelOneInstance.OBD_ECU_ADR.Value.ToInt32().ToString("X8");
                }
                else
                {
                    _descr += "---";
                }
                return _descr;
            }
        }
    }
}

/*
 * Defines parameter objects that each bind to one or more named values through ParaNameList and
 * Init, show a derived value through Calculate, and turn an edit into writes in SetValore. Most
 * writes are queued on the shared Priv.Dispaccio.Instance.Plist and then handed over together by
 * Execute; a few edits go straight to MotoreComunicazione.RichiestaAggiornamentoParametro instead.
 * Several classes recompute SOH_TFRAINJ_COM by dividing a constant or a CalculateRPMFactor result
 * by the RPMCOM_EX or RPM_COM value, treating 0 and 65535 as no value. When an edit is rejected or
 * declined, a background thread waits 500 ms and then raises a change event on the linked
 * parameter. Visible and Enabled overrides hide or lock rows based on FILO_RPM_MASK,
 * PART_EMERG_MASK and the user level.
 */
using Seltefen.Common;
using System.Linq;
using System.Threading;
using Seltefen.Priv;

namespace Seltefen {
    /// <summary>
    /// Toggles ABIL_CIL_FUEL_PORT. Every change needs a confirmation. Enabling also needs at least
    /// six cylinders and a successful DoFuelRipristina, and it disables some diagnostic entries and
    /// zeroes the injector offsets. Disabling restores all 32 diagnostic entries to their
    /// default-file values.
    /// </summary>
    public class ParametroEx_ABIL_CIL_FUEL_PORT_EX : ParametroEx {
        public ParametroEx_ABIL_CIL_FUEL_PORT_EX()
            : base() {
            //gestione parametri collegati
            ParaNameList.Add(ParametersNameList.ABIL_CIL_FUEL_PORT.ToString());
            Init();
        }

        public override void SetValore(object Key) {
            // The key is cast straight to bool, so any other boxed type throws here.
            bool Val = (bool)Key;
            Seltefen.Common.Shared Sh = new Seltefen.Common.Shared();
            // Edits are refused while VK_MASK is set and the working mode is not Rilevo. In that
            // case nothing is queued, and the control is reverted through ResetValue.
            if (Priv.Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool && (SwWorkingModes)Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode != SwWorkingModes.Rilevo) {
                //msg non possibile ruotare parametro, motore in moto
                Priv.Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Priv.Dispaccio.Instance.GetTranslation("txt_028"), true);

                // ResetValue sleeps for 500 ms, so it runs on its own thread to keep this call
                // from blocking. IsBackground stops the thread from keeping the process alive.
                Thread back = new Thread(ResetValue);
                back.SetApartmentState(ApartmentState.STA);
                back.IsBackground = true;
                back.Priority = ThreadPriority.Highest;
                back.Start();

                return;
            }

            string testoConferma;
            // The confirmation text depends on the direction of the change: one key for enabling
            // and another for disabling.
            if (Val) {
                testoConferma = Priv.Dispaccio.Instance.GetTranslation("txt_598");
            } else {
                testoConferma = Priv.Dispaccio.Instance.GetTranslation("txt_599");
            }

            if ((Priv.Dispaccio.Instance.CommonUseIntance.RequestConfirmMSGShow(testoConferma))) {
                if (Val) {
                    // With fewer than six cylinders, enabling is refused and the method returns
                    // before anything is queued or Execute is called.
                    if (Priv.Dispaccio.Instance.ViewModelOneInstance.Cilinder_EX.ValueDouble < 6) {
                        Priv.Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Priv.Dispaccio.Instance.GetTranslation("txt_600"), true);
                        return;
                    } else if (Sh.DoFuelRipristina()) {
                        // A count above 5 and below 8 (6 or 7) takes this branch. Any count of 8
                        // or more goes to the else branch.
                        if ((Priv.Dispaccio.Instance.ViewModelOneInstance.Cilinder_EX.ValueDouble < 8) && (Priv.Dispaccio.Instance.ViewModelOneInstance.Cilinder_EX.ValueDouble > 5)) {
                            // j runs from 4 to 6, giving ERRTIPODIAG04, ERRTIPODIAG05 and
                            // ERRTIPODIAG06. An entry is queued as Disable only if it is currently
                            // Enable, so entries that are already off are not rewritten.
                            for (int j = 4; j < 7; j++) {
                                if (Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("ERRTIPODIAG0" + j.ToString()).ValueDouble == ((int)EnableDisable.Enable)) {
                                    Priv.Dispaccio.Instance.Plist.Add("ERRTIPODIAG0" + j.ToString(), ((int)EnableDisable.Disable));
                                }
                            }
                            // Zeroes INJ_OFFSET_N0 through INJ_OFFSET_N5, six offsets in all.
                            // UpdateValue acts on the parameter directly and does not queue on
                            // Plist.
                            for (int i = 0; i < 6; i++) {
                                Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("INJ_OFFSET_N" + i.ToString()).UpdateValue(0);
                            }
                        } else {
                            // For eight or more cylinders, the range is ERRTIPODIAG05 to
                            // ERRTIPODIAG08. The single "0" prefix is correct only because j stays
                            // below 10.
                            for (int j = 5; j < 9; j++) {
                                if (Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("ERRTIPODIAG0" + j.ToString()).ValueDouble == ((int)EnableDisable.Enable)) {
                                    Priv.Dispaccio.Instance.Plist.Add("ERRTIPODIAG0" + j.ToString(), ((int)EnableDisable.Disable));
                                }
                            }
                            // Zeroes INJ_OFFSET_N0 through INJ_OFFSET_N7, eight offsets in all.
                            for (int i = 0; i < 8; i++) {
                                Priv.Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("INJ_OFFSET_N" + i.ToString()).UpdateValue(0);
                            }
                        }
                    } else {
                        Thread back = new Thread(ResetValue);
                        back.SetApartmentState(ApartmentState.STA);
                        back.IsBackground = true;
                        back.Priority = ThreadPriority.Highest;
                        back.Start();

                        return;
                    }
                } else {
                    // Builds two-digit names. For example, i = 7 gives ERRTIPODIAG07 and i = 12
                    // gives ERRTIPODIAG12, covering 01 to 32.
                    for (int i = 1; i < 33; i++) {
                        Priv.Dispaccio.Instance.Plist.Add("ERRTIPODIAG" + ((i < 10) ? "0" : "") + i.ToString(), EnumConstByte.UseValueFromDefaultFile);
                    }
                }
                // The flag is queued after the diagnostic entries, so a single Execute carries the
                // flag and every entry queued above.
                Priv.Dispaccio.Instance.Plist.Add(ParaNameList[0], Val);
                Priv.Dispaccio.Instance.Plist.Execute();
			} else {
                // The user declined the confirmation, so the control is reverted without writing
                // anything.
                Thread back = new Thread(ResetValue);
                back.SetApartmentState(ApartmentState.STA);
                back.IsBackground = true;
                back.Priority = ThreadPriority.Highest;
                back.Start();
            }
        }

        /// <summary>
        /// Runs on the background thread started by SetValore. It raises the change event of the
        /// first linked message parameter so the display can follow the stored value rather than
        /// the rejected choice.
        /// </summary>
        private void ResetValue() {
            Thread.Sleep(500);

            Priv.Dispaccio.Instance.GetMessageParameter(ParaNameList[0]).DoChangeEvent(true);
        }
    }

    /// <summary>
    /// Makes fleet management and MONOFUEL_EX exclusive: setting this flag to true first switches
    /// MONOFUEL_EX off through its own SetValore.
    /// </summary>
    public class ParametroEx_ABIL_FLEET_MANAGEMENT_EX : ParametroEx {
        public ParametroEx_ABIL_FLEET_MANAGEMENT_EX()
            : base() {
            //gestione parametri collegati
            ParaNameList.Add(ParametersNameList.ABIL_FLEET_MANAGEMENT.ToString());
            Init();
        }
        public override bool ValueBool {
            get { return base.ValueBool; }
            set {
                // Only enabling triggers the MONOFUEL_EX check; setting false just stores the
                // value.
                if (value)
                {
                    if (Priv.Dispaccio.Instance.ViewModelOneInstance.MONOFUEL_EX.ValueBool) {
                        Priv.Dispaccio.Instance.ViewModelOneInstance.MONOFUEL_EX.SetValore(false);
                    }
                }
                base.ValueBool = value;
            }
        }
    }

    /// <summary>
    /// Shows FILO_RPM_MASK as an integer. SetValore first validates the choice with CanGo, then
    /// writes the mask and recomputes SOH_TFRAINJ_COM from RPMCOM_EX.
    /// </summary>
    public class ParametroEx_SEGNALERPMDA : ParametroEx {
        public ParametroEx_SEGNALERPMDA()
            : base() {
            //gestione parametri collegati
            ParaNameList.Add(ParametersNameList.FILO_RPM_MASK.ToString());
            Init();
            SetOptions();
        }

        protected override void Calculate() {
            this.ValueInternal = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.FILO_RPM_MASK.Value);
        }

        /// <summary>
        /// Returns whether the edit may go ahead, showing an alert for each refusal. It can also
        /// queue SELRPMTEMP1 and SELTEMPLAMBDA1 entries, which stay on Plist until the Execute in
        /// SetValore.
        /// </summary>
        public bool CanGo(object Key) {
            bool ret = true;
            // The temperature and lambda checks apply only when SELRPMTEMP1 exists. The supply
            // check further down applies in every case.
            if (Priv.Dispaccio.Instance.ViewModelOneInstance.SELRPMTEMP1.Exist) {
                if (Priv.Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool && (SwWorkingModes)Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode != SwWorkingModes.Rilevo) {
                    //msg non possibile ruotare parametro, motore in moto
                    ret = false;
                    Priv.Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Priv.Dispaccio.Instance.GetTranslation("txt_028"), true);
                } else if (SELTEFENConvert.ToInt32(Key) == 0) {
                    if (Priv.Dispaccio.Instance.ViewModelOneInstance.TIPO_SENS_TEMP_GAS.ValueDouble != (double)SensoreTemperaturaGas.Lambda) {
                        ret = false;
                        Priv.Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Priv.Dispaccio.Instance.GetTranslation("txt_530"), true);
                    } else if (Priv.Dispaccio.Instance.ViewModelOneInstance.TIPOSONDA_EX.ValueDouble != (double)TipoSondaLambda.NessunaSonda) {
                        ret = false;
                        Priv.Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Priv.Dispaccio.Instance.GetTranslation("txt_545"), true);
                    } else {
                        // Entries are queued only when AlimentazioneNegativa is false. That is the
                        // same condition the check below tests, so a false return never leaves
                        // these entries queued.
                        if (!AlimentazioneNegativa()) {
                            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.SELRPMTEMP1.ToString(), (int)SelTempOrLam.UtilizzaValoreDefault);
                            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.SELTEMPLAMBDA1.ToString(), (int)SelTempOrLam.UtilizzaValoreDefault);
                        }
                    }
                } else {
                    // Any nonzero key marks SELRPMTEMP1 as RichiedeDatiProsecuzione.
                    // SELTEMPLAMBDA1 is left unchanged.
                    if (!AlimentazioneNegativa()) {
                        Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.SELRPMTEMP1.ToString(), (int)SelTempOrLam.RichiedeDatiProsecuzione);
                    }
                }
            }
            //questo è il caso quando si dove impostare qualcosa quando il motore sta girando
            if (ret && Priv.Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool) {
                // While VK_MASK is set, a negative state on either STATO_ALIM or STATO_COM refuses
                // the edit.
                if (SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.Value) == (int)StatoCan.AlimentazioneNegativa ||
                    SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.STATO_COM.Value) == (int)StatoCan.AlimentazioneNegativa) {
                    ret = false;
                    Priv.Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Priv.Dispaccio.Instance.GetTranslation("txt_031"), true);
                }

            }

            return ret;
        }

        /// <summary>
        /// True only when VK_MASK is set and at least one of STATO_ALIM or STATO_COM equals
        /// StatoCan.AlimentazioneNegativa.
        /// </summary>
        private bool AlimentazioneNegativa() {
            return Priv.Dispaccio.Instance.ViewModelOneInstance.VK_MASK.ValueBool &&
                (SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.Value) == (int)StatoCan.AlimentazioneNegativa ||
                SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.STATO_COM.Value) == (int)StatoCan.AlimentazioneNegativa);
        }

        /// <summary>
        /// A refusal from CanGo reverts the control after 500 ms. Otherwise the mask is queued
        /// along with a new SOH_TFRAINJ_COM, followed by one Execute.
        /// </summary>
        public override void SetValore(object Key) {
                if (!CanGo(Key)) {

                    Thread back = new Thread(ResetValue);
                    back.SetApartmentState(ApartmentState.STA);
                    back.IsBackground = true;
                    back.Priority = ThreadPriority.Highest;
                    back.Start();

                    return;
                }

            // The mask is queued on the same Plist as any entries CanGo added, so the Execute
            // below carries all of them.
            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.FILO_RPM_MASK.ToString(), Key);
            Shared Sh = new Shared();
            long Val = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.RPMCOM_EX.Value);
            // An RPMCOM_EX of 0 or 65535 means no value, and SOH_TFRAINJ_COM is then written as
            // 65535.
            if ((Val != 0) && (Val != 65535)) {
                // The numerator is 15000000. With the Disable key it is replaced by
                // CalculateRPMFactor; otherwise it is halved when the current FAT_RPM_X1X2 is X2.
                // For example, X2 with RPMCOM_EX 2 gives 7500000 / 2 = 3750000.
                long Sval = 15000000L;
                if (SELTEFENConvert.ToInt32(Key) == (int)EnableDisable.Disable) {
                    Sval = Sh.CalculateRPMFactor();
                } else {
                    if (SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.FAT_RPM_X1X2.Value) == ((int)TipoFatt.X2)) {
                        Sval /= 2;
                    }
                }

                // A negative RPMCOM_EX skips the division and is written unchanged.
                if (Val > 0) {
                    Val = SELTEFENConvert.ToInt32(Sval / Val);
                }
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.SOH_TFRAINJ_COM.ToString(), Val);
            } else {
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.SOH_TFRAINJ_COM.ToString(), 65535);
            }
            Priv.Dispaccio.Instance.Plist.Execute();
        }
        /// <summary>
        /// Raises the change event only if the FILO_RPM_MASK message parameter exists, unlike the
        /// ABIL_CIL_FUEL_PORT version, which does not check.
        /// </summary>
        private void ResetValue() {
            Thread.Sleep(500);

            Models.MessageParameter P = Priv.Dispaccio.Instance.GetMessageParameter(ParametersNameList.FILO_RPM_MASK.ToString());
            if (P.Exist()) {
                P.DoChangeEvent(true);
            }
        }
    }

    /// <summary>
    /// Edits FAT_RPM_X1X2 and rewrites SOH_TFRAINJ_COM to match. The row is visible only when
    /// FILO_RPM_MASK is not Disable, which is the opposite of the N_BOB row.
    /// </summary>
    public class ParametroEx_FATTORERPM : ParametroEx {
        public ParametroEx_FATTORERPM()
            : base() {
            //gestione parametri collegati
            ParaNameList.Add(ParametersNameList.FAT_RPM_X1X2.ToString());
            ParaNameList.Add(ParametersNameList.FILO_RPM_MASK.ToString());
            Init();
            SetOptions();
        }

        public override void SetValore(object Key) {
            Priv.Dispaccio.Instance.Plist.Add(ParaNameList[0], Key);
            // X1 uses 15000000 and X2 uses 7500000. For example, X1 with RPMCOM_EX 3 stores
            // 5000000. An RPMCOM_EX of 0 or 65535 stores 65535.
            long Val = 15000000;
            if (SELTEFENConvert.ToInt32(Key) == ((int)TipoFatt.X2)) {
                Val /= 2;
            }
            long Val2 = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.RPMCOM_EX.Value);
            if ((Val2 != 0) && (Val2 != 65535)) {
                Val2 = SELTEFENConvert.ToInt32(Val / Val2);
            } else {
                Val2 = 65535;
            }
            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.SOH_TFRAINJ_COM.ToString(), Val2);
            Priv.Dispaccio.Instance.Plist.Execute();
        }

        /// <summary>
        /// FILO_RPM_MASK is in ParaNameList, and this getter reads it directly on each call.
        /// </summary>
        public override bool Visible {
            get {
                if (SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.FILO_RPM_MASK.Value) == (int)EnableDisable.Disable) {
                    return false;
                } else {
                    return true;
                }
            }
        }
    }

    /// <summary>
    /// Edits N_BOB. The options depend on the maximum cylinder count, and saving rewrites RPM_COM
    /// and SOH_TFRAINJ_COM. The row is shown only while FILO_RPM_MASK is Disable.
    /// </summary>
    public class ParametroEx_NBOB : ParametroEx {
        public ParametroEx_NBOB()
            : base() {
            //gestione parametri collegati
            ParaNameList.Add(ParametersNameList.N_BOB.ToString());
            ParaNameList.Add(ParametersNameList.FILO_RPM_MASK.ToString());
            Init();
            SetOptions();
        }

        /// <summary>
        /// Clears and rebuilds the option list on every call. Options 1 to 4 are always present, 5
        /// and 6 are added when the maximum is at least 6, and 8 is added when it is at least 8. No
        /// option 7 is offered.
        /// </summary>
        public override void SetOptions() {
            Shared Sh = new Shared();
            int Val = Sh.GetMaxCilinder();
            if (Options == null) {
                Options = new System.Collections.Generic.Dictionary<object, ComboboxItemDefinition>();
            }
            this.Options.Clear();
            this.Options.Add(1, new ComboboxItemDefinition("1"));
            this.Options.Add(2, new ComboboxItemDefinition("2"));
            this.Options.Add(3, new ComboboxItemDefinition("3"));
            this.Options.Add(4, new ComboboxItemDefinition("4"));
            if (Val >= 6) {
                this.Options.Add(5, new ComboboxItemDefinition("5"));
                this.Options.Add(6, new ComboboxItemDefinition("6"));
            }
            if (Val >= 8) {
                this.Options.Add(8, new ComboboxItemDefinition("8"));
            }
        }

        public override void SetValore(object Key) {
            Priv.Dispaccio.Instance.Plist.Add(ParaNameList[0], Key);
            Shared Sh = new Shared();
            long Val = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.RPMCOM_EX.Value);
            // The factor depends on the new coil count (Key) and the current N_CIL, so it is
            // computed before the new N_BOB has been written.
            long Val2 = Sh.CalculateRPMFactor(SELTEFENConvert.ToInt32(Key), SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value));
            if ((Val != 0) && (Val != 65535)) {
                // RPM_COM gets the factor divided by RPMCOM_EX. SOH_TFRAINJ_COM gets the same
                // quotient, halved when FAT_RPM_X1X2 is X2. For example, a quotient of 3000 under
                // X2 stores 1500.
                Val = SELTEFENConvert.ToInt32(Val2 / Val);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.RPM_COM.ToString(), Val);

                if (Priv.Dispaccio.Instance.ViewModelOneInstance.FAT_RPM_X1X2.ValueDouble == (int)TipoFatt.X2) {
                    Val /= 2;

                }
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.SOH_TFRAINJ_COM.ToString(), Val);
            } else {
                // When RPMCOM_EX is 0 or 65535, both targets receive that raw value unchanged.
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.RPM_COM.ToString(), Val);
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.SOH_TFRAINJ_COM.ToString(), Val);
            }

            Priv.Dispaccio.Instance.Plist.Execute();
        }

        public override bool Visible {
            get {
                if (SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.FILO_RPM_MASK.Value) == (int)EnableDisable.Disable) {
                    return true;
                } else {
                    return false;
                }
            }
        }
    }

    /// <summary>
    /// Edits SENSIB_RPM. SetValore hands the value to MotoreComunicazione instead of queuing it on
    /// Plist.
    /// </summary>
    public class ParametroEx_SENSIBRPM : ParametroEx {
        public ParametroEx_SENSIBRPM()
            : base() {
            //gestione parametri collegati
            ParaNameList.Add(ParametersNameList.SENSIB_RPM.ToString());
            ParaNameList.Add(ParametersNameList.FILO_RPM_MASK.ToString());
            CheckVisibleUserLevelDB("SENSIBRPM_EX", EnumUserLevel.Expert);
            Init();
            SetOptions();
        }

        public override void SetValore(object Key) {
            // Aggiunta procedura di aggiornamento dinamica
            Priv.Dispaccio.Instance.MotoreComunicazione.RichiestaAggiornamentoParametro(Key, ParaNameList[0]);
        }

        public override bool Visible {
            get {
                // Shown when FILO_RPM_MASK is Disable and the user level reaches VisibleUserLevel.
                // A user at level Hidden or above always sees the row, whatever the mask.
                if (((SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.FILO_RPM_MASK.Value) == (int)EnableDisable.Disable) &&
                    (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= VisibleUserLevel)) ||
                    (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.Hidden)) {
                    return true;
                } else {
                    return false;
                }
            }
        }
    }

    /// <summary>
    /// Turns the multispark flag on or off. Enabling also writes SOHMULTISPARK, computed from N_CIL
    /// and N_BOB.
    /// </summary>
    public class ParametroEx_ABILMULTISPARK : ParametroEx {
        public ParametroEx_ABILMULTISPARK()
            : base() {
            //gestione parametri collegati
            ParaNameList.Add(ParametersNameList.ABILMULTISPARK_MASK.ToString());
            ParaNameList.Add(ParametersNameList.FILO_RPM_MASK.ToString());
            CheckEnabledUserLevelDB("ABILMULTISPARK_EX", EnumUserLevel.Expert);
            CheckVisibleUserLevelDB("ABILMULTISPARK_EX", EnumUserLevel.Expert);
            Init();
        }

        public override void SetValore(object Key) {
                // Disabling queues only the flag; SOHMULTISPARK keeps its current value.
                if (!SELTEFENConvert.ToBoolean(Key)) {
                    Priv.Dispaccio.Instance.Plist.Add(ParaNameList[0], Key);
                } else {
                    // Both counts must be positive; otherwise the Parz division below would divide
                    // by zero.
                    if ((SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value) > 0) && (SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.N_BOB.Value) > 0)) {
                        Priv.Dispaccio.Instance.Plist.Add(ParaNameList[0], Key);
                        decimal Parz = SELTEFENConvert.ToDecimal(Priv.Dispaccio.Instance.ViewModelOneInstance.N_CIL.Value) / SELTEFENConvert.ToDecimal(Priv.Dispaccio.Instance.ViewModelOneInstance.N_BOB.Value);
                        // The arithmetic is done in decimal: 1 / (7000 / 120) × 1000000 is about
                        // 17142.857. This is then divided by N_CIL / N_BOB. For example, 4
                        // cylinders and 2 coils give Parz 2 and a Time of about 8571.43.
                        decimal Time = ((decimal)1 / (SELTEFENConvert.ToDecimal(7000) / 120)) * 1000000;
                        Time /= Parz;
                        Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.SOHMULTISPARK.ToString(), Time);
                    } else {
                        // If either count is zero, a request to enable is stored as false, with
                        // SOHMULTISPARK set to 0.
                        Priv.Dispaccio.Instance.Plist.Add(ParaNameList[0], false);
                        Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.SOHMULTISPARK.ToString(), 0);
                    }
                }
            
            Priv.Dispaccio.Instance.Plist.Execute();
        }

        public override bool Enabled {
            get {
                // Editable only while FILO_RPM_MASK is Disable and the user level is at least
                // EnabledUserLevel; the negated less-than is the same as greater-or-equal.
                if ((SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.FILO_RPM_MASK.Value) == (int)EnableDisable.Disable) &&
                    !((Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel < EnabledUserLevel))) {
                    return true;
                } else {
                    return false;
                }
            }
        }

        public override bool Visible {
            get {
                // Visible under the same mask rule combined with VisibleUserLevel, and always
                // visible to Expert users and above.
                if (((SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.FILO_RPM_MASK.Value) == (int)EnableDisable.Disable) &&
                    (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= VisibleUserLevel)) ||
                    (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.Expert)) {
                    return true;
                } else {
                    return false;
                }
            }
        }
    }

    /// <summary>
    /// Displays SOHMULTISPARK converted to an integer. It has no SetValore override, so edits use
    /// the base behaviour.
    /// </summary>
    public class ParametroEx_SOHMULTISPARK : ParametroEx {
        public ParametroEx_SOHMULTISPARK()
            : base() {
            //gestione parametri collegati
            ParaNameList.Add(ParametersNameList.SOHMULTISPARK.ToString());
            ParaNameList.Add(ParametersNameList.FILO_RPM_MASK.ToString());
            Init();
        }

        protected override void Calculate() {
            this.ValueInternal = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.SOHMULTISPARK.Value);
        }

        public override bool Enabled {
            get {
                // Editable only while FILO_RPM_MASK is Disable and the user is at least Expert.
                if ((SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.FILO_RPM_MASK.Value) == (int)EnableDisable.Disable) &&
                    ((Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= EnumUserLevel.Expert))) {
                    return true;
                } else {
                    return false;
                }
            }
        }
    }

    #region PartenzeEmergenza
    /// <summary>
    /// Displays PART_EMERG_MASK as an integer and forwards edits to MotoreComunicazione rather than
    /// Plist.
    /// </summary>
    public class ParametroEx_PARTENZEEMERGENZA : ParametroEx {
        public ParametroEx_PARTENZEEMERGENZA()
            : base() {
            //gestione parametri collegati
            ParaNameList.Add(ParametersNameList.PART_EMERG_MASK.ToString());
            Init();
        }

        protected override void Calculate() {
            this.ValueInternal = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.PART_EMERG_MASK.Value);
        }

        public override void SetValore(object Key) {
            // Aggiunta procedura di aggiornamento dinamica
            Priv.Dispaccio.Instance.MotoreComunicazione.RichiestaAggiornamentoParametro(Key, ParaNameList[0]);
        }
    }

    /// <summary>
    /// Displays ABILEMERGCOUNTER_MASK. Edits go to MotoreComunicazione.
    /// </summary>
    public class ParametroEx_PARTRIMANENTI : ParametroEx {
        public ParametroEx_PARTRIMANENTI()
            : base() {
            //gestione parametri collegati
            ParaNameList.Add(ParametersNameList.ABILEMERGCOUNTER_MASK.ToString());
            CheckEnabledUserLevelDB("PARTRIMANENTI_EX", EnumUserLevel.Expert);
            Init();
        }

        protected override void Calculate() {
            this.ValueInternal = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.ABILEMERGCOUNTER_MASK.Value);
        }

        public override void SetValore(object Key) {
            // Aggiunta procedura di aggiornamento dinamica
            Priv.Dispaccio.Instance.MotoreComunicazione.RichiestaAggiornamentoParametro(Key, ParaNameList[0]);
        }

        public override bool Enabled {
            get {
                // The counter switch can be edited only while PART_EMERG_MASK is on and the user
                // level reaches EnabledUserLevel.
                return (Priv.Dispaccio.Instance.ViewModelOneInstance.PART_EMERG_MASK.ValueBool) && !((Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel < EnabledUserLevel));
            }
        }
    }

    /// <summary>
    /// Keeps PARTEMERGREMAIN no greater than PARTEMERGRIF instead of computing a display value.
    /// </summary>
    public class ParametroEx_PARTEMERGREMAIN_EX : ParametroEx {
        public ParametroEx_PARTEMERGREMAIN_EX()
            : base() {
            //gestione parametri collegati
            ParaNameList.Add(ParametersNameList.PARTEMERGREMAIN.ToString());
            ParaNameList.Add(ParametersNameList.PARTEMERGRIF.ToString());
            Init();
        }

        protected override void Calculate() {
            // For example, a remaining value of 12 against a reference of 10 queues and executes a
            // write of 10. Equal or smaller values write nothing.
            if (Priv.Dispaccio.Instance.ViewModelOneInstance.PARTEMERGREMAIN.ValueDouble > Priv.Dispaccio.Instance.ViewModelOneInstance.PARTEMERGRIF.ValueDouble) {
                Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.PARTEMERGREMAIN.ToString(), Priv.Dispaccio.Instance.ViewModelOneInstance.PARTEMERGRIF.Value);
                Priv.Dispaccio.Instance.Plist.Execute();
            }
        }


    }

    /// <summary>
    /// Shows the remaining and reference counts as one text. Description is cleared, and the
    /// counter mask is linked so the row can follow it.
    /// </summary>
    public class ParametroEx_PARTRIMANENTI_COUNT : ParametroEx {
        public ParametroEx_PARTRIMANENTI_COUNT()
            : base() {
            //gestione parametri collegati
            Description = string.Empty;
            ParaNameList.Add(ParametersNameList.PARTEMERGREMAIN.ToString());
            ParaNameList.Add(ParametersNameList.PARTEMERGRIF.ToString());
            ParaNameList.Add(ParametersNameList.ABILEMERGCOUNTER_MASK.ToString());
            CheckVisibleUserLevelDB("PARTRIMANENTI_EX", EnumUserLevel.Expert);
            Init();
        }

        protected override void Calculate() {
            // For example, 3 and 10 display as "3/10". A null side becomes empty, giving "/10".
            this.ValueInternal = Priv.Dispaccio.Instance.ViewModelOneInstance.PARTEMERGREMAIN.Value?.ToString() + "/" + Priv.Dispaccio.Instance.ViewModelOneInstance.PARTEMERGRIF.Value?.ToString();
        }

        public override bool Visible {
            get {
                // Shown when the counter mask is on and the level reaches VisibleUserLevel, or to
                // any user at Expert level or above.
                return (((Priv.Dispaccio.Instance.ViewModelOneInstance.ABILEMERGCOUNTER_MASK.ValueBool) && (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel >= VisibleUserLevel))) ||
                    !((Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.UserLevel < EnumUserLevel.Expert));
            }
        }
    }
    #endregion

    /// <summary>
    /// Shows and edits RPM_COM as the reciprocal of the stored value, F / x with F from
    /// CalculateRPMFactor. Applying the same division again in SetValore maps a displayed value
    /// back to a stored one, apart from integer truncation.
    /// </summary>
    public class ParametroEx_RPMCOM : ParametroEx {
        public ParametroEx_RPMCOM()
            : base() {
            //gestione parametri collegati
            ParaNameList.Add(ParametersNameList.RPM_COM.ToString());
            Init();
            SetOptions();
        }

        protected override void Calculate() {
            Shared Sh = new Shared();
            int Val = SELTEFENConvert.ToInt32(Priv.Dispaccio.Instance.ViewModelOneInstance.RPM_COM.Value);
            long Val2 = Sh.CalculateRPMFactor();
            // Stored values 0 and 65535 are shown unchanged rather than divided, which also avoids
            // dividing by zero.
            switch (Val) {
                case 0:
                case 65535:
                    break;
                default:
                    Val = SELTEFENConvert.ToInt32(Val2 / Val);
                    break;
            }
            this.ValueInternal = Val;
        }

        public override void SetValore(object Key) {
            Shared Sh = new Shared();
            int Val = SELTEFENConvert.ToInt32(Key);
            long Val2 = Sh.CalculateRPMFactor();
            // A key of 0 or 65535 writes 65535 to both RPM_COM and SOH_TFRAINJ_COM.
            switch (Val) {
                case 0:
                case 65535:
                    Val = 65535;
                    Priv.Dispaccio.Instance.Plist.Add(ParaNameList[0], Val);
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.SOH_TFRAINJ_COM.ToString(), Val);
                    break;
                default:

                    // For example, with F = 6000000 and key 2000, RPM_COM stores 3000.
                    // SOH_TFRAINJ_COM stores 3000, or 1500 under X2.
                    Val = SELTEFENConvert.ToInt32(Val2 / Val);
                    Priv.Dispaccio.Instance.Plist.Add(ParaNameList[0], Val);

                    if (Priv.Dispaccio.Instance.ViewModelOneInstance.FAT_RPM_X1X2.ValueDouble == (int)TipoFatt.X2) {
                        Val /= 2;

                    }
                    Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.SOH_TFRAINJ_COM.ToString(), Val);
                    break;
            }

            Priv.Dispaccio.Instance.Plist.Execute();
        }

        /// <summary>
        /// Maps the displayed value onto an option: first by exact key text, then for 65535 by the
        /// Disable key, then by the first option whose key is not below the value. When nothing
        /// matches, the getter itself writes the second option.
        /// </summary>
        public override System.Collections.Generic.KeyValuePair<object, ComboboxItemDefinition> SelectedValue {
            get {
                object Val = this.Value;
                System.Collections.Generic.KeyValuePair<object, ComboboxItemDefinition> value = new System.Collections.Generic.KeyValuePair<object, ComboboxItemDefinition>();
                if (Val != null) {
                    // Keys are compared as strings, so numeric keys match only if they format the
                    // same way as the value.
                    value = Options.FirstOrDefault(x => (x.Key.ToString() == Val.ToString()));
                    if (value.Key == null) {
                        if (SELTEFENConvert.ToInt32(Val) == 65535) {//se è il null da no vediamo se c'è il valore di disabled
                            value = Options.FirstOrDefault(x => (x.Key.ToString() == ((int)EnableDisable.Disable).ToString()));
                        }
                        if (value.Key == null) {//qui return se non c'è il valore del disabled=0
                            // Scans in the dictionary's enumeration order. For example, options
                            // 1000, 2000 and 3000 with a value of 2500 select 3000.
                            for (int i = 0; i < Options.Count; i++) {
                                if (SELTEFENConvert.ToInt32(Options.ToList()[i].Key) >= SELTEFENConvert.ToInt32(Val)) {
                                    value = Options.ToList()[i];
                                    break;
                                }
                            }
                        }
                        // This getter has a side effect: for example, a value of 3500 with the
                        // options above calls SetValore(2000) and still returns an empty pair.
                        // With one option or fewer, nothing is written.
                        if ((value.Key == null) && (Options.Count > 1)) {
                            this.SetValore(Options.ElementAt(1).Key);
                        }
                    }
                }
                return value;
            }
            set {
                // An empty selection (null key) is ignored, so nothing is written.
                if (value.Key != null) {
                    this.SetValore(value.Key);
                }
            }
        }
    }

    /// <summary>
    /// Edits TEMP_VAP_COM. Every save also turns ABIL_TEMP_COM_MASK on and sets TEMPER_ADAT one
    /// above the chosen value.
    /// </summary>
    public class ParametroEx_TEMPVAPCOM : ParametroEx {
        public ParametroEx_TEMPVAPCOM()
            : base() {
            //gestione parametri collegati
            ParaNameList.Add(ParametersNameList.TEMP_VAP_COM.ToString());
            Init();
            SetOptions();
        }

        public override void SetValore(object Key) {
            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.ABIL_TEMP_COM_MASK.ToString(), true);
            Priv.Dispaccio.Instance.Plist.Add(ParaNameList[0], Key);
            // For example, choosing 40 queues TEMPER_ADAT 41. All three entries go out in the
            // single Execute below.
            Priv.Dispaccio.Instance.Plist.Add(ParametersNameList.TEMPER_ADAT.ToString(), SELTEFENConvert.ToInt32(Key) + 1);

            Priv.Dispaccio.Instance.Plist.Execute();
        }
    }

    

}

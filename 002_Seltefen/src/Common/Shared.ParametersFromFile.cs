/*
 * Sends a full parameter set from either the loaded file or the default file, chosen by
 * updateFrom, after overriding many values that depend on hardware or device state.
 * UpdateAllParameterFromFile first picks a mask: the one named by the loaded file's mask code, or
 * one built from the firmware hardware. When not offline, it rewrites ValoreFromDefaultFile and
 * ValoreFromLoadedFile on named entries of Dispaccio.Instance.MessageParameterList, using the
 * firmware cylinder count, current values and the pressure sensor table. It then queues the
 * parameters into Dispaccio.Instance.Plist and executes them, writes or reads each map through
 * MotoreComunicazione, saves RAM, restarts polling and clears the IsUpdatingAllParameters flag it
 * set at the start. Every override only touches the two file-value slots, so all of them must
 * finish before Plist.Add and Execute read those slots.
 */
using System;
using System.Linq;
using System.Threading;
using Seltefen.Models;
using Seltefen.Properties;
using Seltefen.Priv;

namespace Seltefen.Common
{
    /// <summary>
    ///     Class for shared operations between main network thread and UI thread
    /// </summary>
    public partial class Shared
    {
        /// <summary>
        /// updateFrom selects which slot, loaded file or default file, supplies the values for the
        /// whole run. showmsg affects only the final alert. The method runs synchronously, apart
        /// from one delayed recalculation thread started at the very end.
        /// </summary>
        public void UpdateAllParameterFromFile(EnumConstByte updateFrom, bool showmsg)
        {
            var isOBD2Optimizer = false;
            // Set before any parameter is touched and cleared only after maps, RAM save and the
            // update message are handled, so other code can see that a bulk update is in progress.
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsUpdatingAllParameters = true;
            // The fallback mask carries only the hardware of the firmware in use. Its NCil
            // therefore equals the firmware's, so the cylinder-count comparisons below take their
            // "same count" path.
            var defaultMask = new Masking
            {
                Hardware = Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware
            };

            // Only a loaded-file update with a non-empty mask code looks up a mask. A default-file
            // update keeps the firmware-based mask built above.
            if (updateFrom == EnumConstByte.UseValueFromLoadedFile &&
                !string.IsNullOrEmpty(Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.MaskTextCodeFromFile))
            {
                // If the lookup returns null, Execution.Ver decides the result. When it is set,
                // the mask becomes null and is rebuilt below from the distribution's offline
                // hardware. When it is clear, the firmware-based mask is kept.
                defaultMask = Dispaccio.Instance.Rep.GetMaskingByID(Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.MaskTextCodeFromFile) ?? (Execution.Ver ? null : defaultMask);
            }

            // After this step defaultMask is never null. With Execution.Ver clear, the fallback
            // above already kept a mask, and the NCil reads further down depend on this.
            if (defaultMask == null && Execution.Ver)
            {
                defaultMask = new Masking
                {
                    Hardware =
                        Dispaccio.Instance.DistributionInUse
                            .OfflineHardware
                }; //defaultSetting
            }

            // In offline mode all overrides up to the OBD check are skipped, and later every
            // parameter is queued whether or not its message has a write command.
            var isOfflineMode = Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode ==
                                EnumWorkingMode.Offline;

            // mp is reused as the result of each named lookup below. Every lookup is null-checked,
            // so a parameter missing from the list is simply skipped.
            var mp = new MessageParameter();
            /*******************
           * STATO_ALIM
           * STATO_COM
           ******************/
            if (!isOfflineMode)
            {
                // SwitchAlim(0) is called only when both the power state and the communication
                // state read non-zero. Their stored slots are then forced to 0.
                if (Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.ValueDouble != 0 &&
                    Dispaccio.Instance.ViewModelOneInstance.STATO_COM.ValueDouble != 0)
                {
                    // Called before any parameter is queued, so the switch happens ahead of the
                    // bulk write.
                    SwitchAlim(0);
                }

                // Both slots are set to 0, so 0 is queued for STATO_COM whichever source
                // updateFrom picks. STATO_ALIM below gets the same treatment.
                mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "STATO_COM");
                if (mp != null)
                {
                    mp.ValoreFromDefaultFile = 0;
                    mp.ValoreFromLoadedFile = mp.ValoreFromDefaultFile;
                }

                mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "STATO_ALIM");
                if (mp != null)
                {
                    mp.ValoreFromDefaultFile = 0;
                    mp.ValoreFromLoadedFile = mp.ValoreFromDefaultFile;
                }

                /*******************
                 * N_CIL
                 ******************/

                var fwN_CIL = Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware.NCil;
                // Starts at 0 and is replaced by the N_CIL lookup when that parameter exists.
                var loadN_CIL = 0;
                /*******************
                 * N_BOB
                 ******************/

                var fwN_BOB = Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware.NCil;
                var loadN_BOB = 0;
                var isOEMMaskDefault = false;
                // FLAGOEM_MASK is read here, before it is cleared further down. The captured value
                // chooses the TIMER branch and whether the ECU lock masks are reset.
                mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "FLAGOEM_MASK");
                if (mp != null)
                {
                    // The loaded-file slot is used even for a default-file update.
                    isOEMMaskDefault = SELTEFENConvert.ToBoolean(mp.ValoreFromLoadedFile);
                }



                // Outside a firmware update, every parameter sharing a message code with
                // DATICOLLAUDO_SNLOTTO copies its current Valore into both slots. That message is
                // therefore written back with the values already held, not with file content.
                if (!Dispaccio.Instance.ViewModelOneInstance.FirmManager.IsUpdatingFirmware && !isOfflineMode)
                {
                    var codmsgForCollaudo = string.Empty;
                    mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(y => y.Parameter.Name == "DATICOLLAUDO_SNLOTTO");
                    if (mp != null)
                    {
                        codmsgForCollaudo = mp.CodMessage;
                        // Matched by CodMessage, so all parameters carried in that message are
                        // included, not just DATICOLLAUDO_SNLOTTO.
                        var mps = Dispaccio.Instance.MessageParameterList.Where(x => x.CodMessage == codmsgForCollaudo);
                        foreach (var mpx in mps)
                        {
                            mpx.ValoreFromLoadedFile = mpx.Valore;
                            mpx.ValoreFromDefaultFile = mpx.Valore;
                        }
                    }
                }


                // The default slot of N_CIL always takes the firmware cylinder count. For a
                // loaded-file update, a mask whose NCil differs from the firmware also forces the
                // loaded slot to the firmware count. Otherwise the loaded value stays and becomes
                // fwN_CIL. Example: firmware 4 and mask 6 give loaded 4; mask 4 with a loaded 3
                // gives fwN_CIL 3.
                mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "N_CIL");
                if (mp != null)
                {
                    // This default-file value is read before the firmware count replaces it on the
                    // next line.
                    loadN_CIL = SELTEFENConvert.ToInt32(mp.ValoreFromDefaultFile);
                    mp.ValoreFromDefaultFile = fwN_CIL;
                    if (updateFrom == EnumConstByte.UseValueFromLoadedFile)
                    {
                        if (defaultMask.Hardware.NCil != Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware.NCil)
                        {
                            loadN_CIL = Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware.NCil;
                            mp.ValoreFromLoadedFile = loadN_CIL;
                        }
                        else
                        {
                            loadN_CIL = SELTEFENConvert.ToInt32(mp.ValoreFromLoadedFile);
                        }

                        // From here on fwN_CIL drives INJ_STATUS, ERRTIPODIAG and BANCATE, so a
                        // loaded-file update with a matching mask uses the file's cylinder count
                        // for all of them.
                        fwN_CIL = loadN_CIL;
                    }
                }

                // N_BOB follows the same pattern as N_CIL. The default slot takes fwN_BOB, and the
                // loaded slot depends on the same mask-versus-firmware NCil comparison.
                mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "N_BOB");
                if (mp != null)
                {
                    loadN_BOB = SELTEFENConvert.ToInt32(mp.ValoreFromDefaultFile);
                    mp.ValoreFromDefaultFile = fwN_BOB;
                    if (updateFrom == EnumConstByte.UseValueFromLoadedFile)
                    {
                        if (defaultMask.Hardware.NCil != Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware.NCil)
                        {
                            loadN_BOB = Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware.NCil;
                            mp.ValoreFromLoadedFile = loadN_BOB;
                        }
                        else
                        {
                            loadN_BOB = SELTEFENConvert.ToInt32(mp.ValoreFromLoadedFile);
                        }
                    }
                }


                /*******************
                 * INJ_STATUS
                 * TEST_RUOLO_INIETT
                 ******************/
                mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "INJ_STATUS_N0");
                // INJ_STATUS_N0 gets 1 whatever the cylinder count. During a firmware update its
                // loaded slot keeps the file value, as for N1 to N7 below.
                if (mp != null)
                {
                    mp.ValoreFromDefaultFile = 1;
                    if (!Dispaccio.Instance.ViewModelOneInstance.FirmManager.IsUpdatingFirmware)
                    {
                        mp.ValoreFromLoadedFile = 1;
                    }
                }

                // INJ_STATUS_Nk gets 1 when fwN_CIL is greater than k, else 0. With fwN_CIL 4, N0
                // to N3 are 1 and N4 to N7 are 0. The loaded slot copies the default only outside
                // a firmware update.
                mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "INJ_STATUS_N1");
                if (mp != null)
                {
                    // Example: fwN_CIL 1 gives 0 here, so only injector 0 stays enabled.
                    mp.ValoreFromDefaultFile = fwN_CIL > 1 ? 1 : 0;
                    if (!Dispaccio.Instance.ViewModelOneInstance.FirmManager.IsUpdatingFirmware)
                    {
                        mp.ValoreFromLoadedFile = mp.ValoreFromDefaultFile;
                    }
                }
                mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "INJ_STATUS_N2");
                if (mp != null)
                {
                    mp.ValoreFromDefaultFile = fwN_CIL > 2 ? 1 : 0;
                    if (!Dispaccio.Instance.ViewModelOneInstance.FirmManager.IsUpdatingFirmware)
                    {
                        mp.ValoreFromLoadedFile = mp.ValoreFromDefaultFile;
                    }
                }

                mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "INJ_STATUS_N3");
                if (mp != null)
                {
                    mp.ValoreFromDefaultFile = fwN_CIL > 3 ? 1 : 0;
                    if (!Dispaccio.Instance.ViewModelOneInstance.FirmManager.IsUpdatingFirmware)
                    {
                        mp.ValoreFromLoadedFile = mp.ValoreFromDefaultFile;
                    }
                }

                mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "INJ_STATUS_N4");
                if (mp != null)
                {
                    mp.ValoreFromDefaultFile = fwN_CIL > 4 ? 1 : 0;
                    if (!Dispaccio.Instance.ViewModelOneInstance.FirmManager.IsUpdatingFirmware)
                    {
                        mp.ValoreFromLoadedFile = mp.ValoreFromDefaultFile;
                    }
                }

                mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "INJ_STATUS_N5");
                if (mp != null)
                {
                    mp.ValoreFromDefaultFile = fwN_CIL > 5 ? 1 : 0;
                    if (!Dispaccio.Instance.ViewModelOneInstance.FirmManager.IsUpdatingFirmware)
                    {
                        mp.ValoreFromLoadedFile = mp.ValoreFromDefaultFile;
                    }
                }

                mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "INJ_STATUS_N6");
                if (mp != null)
                {
                    mp.ValoreFromDefaultFile = fwN_CIL > 6 ? 1 : 0;
                    if (!Dispaccio.Instance.ViewModelOneInstance.FirmManager.IsUpdatingFirmware)
                    {
                        mp.ValoreFromLoadedFile = mp.ValoreFromDefaultFile;
                    }
                }

                mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "INJ_STATUS_N7");
                if (mp != null)
                {
                    mp.ValoreFromDefaultFile = fwN_CIL > 7 ? 1 : 0;
                    if (!Dispaccio.Instance.ViewModelOneInstance.FirmManager.IsUpdatingFirmware)
                    {
                        mp.ValoreFromLoadedFile = mp.ValoreFromDefaultFile;
                    }
                }

                /*******************
                 * ERRTIPODIAG01..08
                 ******************/

                mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "ERRTIPODIAG01");
                // ERRTIPODIAG0k gets 3 when fwN_CIL is at least k, else 0. For 4 cylinders, 01 to
                // 04 get 3 and 05 to 08 get 0. Only the default-file slot is written, so a
                // loaded-file update keeps the file's diagnostic types.
                if (mp != null)
                {
                    mp.ValoreFromDefaultFile = fwN_CIL >= 1 ? 3 : 0;
                }

                mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "ERRTIPODIAG02");
                if (mp != null)
                {
                    mp.ValoreFromDefaultFile = fwN_CIL >= 2 ? 3 : 0;
                }

                mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "ERRTIPODIAG03");
                if (mp != null)
                {
                    mp.ValoreFromDefaultFile = fwN_CIL >= 3 ? 3 : 0;
                }

                mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "ERRTIPODIAG04");
                if (mp != null)
                {
                    mp.ValoreFromDefaultFile = fwN_CIL >= 4 ? 3 : 0;
                }

                mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "ERRTIPODIAG05");
                if (mp != null)
                {
                    mp.ValoreFromDefaultFile = fwN_CIL >= 5 ? 3 : 0;
                }

                mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "ERRTIPODIAG06");
                if (mp != null)
                {
                    mp.ValoreFromDefaultFile = fwN_CIL >= 6 ? 3 : 0;
                }

                mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "ERRTIPODIAG07");
                if (mp != null)
                {
                    mp.ValoreFromDefaultFile = fwN_CIL >= 7 ? 3 : 0;
                }

                mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "ERRTIPODIAG08");
                if (mp != null)
                {
                    mp.ValoreFromDefaultFile = fwN_CIL >= 8 ? 3 : 0;
                }

                // Outside a firmware update, TABPIDREQOBD_08 to _0F are zeroed in both slots.
                // During an update they keep their file values.
                if (!Dispaccio.Instance.ViewModelOneInstance.FirmManager.IsUpdatingFirmware)
                {
                    mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "TABPIDREQOBD_08");
                    if (mp != null)
                    {
                        mp.ValoreFromDefaultFile = 0;
                        mp.ValoreFromLoadedFile = 0;
                    }

                    mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "TABPIDREQOBD_09");
                    if (mp != null)
                    {
                        mp.ValoreFromDefaultFile = 0;
                        mp.ValoreFromLoadedFile = 0;
                    }

                    mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "TABPIDREQOBD_0A");
                    if (mp != null)
                    {
                        mp.ValoreFromDefaultFile = 0;
                        mp.ValoreFromLoadedFile = 0;
                    }

                    mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "TABPIDREQOBD_0B");
                    if (mp != null)
                    {
                        mp.ValoreFromDefaultFile = 0;
                        mp.ValoreFromLoadedFile = 0;
                    }

                    mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "TABPIDREQOBD_0C");
                    if (mp != null)
                    {
                        mp.ValoreFromDefaultFile = 0;
                        mp.ValoreFromLoadedFile = 0;
                    }

                    mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "TABPIDREQOBD_0D");
                    if (mp != null)
                    {
                        mp.ValoreFromDefaultFile = 0;
                        mp.ValoreFromLoadedFile = 0;
                    }

                    mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "TABPIDREQOBD_0E");
                    if (mp != null)
                    {
                        mp.ValoreFromDefaultFile = 0;
                        mp.ValoreFromLoadedFile = 0;
                    }

                    mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "TABPIDREQOBD_0F");
                    if (mp != null)
                    {
                        mp.ValoreFromDefaultFile = 0;
                        mp.ValoreFromLoadedFile = 0;
                    }
                }


                // The sensor code is read as a string from the slot that updateFrom selects and
                // matched against CodPressureSensor. A match copies MAP_M, MAP_Q, PRESS_M and
                // PRESS_Q into both slots of PRESMAPM, PRESMAPQ, PRESPRESM and PRESPRESQ. An
                // unknown code leaves those four parameters as they were.
                mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "TIPO_SENS_MAP");
                if (mp != null)
                {
                    PressureSensor selectedPS = null;
                    if (updateFrom == EnumConstByte.UseValueFromDefaultFile)
                    {
                        var tipoSensMap = SELTEFENConvert.ToString(mp.ValoreFromDefaultFile);
                        selectedPS = Dispaccio.Instance.PressureSensorList.FirstOrDefault(x => x.CodPressureSensor == tipoSensMap);
                    }
                    else
                    {
                        var tipoSensMap = SELTEFENConvert.ToString(mp.ValoreFromLoadedFile);
                        selectedPS = Dispaccio.Instance.PressureSensorList.FirstOrDefault(x => x.CodPressureSensor == tipoSensMap);
                    }
                    // The four PRES* parameters are overwritten in both slots, so for a known
                    // sensor the sensor table wins over both files.
                    if (selectedPS != null)
                    {
                        mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "PRESMAPM");
                        if (mp != null)
                        {
                            mp.ValoreFromDefaultFile = selectedPS.MAP_M;
                            mp.ValoreFromLoadedFile = selectedPS.MAP_M;
                        }
                        mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "PRESMAPQ");
                        if (mp != null)
                        {
                            mp.ValoreFromDefaultFile = selectedPS.MAP_Q;
                            mp.ValoreFromLoadedFile = selectedPS.MAP_Q;
                        }
                        mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "PRESPRESM");
                        if (mp != null)
                        {
                            mp.ValoreFromDefaultFile = selectedPS.PRESS_M;
                            mp.ValoreFromLoadedFile = selectedPS.PRESS_M;
                        }
                        mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "PRESPRESQ");
                        if (mp != null)
                        {
                            mp.ValoreFromDefaultFile = selectedPS.PRESS_Q;
                            mp.ValoreFromLoadedFile = selectedPS.PRESS_Q;
                        }
                    }
                }

                // Without the OEM flag and outside a firmware update, TIMER_GAS, TIMER_BENZ and
                // both minimum timers take their current Valore in both slots. SOL_ORESERVICE
                // takes it only in the loaded slot.
                if (!isOEMMaskDefault && !isOBD2Optimizer && !Dispaccio.Instance.ViewModelOneInstance.FirmManager.IsUpdatingFirmware)
                {
                    mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "TIMER_GAS");
                    if (mp != null)
                    {
                        mp.ValoreFromLoadedFile = mp.Valore;
                        mp.ValoreFromDefaultFile = mp.Valore;
                    }

                    mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "TIMER_BENZ");
                    if (mp != null)
                    {
                        mp.ValoreFromLoadedFile = mp.Valore;
                        mp.ValoreFromDefaultFile = mp.Valore;
                    }

                    mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "TIMER_GAS_MIN");
                    if (mp != null)
                    {
                        mp.ValoreFromLoadedFile = mp.Valore;
                        mp.ValoreFromDefaultFile = mp.Valore;
                    }

                    mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "TIMER_BENZ_MIN");
                    if (mp != null)
                    {
                        mp.ValoreFromLoadedFile = mp.Valore;
                        mp.ValoreFromDefaultFile = mp.Valore;
                    }

                    mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "SOL_ORESERVICE");
                    if (mp != null)
                    {
                        // Only the loaded slot is set, so a default-file update still sends the
                        // default file's SOL_ORESERVICE.
                        mp.ValoreFromLoadedFile = mp.Valore;
                    }
                }
                else if (isOEMMaskDefault)
                {
                    // With the OEM flag set, the same four timers keep their current Valore even
                    // during a firmware update. SOL_ORESERVICE is not touched in this case.
                    mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "TIMER_GAS");
                    if (mp != null)
                    {
                        mp.ValoreFromLoadedFile = mp.Valore;
                        mp.ValoreFromDefaultFile = mp.Valore;
                    }

                    mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "TIMER_BENZ");
                    if (mp != null)
                    {
                        mp.ValoreFromLoadedFile = mp.Valore;
                        mp.ValoreFromDefaultFile = mp.Valore;
                    }

                    mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "TIMER_GAS_MIN");
                    if (mp != null)
                    {
                        mp.ValoreFromLoadedFile = mp.Valore;
                        mp.ValoreFromDefaultFile = mp.Valore;
                    }

                    mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "TIMER_BENZ_MIN");
                    if (mp != null)
                    {
                        mp.ValoreFromLoadedFile = mp.Valore;
                        mp.ValoreFromDefaultFile = mp.Valore;
                    }

                }
                else if (isOBD2Optimizer)
                {
                    mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "TIMER_GAS");
                    if (mp != null) mp.ValoreFromDefaultFile = 65535;
                    mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "TIMER_BENZ");
                    if (mp != null) mp.ValoreFromDefaultFile = 65535;
                }

                // Outside a firmware update, every parameter in the message that carries
                // DATIINST_TYPE_00 copies its current Valore into both slots. It is matched by
                // CodMessage, the same way as the test-data message above.
                mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "DATIINST_TYPE_00");
                if (mp != null)
                {
                    if (!Dispaccio.Instance.ViewModelOneInstance.FirmManager.IsUpdatingFirmware)
                        Dispaccio.Instance.MessageParameterList.Where(x => x.CodMessage == mp.CodMessage).ToList().ForEach(y =>
                        {
                            y.ValoreFromDefaultFile = y.Valore;
                            y.ValoreFromLoadedFile = y.Valore;
                        });
                }
                // Unless the OEM flag was captured as set, or a firmware update is running, both
                // ECU lock masks are cleared in both slots.
                if (!isOEMMaskDefault && !Dispaccio.Instance.ViewModelOneInstance.FirmManager.IsUpdatingFirmware)
                {
                    mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "ABILBLOCCOECU_MASK");
                    if (mp != null)
                    {
                        mp.ValoreFromLoadedFile = false;
                        mp.ValoreFromDefaultFile = false;
                    }

                    mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "ABILPSWACCESECU_MASK");
                    if (mp != null)
                    {
                        mp.ValoreFromLoadedFile = false;
                        mp.ValoreFromDefaultFile = false;
                    }
                }

                // FLAGOEM_MASK is cleared in both slots whatever it held. isOEMMaskDefault already
                // captured the value, so the choices above are not affected.
                mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "FLAGOEM_MASK");
                if (mp != null)
                {
                    mp.ValoreFromLoadedFile = false;
                    mp.ValoreFromDefaultFile = false;
                }

                // Bank assignments are recomputed for a default-file update, or when the mask's
                // NCil differs from the firmware's. A loaded-file update with a matching mask
                // keeps the file's BANCATE values.
                if (updateFrom == EnumConstByte.UseValueFromDefaultFile ||
                    defaultMask.Hardware.NCil != Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware.NCil)
                {
                    // The baseline puts cylinders 0 to 3 at 0 and 4 to 7 at 1.
                    var bancate_cil_0 = 0;
                    var bancate_cil_1 = 0;
                    var bancate_cil_2 = 0;
                    var bancate_cil_3 = 0;
                    var bancate_cil_4 = 1;
                    var bancate_cil_5 = 1;
                    var bancate_cil_6 = 1;
                    var bancate_cil_7 = 1;
                    // A count of 2 moves cylinder 1 to 1, 5 moves cylinder 4 to 0, and 6 moves
                    // cylinder 3 to 1. Any other count keeps the baseline. Example: fwN_CIL 6
                    // gives 0,0,0,1,1,1,1,1 and fwN_CIL 5 gives 0,0,0,0,0,1,1,1.
                    switch (fwN_CIL)
                    {
                        case 2:
                            bancate_cil_1 = 1;
                            break;
                        case 5:
                            bancate_cil_4 = 0;
                            break;
                        case 6:
                            bancate_cil_3 = 1;
                            break;
                    }

                    // Each BANCATE_CIL_k receives bancate_cil_k in both slots, so the value is
                    // queued whichever source updateFrom picks.
                    mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x =>
                        x.Parameter.Name == "BANCATE_CIL_0");
                    if (mp != null)
                    {
                        mp.ValoreFromLoadedFile = bancate_cil_0;
                        mp.ValoreFromDefaultFile = bancate_cil_0;
                    }

                    mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x =>
                        x.Parameter.Name == "BANCATE_CIL_1");
                    if (mp != null)
                    {
                        mp.ValoreFromLoadedFile = bancate_cil_1;
                        mp.ValoreFromDefaultFile = bancate_cil_1;
                    }

                    mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x =>
                        x.Parameter.Name == "BANCATE_CIL_2");
                    if (mp != null)
                    {
                        mp.ValoreFromLoadedFile = bancate_cil_2;
                        mp.ValoreFromDefaultFile = bancate_cil_2;
                    }

                    mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x =>
                        x.Parameter.Name == "BANCATE_CIL_3");
                    if (mp != null)
                    {
                        mp.ValoreFromLoadedFile = bancate_cil_3;
                        mp.ValoreFromDefaultFile = bancate_cil_3;
                    }

                    mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x =>
                        x.Parameter.Name == "BANCATE_CIL_4");
                    if (mp != null)
                    {
                        mp.ValoreFromLoadedFile = bancate_cil_4;
                        mp.ValoreFromDefaultFile = bancate_cil_4;
                    }

                    mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x =>
                        x.Parameter.Name == "BANCATE_CIL_5");
                    if (mp != null)
                    {
                        mp.ValoreFromLoadedFile = bancate_cil_5;
                        mp.ValoreFromDefaultFile = bancate_cil_5;
                    }

                    mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x =>
                        x.Parameter.Name == "BANCATE_CIL_6");
                    if (mp != null)
                    {
                        mp.ValoreFromLoadedFile = bancate_cil_6;
                        mp.ValoreFromDefaultFile = bancate_cil_6;
                    }

                    mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x =>
                        x.Parameter.Name == "BANCATE_CIL_7");
                    if (mp != null)
                    {
                        mp.ValoreFromLoadedFile = bancate_cil_7;
                        mp.ValoreFromDefaultFile = bancate_cil_7;
                    }
                }

                // This runs only during an online firmware update whose source firmware is known.
                // When that firmware's date is older than the year cutoff, ERRORESELETTIVO_12 to
                // _24 are zeroed in both slots.
                if (Dispaccio.Instance.ViewModelOneInstance.FirmManager.IsUpdatingFirmware && !isOfflineMode &&
                    Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareUpdateFrom != null)
                {
                    if (Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareUpdateFrom.Date.Year < 2015)
                        for (var i = 12; i < 25; i++) // set new parameter to 0 for old version sw
                        {
                            mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x =>
                                x.Parameter.Name == "ERRORESELETTIVO_" + i.ToString("00"));
                            if (mp != null)
                            {
                                mp.ValoreFromLoadedFile = 0;
                                mp.ValoreFromDefaultFile = 0;
                            }
                        }
                }


                // RPM_COM is read from the slot that updateFrom selects. A value of 0 or 65535
                // ends as 65535 in both slots and in SOH_TFRAINJ_COM. Example: a default file
                // holding 0 gives 65535 in both parameters. Any other value leaves both parameters
                // untouched.
                mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "RPM_COM");

                if (mp != null)
                {
                var rpm = SELTEFENConvert.ToInt32(mp.ValoreFromLoadedFile);
                if (updateFrom == EnumConstByte.UseValueFromDefaultFile)
                {
                    rpm = SELTEFENConvert.ToInt32(mp.ValoreFromDefaultFile);
                }

                if (rpm == 0 || rpm == 65535)
                {
                    rpm = 65535;
                    mp.ValoreFromLoadedFile = rpm;
                    mp.ValoreFromDefaultFile = rpm;
                    var mpRpmSoh = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "SOH_TFRAINJ_COM");
                    if (mpRpmSoh != null)
                    {
                        mpRpmSoh.ValoreFromLoadedFile = rpm;
                        mpRpmSoh.ValoreFromDefaultFile = rpm;
                    }
                }
                }
            }



            // This block runs online and offline alike. Hardware without OBD gets ADAT_MASK,
            // OBD_MASK and OBD_MON_MASK zeroed in both slots.
            if (!Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware.OBD)
            {
                mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "ADAT_MASK");
                if (mp != null)
                {
                    mp.ValoreFromDefaultFile = 0;
                    mp.ValoreFromLoadedFile = 0;
                }

                mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "OBD_MASK");
                if (mp != null)
                {
                    mp.ValoreFromDefaultFile = 0;
                    mp.ValoreFromLoadedFile = 0;
                }

                mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "OBD_MON_MASK");
                if (mp != null)
                {
                    mp.ValoreFromDefaultFile = 0;
                    mp.ValoreFromLoadedFile = 0;
                }

                /*******************
             * ARRAY_ADAT_TQIND
             ******************/
                var array_adat_tqind = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)EnumMapType.AdaptOBDRis);
                // The null-conditional call skips the reset when there is no AdaptOBDRis map.
                // Otherwise every cell is set to 0.
                array_adat_tqind?.SetAllCells(0);
            }


            // Switched on before the queue is built and executed. This method does not switch it
            // back off.
            Dispaccio.Instance.FastComunication = true;

            // Every override above must already be in place, because Plist reads names together
            // with updateFrom from this point on.
            foreach (var mpx in Dispaccio.Instance.MessageParameterList)
            {
                if (!isOfflineMode)
                {
                    // Online, a parameter is queued only when its message has a write command and
                    // a loop type other than Never.
                    if (mpx.Message.CommandWrite != null)
                        if (mpx.Message.LoopType != (int)EnumMessageLoopType.Never)
                        {
                            Dispaccio.Instance.Plist.Add(mpx.Parameter.Name, updateFrom);
                        }
                }
                else
                {
                    // Offline, every parameter is queued, including read-only ones.
                    Dispaccio.Instance.Plist.Add(mpx.Parameter.Name, updateFrom);
                }
            }


            // Create_VBat_Tmorto runs before Plist executes. A loaded-file update passes the
            // loaded ID_TIPO_INJ with false. Any other source passes the default value with true
            // and updateFrom unchanged.
            mp = Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "ID_TIPO_INJ");
            if (mp != null)
            {
                if (updateFrom == EnumConstByte.UseValueFromLoadedFile)
                    Create_VBat_Tmorto(SELTEFENConvert.ToInt32(mp.ValoreFromLoadedFile), false,
                        EnumConstByte.UseValueFromLoadedFile);
                else
                    Create_VBat_Tmorto(SELTEFENConvert.ToInt32(mp.ValoreFromDefaultFile), true, updateFrom);
            }

            // Executes the queued parameters. Maps are handled only after this, in the loop below.
            Dispaccio.Instance.Plist.Execute(false, true, false);

            // MAT_RETTA_MASK picks which map types the loop skips. When set, AdaptMapIsto maps are
            // skipped. When clear, Line, LineMapCarburation, LineCampBenz, LineCampGas and
            // PivotMap maps are skipped.
            var isMaskUsingNewAxisMethod = Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK.ValueBool;

            /*
             * SWITCH POINTS BLOCKERS ON
             */

            foreach (var map in Dispaccio.Instance.Maps)
            {
                var doMap = true;
                if (isMaskUsingNewAxisMethod)
                {
                    if (map.Type == (int)EnumMapType.AdaptMapIsto)
                    {
                        doMap = false;
                    }
                }
                else
                {
                    if (map.Type == (int)EnumMapType.Line || map.Type == (int)EnumMapType.LineMapCarburation || map.Type == (int)EnumMapType.LineCampBenz || map.Type == (int)EnumMapType.LineCampGas || map.Type == (int)EnumMapType.PivotMap)
                    {
                        doMap = false;
                    }
                }

                if (doMap)
                {
                    // A map with an axis write command first has its axis locking written with
                    // false, before its data is handled.
                    if (map.CommandWriteAxisX != null || map.CommandWriteAxisY != null)
                        Dispaccio.Instance.MotoreComunicazione.WriteAxisLocking(map.CodMap, false);

                    // With the new axis method, a Carburation map is only read back together with
                    // its axes, and only when online with both axis read codes non-empty. It is
                    // not written here.
                    if (isMaskUsingNewAxisMethod && map.Type == (int)EnumMapType.Carburation)
                    {
                        if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode ==
                            EnumWorkingMode.Online &&
                            map.CodCommandReadAxisX != string.Empty &&
                            map.CodCommandReadAxisY != string.Empty)
                            Dispaccio.Instance.MotoreComunicazione.ReadMapAndAxis(map.CodMap);
                    }
                    else
                    {
                        // For any other map, offline copies dataToUse into dataOriginalFromEcu,
                        // while online writes the map when it has a write command.
                        if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode ==
                            EnumWorkingMode.Offline)
                        {
                            if (map.dataToUse != null)
                                map.dataOriginalFromEcu = map.dataToUse.Copy();
                        }
                        else if (map.CommandWrite != null)
                        {
                            Dispaccio.Instance.MotoreComunicazione.WriteMapLocking(map.CodMap, true);
                        }

                        // Offline, DoChangeEvent is raised in place of a device read. Online, the
                        // map is read back with its axes when both axis read codes are set, and
                        // alone otherwise, even when it was not written.
                        if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode ==
                            EnumWorkingMode.Offline)
                        {
                            map.DoChangeEvent();
                        }
                        else if (map.CodCommandReadAxisX != string.Empty && map.CodCommandReadAxisY != string.Empty)
                        {
                            Dispaccio.Instance.MotoreComunicazione.ReadMapAndAxis(map.CodMap);
                        }
                        else
                        {
                            Dispaccio.Instance.MotoreComunicazione.ReadMap(map.CodMap);
                        }
                    }
                }
            }

            // CMD_ER_INT_ER runs only for a default-file update when not offline.
            if (updateFrom == EnumConstByte.UseValueFromDefaultFile)
                if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode !=
                    EnumWorkingMode.Offline)
                    Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage("CMD_ER_INT_ER", false, false);

            // CMD_SAVE_RAM_COM runs for every update, offline included, after all map writes and
            // reads have been issued.
            Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage("CMD_SAVE_RAM_COM", false, false);

            // The flag is cleared and the update message closed only after every map step above
            // has been issued.
            Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsUpdatingAllParameters = false;
            Dispaccio.Instance.CommonUseIntance.CanCloseUpdateMessage = true;
            Dispaccio.Instance.CommonUseIntance.UpdateMSGClose();
            // Records the run as a parameter change. The bool tells WriteInstallerData whether
            // default-file values were used.
            WriteInstallerData(EnumECUCfgOperationType.Parameter_Change, updateFrom == EnumConstByte.UseValueFromDefaultFile);
            // Polling is restarted after the RAM save and the installer record.
            Dispaccio.Instance.MotoreComunicazione.StartPollingProcess(true);
            Dispaccio.Instance.ViewModelOneInstance.MenuBtnManager.ForceUPropertyChangedEvent();
            // Runs only when at least one Line map exists. A background thread waits 2000 ms,
            // clears SkipRecal and then recalculates all LineSampleData.
            if (Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)EnumMapType.Line) != null)
            {
                var t = new Thread(() =>
                {
                    Thread.Sleep(2000);
                    Dispaccio.Instance.ViewModelOneInstance.LineSampleData.SkipRecal = false;
                    Dispaccio.Instance.ViewModelOneInstance.LineSampleData.RecalcAll();
                });
                // The method returns without waiting for this thread, so the recalculation happens
                // after the caller continues.
                t.Start();
            }

            // showmsg controls only this closing alert, using translation key txt_510. Every
            // update above runs either way.
            if (showmsg)
            {
                Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_510"), true);
            }
        }

    }
}

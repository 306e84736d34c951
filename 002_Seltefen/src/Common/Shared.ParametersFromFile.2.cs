/*
 * Rewrites the whole parameter set and the maps from one of two stored copies: the default-file
 * copy or the loaded-file copy, chosen by updateFrom. First, in modes other than Offline, both
 * copies are adjusted in place for the hardware in use. This covers supply and communication
 * state, cylinder and coil counts, injector and diagnosis tables, sensor calibration, timers, lock
 * flags and bank layout. Next, every eligible parameter is queued in Plist and sent in one Execute
 * call. Maps are then written or committed, a RAM save is sent, and polling restarts. All state
 * lives on the Priv.Dispaccio.Instance singleton, and the order matters: copies are prepared
 * before queuing, and queuing comes before Execute.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;

namespace Seltefen.Common
{
    public partial class Shared
    {

        /// <summary>
        /// updateFrom decides which stored copy Plist sends and which copy supplies the sensor code
        /// and RPM_COM. showmsg only controls the final alert. The method runs synchronously except
        /// for the optional LambdaX recalculation thread started near the end.
        /// </summary>
        public void UpdateAllParameterFromFile(EnumConstByte updateFrom, bool showmsg)
        {

            // Starts false and is assigned from MAT_RETTA_MASK only after Plist.Execute. The timer
            // conditions in the preparation block therefore see false, and only the map loop sees
            // the value read from the unit.
            var isMAT_RETTA = false;
         
            // Raised here and lowered near the end, after the RAM save and before installer data
            // are written and polling restarts.
            Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsUpdatingAllParameters = true;

            // Default source masking is the hardware in use, so the NCil comparisons report no
            // mismatch unless a masking from the loaded file replaces it.
            var oMasking_From = new Models.Masking { Hardware = Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware };

            // The masking is looked up only for a loaded-file restore with a non-empty mask code.
            // A default restore always compares against the hardware in use, so it never sees a
            // cylinder mismatch.
            if (updateFrom == EnumConstByte.UseValueFromLoadedFile)
            {
                if (!string.IsNullOrEmpty(Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.MaskTextCodeFromFile))
                    oMasking_From = Priv.Dispaccio.Instance.Rep.GetMaskingByID(Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.MaskTextCodeFromFile);
            }

            // Fallback applies only when the masking lookup returned null and Priv.Execution.Ver
            // is set. Otherwise a null oMasking_From falls back to the hardware in use.
            if (oMasking_From == null && Priv.Execution.Ver)
                oMasking_From = new Models.Masking { Hardware = Priv.Dispaccio.Instance.DistributionInUse.OfflineHardware };
            if (oMasking_From == null)
                oMasking_From = new Models.Masking { Hardware = Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware };

            // isOnlineMode is true when the working mode is Offline, so every "!isOnlineMode"
            // block below runs only when the unit is not in Offline mode.
            var isOnlineMode = (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.Offline);
            // The same variable holds the result of every lookup below. Each use is preceded by a
            // fresh FirstOrDefault, so a parameter missing from MessageParameterList just skips
            // its block.
            Models.MessageParameter mpX = new Models.MessageParameter();

            // The whole preparation of both copies happens only in this block. In Offline mode the
            // copies are sent exactly as stored, apart from the OBD masks below.
            if (!isOnlineMode)
            {

                // Supply is switched off only when both STATO_ALIM and STATO_COM are nonzero. Both
                // are then zeroed in the defaults and in the loaded copy, so the restore does not
                // switch them back on.
                if (Priv.Dispaccio.Instance.ViewModelOneInstance.STATO_ALIM.ValueDouble != 0 && Priv.Dispaccio.Instance.ViewModelOneInstance.STATO_COM.ValueDouble != 0)
                    SwitchAlim(0);

                // The loaded copy is set from the default rather than from its own file value. The
                // default was just forced to 0, so both copies end at 0 whatever the file held.
                mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.STATO_COM.ToString());

                if (mpX != null)
                {
                    mpX.ValoreFromDefaultFile = (Int32)0;
                    mpX.ValoreFromLoadedFile = mpX.ValoreFromDefaultFile;
                }

                mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.STATO_ALIM.ToString());

                if (mpX != null)
                {
                    mpX.ValoreFromDefaultFile = (Int32)0;
                    mpX.ValoreFromLoadedFile = mpX.ValoreFromDefaultFile;
                }

                // nCilList begins as the firmware cylinder count. nBobinaFirmware freezes that
                // count, so N_BOB's default still gets the firmware value after nCilList is
                // changed by a loaded file.
                var nCilList = Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware.NCil;
                int nCilFile = 0;
                int nBobinaFirmware = nCilList;
                int nBobinaFile = 0;
                // Stays false if FLAGOEM_MASK is absent, which sends the timer and lock logic down
                // the non-OEM paths.
                bool flagOem = false;

                #region "Parametri Speciali" ---------------------------------------------------------------------------------------------

                mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.FLAGOEM_MASK.ToString());

                if (mpX != null)
                {
                    // FLAGOEM_MASK is read here, before it is cleared further down; the OEM
                    // branches below depend on this earlier value.
                    flagOem = SELTEFENConvert.ToBoolean(mpX.ValoreFromLoadedFile);
                }

                // The test values are copied from the live values for every parameter in the
                // DATICOLLAUDO_SNLOTTO message. Whichever file is restored, the test data on the
                // unit are kept.
                if (!Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.IsUpdatingFirmware && !isOnlineMode)
                {
                    //il collaudo gia presente nel file si aggiorna ogni volta anche se non si effettua l'aggiornamento da file
                    string codmsgCollaudo = string.Empty;

                    // The lookup only finds the message code. The copy itself runs over every
                    // parameter sharing that code.
                    mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(y => y.Parameter.Name == ParametersNameList.DATICOLLAUDO_SNLOTTO.ToString());

                    if (mpX != null)
                    {
                        codmsgCollaudo = mpX.CodMessage;

                        // All parameters that share the message code are taken, not only the
                        // lot-number parameter.
                        foreach (var vv in Priv.Dispaccio.Instance.MessageParameterList.Where(x => x.CodMessage == codmsgCollaudo))
                        {
                            // Valore is the live value. Writing it into both copies makes either
                            // restore resend what the unit already holds for this message.
                            vv.ValoreFromLoadedFile = vv.Valore;
                            vv.ValoreFromDefaultFile = vv.Valore;
                        }
                    }
                }
        
                // Worked example with 4 firmware cylinders. A default restore sets the N_CIL
                // default to 4 and nCilList stays 4. A loaded file whose masking has 4 cylinders
                // and whose N_CIL is 3 gives nCilList = 3. A masking with 6 cylinders forces the
                // loaded N_CIL to 4.
                mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.N_CIL.ToString());

                if (mpX != null)
                {
                    // nCilFile holds the old default before ValoreFromDefaultFile is forced to the
                    // firmware cylinder count.
                    nCilFile = SELTEFENConvert.ToInt32(mpX.ValoreFromDefaultFile);
                    // The default is overwritten in every case, so a default restore always sends
                    // the firmware cylinder count, whatever the default file contained.
                    mpX.ValoreFromDefaultFile = nCilList;

                    // When the source masking's cylinder count differs from the firmware's, the
                    // loaded N_CIL is overwritten with the firmware count. This keeps the
                    // cylinder-dependent values below consistent with the hardware in use.
                    if (updateFrom == EnumConstByte.UseValueFromLoadedFile)
                    {
                        //Aiuta la decod se si tenta di copiare dati da Microiniezione in uno con Iniezione
                        if (oMasking_From.Hardware.NCil != Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware.NCil)
                        {
                            nCilFile = Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware.NCil;
                            mpX.ValoreFromLoadedFile = nCilFile;
                        }
                        else
                        {
                            // No mismatch, so the file's own N_CIL is trusted, even if it differs
                            // from the firmware count. Later steps then size the injector and
                            // diagnosis tables and the bank layout from it.
                            nCilFile = SELTEFENConvert.ToInt32(mpX.ValoreFromLoadedFile);
                        }

                        // nCilList drives the INJ_STATUS and ERRTIPODIAG defaults below. With a
                        // loaded file it becomes the file's cylinder count, unless the hardware
                        // differs; then it stays the firmware count.
                        nCilList = nCilFile;
                    }
                }

                mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.N_BOB.ToString());

                if (mpX != null)
                {
                    // Only the default copy is forced to the firmware count. The loaded copy
                    // changes only on a masking mismatch.
                    nBobinaFile = SELTEFENConvert.ToInt32(mpX.ValoreFromDefaultFile);
                    mpX.ValoreFromDefaultFile = nBobinaFirmware;

                    // Same rule as N_CIL. On a hardware mismatch the coil count takes the firmware
                    // cylinder count, not the file's coil count.
                    if (updateFrom == EnumConstByte.UseValueFromLoadedFile)
                    {
                        //Aiuta la decod se si tenta di copiare dati da Microiniezione in uno con Iniezione
                        if (oMasking_From.Hardware.NCil != Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware.NCil)
                        {
                            nBobinaFile = Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware.NCil;
                            mpX.ValoreFromLoadedFile = nBobinaFile;
                        }
                        else
                        {
                            nBobinaFile = SELTEFENConvert.ToInt32(mpX.ValoreFromLoadedFile);
                        }
                    }
                }

                mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.INJ_STATUS_N0.ToString());

                if (mpX != null)
                {
                    // Injector 0 is enabled unconditionally in the default, and in the loaded copy
                    // outside a firmware update, even when nCilList is 0.
                    mpX.ValoreFromDefaultFile = (Int32)1;
                    // During a firmware update only the default changes, so the injector states
                    // already in the loaded file are kept.
                    if (!Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.IsUpdatingFirmware)
                    {
                        mpX.ValoreFromLoadedFile = (Int32)1;
                    }
                }

                mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.INJ_STATUS_N1.ToString());

                // Injector N is enabled only when nCilList is greater than N. For example, 4
                // cylinders gives N0..N3 = 1 and N4..N7 = 0.
                if (mpX != null)
                {
                    mpX.ValoreFromDefaultFile = (Int32)(nCilList > 1 ? 1 : 0);

                    // The loaded copy is taken from the default just computed, so both copies
                    // carry the same enable pattern unless firmware is being updated.
                    if (!Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.IsUpdatingFirmware)
                    {
                        mpX.ValoreFromLoadedFile = mpX.ValoreFromDefaultFile;
                    }
                }

                mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.INJ_STATUS_N2.ToString());

                if (mpX != null)
                {
                    mpX.ValoreFromDefaultFile = (Int32)(nCilList > 2 ? 1 : 0);
                    if (!Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.IsUpdatingFirmware)
                    {
                        mpX.ValoreFromLoadedFile = mpX.ValoreFromDefaultFile;
                    }
                }

                mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.INJ_STATUS_N3.ToString());

                if (mpX != null)
                {
                    mpX.ValoreFromDefaultFile = (Int32)(nCilList > 3 ? 1 : 0);
                    if (!Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.IsUpdatingFirmware)
                    {
                        mpX.ValoreFromLoadedFile = mpX.ValoreFromDefaultFile;
                    }
                }

                mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.INJ_STATUS_N4.ToString());

                if (mpX != null)
                {
                    mpX.ValoreFromDefaultFile = (Int32)(nCilList > 4 ? 1 : 0);
                    if (!Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.IsUpdatingFirmware)
                    {
                        mpX.ValoreFromLoadedFile = mpX.ValoreFromDefaultFile;
                    }
                }

                mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.INJ_STATUS_N5.ToString());

                if (mpX != null)
                {
                    mpX.ValoreFromDefaultFile = (Int32)(nCilList > 5 ? 1 : 0);
                    if (!Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.IsUpdatingFirmware)
                    {
                        mpX.ValoreFromLoadedFile = mpX.ValoreFromDefaultFile;
                    }
                }

                mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.INJ_STATUS_N6.ToString());

                if (mpX != null)
                {
                    mpX.ValoreFromDefaultFile = (Int32)(nCilList > 6 ? 1 : 0);
                    if (!Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.IsUpdatingFirmware)
                    {
                        mpX.ValoreFromLoadedFile = mpX.ValoreFromDefaultFile;
                    }
                }

                mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.INJ_STATUS_N7.ToString());

                if (mpX != null)
                {
                    mpX.ValoreFromDefaultFile = (Int32)(nCilList > 7 ? 1 : 0);
                    if (!Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.IsUpdatingFirmware)
                    {
                        mpX.ValoreFromLoadedFile = mpX.ValoreFromDefaultFile;
                    }
                }

                // Diagnosis slot K gets type 3 only when nCilList >= K. For example, 6 cylinders
                // sets slots 01..06 to 3 and slots 07..08 to 0.
                mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.ERRTIPODIAG01.ToString());

                // Only the default copy of each diagnosis slot is set. A loaded-file restore sends
                // the diagnosis types exactly as the file stores them.
                if (mpX != null)
                {
                    // With nCilList = 0 every slot, including slot 01, gets 0.
                    mpX.ValoreFromDefaultFile = (Int32)(nCilList >= 1 ? 3 : 0);
                }

                mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.ERRTIPODIAG02.ToString());

                if (mpX != null)
                {
                    mpX.ValoreFromDefaultFile = (Int32)(nCilList >= 2 ? 3 : 0);
                }

                mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.ERRTIPODIAG03.ToString());

                if (mpX != null)
                {
                    mpX.ValoreFromDefaultFile = (Int32)(nCilList >= 3 ? 3 : 0);
                }

                mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.ERRTIPODIAG04.ToString());

                if (mpX != null)
                {
                    mpX.ValoreFromDefaultFile = (Int32)(nCilList >= 4 ? 3 : 0);
                }

                mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.ERRTIPODIAG05.ToString());

                if (mpX != null)
                {
                    mpX.ValoreFromDefaultFile = (Int32)(nCilList >= 5 ? 3 : 0);
                }

                mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.ERRTIPODIAG06.ToString());

                if (mpX != null)
                {
                    mpX.ValoreFromDefaultFile = (Int32)(nCilList >= 6 ? 3 : 0);
                }

                mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.ERRTIPODIAG07.ToString());

                if (mpX != null)
                {
                    mpX.ValoreFromDefaultFile = (Int32)(nCilList >= 7 ? 3 : 0);
                }

                mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.ERRTIPODIAG08.ToString());

                if (mpX != null)
                {
                    mpX.ValoreFromDefaultFile = (Int32)(nCilList >= 8 ? 3 : 0);
                }

                // The PID table entries 08 to 0F are cleared in both copies, but not during a
                // firmware update.
                if (!Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.IsUpdatingFirmware)
                {
                    #region "Tratta per resettaggio PIDS-OBD" ----------------------------------------------------------------------------
                    // Each entry is zeroed in both copies, so both restore kinds send 0 for it.
                    mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.TABPIDREQOBD_08.ToString());

                    if (mpX != null)
                    {
                        mpX.ValoreFromDefaultFile = (Int32)0;
                        mpX.ValoreFromLoadedFile = (Int32)0;
                    }

                    mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.TABPIDREQOBD_09.ToString());

                    if (mpX != null)
                    {
                        mpX.ValoreFromDefaultFile = (Int32)0;
                        mpX.ValoreFromLoadedFile = (Int32)0;
                    }

                    mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.TABPIDREQOBD_0A.ToString());

                    if (mpX != null)
                    {
                        mpX.ValoreFromDefaultFile = (Int32)0;
                        mpX.ValoreFromLoadedFile = (Int32)0;
                    }

                    mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.TABPIDREQOBD_0B.ToString());

                    if (mpX != null)
                    {
                        mpX.ValoreFromDefaultFile = (Int32)0;
                        mpX.ValoreFromLoadedFile = (Int32)0;
                    }

                    mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.TABPIDREQOBD_0C.ToString());

                    if (mpX != null)
                    {
                        mpX.ValoreFromDefaultFile = (Int32)0;
                        mpX.ValoreFromLoadedFile = (Int32)0;
                    }

                    mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.TABPIDREQOBD_0D.ToString());

                    if (mpX != null)
                    {
                        mpX.ValoreFromDefaultFile = (Int32)0;
                        mpX.ValoreFromLoadedFile = (Int32)0;
                    }

                    mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.TABPIDREQOBD_0E.ToString());

                    if (mpX != null)
                    {
                        mpX.ValoreFromDefaultFile = (Int32)0;
                        mpX.ValoreFromLoadedFile = (Int32)0;
                    }

                    mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.TABPIDREQOBD_0F.ToString());

                    if (mpX != null)
                    {
                        mpX.ValoreFromDefaultFile = (Int32)0;
                        mpX.ValoreFromLoadedFile = (Int32)0;

                    }
                    #endregion
                }

                // Sensor calibration is handled only when TIPO_SENS_MAP exists, and only if its
                // code matches an entry in PressureSensorList.
                mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.TIPO_SENS_MAP.ToString());

                if (mpX != null)
                {

                    Models.PressureSensor pps = null;

                    // The sensor code is taken from the same source that is being restored. If no
                    // sensor in PressureSensorList matches the code, the four calibration values
                    // keep their file values.
                    if (updateFrom == EnumConstByte.UseValueFromDefaultFile)
                    {
                        // The stored value is converted to a string before matching, so the
                        // comparison is against CodPressureSensor as text.
                        var codmap = SELTEFENConvert.ToString(mpX.ValoreFromDefaultFile);

                        pps = Priv.Dispaccio.Instance.PressureSensorList.FirstOrDefault(x => x.CodPressureSensor == codmap);
                    }
                    else
                    {

                        var codmap = SELTEFENConvert.ToString(mpX.ValoreFromLoadedFile);

                        pps = Priv.Dispaccio.Instance.PressureSensorList.FirstOrDefault(x => x.CodPressureSensor == codmap);
                    }

                    if (pps != null)
                    {

                        mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.PRESMAPM.ToString());

                        if (mpX != null)
                        {
                            // Both copies receive the sensor table values. The two calibration
                            // copies then agree, whichever restore is sent.
                            mpX.ValoreFromDefaultFile = pps.MAP_M;
                            mpX.ValoreFromLoadedFile = pps.MAP_M;
                        }

                        mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.PRESMAPQ.ToString());

                        if (mpX != null)
                        {
                            mpX.ValoreFromDefaultFile = pps.MAP_Q;
                            mpX.ValoreFromLoadedFile = pps.MAP_Q;
                        }

                        mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.PRESPRESM.ToString());

                        if (mpX != null)
                        {
                            mpX.ValoreFromDefaultFile = pps.PRESS_M;
                            mpX.ValoreFromLoadedFile = pps.PRESS_M;
                        }

                        mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.PRESPRESQ.ToString());

                        if (mpX != null)
                        {
                            mpX.ValoreFromDefaultFile = pps.PRESS_Q;
                            mpX.ValoreFromLoadedFile = pps.PRESS_Q;
                        }
                    }
                }
                // Timers are taken from the live values so a restore does not reset the counters.
                // SOL_ORESERVICE keeps its live value only in the loaded copy; its default stays
                // as in the file.
                if (!flagOem && !isMAT_RETTA && !Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.IsUpdatingFirmware)
                {
                    // This branch runs only with the OEM flag clear and outside a firmware update.
                    // During a firmware update without OEM, the timer copies keep their file
                    // values.
                    mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.TIMER_GAS.ToString());

                    if (mpX != null)
                    {
                        mpX.ValoreFromLoadedFile = mpX.Valore;
                        mpX.ValoreFromDefaultFile = mpX.Valore;
                    }

                    mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.TIMER_BENZ.ToString());

                    if (mpX != null)
                    {
                        mpX.ValoreFromLoadedFile = mpX.Valore;
                        mpX.ValoreFromDefaultFile = mpX.Valore;
                    }

                    mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.TIMER_GAS_MIN.ToString());

                    if (mpX != null)
                    {
                        mpX.ValoreFromLoadedFile = mpX.Valore;
                        mpX.ValoreFromDefaultFile = mpX.Valore;

                    }

                    mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.TIMER_BENZ_MIN.ToString());

                    if (mpX != null)
                    {
                        mpX.ValoreFromLoadedFile = mpX.Valore;
                        mpX.ValoreFromDefaultFile = mpX.Valore;
                    }

                    mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.SOL_ORESERVICE.ToString());

                    if (mpX != null)
                    {
                        // Only the loaded copy is replaced, so a default restore sends the file's
                        // SOL_ORESERVICE while a loaded restore keeps the live one.
                        mpX.ValoreFromLoadedFile = mpX.Valore;
                    }

                }
                else if (flagOem)
                {
                    // The OEM path keeps the same four timers as the normal path, but it also runs
                    // during a firmware update and leaves SOL_ORESERVICE untouched.
                    mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.TIMER_GAS.ToString());

                    if (mpX != null)
                    {
                        mpX.ValoreFromLoadedFile = mpX.Valore;
                        mpX.ValoreFromDefaultFile = mpX.Valore;
                    }

                    mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.TIMER_BENZ.ToString());

                    if (mpX != null)
                    {
                        mpX.ValoreFromLoadedFile = mpX.Valore;
                        mpX.ValoreFromDefaultFile = mpX.Valore;
                    }

                    mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.TIMER_GAS_MIN.ToString());

                    if (mpX != null)
                    {
                        mpX.ValoreFromLoadedFile = mpX.Valore;
                        mpX.ValoreFromDefaultFile = mpX.Valore;

                    }

                    mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.TIMER_BENZ_MIN.ToString());

                    if (mpX != null)
                    {
                        mpX.ValoreFromLoadedFile = mpX.Valore;
                        mpX.ValoreFromDefaultFile = mpX.Valore;
                    }
                }
                else if (isMAT_RETTA)
                {
                    // Only the default copies of the two main timers are set, both to 65535. The
                    // loaded copies and the minute timers are not changed here.
                    mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.TIMER_GAS.ToString());
                    if (mpX != null) mpX.ValoreFromDefaultFile = (int)65535;

                    mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.TIMER_BENZ.ToString());
                    if (mpX != null) mpX.ValoreFromDefaultFile = (int)65535;
                }

                mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.DATIINST_TYPE_00.ToString());

                if (mpX != null)
                {
                    // Outside a firmware update the installer data message is refreshed from the
                    // live values; during one, both copies keep what the files held.
                    if (!Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.IsUpdatingFirmware)
                    {
                        // Every parameter in the DATIINST_TYPE_00 message keeps its live value in
                        // both copies, outside a firmware update.
                        Priv.Dispaccio.Instance.MessageParameterList.Where(x => x.CodMessage == mpX.CodMessage).ToList().ForEach(y => { y.ValoreFromDefaultFile = y.Valore; y.ValoreFromLoadedFile = y.Valore; });

                    }
                }

                // Outside OEM mode, ECU lock and password-access flags are cleared in both copies,
                // except during a firmware update.
                if (!flagOem)
                {
                    if (!Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.IsUpdatingFirmware)
                    {
                        // The flags are set as booleans, unlike the Int32 values used for most
                        // other parameters.
                        mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.ABILBLOCCOECU_MASK.ToString());

                        if (mpX != null)
                        {
                            mpX.ValoreFromLoadedFile = false;
                            mpX.ValoreFromDefaultFile = false;
                        }

                        mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.ABILPSWACCESECU_MASK.ToString());

                        if (mpX != null)
                        {
                            mpX.ValoreFromLoadedFile = false;
                            mpX.ValoreFromDefaultFile = false;
                        }
                    }
                }

                // OEM flag is always cleared after being read, whatever branch ran.
                mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.FLAGOEM_MASK.ToString());

                // Because flagOem was captured at the start, clearing it here does not change the
                // branches above. Both copies are sent with the flag off.
                if (mpX != null)
                {
                    mpX.ValoreFromLoadedFile = false;
                    mpX.ValoreFromDefaultFile = false;
                }

                // Bank values are rebuilt only when restoring defaults or when the source masking
                // has a different cylinder count from the firmware in use. Otherwise the bank
                // values from the file are kept.
                if (updateFrom == EnumConstByte.UseValueFromDefaultFile || oMasking_From.Hardware.NCil != Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware.NCil)
                {

                    // Eight bank indices, one per BANCATE_CIL slot. The switch below changes at
                    // most one of them.
                    int bank = 0;
                    int bank1 = 0;
                    int bank2 = 0;
                    int bank3 = 0;
                    int bank4 = 1;
                    int bank5 = 1;
                    int bank6 = 1;
                    int bank7 = 1;

                    // Starting pattern is 0,0,0,0,1,1,1,1. With 2 cylinders it becomes
                    // 0,1,0,0,1,1,1,1; with 5 it becomes 0,0,0,0,0,1,1,1; with 6 it becomes
                    // 0,0,0,1,1,1,1,1. Any other count keeps the starting pattern.
                    switch (nCilList)
                    {
                        // Only the counts 2, 5 and 6 change the layout. With 4 or 8 cylinders the
                        // starting pattern is sent as it is.
                        case 2:
                            bank1 = 1;
                            break;
                        case 5:
                            bank4 = 0; // correzzione per 5 cilindri su 42SMPI
                            break;
                        case 6:
                            bank3 = 1;
                            break;
                    }

                    // Each slot is written to both copies, so the rebuilt layout is sent whichever
                    // restore is running.
                    mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.BANCATE_CIL_0.ToString());

                    if (mpX != null)
                    {
                        mpX.ValoreFromLoadedFile = bank;
                        mpX.ValoreFromDefaultFile = bank;
                    }

                    mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.BANCATE_CIL_1.ToString());

                    if (mpX != null)
                    {
                        mpX.ValoreFromLoadedFile = bank1;
                        mpX.ValoreFromDefaultFile = bank1;
                    }

                    mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.BANCATE_CIL_2.ToString());

                    if (mpX != null)
                    {
                        mpX.ValoreFromLoadedFile = bank2;
                        mpX.ValoreFromDefaultFile = bank2;
                    }

                    mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.BANCATE_CIL_3.ToString());

                    if (mpX != null)
                    {
                        mpX.ValoreFromLoadedFile = bank3;
                        mpX.ValoreFromDefaultFile = bank3;
                    }

                    mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.BANCATE_CIL_4.ToString());

                    if (mpX != null)
                    {
                        mpX.ValoreFromLoadedFile = bank4;
                        mpX.ValoreFromDefaultFile = bank4;
                    }

                    mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.BANCATE_CIL_5.ToString());

                    if (mpX != null)
                    {
                        mpX.ValoreFromLoadedFile = bank5;
                        mpX.ValoreFromDefaultFile = bank5;
                    }

                    mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.BANCATE_CIL_6.ToString());

                    if (mpX != null)
                    {
                        mpX.ValoreFromLoadedFile = bank6;
                        mpX.ValoreFromDefaultFile = bank6;
                    }

                    mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.BANCATE_CIL_7.ToString());

                    if (mpX != null)
                    {
                        mpX.ValoreFromLoadedFile = bank7;
                        mpX.ValoreFromDefaultFile = bank7;
                    }

                }

                // Runs only during a firmware update that knows its source firmware, and only when
                // the mode is not Offline (already guaranteed by the enclosing block).
                if (Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.IsUpdatingFirmware && !isOnlineMode && Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareUpdateFrom != null)
                {

                    // Error-selective entries 12 to 24 are zeroed only when updating from firmware
                    // dated before 2015.
                    if (Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareUpdateFrom.Date.Year < 2015)
                    {
                        // i runs from 12 to 24 inclusive. The "00" format builds names such as
                        // ERRORESELETTIVO_12 and ERRORESELETTIVO_24. Names missing from the list
                        // are skipped.
                        for (int i = 12; i < 25; i++)
                        {
                            mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == "ERRORESELETTIVO_" + i.ToString("00"));

                            if (mpX != null) { mpX.ValoreFromLoadedFile = (Int32)0; mpX.ValoreFromDefaultFile = (Int32)0; }
                        }
                    }

                }

                mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.RPM_COM.ToString());

                if (mpX != null)
                {
                // RPM_COM is read from the loaded value first and is replaced by the default value
                // below when restoring defaults.
                var rpmcom = SELTEFENConvert.ToInt32(mpX.ValoreFromLoadedFile);

                // A default restore tests the default copy instead, so only the copy that will be
                // sent decides the rewrite.
                if (updateFrom == EnumConstByte.UseValueFromDefaultFile)
                {

                    rpmcom = SELTEFENConvert.ToInt32(mpX.ValoreFromDefaultFile);
                }

                // Both 0 and 65535 end up as 65535, and the same value is copied into
                // SOH_TFRAINJ_COM so the two stay equal.
                if (rpmcom == 0 || rpmcom == 65535)
                {
                    // Worked example: a default RPM_COM of 0 becomes 65535 in both copies. A value
                    // such as 3000 falls outside this branch, so neither copy nor SOH_TFRAINJ_COM
                    // changes.
                    rpmcom = 65535;
                    mpX.ValoreFromLoadedFile = rpmcom;
                    mpX.ValoreFromDefaultFile = rpmcom;

                    // SOH_TFRAINJ_COM is touched only inside this branch, and only if it exists in
                    // the list.
                    var mpY = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(y => y.Parameter.Name == ParametersNameList.SOH_TFRAINJ_COM.ToString());
                    if (mpY != null)
                    {
                        mpY.ValoreFromLoadedFile = rpmcom;
                        mpY.ValoreFromDefaultFile = rpmcom;
                    }
                }
                }

            }

            #region "tolgo punto 34 lista errori" ------------------------------------------------------------------------
            // Units without OBD get their ADAT, OBD and monitor masks zeroed, plus every cell of
            // the map of type 5. This block runs in every working mode.
            if (!Priv.Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.Hardware.OBD) // gestione centraline senza obd
            {
                // Unlike the block above, these masks are zeroed in both copies even in Offline
                // mode, because the check depends only on the hardware OBD capability.
                mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.ADAT_MASK.ToString());
                if (mpX != null) { mpX.ValoreFromDefaultFile = (int)0; mpX.ValoreFromLoadedFile = (int)0; }

                mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.OBD_MASK.ToString());
                if (mpX != null) { mpX.ValoreFromDefaultFile = (int)0; mpX.ValoreFromLoadedFile = (int)0; }

                mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.OBD_MON_MASK.ToString());
                if (mpX != null) { mpX.ValoreFromDefaultFile = (int)0; mpX.ValoreFromLoadedFile = (int)0; }

                // The map is picked by the literal type 5. If no map has that type, the
                // null-conditional call does nothing.
                var mapdtc = Priv.Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == 5);
                mapdtc?.SetAllCells(0);
            }
            #endregion

            #endregion

            // The flag is raised before queuing and is not lowered anywhere in this method.
            Priv.Dispaccio.Instance.FastComunication = true;

            // When the unit is not in Offline mode, only parameters with a write command and a
            // loop type other than SafetyTime are queued. In Offline mode every parameter is
            // queued.
            foreach (var mp in Priv.Dispaccio.Instance.MessageParameterList)
            {
                // isOnlineMode is true in Offline mode, so this branch filters the queue only when
                // the unit is not Offline.
                if (!isOnlineMode)
                {
                    // Parameters whose message has no write command, or uses the SafetyTime loop
                    // type, are left out of the queue. Their prepared copies are then not sent by
                    // this Execute call.
                    if (mp.Message.CommandWrite != null && (mp.Message.LoopType != (int)enumLoopType.SafetyTime))
                        Priv.Dispaccio.Instance.Plist.Add(mp.Parameter.Name, updateFrom);
                }
                else
                    Priv.Dispaccio.Instance.Plist.Add(mp.Parameter.Name, updateFrom);
            }

            // Create_VBat_Tmorto is called after queuing and before Execute. It is given the
            // ID_TIPO_INJ value from the copy that matches updateFrom.
            mpX = Priv.Dispaccio.Instance.MessageParameterList.FirstOrDefault(x => x.Parameter.Name == ParametersNameList.ID_TIPO_INJ.ToString());

            if (mpX != null)
            {
                // Source side of ID_TIPO_INJ follows updateFrom. The boolean is true only when
                // restoring defaults.
                if (updateFrom == EnumConstByte.UseValueFromLoadedFile)
                    Create_VBat_Tmorto(SELTEFENConvert.ToInt32(mpX.ValoreFromLoadedFile), false, updateFrom);
                else
                    Create_VBat_Tmorto(SELTEFENConvert.ToInt32(mpX.ValoreFromDefaultFile), true, updateFrom);
            }

            //**************************************************************************************
            Priv.Dispaccio.Instance.Plist.Execute(false, true, false);
            //**************************************************************************************

            isMAT_RETTA = Priv.Dispaccio.Instance.ViewModelOneInstance.MAT_RETTA_MASK.ValueBool;

            // This loop runs after Plist.Execute. For MAT_RETTA units it uses the flag value read
            // from MAT_RETTA_MASK just before.
            foreach (var ma in Priv.Dispaccio.Instance.Maps)
            {

                // A map is handled only while ok stays true. Excluded types are neither written,
                // committed nor read back.
                bool ok = true;

                // MAT_RETTA units skip tower maps. Other units skip the translation, outside-air
                // temperature, coolant temperature and LambdaX maps.
                if (isMAT_RETTA)
                {
                    if (ma.Type == (int)enumConstMap.TypeTower)
                        ok = false;
                }
                else
                {
                    if (ma.Type == (int)enumConstMap.TypeTraslox || ma.Type == (int)enumConstMap.TypeTrasloy || ma.Type == (int)enumConstMap.TypeTempOutAir || ma.Type == (int)enumConstMap.TypeTempCoolant || ma.Type == (int)enumConstMap.TypeLambdaX)
                        ok = false;
                }

                if (ok)
                {

                    // Axis locking is written whenever either axis write command is set. This
                    // happens before the map itself is written, committed or read.
                    if (ma.CommandWriteAxisX != null || ma.CommandWriteAxisY != null)
                        Priv.Dispaccio.Instance.MotoreComunicazione.WriteAxisLocking(ma.CodMap, false);

                    //mapa inj cilindri con 16x16
                    if (isMAT_RETTA && ma.Type == (int)enumConstMap.MapStd)
                    {
                        // MAT_RETTA standard maps are never written. In Online mode they are only
                        // read back with axes when both axis read codes are non-empty; in any
                        // other mode nothing is done.
                        if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.Online)
                            if (ma.CodCommandReadAxisX != string.Empty && ma.CodCommandReadAxisY != string.Empty)
                                Priv.Dispaccio.Instance.MotoreComunicazione.ReadMapAndAxis(ma.CodMap);
                    }
                    else
                    {
                        // In Offline mode the working data become the new original and a change
                        // event fires. Otherwise the map is written, then read back with axes when
                        // both axis read commands are set.
                        if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.Offline)
                        {
                            // The Copy gives dataOriginalFromEcu its own data, so the current
                            // working data become the new reference for later change checks.
                            if (ma.dataToUse != null)
                                ma.dataOriginalFromEcu = ma.dataToUse.Copy();
                        }
                        else
                        {
                            // Maps without a write command skip the write, but they are still read
                            // back below.
                            if (ma.CommandWrite != null)
                                Priv.Dispaccio.Instance.MotoreComunicazione.WriteMapLocking(ma.CodMap, true);
                        }
                        if (Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode == EnumWorkingMode.Offline)
                        {
                            ma.DoChangeEvent();
                        }
                        else
                        {
                            // The axes are read with the map only when both axis read codes are
                            // set. Otherwise only the map body is read.
                            if (ma.CodCommandReadAxisX != string.Empty && ma.CodCommandReadAxisY != string.Empty)
                                Priv.Dispaccio.Instance.MotoreComunicazione.ReadMapAndAxis(ma.CodMap);
                            else
                                Priv.Dispaccio.Instance.MotoreComunicazione.ReadMap(ma.CodMap);
                        }
                    }
                }
            }

            // Internal error erase runs only when restoring defaults and not in Offline mode. The
            // RAM save command is sent in every case.
            if (updateFrom == EnumConstByte.UseValueFromDefaultFile && Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.SwWorkingMode != EnumWorkingMode.Offline)
                Priv.Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage(enumCommandName.CMD_ER_INT_ER.ToString(), false, false);

            // Sent in every working mode after all parameters and maps, whichever updateFrom was
            // used.
            Priv.Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage(enumCommandName.CMD_SAVE_RAM_COM.ToString(), false, false);

            // The updating flag is cleared before polling restarts and before the installer data
            // are logged.
            Priv.Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.IsUpdatingAllParameters = false;
            // Allowing the update message to close before calling UpdateMSGClose lets that call
            // actually dismiss it.
            Priv.Dispaccio.Instance.CommonUseIntance.CanCloseUpdateMessage = true;
            Priv.Dispaccio.Instance.CommonUseIntance.UpdateMSGClose();

            // The second argument is true only for a default restore, so the installer log records
            // which kind of restore was made.
            WriteInstallerData(EnumECUCfgOperationType.Parameter_Change, updateFrom == EnumConstByte.UseValueFromDefaultFile);
            // Polling restarts only after the save command and the installer data write, so it
            // cannot run during the bulk write above.
            Priv.Dispaccio.Instance.MotoreComunicazione.StartPollingProcess(true);

            Priv.Dispaccio.Instance.ViewModelOneInstance.MenuBtnManager.ForceUPropertyChangedEvent();

            // LambdaX recalculation runs on a separate thread after a 2000 ms delay, so this
            // method returns without waiting for it.
            if (Priv.Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)enumConstMap.TypeLambdaX) != null)
            {
                // The thread is not marked as background, so it runs to completion even if the
                // caller moves on. It reads the singleton when it runs, after the 2000 ms pause,
                // not when it is created.
                Thread x = new Thread(() =>
                {
                    Thread.Sleep(2000);
                    // SkipRecal is cleared before RecalcAll so the recalculation is not skipped.
                    Priv.Dispaccio.Instance.ViewModelOneInstance.LineSampleData.SkipRecal = false;
                    Priv.Dispaccio.Instance.ViewModelOneInstance.LineSampleData.RecalcAll();
                });
                x.Start();
            }


            // The alert text comes from the translation key txt_510 and is shown only when the
            // caller asks for it, after all writes and the polling restart.
            if (showmsg)
                Priv.Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Priv.Dispaccio.Instance.GetTranslation("txt_510"), true);

        }

    }
}

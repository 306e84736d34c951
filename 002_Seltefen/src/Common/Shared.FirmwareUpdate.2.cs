/*
 * Flashes new firmware into the ECU over the shared communication engine, and provides the table
 * and map arithmetic used by calibration: table comparison, per-line correction from two curves,
 * rebuilding of the gas pressure compensation table, and filling and bounding of adaptation maps.
 * WriteFirmware calls GetLastFirmwareToWrite to choose an image, then drives a fixed command
 * order: program, erase, sector writes, end of flash, reconnect, restore of the saved
 * configuration. All state is shared through the Dispaccio.Instance singleton, mainly FirmManager,
 * MotoreComunicazione and the parameter list Plist. The map helpers change the DataTable of the
 * Map they receive in place, and AdatMapCalcMaps runs them in a set order.
 */
using Seltefen.Boot.Helpers;
using Seltefen.Common.Enum;
using Seltefen.Common.Enum.OptoKSVal;
using Seltefen.Common.Helpers.Validation;
using Seltefen.Common.Security.Cryptograghy;
using Seltefen.Common.Security.Hex;
using Seltefen.Common.Security.Hex.Converter;
using Seltefen.Common.ViewModels.Functions.Improvements;
using Seltefen.Db._Scadenti;
using Seltefen.Helpers;
using Seltefen.Helpers.Threading;
using Seltefen.Models;
using Seltefen.Models._Functions;
using Seltefen.Models._Functions.Calib;
using Seltefen.Models.Errors;
using Seltefen.Models.Messages;
using Seltefen.Models.Rt;
using Seltefen.Models.Views;
using Seltefen.Priv;
using Seltefen.Scripts.Compile;
using Seltefen.Views;
using Seltefen.Win32;
using Sentry;
using Sentry.Protocol;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace Seltefen.Common
{
    public partial class Shared
    {
        /// <summary>
        /// Returns FirmwareLastAvail whenever it is set and its FileData is not null; if
        /// FirmwareLastAvail is set but has no data, the result is null and the firmware list is
        /// not searched. Only when FirmwareLastAvail is null is a firmware looked up from the
        /// hardware of the mask read from the ECU.
        /// </summary>
        public Firmware GetLastFirmwareToWrite()
        {
            Firmware result = null;
            if (Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareLastAvail != null)
            {
                if (Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareLastAvail.FileData != null)
                {
                    result = Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareLastAvail;
                }
            }
            else if (Dispaccio.Instance.ViewModelOneInstance.FirmManager.MaskRead != null)
            {
                Hardware hw = Dispaccio.Instance.ViewModelOneInstance.FirmManager.MaskRead.Hardware;

                if (hw != null)
                {
                    // Sorts by Date newest first and takes the first entry for the same HardwareId
                    // that carries image data, so two matching entries dated in different months
                    // yield the later one; null if none matches.
                    result = Dispaccio.Instance.FirmwarerList.OrderByDescending(x => x.Date).FirstOrDefault(x => x.HardwareId == hw.HardwareId && !string.IsNullOrEmpty(x.FileData));
                }

            }
            return result;
        }
        /// <summary>
        /// Runs the whole update on the calling thread and blocks through fixed sleeps, so it must
        /// not be called where blocking matters. The outcome is tracked in result and shown to the
        /// user through alerts, dialogs and progress fields on FirmManager.
        /// </summary>
        public void WriteFirmware()
        {
            EnumUpdateFirmwareResult result = EnumUpdateFirmwareResult.Unknown;
            Firmware NewFirmware = null;

            // Version and date of the firmware being replaced are captured before anything
            // changes, so the Sentry message at the end can report them; the text "null" stands in
            // when any link of the chain is missing.
            string OldFWVer = Dispaccio.Instance.ViewModelOneInstance?.FirmManager?.FirmwareInUse?.Version.ToString() ?? "null";
            string OldFWDate = Dispaccio.Instance.ViewModelOneInstance?.FirmManager?.FirmwareInUse?.Date.ToString("yyyy-MM-dd") ?? "null";

            bool isDebugRequest = false;

            // This busy check returns before the try block, so the finally of a run already in
            // progress is not disturbed and the flag it owns stays set.
            if (Dispaccio.Instance.ViewModelOneInstance.FirmManager.IsUpdatingFirmware)
            {
                result = EnumUpdateFirmwareResult.Error_Already_Updating;
                return;
            }
            else
            {
                Dispaccio.Instance.ViewModelOneInstance.FirmManager.IsUpdatingFirmware = true;
            }
            // The finally below clears IsUpdatingFirmware on every exit from here on, exceptions
            // included.
            try
            {

            // The ECU configuration is saved to FileUpdateFWSave only when a firmware in use is
            // known, it is not flagged as missed, and the distribution code differs from this one
            // value; the file is reloaded after flashing. isDebugRequest copies UpdateMandatory
            // and later sends the tool offline.
            if (Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse != null && !Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareMissed && Dispaccio.Instance.DistributionInUse.CodDistribution != "01FENTALIA_GIOTTO")
            {
                // devo forzare il riavvio centralina
                // prima salvo i dati dell'ecu nel file
                isDebugRequest = Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse.UpdateMandatory;
                WriteConfigurationToFile(Dispaccio.Instance.Folders.FileUpdateFWSave, false);
            }

            // The previous log setting is kept in ptr while Execution.Ver is used during the
            // update; it is put back only on the branch where the write succeeds.
            bool ptr = Dispaccio.Instance.MotoreComunicazione.UseLog;
            Dispaccio.Instance.MotoreComunicazione.UseLog = Execution.Ver;
            // Background polling is stopped so that the locking flash commands below are the only
            // traffic on the port.
            Dispaccio.Instance.MotoreComunicazione.StopPollingProcess(false);

            bool CommunicationReady = true;
            // A closed Bluetooth link cannot be reopened from here, so the user is told to open it
            // and nothing is flashed; any other saved port is reopened and treated as serial or
            // USB.
            if (!Dispaccio.Instance.MotoreComunicazione.PortOpen())
            {
                if (Dispaccio.Instance.UserProfileSettingsInUse.LastComPort == "BT")
                {
                    Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_584"), true); // Apri comunicazione Bluetooth per scaricare la nuova release!"

                    Dispaccio.Instance.ViewModelOneInstance.FirmManager.IsUpdatingFirmware = false;

                    CommunicationReady = false;
                    result = EnumUpdateFirmwareResult.Error_Port_Not_Open_Bluetooth;
                }
                else
                {
                    Dispaccio.Instance.MotoreComunicazione.ApriPorta(Dispaccio.Instance.UserProfileSettingsInUse.LastComPort);
                    Dispaccio.Instance.MotoreComunicazione.ComunicationType = EnumComunicationType.SerialOrUSB;
                }
            }

            if (CommunicationReady)
            {

                // From here on a null NewFirmware means no image is available and the update ends
                // with an alert.
                NewFirmware = GetLastFirmwareToWrite();

                if (NewFirmware != null)
                {
                    // The firmware that was running is recorded as the starting point of this
                    // update before the ECU is touched.
                    Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareUpdateFrom = Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse;

                    // PBValue is the progress bar percentage and ProgressTradCode the translation
                    // key of the label shown next to it.
                    Dispaccio.Instance.ViewModelOneInstance.FirmManager.PBValue = 30; //Se sono saltato direttamente qui
                    Dispaccio.Instance.ViewModelOneInstance.FirmManager.ProgressTradCode = "txt_241";

                    // program flash
                    EnumErrEsitoCmd esitoWrite = Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage(enumCommandName.CMD_ECUM_PRO.ToString());

                    // The erase command is sent only after the program command succeeds, with a
                    // 200 ms pause between them; a failed program command is recorded as an erase
                    // failure.
                    if (esitoWrite == EnumErrEsitoCmd.EnumNoError)
                    {
                        System.Threading.Thread.Sleep(200);
                        Dispaccio.Instance.ViewModelOneInstance.FirmManager.PBValue = 60;
                        esitoWrite = Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage(enumCommandName.CMD_ECUM_ERS.ToString());
                    }
                    else
                    {
                        result = EnumUpdateFirmwareResult.Error_Erase_Flash_Failed;
                    }

                    // Reached only when both the program and the erase commands answered with no
                    // error.
                    if (esitoWrite == EnumErrEsitoCmd.EnumNoError)
                    {
                        Dispaccio.Instance.ViewModelOneInstance.FirmManager.PBValue = 100;

                        // writes fw sector by sector
                        byte[] fwBytes = SELTEFENConvert.StringHexToArrByte(NewFirmware.FileData);
                        // The image is filled up to whole 128-byte sectors with 0xFF, the value the
                        // erase leaves, so the last sector never reads past its end.
                        fwBytes = fwBytes.Concat(Enumerable.Repeat((byte)0xFF, (128 - fwBytes.Length % 128) % 128)).ToArray();
                        // The start address is the text of MemoryToWrite before its first '-',
                        // with any 'H' removed, read as hex: "8000H-FFFFH" gives 0x8000 = 32768.
                        // The text must contain '-', since IndexOf returning -1 makes Substring
                        // throw.
                        int memoryBase = int.Parse(NewFirmware.MemoryToWrite.Substring(0, NewFirmware.MemoryToWrite.IndexOf("-")).Replace("H", string.Empty), System.Globalization.NumberStyles.HexNumber);
                        // 128 + 4 = 132, so the third header character of each frame below is 132
                        // + 3 = 135.
                        byte MultipleOf128 = 128 + 4;
                        bool isEmpty; long checksum; byte[] val;
                        string buffer;

                        Dispaccio.Instance.ViewModelOneInstance.FirmManager.ProgressTradCode = "txt_242";

                        // Steps through the padded image one 128-byte sector at a time; the
                        // padding guarantees j + i stays inside the array. Progress is the share
                        // already passed: sector i = 256 of a 1024-byte image shows 25.
                        for (int i = 0; i < fwBytes.Length; i = i + 128)
                        {
                            Dispaccio.Instance.ViewModelOneInstance.FirmManager.PBValue = i * 100 / fwBytes.Length;
                            // skip empty values
                            isEmpty = true;
                            checksum = 0;
                            // BitConverter returns the address bytes least significant first on
                            // the little-endian platforms .NET runs on here, so val[2], val[1],
                            // val[0] below put the low 24 bits in the frame most significant
                            // first: 0x018000 becomes 0x01, 0x80, 0x00. val[3] is not sent.
                            val = BitConverter.GetBytes(i + memoryBase);
                            // Each frame is eight header characters ("A", 2, 135, 8, 0 and the
                            // three address bytes), then 128 data characters and one checksum
                            // character. ConvertFromUtf32 of a value 0 to 255 yields one character
                            // with that same code.
                            buffer = "A" + ((char)2).ToString() + ((char)(MultipleOf128 + 3)) + ((char)8) + ((char)0) + ((char)(val[2])) + char.ConvertFromUtf32(val[1]) + char.ConvertFromUtf32(val[0]);

                            System.Text.StringBuilder sb = new System.Text.StringBuilder();
                            // The sector is copied as characters, and isEmpty stays true only if
                            // all 128 bytes are 0xFF.
                            for (int j = 0; j < 128; j++)
                            {
                                if (fwBytes[j + i] != 0xFF)
                                {
                                    isEmpty = false;
                                }
                                sb.Append(char.ConvertFromUtf32(fwBytes[j + i]));
                            }
                            buffer = buffer + sb.ToString();

                            // Sectors left all 0xFF are not sent at all; since every frame carries
                            // its own address, skipping one needs no other change in the stream.
                            if (!isEmpty)
                            {
                                // calculate checksum on the same sector data

                                char[] chararr = buffer.ToCharArray();
                                // The checksum is the XOR of every character code in the frame,
                                // the leading "A" and the header included: "A" (0x41) XOR 2 gives
                                // 0x43 after the first two. As all codes are below 256, the result
                                // fits in the single character appended below.
                                for (int t = 0; t < chararr.Length; t++)
                                {
                                    checksum = checksum ^ char.ConvertToUtf32(chararr[t].ToString(), 0);
                                }
                                buffer = buffer + ((char)(checksum)).ToString();
                                esitoWrite = Dispaccio.Instance.MotoreComunicazione.DirecSendToECU(buffer);

                                // Breaking out leaves esitoWrite holding the error, which makes
                                // the branch after the end-of-flash command show the "txt_517"
                                // alert.
                                if (esitoWrite != EnumErrEsitoCmd.EnumNoError)
                                {
                                    result = EnumUpdateFirmwareResult.Error_Write_FW_Sector_Failed;
                                    break; //break del ciclo for
                                }
                            }
                        }
                    }

                    // The end-of-flash command is sent whenever a firmware was found, even after
                    // an erase or sector failure, and its own outcome is not checked.
                    Dispaccio.Instance.ViewModelOneInstance.FirmManager.ProgressTradCode = "txt_243";
                    Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage(enumCommandName.CMD_ENDW_FLH.ToString());

                    // After a good write the ECU is given 20 steps of 100 ms, about two seconds,
                    // with progress moving 5, 10, ... 100.
                    if (esitoWrite == EnumErrEsitoCmd.EnumNoError)
                    {
                        Dispaccio.Instance.ViewModelOneInstance.FirmManager.ProgressTradCode = "txt_068";
                        int attesa = 20;
                        for (int i = 0; i < attesa; i++)
                        {
                            Dispaccio.Instance.ViewModelOneInstance.FirmManager.PBValue = (i + 1) * 100 / attesa;
                            Thread.Sleep(100);
                        }
                        // riabilita il log se non era attivo
                        Dispaccio.Instance.MotoreComunicazione.UseLog = ptr;

                        // Clearing the update type and the progress label marks the flashing as
                        // finished before the reconnect starts.
                        Dispaccio.Instance.ViewModelOneInstance.FirmManager.UpdateFirmwareType = EnumFirmwareUpdateType.None;
                        Dispaccio.Instance.ViewModelOneInstance.FirmManager.ProgressTradCode = string.Empty;

                        // A waiting message is shown and the shared lists are cleared before
                        // communication is restarted with the new firmware.
                        Dispaccio.Instance.CommonUseIntance.UpdateMSGShow();
                        Dispaccio.Instance.ClearLists();

                        bool ConfigFileLoad = false;

                        // If the ECU does not answer ComunicationStart, the saved configuration is
                        // not restored and the update ends as a reconnect warning.
                        if (Dispaccio.Instance.MotoreComunicazione.ComunicationStart() == EnumErrEsitoCmd.EnumNoError)
                        {
                            Dispaccio.Instance.ViewModelOneInstance.FirmManager.ProgressTradCode = "txt_244";
                            Thread.Sleep(100);
                            // Problema multiutenza, in caso di distributore multiutenza e tanti tecnici
                            // sulla stessa macchina, anche quelli con l'assistenza bloccata caricherebbero i dati
                            // di quello precedente.
                            FileInfo fileinfo = new FileInfo(Dispaccio.Instance.Folders.FileUpdateFWSave);
                            // The saved file is used only if written within the last hour: written
                            // at 10:00, it is loaded at 10:59 and deleted at 11:01.
                            if (fileinfo.Exists)
                            {
                                if (fileinfo.LastWriteTime.AddHours(1) >= System.DateTime.Now)
                                {
                                    // The file must also read to completion and name the same mask
                                    // text code as the ECU now reports; only then are all
                                    // parameters set from the loaded values.
                                    if (ReadConfigurationFromFile(Dispaccio.Instance.Folders.FileUpdateFWSave) == EnumReadDataFile.Completed)
                                    {
                                        if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.MaskTextCodeFromFile == Dispaccio.Instance.ViewModelOneInstance.FirmManager.MaskRead.TextCode)
                                        {
                                            UpdateAllParameterFromFile(EnumConstByte.UseValueFromLoadedFile);
                                            ConfigFileLoad = true;
                                            result = EnumUpdateFirmwareResult.OK_Loaded_OLD_Config;
                                        }
                                    }
                                }
                                else
                                {
                                    // devo invalidare il file di comodo
                                    fileinfo.Delete();
                                }
                            }
                            // With no restored configuration, distributions other than that one
                            // code get ECU_VERGINE = 255 queued and sent with virginreset, then
                            // the FirmwareUpdateReqConfig dialog lets the user choose what to
                            // load; for that code nothing is sent and the warning stands.
                            if (!ConfigFileLoad)
                            {
                                result = EnumUpdateFirmwareResult.Warning_Unable_Load_OLD_Config;
                                // Se non funziona il salvataggio e reload della configuratione,
                                // carico i valori standard e li invio alla centratlina
                                // e chiedo all'utente di cosa caricare a seguito
                                if (Dispaccio.Instance.DistributionInUse.CodDistribution != "01FENTALIA_GIOTTO")
                                {
                                    Dispaccio.Instance.Plist.Add(ParametersNameList.ECU_VERGINE.ToString(), 255);
                                    // devo inviare alla ECU INIZIALIZZAZIONE da percorso Carica Configurazione
                                    Dispaccio.Instance.Plist.Execute(false, skipDelay: true, virginreset: true);
                                    Dispaccio.Instance.CommonUseIntance.UpdateMSGClose();
                                    Dispaccio.Instance.CommonUseIntance.OpenFormDialog("FirmwareUpdateReqConfig");
                                    result = EnumUpdateFirmwareResult.OK_Loaded_User_Selected_Default;
                                }
                            }
                            else
                            {
                                Dispaccio.Instance.CommonUseIntance.UpdateMSGClose();
                            }
                        }
                        else
                        {
                            Dispaccio.Instance.CommonUseIntance.UpdateMSGClose();
                            result = EnumUpdateFirmwareResult.Warning_Failed_Reconnect;
                        }

                        // The busy flag is cleared here already, ahead of the finally, before
                        // communication is closed or polling restarted.
                        Dispaccio.Instance.ViewModelOneInstance.FirmManager.IsUpdatingFirmware = false;

                        // V1.9.0.9 Close USB Comunication to force update de HW
                        if (Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareMissed)
                        {
                            if (Dispaccio.Instance.MotoreComunicazione != null && Dispaccio.Instance.MotoreComunicazione.PortOpen())
                            {
                                Dispaccio.Instance.MotoreComunicazione.ComunicationStop();
                                Dispaccio.Instance.MotoreComunicazione.PortClose();
                            }
                        }
                        else
                        {
                            //V1.9.0.9 This start communication in background
                            Dispaccio.Instance.MotoreComunicazione.StartPollingProcess();
                        }
                    }
                    else
                    {
                        // Any failure from program, erase, a sector or the earlier branches ends
                        // here with the "cannot program" alert.
                        Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_517"), true); // Impossibile programmare!"
                        Dispaccio.Instance.ViewModelOneInstance.FirmManager.IsUpdatingFirmware = false;
                    }
                }
                else
                {
                    // No image was found for this ECU, so nothing was sent and the update is
                    // reported as having no new firmware.
                    Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_517"), true); // Impossibile programmare!"
                    Dispaccio.Instance.ViewModelOneInstance.FirmManager.IsUpdatingFirmware = false;
                    result = EnumUpdateFirmwareResult.Error_No_New_Firmware_Available;
                }
            }

            // Every run that passed the busy check and threw no exception reports an Info message
            // to Sentry, failed or Bluetooth-aborted runs included; with no NewFirmware its ID,
            // version and date are sent as null or "null".
            SentrySdk.CaptureMessage("Firmware update", scope =>
             {
                 if(Dispaccio.Instance.DistributionInUse != null)
                 {
                     scope.SetTag("Seltefen.Distro", Dispaccio.Instance.DistributionInUse.CodDistribution);
                     scope.SetTag("Seltefen.DistroVersion",Dispaccio.Instance.DistributionInUse.Version.ToString());
                 }

                 scope.SetExtra("Seltefen.OldFWVer", OldFWVer);
                 scope.SetExtra("Seltefen.OldFWDate", OldFWDate);

                 scope.SetExtra("Seltefen.NewFWID", NewFirmware?.FirmwareId);
                 scope.SetExtra("Seltefen.NewFWVer", NewFirmware?.Version.ToString() ?? "null");
                 scope.SetExtra("Seltefen.NewFWDate", NewFirmware?.Date.ToString("yyyy-MM-dd") ?? "null");


             }, SentryLevel.Info);


            // The update window is closed with "OK" whatever the outcome was.
            Dispaccio.Instance.CommonUseIntance.CloseWindow("FirmwareUpdate", "OK");

            // When the replaced firmware demanded a mandatory update, polling that may have just
            // restarted is stopped again, the user is told the ECU is updating, and the tool goes
            // offline.
            if (isDebugRequest)
            {
                Dispaccio.Instance.MotoreComunicazione.StopPollingProcess(false);
                Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_709"), true);//Centralina in aggiornamento"
                Dispaccio.Instance.MotoreComunicazione.GoOffline();
            }

            Dispaccio.Instance.CommonUseIntance.RefreshMainWindow(true);
            }
            finally
            {
                // Runs after every path past the busy check, so a throw anywhere in the update
                // never leaves IsUpdatingFirmware set.
                Dispaccio.Instance.ViewModelOneInstance.FirmManager.IsUpdatingFirmware = false;
            }
        }
        /// <summary>
        /// Tables are equal only if both are non-null, have the same column count, row count and
        /// column names in order, and every cell matches as text. Values are compared through
        /// SELTEFENConvert.ToString, so cells of different types that print the same count as equal.
        /// </summary>
        public bool DataTablesCompare(DataTable t1, DataTable t2)
        {
            bool result = true;

            if (t1 != null && t2 != null)
            {
                if (t1.Columns.Count == t2.Columns.Count)
                {
                    if (t1.Rows.Count == t2.Rows.Count)
                    {
                        // Columns are checked one at a time, and a name mismatch returns false
                        // before that column's cells are read. Two tables with no columns and
                        // equal row counts compare as equal.
                        for (int c = 0; c < t1.Columns.Count; c++)
                        {
                            if (t1.Columns[c].ColumnName != t2.Columns[c].ColumnName) return false;
                            for (int r = 0; r < t1.Rows.Count; r++)
                            {
                                if (SELTEFENConvert.ToString(t1.Rows[r][c]) != SELTEFENConvert.ToString(t2.Rows[r][c])) return false;
                            }
                        }
                    }
                    else
                    {
                        result = false;
                    }
                }
                else
                {
                    result = false;
                }
            }
            else
            {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Calcola la correzione sulle singole linee delle mappature
        /// </summary>
        /// <param name="Benz">DataTable della benzina</param>
        /// <param name="Gas">DataTable del gassoso</param>
        /// <returns>Array di 196 interi che rappresentano le correzioni per i singoli punti della mappatura</returns>
        public int[] CalcLineCorrection(DataTable Benz, DataTable Gas)
        {
            // Both tables are read at rows 0 to 98, so each needs at least 99 rows. Column 1,
            // scaled by 1000, is the axis swept by 43 sample points a * 43 (0, 43, ... 1806);
            // column 0, scaled by 1000, is the value taken. The result has 196 slots, one per
            // 128-wide step of the petrol value.
            int[] Correction = new int[196];
            double[] vBenz = new double[43];
            double[] vGas = new double[43];
            double ElementBenz = 0;
            double[] fCount = new double[196];
            double[] fValue = new double[196];

            double unitMkg = Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == 7).KConv;

            for (int r = 1; r < 99; r++)
            {
                for (int a = 0; a < 43; a++)
                {

                    ElementBenz = a * 43;//5, 10, 15, 20, 25, 30, 35, 40, 45, 50, 55, 60, 65, 70, 75...
                    // When a sample point lies between rows r - 1 and r of the axis, the value of
                    // row r - 1 is taken; a later row that also brackets the point overwrites the
                    // earlier match, and a point never bracketed stays 0.
                    if (ElementBenz >= SELTEFENConvert.ToDouble(Benz.Rows[r - 1][1]) * 1000 && ElementBenz <= SELTEFENConvert.ToDouble(Benz.Rows[r][1]) * 1000)
                    {
                        vBenz[a] = SELTEFENConvert.ToDouble(Benz.Rows[r - 1][0]) * 1000;
                    }
                    if (ElementBenz >= SELTEFENConvert.ToDouble(Gas.Rows[r - 1][1]) * 1000 && ElementBenz <= SELTEFENConvert.ToDouble(Gas.Rows[r][1]) * 1000)
                    {
                        vGas[a] = SELTEFENConvert.ToDouble(Gas.Rows[r - 1][0]) * 1000;
                    }
                }
            }

            // Only points present in both curves are kept: vGas becomes the difference gas minus
            // petrol (petrol 2000, gas 2300 gives 300), and a point missing in either curve is
            // zeroed in both.
            for (int i = 0; i < 43; i++)
            {
                if (vBenz[i] > 0 && vGas[i] > 0)
                {
                    vGas[i] -= vBenz[i];
                }
                else
                {
                    vBenz[i] = 0;
                    vGas[i] = 0;
                }
            }

            // Each kept point adds to the slot given by its petrol value divided by 128 converted
            // to int, with its difference as a percentage of petrol: 300 * 100 / 2000 = 15. A
            // difference of exactly 0 is skipped, and petrol values must stay under about 196 *
            // 128 = 25088 to land inside the arrays.
            for (int i = 0; i < 43; i++)
            {
                if (vBenz[i] != 0 && vGas[i] != 0)
                {
                    int tergus = SELTEFENConvert.ToInt32(vBenz[i] / 128);
                    fCount[tergus] += 1;
                    fValue[tergus] += vGas[i] * 100 / vBenz[i];
                }
            }
            // Each slot gets its average percentage floored, then scaled by K_Corr_Line as a
            // percentage and floored again: average 15 with K_Corr_Line 80 gives 12; Math.Floor
            // sends -7.5 to -8. Slots with no points stay 0.
            for (int i = 0; i < 196; i++)
            {
                if (fCount[i] > 0)
                {
                    Correction[i] = SELTEFENConvert.ToInt32(Math.Floor(fValue[i] / fCount[i]));
                    Correction[i] = SELTEFENConvert.ToInt32(Math.Floor(Correction[i] * Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.K_Corr_Line / 100d));
                }
                else
                {
                    Correction[i] = 0;
                }
            }

            return Correction;
        }

        /// <summary>
        /// Same calculation as CalcLineCorrection but reading chart points, Y as the swept axis and
        /// X as the value. Sampling stops at the shorter collection, so fewer than 99 points are
        /// accepted, and the difference goes to Delta so vGas keeps the raw gas values.
        /// </summary>
        public int[] CalcLineCorrectionMod(ObservableCollection<ValueChartLine> Benz, ObservableCollection<ValueChartLine> Gas)
        {
            int[] Correction = new int[196];
            double[] vBenz = new double[43];
            double[] vGas = new double[43];
            double[] Delta = new double[43];
            double ElementBenz = 0;
            double[] fCount = new double[196];
            double[] fValue = new double[196];

            for (int r = 1; r < 99; r++)
            {
                for (int a = 0; a < vBenz.Length; a++)
                {

                    ElementBenz = a * 43;//5, 10, 15, 20, 25, 30, 35, 40, 45, 50, 55, 60, 65, 70, 75...
                    // Once r reaches either count this inner loop ends at once, and every later r
                    // ends it too, so no element past the end is read.
                    if (r >= Benz.Count || r >= Gas.Count)
                    {
                        break;
                    }

                    if (ElementBenz >= Benz.ElementAt(r - 1).Y * 1000 && ElementBenz <= Benz.ElementAt(r).Y * 1000)
                    {
                        vBenz[a] = Benz.ElementAt(r - 1).X * 1000;
                    }
                    if (ElementBenz >= Gas.ElementAt(r - 1).Y * 1000 && ElementBenz <= Gas.ElementAt(r).Y * 1000)
                    {
                        vGas[a] = Gas.ElementAt(r - 1).X * 1000;
                    }
                }
            }

            for (int i = 0; i < vBenz.Length; i++)
            {
                Delta[i] = 0;
                if (vBenz[i] > 0 && vGas[i] > 0)
                {
                    Delta[i] = vGas[i] - vBenz[i];
                }
                else
                {
                    vBenz[i] = 0;
                    vGas[i] = 0;
                }
            }

            for (int i = 0; i < vBenz.Length; i++)
            {
                // Delta is non-zero only where both curves had a value and they differ, matching
                // the test used in CalcLineCorrection.
                if (Delta[i] != 0)
                {
                    int tergus = SELTEFENConvert.ToInt32((vBenz[i] / 128));
                    fCount[tergus] += 1;
                    fValue[tergus] += Delta[i] * 100 / vBenz[i];
                }
            }

            for (int q = 0; q < Correction.Length; q++)
            {
                if (fCount[q] > 0)
                {
                    Correction[q] = SELTEFENConvert.ToInt32(Math.Floor(fValue[q] / fCount[q]));
                    Correction[q] = SELTEFENConvert.ToInt32(Math.Floor(Correction[q] * Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.K_Corr_Line / 100d));
                }
                else
                {
                    Correction[q] = 0;
                }
            }

            return Correction;
        }
        /// <summary>
        /// Rebuilds the COMP_PRESS_GAS table in the parameters: value points spread from a minimum
        /// through the centre to a maximum, and a percentage for each point. Window is the index of
        /// the last row, so a 11-row table gives Window = 10. Without that table nothing is changed
        /// and an exception is thrown.
        /// </summary>
        public void RecalcPressure(bool ShowWaitMessage)
        {
            int Window = -1;   //Numero di righe nella curva quoziente
            CompInfoBase ciG = Dispaccio.Instance.Rep.GetCompByCode("COMP_PRESS_GAS");

            if (ciG != null)
            {
                Window = ciG.Length - 1;
            }
            else
            {
                throw new Exception("Centraggio compensazione pressione - COMP_PRESS_GAS non trovata");
            }

            if (ShowWaitMessage)
            {
                Dispaccio.Instance.CommonUseIntance.UpdateMSGShow();
            }
            // V1.9.0.9 Use only ONE command to send to ECU all values
            Dispaccio.Instance.GetMessageParameter("COMP_PRESS_GAS_ACTIVE_0").paraValueFromPC = 1;
            Dispaccio.Instance.GetMessageParameter("COMP_PRESS_GAS_ACTIVE_1").paraValueFromPC = 1;

            // With no LOW and HIGH thresholds the range stays 0 to 4000.
            int cMin = 0;
            int cMax = 4000;

            if (Dispaccio.Instance.ViewModelOneInstance.PRESPRESSTHLOW.Exist && Dispaccio.Instance.ViewModelOneInstance.PRESPRESSTHHIGH.Exist)
            {
                // cMin is the fine value plus DMIN; cMax is centre plus DMAX, or the HIGH
                // threshold in absolute mode; both are then clamped into the LOW to HIGH
                // thresholds.
                cMin = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.RTTabCompGasFine_EX.ValueDouble + Dispaccio.Instance.ViewModelOneInstance.RTTabCompGas_DMIN_EX.ValueDouble);

                if (!Dispaccio.Instance.ViewModelOneInstance.USE_ABSOLUTE_PRESSURE_COMP.ValueBool)
                {
                    cMax = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.RTTabCompGasCentra_EX.Value) + SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.RTTabCompGas_DMAX_EX.Value);
                }
                else
                {
                    cMax = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.PRESPRESSTHHIGH.Value);
                }
                cMin = Math.Max(cMin, SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.PRESPRESSTHLOW.Value));
                cMax = Math.Min(cMax, SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.PRESPRESSTHHIGH.Value));
            }

            // CTP is the table row that holds the centre, read from the position value; the centre
            // itself is clamped into cMin to cMax.
            int newCenter = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.RTTabCompGasCentra_EX.Value);
            int CTP = Dispaccio.Instance.ViewModelOneInstance.GetCompDataByName("COMP_PRESS_GAS").GetRealRow(SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.RTTabCompGasPos_EX.Value));

            newCenter = Math.Max(newCenter, cMin);
            newCenter = Math.Min(newCenter, cMax);

            // The check comes after clamping, so thresholds or offsets that leave no room between
            // the two bounds stop the rebuild before any value is written.
            if (cMin >= cMax)
            {
                throw new Exception("Centraggio compensazione pressione - Invertito il minimo col massimo");
            }

            Dispaccio.Instance.GetMessageParameter("COMP_PRESS_GAS_VAL_0").paraValueFromPC = cMin;
            Dispaccio.Instance.GetMessageParameter("COMP_PRESS_GAS_VAL_" + String.Format("{0}", CTP)).paraValueFromPC = newCenter;
            Dispaccio.Instance.GetMessageParameter("COMP_PRESS_GAS_VAL_" + String.Format("{0}", Window)).paraValueFromPC = cMax;

            // Rows 1 to CTP - 1 step up from cMin by (centre - cMin) / CTP in integer division,
            // and rows above CTP step from the centre by (cMax - centre) / (Window - CTP). With
            // cMin 1000, centre 2000, cMax 3000, CTP 4, Window 10: rows 1 to 3 are 1250, 1500,
            // 1750; rows 5 to 9 step by 166 from 2166 to 2830. CTP must lie between 1 and Window -
            // 1, or the integer division throws. These steps use the centre before clamping.
            int Dist = (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.RTTabCompGasCentra_EX.Value) - cMin) / CTP;
            for (int I = 1; I < CTP; I++)
            {
                Dispaccio.Instance.GetMessageParameter("COMP_PRESS_GAS_VAL_" + I.ToString()).paraValueFromPC = cMin + (Dist * I);
            }

            Dist = (cMax - SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.RTTabCompGasCentra_EX.Value)) / (Window - CTP);
            for (int I = CTP + 1; I < Window; I++)
            {
                Dispaccio.Instance.GetMessageParameter("COMP_PRESS_GAS_VAL_" + I.ToString()).paraValueFromPC = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.RTTabCompGasCentra_EX.Value) + (Dist * (I - CTP));
            }

            // ricompilazione di tutta la tabella
            for (int I = 0; I < (Window + 1); I++)
            {
                // Each percentage is K - K * sqrt(value / centre), using the centre before
                // clamping: with K = 10, a point equal to the centre gives 0 and a point at a
                // quarter of the centre gives 5.
                double dVar = SELTEFENConvert.ToDouble(Dispaccio.Instance.GetMessageParameter("COMP_PRESS_GAS_VAL_" + I.ToString()).paraValueFromPC) / SELTEFENConvert.ToDouble(Dispaccio.Instance.ViewModelOneInstance.RTTabCompGasCentra_EX.Value);
                dVar = Dispaccio.Instance.ViewModelOneInstance.RTTabCompGas_KFACT_EX.ValueDouble - (Dispaccio.Instance.ViewModelOneInstance.RTTabCompGas_KFACT_EX.ValueDouble * Math.Sqrt(dVar));
                Dispaccio.Instance.GetMessageParameter("COMP_PRESS_GAS_PERC_" + I.ToString()).paraValueFromPC = dVar;
            }

            // The message is refreshed, then 300 ms pass before the compensation data is refreshed
            // and Create_Tmorto runs, all before Plist.Execute; the wait message is closed even
            // when it was not shown.
            Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("COMP_PRESS_GAS_VAL_0").UpdateMessage();
            Thread.Sleep(300);
            Dispaccio.Instance.ViewModelOneInstance.GetCompDataByName("COMP_PRESS_GAS").UpdateData();

            Create_Tmorto();

            Dispaccio.Instance.Plist.Execute();
            Dispaccio.Instance.CommonUseIntance.UpdateMSGClose();
        }
        /// <summary>
        /// Works on the maps of Type 1, 2 and 4. Extremes of the Type 1 map are taken before its
        /// holes are filled, so pruning and framing use the original non-zero area. With full, the
        /// Type 2 map is filled and joined with Type 1 into Type 4 up to MAX_VAL_CORR_H, then
        /// smoothed and filled.
        /// </summary>
        public bool AdatMapCalcMaps(bool full)
        {
            bool result = true;

            Map AdjustMap = Dispaccio.Instance.Maps.FirstOrDefault(X => X.Type == 1);
            List<int> EstBord = PescaEstremi(AdjustMap);
            LinearizzaBuchi(AdjustMap);

            result = OttieniRettangoloMedie(AdjustMap);

            if (result)
            {
                PotaLaGriglia(AdjustMap, EstBord);
                IncorniciaLaGriglia(AdjustMap, EstBord);
                ImpostaMinimoGriglia(AdjustMap);

                if (full)
                {
                    Map rtMap = Dispaccio.Instance.Maps.FirstOrDefault(X => X.Type == 2);
                    LinearizzaBuchi(rtMap);

                    Map clMap = Dispaccio.Instance.Maps.FirstOrDefault(X => X.Type == 4);

                    JoinaLeGriglie(AdjustMap, rtMap, clMap, 0, SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.MAX_VAL_CORR_H.Value));

                    result = AppianaMappa(clMap, passes: 1);
                    if (result)
                    {
                        result = AppianaMappa(clMap, 2, 20);
                    }
                    if (result)
                    {
                        RiempiBuchiZeri(clMap, 1);
                    }


                    // This last rectangle average replaces result, so it decides the return value
                    // even when a smoothing step returned false.
                    result = OttieniRettangoloMedie(clMap, -1000);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the bounds of the non-zero cells as leftmost column, rightmost column, top row
        /// and bottom row; column 0 is not scanned. Cells at (row 2, column 3) and (row 5, column
        /// 1) give 1, 3, 2, 5. A map with no non-zero cell keeps 1000, -1000, 1000, -1000.
        /// </summary>
        private List<int> PescaEstremi(Map mp)
        {
            List<int> EstBord = new List<int> { 1000, -1000, 1000, -1000 }; //0: Leftmost 1: Rightmost 2: Upmost 3:Downmost

            for (int ColCount = 1; ColCount < mp.dataToUse.Columns.Count; ColCount++)
            {
                for (int RowCount = 0; RowCount < mp.dataToUse.Rows.Count; RowCount++)
                {
                    if (SELTEFENConvert.ToInt32(mp.dataToUse.Rows[RowCount][ColCount]) != 0)
                    {
                        if (EstBord[0] > ColCount)
                        {
                            EstBord[0] = ColCount;
                        }
                        if (EstBord[1] < ColCount)
                        {
                            EstBord[1] = ColCount;
                        }
                        if (EstBord[2] > RowCount)
                        {
                            EstBord[2] = RowCount;
                        }
                        if (EstBord[3] < RowCount)
                        {
                            EstBord[3] = RowCount;
                        }
                    }
                }
            }
            return EstBord;
        }
        /// <summary>
        /// Fills zero cells lying between two non-zero cells by straight-line interpolation, first
        /// down each column, then along each row, so the row pass also sees the values the column
        /// pass wrote. Zeros before the first or after the last non-zero cell are left as they are,
        /// and column 0 is never read or written.
        /// </summary>
        private void LinearizzaBuchi(Map mp)
        {
            for (int ColCount = 1; ColCount < mp.dataToUse.Columns.Count; ColCount++)
            {
                int LastValInd = -1;
                for (int RowCount = 0; RowCount < mp.dataToUse.Rows.Count; RowCount++)
                {
                    if (SELTEFENConvert.ToInt32(mp.dataToUse.Rows[RowCount][ColCount]) != 0)
                    {
                        if (LastValInd == -1)
                        {
                            LastValInd = RowCount;
                        }
                        else
                        {
                            if (RowCount - LastValInd > 1)
                            {
                                // The step is computed in decimal and each filled cell is the
                                // start value plus the step times its distance, converted on its
                                // own: 100, 0, 0, 400 gives a step of 100 and fills 200 and 300.
                                decimal Delta = (SELTEFENConvert.ToDecimal(mp.dataToUse.Rows[RowCount][ColCount]) - SELTEFENConvert.ToDecimal(mp.dataToUse.Rows[LastValInd][ColCount])) / SELTEFENConvert.ToDecimal(RowCount - LastValInd);
                                for (int BCount = 1; BCount < RowCount - LastValInd; BCount++)
                                {
                                    mp.dataToUse.Rows[LastValInd + BCount][ColCount] = SELTEFENConvert.ToInt32(mp.dataToUse.Rows[LastValInd][ColCount]) + SELTEFENConvert.ToInt32(Delta * BCount);
                                }
                                LastValInd = RowCount;
                            }
                            else
                            {
                                //Non è un buco, controllo successivo
                                LastValInd = RowCount;
                            }
                        }
                    }
                }
            }
            for (int RowCount = 0; RowCount < mp.dataToUse.Rows.Count; RowCount++)
            {
                int LastValInd = -1;
                for (int ColCount = 1; ColCount < mp.dataToUse.Columns.Count; ColCount++)
                {
                    if (SELTEFENConvert.ToInt32(mp.dataToUse.Rows[RowCount][ColCount]) != 0)
                    {
                        if (LastValInd == -1)
                        {
                            LastValInd = ColCount;
                        }
                        else
                        {
                            if (ColCount - LastValInd > 1)
                            {
                                // Same interpolation along a row: 50, 0, 150 across three columns
                                // fills 100 in the middle column.
                                decimal Delta = (SELTEFENConvert.ToDecimal(mp.dataToUse.Rows[RowCount][ColCount]) - SELTEFENConvert.ToDecimal(mp.dataToUse.Rows[RowCount][LastValInd])) / SELTEFENConvert.ToDecimal(ColCount - LastValInd);
                                for (int BCount = 1; BCount < ColCount - LastValInd; BCount++)
                                {
                                    mp.dataToUse.Rows[RowCount][LastValInd + BCount] = SELTEFENConvert.ToInt32(mp.dataToUse.Rows[RowCount][LastValInd]) + SELTEFENConvert.ToInt32(Delta * BCount);
                                }
                                LastValInd = ColCount;
                            }
                            else
                            {
                                //Non è un buco, controllo successivo
                                LastValInd = ColCount;
                            }
                        }
                    }
                }
            }
        }
    }
}

/*
 * Flashes a new firmware image to the connected ECU through the communication engine, then
 * reconnects, restores the configuration saved before the write and sends the outcome to Sentry.
 * Alongside this it holds table and map helpers: a cell-by-cell DataTable comparison, two
 * line-correction calculators, a pressure-compensation recentering and the adaptive throttle map
 * pipeline. WriteFirmware gets its image from GetLastFirmwareToWrite, and every method reads or
 * writes shared state through the Dispaccio singleton, chiefly FirmManager, MotoreComunicazione,
 * the parameter list and Maps. The flash needs a fixed order: CMD_ECUM_PRO, CMD_ECUM_ERS, the data
 * frames, CMD_ENDW_FLH, then a new communication start. The map helpers edit each Map's dataToUse
 * in place, so the order in which AdatMapCalcMaps calls them decides the result.
 */
using Seltefen.Models;
using Seltefen.Models.Rt;
using Seltefen.Priv;
using Sentry;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace Seltefen.Common
{
    public partial class Shared
    {
        /// <summary>
        /// Returns the image to flash, or null when none qualifies. When a latest available
        /// firmware is known, it is used only if it carries a raw file; otherwise the result is
        /// null and the list is not searched. Only when no latest firmware is known does the read
        /// mask's hardware pick a firmware from FirmwarerList.
        /// </summary>
        public Firmware GetLastFirmwareToWrite()
        {
            Firmware SelectedFirmware = null;
            if (Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareLastAvail != null)
            {
                if (Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareLastAvail.RawFile != null)
                {
                    SelectedFirmware = Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareLastAvail;
                }
            }
            else if (Dispaccio.Instance.ViewModelOneInstance.FirmManager.MaskRead != null)
            {
                Hardware HW = Dispaccio.Instance.ViewModelOneInstance.FirmManager.MaskRead.Hardware;
                if (HW != null)
                {
                    // Sorting by Date descending before FirstOrDefault makes the newest entry win
                    // among those with the same HardwareId and a non-blank RawFile; ties keep list
                    // order because OrderByDescending is stable.
                    SelectedFirmware = Dispaccio.Instance.FirmwarerList.OrderByDescending(x => x.Date).FirstOrDefault(x => x.HardwareId == HW.HardwareId && !string.IsNullOrWhiteSpace(x.RawFile));
                }
            }

            return SelectedFirmware;
        }

        public void WriteFirmware()
        {
            SentryUpdateFirmwareResult resultTelemetry = new SentryUpdateFirmwareResult();
            resultTelemetry.result = EnumUpdateFirmwareResult.Unknown;
            resultTelemetry.NewFirmware = null;
            // Old version and date are taken before anything can change FirmwareInUse; the literal
            // "null" marks a missing firmware in the telemetry text.
            resultTelemetry.OldFWVer = Dispaccio.Instance.ViewModelOneInstance?.FirmManager?.FirmwareInUse?.Version.ToString() ?? "null";
            resultTelemetry.OldFWDate = Dispaccio.Instance.ViewModelOneInstance?.FirmManager?.FirmwareInUse?.Date.ToString("yyyy-MM-dd") ?? "null";


            //Protocollo di ripristino del firmware mediante programmazione flash
            bool TornaOfferta = false;

            // A second call while an update runs returns here, before the try, so it sends no
            // telemetry and leaves the running update's flag alone.
            if (Dispaccio.Instance.ViewModelOneInstance.FirmManager.IsUpdatingFirmware)
            {
                resultTelemetry.result = EnumUpdateFirmwareResult.Error_Already_Updating;
                return;
            }

            // Set before the try, so only a call that claimed the flag reaches the finally block
            // that clears it.
            Dispaccio.Instance.ViewModelOneInstance.FirmManager.IsUpdatingFirmware = true;
            try
            {

            //Salvo solo se non arriva da MISSED
            if (Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse != null && (!Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareMissed && Dispaccio.Instance.DistributionInUse.CodDistribution != "01FENTALIA_GIOTTO"))
            {
                // The configuration file written here is the one read back after reconnecting. It
                // is saved only when a firmware in use is known, the update does not come from
                // MISSED, and the distribution code differs from "01FENTALIA_GIOTTO".
                TornaOfferta = Dispaccio.Instance.ViewModelOneInstance.FirmManager.UpdateFirmwareType == EnumFirmwareUpdateType.Mandatory;
                // TornaOfferta, set on the previous line, can only be true when this branch ran,
                // so the offline step at the end happens only for a mandatory update whose
                // configuration was saved here.
                WriteConfigurationToFile(Dispaccio.Instance.Folders.FileUpdateFWSave, false);
            }

            // Polling is stopped and the logging flag swapped for Execution.Ver before any flash
            // traffic; the saved flag is put back only on the path where the write ends as
            // transmitted.
            bool useLogSave = Dispaccio.Instance.MotoreComunicazione.UseLog;
            Dispaccio.Instance.MotoreComunicazione.UseLog = Execution.Ver;
            Dispaccio.Instance.MotoreComunicazione.StopPollingProcess(false);

            bool continueWrite = true;
            // With the port closed, a last port of "BT" ends the attempt with an alert and clears
            // the busy flag, while any other stored port is reopened and the link type set to
            // serial or USB.
            if (!Dispaccio.Instance.MotoreComunicazione.PortOpen())
            {
                if (Dispaccio.Instance.UserProfileSettingsInUse.LastComPort == "BT")
                {
                    Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_584"), true);
                    Dispaccio.Instance.ViewModelOneInstance.FirmManager.IsUpdatingFirmware = false;
                    continueWrite = false;
                    resultTelemetry.result = EnumUpdateFirmwareResult.Error_Port_Not_Open_Bluetooth;
                }
                else
                {
                    Dispaccio.Instance.MotoreComunicazione.ApriPorta(Dispaccio.Instance.UserProfileSettingsInUse.LastComPort);
                    Dispaccio.Instance.MotoreComunicazione.ComunicationType = EnumComunicationType.SerialOrUSB;
                }
            }

            if (continueWrite)
            {
                // The chosen image is kept in the telemetry object, and every later step reads it
                // from there.
                resultTelemetry.NewFirmware = GetLastFirmwareToWrite();

                if (resultTelemetry.NewFirmware != null)
                {
                    // The firmware being replaced is recorded before any command is sent.
                    Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareUpdateFrom = Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse;

                    string StrMessage = string.Empty;
                    // Every data frame begins with this character.
                    string StrStart = "A";
                    Dispaccio.Instance.ViewModelOneInstance.FirmManager.PBValue = 30;
                    Dispaccio.Instance.ViewModelOneInstance.FirmManager.ProgressTradCode = "txt_241";
                    // Each step needs Transsmited to go on: if CMD_ECUM_PRO fails, EsitoCmd keeps
                    // that value, the erase is not sent and the frame loop is skipped, yet
                    // CMD_ENDW_FLH below is still sent.
                    var EsitoCmd = Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage("CMD_ECUM_PRO");
                    if (EsitoCmd == EnumErrEsitoCmd.Transsmited)
                    {
                        Thread.Sleep(200);

                        Dispaccio.Instance.ViewModelOneInstance.FirmManager.PBValue = 60;
                        EsitoCmd = Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage("CMD_ECUM_ERS");
                    }
                    else
                    {
                        resultTelemetry.result = EnumUpdateFirmwareResult.Error_Erase_Flash_Failed;
                    }

                    if (EsitoCmd == EnumErrEsitoCmd.Transsmited)
                    {
                        Dispaccio.Instance.ViewModelOneInstance.FirmManager.PBValue = 100;

                        // RawFile holds the image as a hex string and becomes one byte per pair of
                        // digits here.
                        byte[] DatiSettore = SELTEFENConvert.StringHexToArrByte(resultTelemetry.NewFirmware.RawFile);
                        // The image is filled up to whole 128-byte frames with 0xFF, the value the
                        // erase leaves, so the last frame never reads past its end.
                        DatiSettore = DatiSettore.Concat(Enumerable.Repeat((byte)0xFF, (128 - DatiSettore.Length % 128) % 128)).ToArray();
                        // The start address is the text before the first '-' in MemoryToWrite with
                        // every 'H' removed, read as hex: a value such as "4000H-7FFFH" gives
                        // 0x4000. Text with no '-' makes IndexOf return -1 and Substring throw.
                        int i_Address = int.Parse(resultTelemetry.NewFirmware.MemoryToWrite.Substring(0, resultTelemetry.NewFirmware.MemoryToWrite.IndexOf("-")).Replace("H", string.Empty), NumberStyles.HexNumber);
                        // The loop stride and data size per frame are NumByteConStaMemSet - 4 =
                        // 128 bytes, and the length character sent in the header is 132 + 3 = 135.
                        byte NumByteConStaMemSet = 132; /// 80 H = 128 (132 per pormaJA2 !)
                        Dispaccio.Instance.ViewModelOneInstance.FirmManager.ProgressTradCode = "txt_242";
                        // The inner loop reads 128 bytes from every start offset, which the
                        // filled image always holds.
                        for (int i = 0; i < DatiSettore.Length; i += NumByteConStaMemSet - 4/* 128 */)
                        {
                            // Integer percent of the image already passed: for a 384-byte image
                            // the frames start at 0, 128 and 256, giving 0, 33 and 66.
                            Dispaccio.Instance.ViewModelOneInstance.FirmManager.PBValue = (decimal)(i * 100 / DatiSettore.Length);

                            bool Isvoid = true;
                            long Checksum = 000;
                            // BitConverter.GetBytes yields the bytes in machine order; on
                            // little-endian machines index 0 is the low byte, so the frame carries
                            // bytes 2, 1, 0 as a 24-bit address high byte first and drops anything
                            // above it. Example: 0x4000 + 0x80 = 0x004080 is sent as 0x00, 0x40,
                            // 0x80.
                            byte[] arrBytes = BitConverter.GetBytes(i + i_Address);
                            // The header is eight characters: the start character, four fixed
                            // characters and the three address characters; 128 data characters and
                            // one checksum character follow, 137 in all.
                            StrMessage = StrStart + Convert.ToChar(2) + Convert.ToChar(NumByteConStaMemSet + 3) + Convert.ToChar(8) + Convert.ToChar(0) + Convert.ToChar(arrBytes[2]) + Convert.ToChar(arrBytes[1]) + Convert.ToChar(arrBytes[0]);
                            StringBuilder sb = new StringBuilder();
                            for (int cnt = 0; cnt < NumByteConStaMemSet - 4/* 128 */; cnt++)
                            {
                                if (DatiSettore[cnt + i] != 255)
                                {
                                    Isvoid = false;
                                }
                                // Each byte becomes a char with the same code, 0 to 255, so the
                                // string carries the raw bytes one per character.
                                sb.Append(Convert.ToChar(DatiSettore[cnt + i]));
                            }

                            StrMessage += sb.ToString();

                            // A frame whose 128 bytes are all 0xFF is not sent, since the erase
                            // already left that value; each frame carries its own address, so
                            // skipped frames do not shift later ones.
                            if (!Isvoid)
                            {
                                char[] CharStr = StrMessage.ToCharArray();
                                for (int j = 0; j < CharStr.Length; j++)
                                {
                                    // The checksum is the XOR of every character in the frame,
                                    // header included; all codes are at most 255, so it fits one
                                    // character. Example: 0x41 XOR 0x02 is 0x43.
                                    Checksum ^= CharStr[j];
                                }

                                StrMessage += Convert.ToChar(Checksum);

                                // The first frame that fails stops the loop with EsitoCmd left as
                                // the failure, which leads to the txt_517 alert further down.
                                EsitoCmd = Dispaccio.Instance.MotoreComunicazione.DirecSendToECU(StrMessage);
                                if (EsitoCmd != EnumErrEsitoCmd.Transsmited)
                                {
                                    resultTelemetry.result = EnumUpdateFirmwareResult.Error_Write_FW_Sector_Failed;
                                    break;
                                }
                            }
                        }
                    }

                    Dispaccio.Instance.ViewModelOneInstance.FirmManager.ProgressTradCode = "txt_243";
                    // Sent however the block above ended; its own result is not kept, and the
                    // branch that follows tests EsitoCmd from the last erase or frame step.
                    Dispaccio.Instance.MotoreComunicazione.ExecuteLockingMessage("CMD_ENDW_FLH");

                    if (EsitoCmd == EnumErrEsitoCmd.Transsmited)                    
                    {
                        int totStep = 20;
                        Dispaccio.Instance.ViewModelOneInstance.FirmManager.ProgressTradCode = "txt_068";
                        // Twenty steps of 100 ms give a two-second wait, with the bar moving from
                        // 5 to 100 percent.
                        for (int k = 0; k < totStep; k++)
                        {
                            Dispaccio.Instance.ViewModelOneInstance.FirmManager.PBValue = (decimal)((k + 1) * 100 / totStep);
                            Thread.Sleep(100);
                        }

                        Dispaccio.Instance.MotoreComunicazione.UseLog = useLogSave;

                        // Clearing the pending update type and the progress text comes before the
                        // wait message shown for the reconnect.
                        Dispaccio.Instance.ViewModelOneInstance.FirmManager.UpdateFirmwareType = EnumFirmwareUpdateType.None;
                        Dispaccio.Instance.ViewModelOneInstance.FirmManager.ProgressTradCode = string.Empty;
                        Dispaccio.Instance.CommonUseIntance.UpdateMSGShow();

                        Dispaccio.Instance.ClearLists();
                        bool OldConfigFileLoaded = false;

                        if(Dispaccio.Instance.MotoreComunicazione.ComunicationStart() == EnumErrCom.OK)
                        {
                            Dispaccio.Instance.ViewModelOneInstance.FirmManager.ProgressTradCode = "txt_244";
                            Thread.Sleep(100);
                            FileInfo fileUpgradeSave = new FileInfo(Dispaccio.Instance.Folders.FileUpdateFWSave);
                            if (fileUpgradeSave.Exists)
                            {
                                // The save file is used only if written within the last hour, so a
                                // file written at 10:00 is read until 11:00 local time; an older
                                // file is deleted rather than loaded.
                                if (fileUpgradeSave.LastWriteTime.AddHours(1) >= DateTime.Now)
                                {
                                    if (ReadConfigurationFromFile(Dispaccio.Instance.Folders.FileUpdateFWSave) == EnumReadDataFile.Completed)
                                    {
                                        // Values are applied only when the mask text code stored
                                        // in the file equals the mask read after reconnecting; a
                                        // file for another mask is left on disk unused.
                                        if (Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.MaskTextCodeFromFile == Dispaccio.Instance.ViewModelOneInstance.FirmManager.MaskRead.TextCode)
                                        {
                                            UpdateAllParameterFromFile(EnumConstByte.UseValueFromLoadedFile, false);
                                            OldConfigFileLoaded = true;
                                            resultTelemetry.result = EnumUpdateFirmwareResult.OK_Loaded_OLD_Config;
                                        }
                                    }
                                }
                                else
                                {
                                    fileUpgradeSave.Delete();
                                }
                            }

                            // Without a loaded save the result becomes a warning; outside the
                            // excluded distribution code, ECU_VERGINE is queued with 0xFF, the
                            // list is executed and a dialog asks for a configuration, which
                            // changes the result to OK_Loaded_User_Selected_Default.
                            if (!OldConfigFileLoaded)
                            {
                                resultTelemetry.result = EnumUpdateFirmwareResult.Warning_Unable_Load_OLD_Config;

                                //Gestione importata dalla ver1, utilizzata per DUCADO e altri con lo stesso protocollo
                                if (Dispaccio.Instance.DistributionInUse.CodDistribution != "01FENTALIA_GIOTTO")
                                {
                                    Dispaccio.Instance.Plist.Add("ECU_VERGINE", 0xff);
                                    Dispaccio.Instance.Plist.Execute(false, true, true);

                                    Dispaccio.Instance.CommonUseIntance.UpdateMSGClose();
                                    Dispaccio.Instance.CommonUseIntance.OpenFormDialog("FirmwareUpdateReqConfig");
                                    resultTelemetry.result = EnumUpdateFirmwareResult.OK_Loaded_User_Selected_Default;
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
                            resultTelemetry.result = EnumUpdateFirmwareResult.Warning_Failed_Reconnect;
                        }

                        // Cleared here before the port is closed or polling restarts, and again in
                        // the finally block.
                        Dispaccio.Instance.ViewModelOneInstance.FirmManager.IsUpdatingFirmware = false;

                        // After an update that came from MISSED, the link is stopped and the port
                        // closed if open; otherwise polling resumes on the new firmware.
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
                            Dispaccio.Instance.MotoreComunicazione.StartPollingProcess();
                        }
                    }
                    else
                    {
                        // Reached when a command or frame did not return Transsmited; the
                        // telemetry keeps whatever result the failing step had set.
                        Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_517"), true);
                        Dispaccio.Instance.ViewModelOneInstance.FirmManager.IsUpdatingFirmware = false;
                    }
                }
                else
                {
                    Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_517"), true);
                    Dispaccio.Instance.ViewModelOneInstance.FirmManager.IsUpdatingFirmware = false;
                    resultTelemetry.result = EnumUpdateFirmwareResult.Error_No_New_Firmware_Available;
                }
            }

            //send telemetry
            SentrySdk.CaptureMessage("Firmware update", resultTelemetry.bld, SentryLevel.Info);

            // The update window closes after the single Sentry message above, whichever branch
            // ran.
            Dispaccio.Instance.CommonUseIntance.CloseWindow("FirmwareUpdate", "OK");

            // For a mandatory update, polling that may have been restarted above is stopped again,
            // an alert is shown and the link goes offline.
            if (TornaOfferta)
            {
                Dispaccio.Instance.MotoreComunicazione.StopPollingProcess(false);
                Dispaccio.Instance.CommonUseIntance.AlertMSGShow(Dispaccio.Instance.GetTranslation("txt_709"), true);
                Dispaccio.Instance.MotoreComunicazione.GoOffline();
            }

            Dispaccio.Instance.CommonUseIntance.RefreshMainWindow(true);
            }
            finally
            {
                // Runs on a normal end and when any step throws, so the busy flag never stays set
                // after a claimed update.
                Dispaccio.Instance.ViewModelOneInstance.FirmManager.IsUpdatingFirmware = false;
            }
        }

        /// <summary>
        /// True only when both tables are non-null, have the same column and row counts, have the
        /// same column names in the same order, and have every cell equal after
        /// SELTEFENConvert.ToString. Two empty tables with matching shape compare equal.
        /// </summary>
        public bool DataTablesCompare(DataTable t1, DataTable t2)
        {
            // Starts true; the null and shape checks lower it, while a differing column name or
            // cell returns false at once.
            bool Result = true;

            if ((t1 != null) && (t2 != null))
            {
                if (t1.Columns.Count == t2.Columns.Count)
                {
                    if (t1.Rows.Count == t2.Rows.Count)
                    {
                        // Columns are checked in order, so a name clash in a later column is found
                        // only after every cell of the earlier columns matched.
                        for (int j = 0; j < t1.Columns.Count; j++)
                        {
                            if (t1.Columns[j].ColumnName == t2.Columns[j].ColumnName)
                            {
                                for (int i = 0; i < t1.Rows.Count; i++)
                                {
                                    // Cells are compared as strings, so values whose strings match
                                    // count as equal even if their stored types differ.
                                    if (SELTEFENConvert.ToString(t1.Rows[i][j]) != SELTEFENConvert.ToString(t2.Rows[i][j]))
                                    {
                                        return false;
                                    }
                                }
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                    else
                    {
                        Result = false;
                    }
                }
                else
                {
                    Result = false;
                }
            }
            else
            {
                Result = false;
            }

            return Result;
        }

        /// <summary>
        /// Builds a 196-slot correction table from two curves: for 43 sample levels it finds the
        /// column 0 value of each curve at that level, turns the difference into a percentage of
        /// the Benz value, averages the percentages per bucket of 128 and scales them by
        /// K_Corr_Line percent.
        /// </summary>
        public int[] CalcLineCorrection(DataTable Benz, DataTable Gas)
        {
            int[] FINALEVALUES = new int[196];
            double[] ALLPOINTSONXBENZ = new double[43], ALLPOINTSONXGAS = new double[43];
            double X = 0;
            double[] SOMMAX = new double[196], SOMMADELTA = new double[196];
            double KConvLine = (double)Dispaccio.Instance.Maps.FirstOrDefault(x => x.Type == (int)EnumMapType.LineCorrection).KConv;
            // i runs from 1 to 98 and reads rows i - 1 and i, so both tables need at least 99
            // rows, with column 1 as the level compared to X and column 0 as the value recorded,
            // both times 1000.
            for (int i = 1; i < 99; i++)
            {
                for (int j = 0; j < 43; j++)
                {
                    // X takes the levels 0, 43, ..., 1806; when several row pairs bracket the same
                    // X, the last pair found overwrites the earlier ones.
                    X = j * 43;
                    if (X >= (SELTEFENConvert.ToDouble(Benz.Rows[i - 1][1]) * 1000) && X <= (SELTEFENConvert.ToDouble(Benz.Rows[i][1]) * 1000))
                    {
                        //Trovo il valore di X per la benzina
                        ALLPOINTSONXBENZ[j] = SELTEFENConvert.ToDouble(Benz.Rows[i - 1][0]) * 1000;
                    }

                    if (X >= (SELTEFENConvert.ToDouble(Gas.Rows[i - 1][1]) * 1000) && X <= (SELTEFENConvert.ToDouble(Gas.Rows[i][1]) * 1000))
                    {
                        //Trovo il valore di X per il GAS
                        ALLPOINTSONXGAS[j] = SELTEFENConvert.ToDouble(Gas.Rows[i - 1][0]) * 1000;
                    }
                }
            }
            for (int i = 0; i < 43; i++) //Sotraggo i punti, dove trovo valori questi sono tutti maggiori di zero!
            {
                // A level missing from either curve is zeroed in both so it drops out of the
                // averages; from here ALLPOINTSONXGAS holds the Gas minus Benz difference, not the
                // Gas value.
                if (ALLPOINTSONXBENZ[i] > 0 && ALLPOINTSONXGAS[i] > 0)
                {
                    ALLPOINTSONXGAS[i] = ALLPOINTSONXGAS[i] - ALLPOINTSONXBENZ[i];
                }
                else
                {
                    ALLPOINTSONXBENZ[i] = 0;
                    ALLPOINTSONXGAS[i] = 0;
                }
            }

            for (int i = 0; i < 43; i++) //Sommo i punti per il calcolo delle medie
            {
                if (ALLPOINTSONXBENZ[i] != 0 && ALLPOINTSONXGAS[i] != 0)
                {
                    // The bucket is the Benz value divided by 128 and must stay below 196.
                    // Example: Benz 2560 and Gas 2816 give bucket 20 and a delta of 256 * 100 /
                    // 2560 = 10 percent.
                    int bucket = SELTEFENConvert.ToInt32(ALLPOINTSONXBENZ[i] / 128);
                    SOMMAX[bucket] = SOMMAX[bucket] + 1;
                    SOMMADELTA[bucket] = SOMMADELTA[bucket] + ((ALLPOINTSONXGAS[i] * 100) / ALLPOINTSONXBENZ[i]);
                }
            }
            for (int i = 0; i < 196; i++) //Ottengo le medie
            {
                if (SOMMAX[i] > 0)
                {
                    // Continuing the example with one point in bucket 20: 10 / 1 floors to 10, and
                    // K_Corr_Line 80 gives floor(10 * 80 / 100.0) = 8.
                    FINALEVALUES[i] = (int)Math.Floor(SOMMADELTA[i] / SOMMAX[i]);
                    FINALEVALUES[i] = (int)Math.Floor(FINALEVALUES[i] * Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.K_Corr_Line / 100.0);
                }
                else
                {
                    FINALEVALUES[i] = 0;
                }
            }

            return FINALEVALUES;
        }

        /// <summary>
        /// Same calculation as CalcLineCorrection, but reading X and Y of ValueChartLine items,
        /// keeping the difference in xval instead of overwriting the Gas array, and stopping the
        /// scan when either collection runs out.
        /// </summary>
        public int[] CalcLineCorrectionMod(ObservableCollection<ValueChartLine> Benz, ObservableCollection<ValueChartLine> Gas)
        {
            int[] FINALEVALUES = new int[196];
            double[] ALLPOINTSONXBENZ = new double[43], ALLPOINTSONXGAS = new double[43];
            double[] xval = new double[43];
            double X = 0;
            double[] SOMMAX = new double[196], SOMMADELTA = new double[196];

            for (int i = 1; i < 99; i++)
            {
                for (int j = 0; j < ALLPOINTSONXBENZ.Length; j++)
                {
                    X = j * 43;

                    // The break leaves only the j loop; every later i hits it again at once, so no
                    // element past the shorter collection is read.
                    if (i >= Benz.Count || i >= Gas.Count)
                    {
                        break;
                    }

                    if (X >= (Benz.ElementAt(i - 1).Y * 1000) && X <= (Benz.ElementAt(i).Y * 1000))
                    {
                        //Trovo il valore di X per la benzina
                        ALLPOINTSONXBENZ[j] = Benz.ElementAt(i - 1).X * 1000;
                    }

                    if (X >= (Gas.ElementAt(i - 1).Y * 1000) && X <= (Gas.ElementAt(i).Y * 1000))
                    {
                        //Trovo il valore di X per il GAS
                        ALLPOINTSONXGAS[j] = Gas.ElementAt(i - 1).X * 1000;
                    }
                }
            }
            for (int i = 0; i < ALLPOINTSONXBENZ.Length; i++) //Sotraggo i punti, dove trovo valori questi sono tutti maggiori di zero!
            {
                xval[i] = 0;

                if (ALLPOINTSONXBENZ[i] > 0 && ALLPOINTSONXGAS[i] > 0)
                {
                    xval[i] = ALLPOINTSONXGAS[i] - ALLPOINTSONXBENZ[i];
                }
                else
                {
                    ALLPOINTSONXBENZ[i] = 0;
                    ALLPOINTSONXGAS[i] = 0;
                }
            }

            for (int i = 0; i < ALLPOINTSONXBENZ.Length; i++) //Sommo i punti per il calcolo delle medie
            {
                // A zero difference, including a level missing from a curve, is left out of the
                // averages as in CalcLineCorrection.
                if (xval[i] != 0)
                {
                    int bucket = SELTEFENConvert.ToInt32(ALLPOINTSONXBENZ[i] / 128);
                    SOMMAX[bucket]++;
                    SOMMADELTA[bucket] += ((xval[i] * 100) / ALLPOINTSONXBENZ[i]);
                }
            }
            for (int i = 0; i < FINALEVALUES.Length; i++) //Ottengo le medie
            {
                if (SOMMAX[i] > 0)
                {
                    FINALEVALUES[i] = (int)Math.Floor(SOMMADELTA[i] / SOMMAX[i]);
                    FINALEVALUES[i] = (int)Math.Floor(FINALEVALUES[i] * Dispaccio.Instance.ViewModelOneInstance.ApplicationStatus.K_Corr_Line / 100.0);
                }
                else
                {
                    FINALEVALUES[i] = 0;
                }
            }

            return FINALEVALUES;
        }

        /// <summary>
        /// Rewrites the COMP_PRESS_GAS curve: the first point gets Dmin, the point at the centre
        /// position gets the clamped centre, the last point gets Dmax, the points between are
        /// filled linearly, and each point's percentage is derived from its ratio to the centre.
        /// </summary>
        public void RecalcPressure(bool ShowWaitMessage)
        {
            int parastep = 56;

            CompInfoBase c = Dispaccio.Instance.Rep.GetCompByCode("COMP_PRESS_GAS");
            if (c != null)
            {
                // The default of 56 is always replaced, since a missing component throws; parastep
                // is the index of the last point.
                parastep = c.Length - 1;
            }
            else
            {
                throw new Exception("Centraggio compensazione pressione - COMP_PRESS_GAS non trovata");
            }

            if (ShowWaitMessage)
            {
                Dispaccio.Instance.CommonUseIntance.UpdateMSGShow();
            }

            Dispaccio.Instance.GetMessageParameter("COMP_PRESS_GAS_ACTIVE_0").paraValueFromPC = 1;
            Dispaccio.Instance.GetMessageParameter("COMP_PRESS_GAS_ACTIVE_1").paraValueFromPC = 1;

            // Without both pressure thresholds the range is 0 to 4000; with them, Dmin is fine
            // plus DMIN and Dmax is either the high threshold or centre plus DMAX, and both are
            // then held inside the thresholds.
            int Dmin = 0, Dmax = 4000;
            if (Dispaccio.Instance.ViewModelOneInstance.PRESPRESSTHLOW.Exist && Dispaccio.Instance.ViewModelOneInstance.PRESPRESSTHHIGH.Exist)
            {
                Dmin = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.RTTabCompGasFine_EX.ValueDouble + Dispaccio.Instance.ViewModelOneInstance.RTTabCompGas_DMIN_EX.ValueDouble);

                Dmax = Dispaccio.Instance.ViewModelOneInstance.USE_ABSOLUTE_PRESSURE_COMP.ValueBool ? SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.PRESPRESSTHHIGH.Value) : SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.RTTabCompGasCentra_EX.Value) + SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.RTTabCompGas_DMAX_EX.Value);

                Dmin = Math.Max(Dmin, SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.PRESPRESSTHLOW.Value));
                Dmax = Math.Min(Dmax, SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.PRESPRESSTHHIGH.Value));
            }

            int pc = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.RTTabCompGasCentra_EX.Value);
            int mypos = Dispaccio.Instance.ViewModelOneInstance.GetCompDataByName("COMP_PRESS_GAS").GetRealRow(SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.RTTabCompGasPos_EX.Value));

            // The centre written to the table is clamped into Dmin..Dmax, while the linear fills
            // below step from the unclamped centre value.
            pc = Math.Max(pc, Dmin);
            pc = Math.Min(pc, Dmax);

            // Checked after the wait message may have been shown, and before any value of the
            // curve is written.
            if (Dmin >= Dmax)
            {
                throw new Exception("Centraggio compensazione pressione - Invertito il minimo col massimo");
            }

            Dispaccio.Instance.GetMessageParameter("COMP_PRESS_GAS_VAL_0").paraValueFromPC = Dmin;
            Dispaccio.Instance.GetMessageParameter($"COMP_PRESS_GAS_VAL_{mypos}").paraValueFromPC = pc;
            Dispaccio.Instance.GetMessageParameter($"COMP_PRESS_GAS_VAL_{parastep}").paraValueFromPC = Dmax;

            // Integer steps from Dmin to the centre: Dmin 1000, centre 2000 and mypos 4 give a
            // step of 250 and points 1 to 3 of 1250, 1500 and 1750. mypos must lie between 1 and
            // parastep - 1, since 0 or parastep makes one of the two divisions throw.
            int step = (SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.RTTabCompGasCentra_EX.Value) - Dmin) / mypos;
            for (int i = 1; i < mypos; i++)
            {
                Dispaccio.Instance.GetMessageParameter("COMP_PRESS_GAS_VAL_" + i.ToString()).paraValueFromPC = Dmin + (step * i);
            }

            // Continuing: Dmax 4000 and parastep 12 give (4000 - 2000) / 8 = 250, so points 5 to
            // 11 run from 2250 to 3750.
            step = (Dmax - SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.RTTabCompGasCentra_EX.Value)) / (parastep - mypos);
            for (int i = mypos + 1; i < parastep; i++)
            {
                Dispaccio.Instance.GetMessageParameter("COMP_PRESS_GAS_VAL_" + i.ToString()).paraValueFromPC = SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.RTTabCompGasCentra_EX.Value) + (step * (i - mypos));
            }

            for (int i = 0; i <= parastep; i++)
            {
                // Each percentage is K - K * sqrt(value / centre): a value equal to the centre
                // gives 0, a quarter of the centre gives K / 2 and four times the centre gives -K.
                double doub = SELTEFENConvert.ToDouble(Dispaccio.Instance.GetMessageParameter("COMP_PRESS_GAS_VAL_" + i.ToString()).paraValueFromPC) / SELTEFENConvert.ToDouble(Dispaccio.Instance.ViewModelOneInstance.RTTabCompGasCentra_EX.Value);

                doub = Dispaccio.Instance.ViewModelOneInstance.RTTabCompGas_KFACT_EX.ValueDouble - Dispaccio.Instance.ViewModelOneInstance.RTTabCompGas_KFACT_EX.ValueDouble * Math.Sqrt(doub);
                Dispaccio.Instance.GetMessageParameter("COMP_PRESS_GAS_PERC_" + i.ToString()).paraValueFromPC = doub;
            }

            // The message is sent before the 300 ms pause and the table refresh; Create_Tmorto and
            // the list execution follow, and the wait message is closed even when it was not
            // shown.
            Dispaccio.Instance.ViewModelOneInstance.GetParametroByName("COMP_PRESS_GAS_VAL_0").UpdateMessage();
            Thread.Sleep(300);
            Dispaccio.Instance.ViewModelOneInstance.GetCompDataByName("COMP_PRESS_GAS").UpdateData();
            Create_Tmorto(-1, true, EnumConstByte.None);

            Dispaccio.Instance.Plist.Execute();
            Dispaccio.Instance.CommonUseIntance.UpdateMSGClose();
        }

        public bool AdatMapCalcMaps(bool full)
        {
            bool Result = true;

            Map mp = Dispaccio.Instance.Maps.FirstOrDefault(X => X.Type == (int)EnumMapType.FarfallaAdattativaH);
            // Bounds are taken before gap filling; filling writes only between non-zero cells, so
            // the bounds would match if taken after it.
            List<int> extremes = PescaEstremi(mp);

            LinearizzaBuchi(mp);

            // A false result here skips the pruning and every later step and is returned as is.
            Result = OttieniRettangoloMedie(mp, 0);

            if (Result)
            {
                PotaLaGriglia(mp, extremes);
                IncorniciaLaGriglia(mp, extremes);
                ImpostaMinimoGriglia(mp);

                if (full)
                {
                    Map mp2 = Dispaccio.Instance.Maps.FirstOrDefault(X => X.Type == (int)EnumMapType.FarfallaAdattativaL);
                    LinearizzaBuchi(mp2);

                    Map mp3 = Dispaccio.Instance.Maps.FirstOrDefault(X => X.Type == (int)EnumMapType.FarfallaAdattativaRMi);
                    // The H and L maps are joined into the RMi map, with MAX_VAL_CORR_H passed as
                    // the last argument.
                    JoinaLeGriglie(mp, mp2, mp3, 0, SELTEFENConvert.ToInt32(Dispaccio.Instance.ViewModelOneInstance.MAX_VAL_CORR_H.Value));
                    Result = AppianaMappa(mp3, 1, 10, 0, true, 0, false);

                    if (Result)
                    {
                        Result = AppianaMappa(mp3, 2, 20, 0, true, 0, false);
                    }

                    if (Result)
                    {
                        RiempiBuchiZeri(mp3, 1);
                    }

                    // In the full case the returned value comes from this last call alone.
                    Result = OttieniRettangoloMedie(mp3, -1000);
                }
            }

            return Result;
        }

        /// <summary>
        /// Returns the smallest column, largest column, smallest row and largest row holding a
        /// non-zero cell, skipping column 0. Cells at row 2 column 3 and row 5 column 1 give [1, 3,
        /// 2, 5]; a map without non-zero cells returns the sentinels 1000, -1000, 1000, -1000.
        /// </summary>
        private List<int> PescaEstremi(Map mp)
        {
            List<int> retVal = new List<int>() { 1000, -1000, 1000, -1000 };

            for (int col = 1; col < mp.dataToUse.Columns.Count; col++)
            {
                for (int row = 0; row < mp.dataToUse.Rows.Count; row++)
                {
                    if (SELTEFENConvert.ToInt32(mp.dataToUse.Rows[row][col]) != 0)
                    {
                        if (retVal[0] > col)
                        {
                            retVal[0] = col;
                        }

                        if (retVal[1] < col)
                        {
                            retVal[1] = col;
                        }

                        if (retVal[2] > row)
                        {
                            retVal[2] = row;
                        }

                        if (retVal[3] < row)
                        {
                            retVal[3] = row;
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Fills runs of zeros that lie between two non-zero cells with a straight line, first down
        /// each column and then along each row, skipping column 0; zeros before the first or after
        /// the last non-zero cell of a line stay zero.
        /// </summary>
        private void LinearizzaBuchi(Map mp)
        {
            for (int col = 1; col < mp.dataToUse.Columns.Count; col++)
            {
                int firstRowPos = -1;
                for (int row = 0; row < mp.dataToUse.Rows.Count; row++)
                {
                    if (SELTEFENConvert.ToInt32(mp.dataToUse.Rows[row][col]) != 0)
                    {
                        if (firstRowPos == -1)
                        {
                            firstRowPos = row;
                        }
                        else
                        {
                            if ((row - firstRowPos) > 1)
                            {
                                // Slope per cell between the two non-zero ends. Example: a column
                                // reading 10, 0, 0, 40 gives (40 - 10) / 3 = 10, so the gaps
                                // become 20 and 30.
                                decimal v1 = (SELTEFENConvert.ToDecimal(mp.dataToUse.Rows[row][col]) - SELTEFENConvert.ToDecimal(mp.dataToUse.Rows[firstRowPos][col])) / SELTEFENConvert.ToDecimal(row - firstRowPos);
                                for (int i = 1; i < (row - firstRowPos); i++)
                                {
                                    mp.dataToUse.Rows[firstRowPos + i][col] = SELTEFENConvert.ToInt32(mp.dataToUse.Rows[firstRowPos][col]) + SELTEFENConvert.ToInt32(v1 * i);
                                }
                                firstRowPos = row;
                            }
                            else
                            {
                                firstRowPos = row;
                            }
                        }
                    }
                }
            }

            // The row pass sees the cells filled by the column pass, so it can fill gaps in a row
            // whose ends the column pass filled.
            for (int row = 0; row < mp.dataToUse.Rows.Count; row++)
            {
                int firstColPos = -1;
                for (int col = 1; col < mp.dataToUse.Columns.Count; col++)
                {
                    if (SELTEFENConvert.ToInt32(mp.dataToUse.Rows[row][col]) != 0)
                    {
                        if (firstColPos == -1)
                        {
                            firstColPos = col;
                        }
                        else
                        {
                            if ((col - firstColPos) > 1)
                            {
                                decimal v1 = (SELTEFENConvert.ToDecimal(mp.dataToUse.Rows[row][col]) - SELTEFENConvert.ToDecimal(mp.dataToUse.Rows[row][firstColPos])) / SELTEFENConvert.ToDecimal(col - firstColPos);
                                for (int i = 1; i < (col - firstColPos); i++)
                                {
                                    mp.dataToUse.Rows[row][firstColPos + i] = SELTEFENConvert.ToInt32(mp.dataToUse.Rows[row][firstColPos]) + SELTEFENConvert.ToInt32(v1 * i);
                                }
                                firstColPos = col;
                            }
                            else
                            {
                                firstColPos = col;
                            }
                        }
                    }
                }
            }
        }
    }
}

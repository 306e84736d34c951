extern alias standin;

using System;
using System.Diagnostics;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using GalneLix;
using Seltefen.Common;
using Seltefen.Models;
using Seltefen.Priv;
using Xunit;
using EcuUnit = standin::EcuStandIn.EcuUnit;

namespace Seltefen.Tests
{
    /// <summary>
    /// The communication engine over the real serial transport (SerialComunication), on a socat
    /// pseudo-terminal pair whose other end is the unit's stand-in (stubs/EcuStandIn), both fed by
    /// the shipped data export.
    /// </summary>
    [Collection("Dispaccio")]
    public class ComunicationBaseTests
    {
        private static readonly string DataExport = Path.Combine(AppContext.BaseDirectory, "Data", "DataExport.xml");

        /// <summary>
        /// A pty pair (socat), the stand-in on one end unless told otherwise, the engine opened on
        /// the other; the view model is the one without WPF.
        /// </summary>
        private sealed class Line : IDisposable
        {
            private readonly Process socat;
            private readonly string folder = Path.Combine(Path.GetTempPath(), "ecu-" + Guid.NewGuid().ToString("N"));
            public readonly string Pc, Ecu;
            public readonly EcuUnit Unit;
            public readonly SerialComunication Engine = new SerialComunication();

            public Line(string password = null, bool withUnit = true)
            {
                ViewModelOneWithoutWpf.Install();
                Directory.CreateDirectory(folder);
                Pc = Path.Combine(folder, "pc");
                Ecu = Path.Combine(folder, "ecu");
                socat = Process.Start(new ProcessStartInfo("socat", $"pty,raw,echo=0,link={Pc} pty,raw,echo=0,link={Ecu}") { RedirectStandardError = true });
                for (int i = 0; i < 100 && !(File.Exists(Pc) && File.Exists(Ecu)); i++)
                {
                    Thread.Sleep(20);
                }
                if (withUnit)
                {
                    Unit = new EcuUnit(DataExport, password);
                    Unit.Start(Ecu);
                }
                Assert.Equal(EnumErrCom.OK, Engine.ApriPorta(Pc));
                Dispaccio.Instance.MotoreComunicazione = Engine;
            }

            public void Dispose()
            {
                Engine.Dispose();
                Unit?.Stop();
                socat.Kill();
                socat.WaitForExit();
                Directory.Delete(folder, true);
            }
        }

        private static int Value(string parameterName)
        {
            return SELTEFENConvert.ToInt32(Dispaccio.Instance.GetMessageParameter(parameterName).Valore);
        }

        /// <summary>What a write to the unit reads of InitEx, which the view model without WPF skips.</summary>
        private static ViewModelOne SetWhatTheWriteReadsOfInitEx()
        {
            ViewModelOne vm = Dispaccio.Instance.ViewModelOneInstance;
            vm.COMP_VBAT_Data = new CompData("COMP_VBAT");
            vm.COMP_TMORTO_Data = new CompData("COMP_TMORTO");
            vm.AUTOTUNESTEP = new ParametroEx_AUTOTUNESTEP();
            vm.LineCampGas = new MapsData(EnumMapType.LineCampGas);
            vm.LineCampBenz = new MapsData(EnumMapType.LineCampBenz);
            vm.CHARTLINE_SHOWCORRPOINTS = new ParametroEx_CHARTLINE_SHOWCORRPOINTS();
            vm.LineSampleData = new LineSampleData();
            return vm;
        }

        private static void WaitOperations(ComunicationBase engine)
        {
            for (int i = 0; i < 500 && engine.OperationsToDo.Count > 0; i++)
            {
                Thread.Sleep(10);
            }
            Assert.Empty(engine.OperationsToDo);
        }

        [Fact]
        public void ConnectingIdentifiesTheUnitAndReadsItsValues()
        {
            using (Line line = new Line())
            {
                Assert.Equal(EnumErrCom.OK, line.Engine.ComunicationStart());

                // The unit runs the oldest firmware of its hardware and reports it with its mask.
                Firmware running = Dispaccio.Instance.FirmwarerList.OrderBy(x => x.Date).First();
                Assert.Equal(running.CodFirmware, Dispaccio.Instance.MCUFWVers.Take(46).ToArray().ByteArrayToSingleLineString());
                Assert.Equal(Dispaccio.Instance.MaskingList.Single().TextCode, SELTEFENConvert.ByteArrayToString(Dispaccio.Instance.MCUFWVers.Skip(46).ToArray()));
                Assert.NotEmpty(Dispaccio.Instance.MCUID);
                Assert.Equal(1, Value("ECU_VERGINE"));
            }
        }

        [Fact]
        public void PollingRefreshesTheValuesAndReportsAUnitGoneSilent()
        {
            using (Line line = new Line())
            {
                Assert.Equal(EnumErrCom.OK, line.Engine.ComunicationStart());
                MessageParameter vergine = Dispaccio.Instance.GetMessageParameter("ECU_VERGINE");
                vergine.Valore = null;
                for (int i = 0; i < 300 && vergine.Valore == null; i++)
                {
                    Thread.Sleep(10);
                }
                Assert.Equal(1, Value("ECU_VERGINE"));

                EnumErrCom reported = EnumErrCom.OK;
                EventHandler<enumErrorComEvent> handler = (s, e) => reported = e.enumErrCom;
                Dispaccio.Instance.OnComunicatioError += handler;
                line.Unit.Stop();
                for (int i = 0; i < 300 && reported == EnumErrCom.OK; i++)
                {
                    Thread.Sleep(10);
                }
                Dispaccio.Instance.OnComunicatioError -= handler;
                Assert.Equal(EnumErrCom.ERR20, reported);
            }
        }

        [Fact]
        public void AWrittenParameterIsWhatTheUnitGivesBack()
        {
            using (Line line = new Line())
            {
                Assert.Equal(EnumErrCom.OK, line.Engine.ComunicationStart());
                line.Engine.StopPollingProcess();

                line.Engine.RichiestaAggiornamentoParametro(6, "N_CIL");
                line.Engine.RichiestaAggiornamentoParametro(1234, "SCALA_VAC_01");
                MessageParameter nCil = Dispaccio.Instance.GetMessageParameter("N_CIL");
                nCil.Valore = null;
                Assert.Equal(EnumErrEsitoCmd.OK, line.Engine.ExecuteLockingMessage(nCil.CodMessage));
                Assert.Equal(EnumErrEsitoCmd.OK, line.Engine.ExecuteLockingMessage(Dispaccio.Instance.GetMessageParameter("SCALA_VAC_01").CodMessage));

                Assert.Equal(6, Value("N_CIL"));
                Assert.Equal(1234, Value("SCALA_VAC_01"));
            }
        }

        [Fact]
        public void AMapWrittenInPortionsIsReadBack()
        {
            using (Line line = new Line())
            {
                Assert.Equal(EnumErrCom.OK, line.Engine.ComunicationStart());
                Map map = Dispaccio.Instance.Maps.First(x => x.CodMap == "MAP_CARB");
                line.Engine.ReadMapAndAxis(map.CodMap);
                WaitOperations(line.Engine);
                Assert.Equal(100, SELTEFENConvert.ToInt32(map.dataOriginalFromEcu.Rows[0][1]));
                // The axes come back as conversion tables on their grid: the headers (made as
                // MapsData does on the change) are the points, the injection time in ms.
                map.CreaIntestazioni();
                Assert.Equal("512", map.dataOriginalFromEcu.Columns[1].ColumnName);
                Assert.Equal(1.536m, map.dataOriginalFromEcu.Rows[0][0]);

                // The last cell of a 24 x 23 map sits in its ninth 128-byte portion.
                map.dataToUse = map.dataOriginalFromEcu.Copy();
                map.dataToUse.Rows[22][24] = 77;
                line.Engine.WriteMapLocking(map.CodMap, false);
                map.dataOriginalFromEcu.Rows[22][24] = 0;
                line.Engine.ReadMap(map.CodMap);
                WaitOperations(line.Engine);

                Assert.Equal(77, SELTEFENConvert.ToInt32(map.dataOriginalFromEcu.Rows[22][24]));
            }
        }

        [Fact]
        public void AFlashedImageIsTheFirmwareTheUnitRunsAfterItsRestart()
        {
            using (Line line = new Line())
            {
                Assert.Equal(EnumErrCom.OK, line.Engine.ComunicationStart());
                Firmware newer = Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareLastAvail;
                Assert.Equal(Dispaccio.Instance.FirmwarerList.Max(x => x.Date), newer.Date);
                byte[] image = SELTEFENConvert.StringHexToArrByte(newer.RawFile);
                int start = int.Parse(newer.MemoryToWrite.Substring(0, newer.MemoryToWrite.IndexOf("-")).Replace("H", string.Empty), NumberStyles.HexNumber);

                // The steps of Shared.WriteFirmware (whose configuration restore afterwards needs
                // the WPF view model): programming mode, erase, 128-byte frames, end of write, the
                // unit's restart, identification again.
                line.Engine.StopPollingProcess();
                Assert.Equal(EnumErrEsitoCmd.Transsmited, line.Engine.ExecuteLockingMessage("CMD_ECUM_PRO"));
                Assert.Equal(EnumErrEsitoCmd.Transsmited, line.Engine.ExecuteLockingMessage("CMD_ECUM_ERS"));
                for (int i = 0; i < image.Length; i += 128)
                {
                    byte[] address = BitConverter.GetBytes(start + i);
                    byte[] frame = new byte[] { 0x41, 0x02, 135, 0x08, 0x00, address[2], address[1], address[0] }.Concat(image.Skip(i).Take(128)).ToArray();
                    Assert.Equal(EnumErrEsitoCmd.Transsmited, line.Engine.DirecSendToECU(frame.Concat(new[] { frame.MakeCkSumXor() }).ToArray()));
                }
                Assert.Equal(EnumErrEsitoCmd.Transsmited, line.Engine.ExecuteLockingMessage("CMD_ENDW_FLH"));
                Thread.Sleep(2000);
                Dispaccio.Instance.ClearLists();

                Assert.Equal(EnumErrCom.OK, line.Engine.ComunicationStart());
                Assert.Equal(newer.CodFirmware, Dispaccio.Instance.MCUFWVers.Take(46).ToArray().ByteArrayToSingleLineString());
                Assert.Same(newer, Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse);
            }
        }

        [Fact]
        public void AnImageNotAMultipleOf128IsFlashedWhole()
        {
            using (Line line = new Line())
            {
                Assert.Equal(EnumErrCom.OK, line.Engine.ComunicationStart());
                Firmware newer = Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareLastAvail;
                string rawFile = newer.RawFile;
                try
                {
                    // The identity alone (firmware ident and mask text, 55 bytes): its only frame
                    // is short of 128 bytes.
                    newer.RawFile = rawFile.Substring(0, 110);
                    // What the restore of the saved configuration reads of InitEx.
                    SetWhatTheWriteReadsOfInitEx();
                    new Shared().WriteFirmware();

                    Assert.Same(newer, Dispaccio.Instance.ViewModelOneInstance.FirmManager.FirmwareInUse);
                    Assert.False(Dispaccio.Instance.ViewModelOneInstance.FirmManager.IsUpdatingFirmware);
                    // The line's recalculation, which the restore starts 2 s later, runs on this model.
                    Thread.Sleep(2500);
                }
                finally
                {
                    newer.RawFile = rawFile;
                }
            }
        }

        [Fact]
        public void TheKitChosenAfterAResetIsWhatTheUnitHolds()
        {
            using (Line line = new Line())
            {
                Assert.Equal(EnumErrCom.OK, line.Engine.ComunicationStart());
                // A blank unit (ECU_VERGINE 0) with settings that are not the kit's, two beside the
                // records the kit keeps (the installer's and the production test's), and those records.
                var before = new[] { ("SCALA_VAC_01", 1234), ("ECU_VERGINE", 0), ("HIGH_ANT", 99), ("CORR_TARAT", 5), ("DATIINST_TYPE_00", 2), ("DATICOLLAUDO_SNLOTTO", 17) };
                foreach (var (name, value) in before)
                {
                    line.Engine.RichiestaAggiornamentoParametro(value, name);
                }
                Assert.Equal(0, Value("ECU_VERGINE"));

                ViewModelOne vm = SetWhatTheWriteReadsOfInitEx();

                // RESETALL opens the kit dialog (FirmwareUpdateReqConfig). Its choice: the sensor
                // of the button coded 3 (the data's one sensor, so picked at once) and the kit,
                // which Kit_EX.SetValore writes with this call on an STA thread (not on Linux).
                PressureSensor sensor = Dispaccio.Instance.PressureSensorList.Single(x => x.CodPressureSensor == "3");
                vm.ApplicationStatus.SelectedPressureSensor = 3;
                new Shared().PrepareAndWriteKitData(Dispaccio.Instance.KitList.Single().CodKit);

                line.Engine.StopPollingProcess();
                foreach (string name in before.Select(x => x.Item1).Concat(new[] { "TIPO_SENS_MAP", "PRESMAPTHHIGH" }))
                {
                    Dispaccio.Instance.GetMessageParameter(name).Valore = null;
                    Assert.Equal(EnumErrEsitoCmd.OK, line.Engine.ExecuteLockingMessage(Dispaccio.Instance.GetMessageParameter(name).CodMessage));
                }
                Assert.Equal(400, Value("SCALA_VAC_01"));
                Assert.Equal(3, Value("TIPO_SENS_MAP"));
                Assert.Equal(sensor.LIM_MAP_HIG, Value("PRESMAPTHHIGH"));
                // The kit's ECU_VERGINE and settings (their defaults); the records are the unit's.
                Assert.Equal(new[] { 1, 35, 0, 2, 17 }, before.Skip(1).Select(x => Value(x.Item1)));
                // The line's recalculation, which the write starts 2 s later, runs on this model.
                Thread.Sleep(2500);
            }
        }

        [Fact]
        public void TheVersionKeptBeforeAFirmwareWriteIsTheSameUnit()
        {
            using (Line line = new Line())
            {
                Assert.Equal(EnumErrCom.OK, line.Engine.ComunicationStart());
                line.Engine.StopPollingProcess();

                // As CommonUseWin does before the write: the version asked again is kept as the
                // unit's identity, and the check must find the unit the program talks to.
                Assert.Equal(EnumErrEsitoCmd.NONE, line.Engine.DirecSendToECU(line.Engine.MsgRequestFWVers));
                Dispaccio.Instance.StoreMessagge(line.Engine.msgReceived);
                Assert.Equal(EnumECUDiscrepancy.None, new Shared().CheckSameECU(true));
            }
        }

        [Fact]
        public void AFailedUnitCheckDoesNotSilenceTheChecksThatFollow()
        {
            ViewModelOneWithoutWpf.Install();
            Dispaccio d = Dispaccio.Instance;
            Command leggiVersione = d.CommandList.First(x => x.Name.ToUpper() == "CMD_READ_VERS");
            Message versione = d.MessageList.First(x => x.CodCommandRead == leggiVersione.CodCommand);
            int posto = d.MessageList.IndexOf(versione);
            d.MessageList.Remove(versione);
            try
            {
                // Without the version message the check cannot run, and says so every time.
                Assert.ThrowsAny<Exception>(() => new Shared().CheckSameECU(true));
                Assert.ThrowsAny<Exception>(() => new Shared().CheckSameECU(true));
            }
            finally
            {
                d.MessageList.Insert(posto, versione);
            }
        }

        [Fact]
        public void TheOBDTesterShowsTheSupportedPIDsWithValuesFromTheUnitsBytes()
        {
            using (Line line = new Line())
            {
                Assert.Equal(EnumErrCom.OK, line.Engine.ComunicationStart());
                line.Engine.StopPollingProcess();
                Dispaccio d = Dispaccio.Instance;
                Assert.Equal(EnumErrEsitoCmd.OK, line.Engine.ExecuteLockingMessage(d.GetMessageParameter("VAL_PID_0C_A").CodMessage));

                // As the tester window opens (InitEx makes its grid) and its values view shows.
                d.PopulatePidSupportedList();
                d.UpdatePidParameterListMonitored();
                PidParameterData data = d.ViewModelOneInstance.PidParameterData = new PidParameterData { ShowOnlyValues = true };
                data.Refresh();

                DataRow[] rows = data.DataXGrid.Table.Select();
                Assert.Equal(new[] { "04", "05", "0C", "0D", "21" }, rows.Select(x => (string)x["CODE"]));
                Assert.NotEqual(0, Value("VAL_PID_0C_A"));
                Assert.Equal((Value("VAL_PID_0C_A") * 256 + Value("VAL_PID_0C_B")) / 4 + " rpm", rows[2][3]);
            }
        }

        [Fact]
        public void EveryPIDTheUnitsBytesNameHasTheTestersRows()
        {
            // As PIDs.LoadPIDs (InitEx) reads them: each PID a VAL_PID_xx_ byte names has rows,
            // and a row on one byte carries the eight-character mask its bits are counted from.
            ViewModelOneWithoutWpf.Install();
            Dispaccio d = Dispaccio.Instance;
            foreach (var p in d.ParameterList.Where(x => x.Name.Contains("VAL_PID_") && x.Type == 1))
            {
                var rows = d.PidParameterList.Where(x => x.PID == p.Name.Substring(8, 2)).ToList();
                Assert.NotEmpty(rows);
                Assert.All(rows.Where(x => x.ValueByteName.Length == 1), x => Assert.Equal(8, x.ValueMask?.Length));
            }
        }

        [Fact]
        public void TheTroubleCodesAndTheirFreezeFrameAreReadClearedAndReadBackEmpty()
        {
            using (Line line = new Line())
            {
                Assert.Equal(EnumErrCom.OK, line.Engine.ComunicationStart());
                ViewModelOne vm = Dispaccio.Instance.ViewModelOneInstance;
                vm.PidParameterData = new PidParameterData();
                line.Engine.ExecuteLockingMessage(Dispaccio.Instance.GetMessageParameter("VAL_PID_00").CodMessage);
                Dispaccio.Instance.PopulatePidSupportedList();
                PidParameter speed = Dispaccio.Instance.PidParameterList.Single(x => x.PID == "0C");
                Shared sh = new Shared();
                sh.OBDRequireDTC(false);
                sh.OBDRequireFREEZE();
                Assert.NotEmpty(vm.PidParameterData.Rows);
                Assert.All(vm.PidParameterData.Rows, x => Assert.Matches("^[PCBU][0-3][0-9A-F]{3}", x));
                Assert.EndsWith(" rpm", speed.FreezeValue);

                // As the tester's clear button: service 04, which the car's ECU confirms with 0x44.
                Message m = Dispaccio.Instance.MessageList.First(x => x.CodMessage == "OBD_INIT");
                m.LastRead = new byte[m.MessageParameters.Count];
                vm.OBDINITPAR00.MessageParameterValueFromPC = 4;
                line.Engine.ExecuteLockingMessage(m.CodMessage, true, true);
                Assert.Equal(68, SELTEFENConvert.ToInt32(vm.OBDINITPAR00.Value));

                sh.OBDRequireDTC(false);
                sh.OBDRequireFREEZE();
                Assert.Empty(vm.PidParameterData.Rows);
                Assert.Equal("err_frz", speed.FreezeValue);
            }
        }

        [Fact]
        public void ALockedUnitWantsItsPassword()
        {
            using (Line line = new Line("GLX12345"))
            {
                Assert.Equal(EnumErrCom.ERR250, line.Engine.ComunicationStart());
                Assert.Equal(EnumErrCom.ERR252, line.Engine.VerificaPassword("WRONG123"));
                Assert.Equal(EnumErrCom.OK, line.Engine.VerificaPassword("GLX12345"));
                Assert.Equal(1, Value("ECU_VERGINE"));
            }
        }

        [Fact]
        public void TheDemoLoadsTheChosenUnitWithoutOne()
        {
            ViewModelOneWithoutWpf vm = ViewModelOneWithoutWpf.Install();
            using (SerialComunication engine = new SerialComunication())
            {
                engine.GoDemo("24|R");

                Firmware newest = Dispaccio.Instance.FirmwarerList.Where(x => x.Hardware.HWType == (int)Models.HW.eHWDemo.SELTEFEN24EVO).OrderBy(x => x.Date).Last();
                Assert.Same(newest, vm.FirmManager.FirmwareInUse);
                // Offline, the mode in which the menu opens the screens on the firmware's data.
                Assert.Equal(EnumWorkingMode.Offline, vm.ApplicationStatus.SwWorkingMode);
                Assert.Equal(1, Value("MAT_RETTA_MASK"));
            }
        }

        [Fact]
        public void SilenceIsATimeout()
        {
            using (Line line = new Line(withUnit: false))
            {
                Assert.Equal(EnumErrCom.ERR20, line.Engine.ComunicationStart());
            }
        }

        [Fact]
        public void AReplyWithAWrongChecksumIsRefused()
        {
            using (Line line = new Line(withUnit: false))
            using (System.IO.Ports.SerialPort unit = new System.IO.Ports.SerialPort(line.Ecu, 38400) { ReadTimeout = 50 })
            {
                unit.Open();
                bool answering = true;
                Thread fake = new Thread(() =>
                {
                    // Every request gets a well-formed reply whose last byte is not the XOR.
                    byte[] buffer = new byte[256];
                    while (answering)
                    {
                        try
                        {
                            byte[] request = MessageCipher.DecriptMsg(buffer.Take(unit.Read(buffer, 0, buffer.Length)).ToArray());
                            if (request.Length < 4)
                            {
                                continue;
                            }
                            byte[] reply = { 0x42, 0x02, 0x04, request[3], 0x00, 0x00 };
                            reply[5] = (byte)(reply.Take(5).ToArray().MakeCkSumXor() ^ 0x5A);
                            unit.Write(MessageCipher.CriptMsg(reply), 0, reply.Length);
                        }
                        catch (TimeoutException)
                        {
                        }
                    }
                });
                fake.Start();

                Assert.Equal(EnumErrCom.CHECKSUM_RECEIVE, line.Engine.ComunicationStart());
                answering = false;
                fake.Join();
            }
        }
    }
}

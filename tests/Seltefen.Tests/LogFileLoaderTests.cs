/*
 * Checks LogFileLoader against logger files packed the way the recorder saves them. Each test gets
 * its own temporary folder and swaps the shared Dispaccio folders, CommonUse, view model and
 * masking list for its own; Dispose puts them back, and the Dispaccio collection keeps these swaps
 * from overlapping other tests that share it. A test records samples with Registra, packs them
 * with Salva, clears or replaces the live scope and then loads the file, so every value asserted
 * afterward must have come back through the file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using Ionic.Zip;
using Seltefen.Models;
using Seltefen.Priv;
using Xunit;

namespace Seltefen.Tests
{
    /// <summary>
    /// The logger (job 21): a session recorded by Scope, packed as ScopeSave packs it, loaded back
    /// by LogFileLoader. ScopeSave lives in GalneLix's CommonUseWin (a WPF class), so Salva below
    /// repeats its write steps line for line with the same library (DotNetZip).
    /// </summary>
    [Collection("Dispaccio")]
    public class LogFileLoaderTests : IDisposable
    {
        /// <summary>
        /// Keeps each alert text in Avvisi instead of showing it, so a test can count the errors
        /// the loader reports.
        /// </summary>
        private class AvvisiCommonUse : CommonUse
        {
            public readonly List<string> Avvisi = new List<string>();

            public override void AlertMSGShow(string text, bool closeButton)
            {
                Avvisi.Add(text);
            }

            // The base class makes a WPF Color, which does not load here; the text form is what
            // ChartSeriesData keeps anyway.
            public override object GetColorFromARGB(string argb)
            {
                return argb;
            }
        }

        private readonly string cartella = Path.Combine(Path.GetTempPath(), "SeltefenLogger_" + Guid.NewGuid().ToString("N"));
        private readonly AvvisiCommonUse commonUse = new AvvisiCommonUse();
        private readonly ViewModelOne vm = new ViewModelOne();
        /// <summary>
        /// Field initializers run before the constructor body, so these four hold the shared values
        /// already in place before the constructor replaces them, and Dispose restores them.
        /// </summary>
        private readonly Folders folders = Dispaccio.Instance.Folders;
        private readonly CommonUse commonUsePrima = Dispaccio.Instance.CommonUseIntance;
        private readonly ViewModelOne vmPrima = Dispaccio.Instance.ViewModelOneInstance;
        private readonly List<Masking> mascherature = Dispaccio.Instance.MaskingList;

        public LogFileLoaderTests()
        {
            Directory.CreateDirectory(cartella);
            Dispaccio.Instance.Folders = new Folders(cartella);
            Dispaccio.Instance.CommonUseIntance = commonUse;
            Dispaccio.Instance.ViewModelOneInstance = vm;
            Dispaccio.Instance.MaskingList = new List<Masking>();
            // The scope writes its series into vm.ChartSeriesDataList, the same list the loader
            // fills and the tests read; its two parameters give the columns TickTime, PERIOD_GM
            // and PRESS_MAP that the first test expects back.
            vm.ChartSeriesDataList = new BindingList<ChartSeriesData>();
            vm.Scope = new Scope(Parametri("PERIOD_GM#SCOPE#SCOPERPM#", "PRESS_MAP#SCOPE#SCOPEPRESSURE#"), vm.ChartSeriesDataList);
            vm.Chart = new Chart();
        }

        public void Dispose()
        {
            // Clearing the scope removes its temporary log, as the first test checks after Clear,
            // before the shared values go back.
            vm.Scope.Clear();
            Dispaccio.Instance.Folders = folders;
            Dispaccio.Instance.CommonUseIntance = commonUsePrima;
            Dispaccio.Instance.ViewModelOneInstance = vmPrima;
            Dispaccio.Instance.MaskingList = mascherature;
            Directory.Delete(cartella, true);
        }

        /// <summary>
        /// "NAME#TAG" gives a parameter whose TAG starts at the first '#'.
        /// </summary>
        private static List<Parameter> Parametri(params string[] nomiTag)
        {
            // For "PERIOD_GM#SCOPE#SCOPERPM#", Name and CodParameter become "PERIOD_GM" and TAG
            // "#SCOPE#SCOPERPM#", the first '#' kept; a string without '#' makes IndexOf return -1
            // and Substring throw.
            return nomiTag.Select(x => new Parameter
            {
                Name = x.Substring(0, x.IndexOf('#')),
                CodParameter = x.Substring(0, x.IndexOf('#')),
                CodTranslation = "txt_001",
                TAG = x.Substring(x.IndexOf('#')),
            }).ToList();
        }

        /// <summary>
        /// ScopeSave's steps (G/CommonUseWin.Commands.cs:1738-1828): the temporary log read under the
        /// scope lock, Markers.xml as a "Marker" table, ChartSeriesData.xml, the configuration
        /// file (here only its masking line) and no rxtx.txt (ScopeSave leaves out a missing one).
        /// </summary>
        private string Salva(Scope scope, BindingList<ChartSeriesData> serie, string codiceMascheratura)
        {
            // Each call writes the same file name in the test folder, so a second save in one test
            // replaces the first.
            string nomeFile = Path.Combine(cartella, "Logger_test" + SELTEFENFileExtension.LoggerExt);
            using (ZipFile zip = new ZipFile())
            {
                using (MemoryStream ms = new MemoryStream())
                using (StreamWriter sw = new StreamWriter(ms, Encoding.UTF8))
                {
                    DataTable dt1 = new DataTable();
                    // The temporary log is read while holding the scope's ObLock, as the save
                    // steps do.
                    lock (scope.ObLock)
                    {
                        dt1.ReadXml(Dispaccio.Instance.Folders.LoggerFileTemp);
                    }
                    dt1.WriteXml(sw);
                    zip.AddEntry("Logger.xml", ms.ToArray());
                }

                // The table name "Marker" and the TimeSpan type of Value go into the written XML
                // with the rows.
                DataTable dtMarkers = new DataTable("Marker");
                dtMarkers.Columns.Add("Value", typeof(TimeSpan));
                dtMarkers.Columns.Add("Comment");
                dtMarkers.Columns.Add("TickTimerApi");
                dtMarkers.Columns.Add("Type");
                // Every marker becomes one row, the Start and Stop markers the first test expects
                // included.
                for (int i = 0; i < scope.Markers.Count(); i++)
                {
                    Scope.Marker marker = scope.Markers.ElementAt(i);
                    dtMarkers.Rows.Add(marker.Value, marker.Comment, marker.TickTimerApi, marker.Type);
                }
                using (MemoryStream ms = new MemoryStream())
                using (StreamWriter sw = new StreamWriter(ms, Encoding.UTF8))
                {
                    dtMarkers.WriteXml(sw);
                    zip.AddEntry("Markers.xml", ms.ToArray());
                }

                XmlSerializer ser = new XmlSerializer(typeof(BindingList<ChartSeriesData>));
                using (MemoryStream ms = new MemoryStream())
                using (StreamWriter sw = new StreamWriter(ms, Encoding.UTF8))
                {
                    // The offset and color set on a series before saving travel in this entry; the
                    // first test checks they come back.
                    ser.Serialize(sw, new BindingList<ChartSeriesData>(serie));
                    zip.AddEntry("ChartSeriesData.xml", ms.ToArray());
                }

                // With a null code no configuration entry is written and the first test expects
                // LoadedMessageChanged to stay false; with a code the second test expects it true
                // and the masking found by that code.
                if (codiceMascheratura != null)
                {
                    // Two lines, the firmware and the masking code, are enciphered with
                    // CriptCom(true) and stored as UTF-8 bytes under a name with the configuration
                    // extension.
                    string cfg = new CriptCom(true).CriptMsg("HFirmware=X" + Environment.NewLine + "HMaskingCode=" + codiceMascheratura + Environment.NewLine);
                    zip.AddEntry("TempCfg" + SELTEFENFileExtension.ConfigurationExt, Encoding.UTF8.GetBytes(cfg));
                }

                zip.Save(nomeFile);
            }
            return nomeFile;
        }

        /// <summary>
        /// Records a few samples with a quick marker, puts known values in them while paused (no
        /// unit answers here, so the recorder read 0) and stops, which writes the temporary log.
        /// </summary>
        private void Registra(Scope scope)
        {
            // Start, a 350 ms wait, a quick marker and another 150 ms wait give more than one
            // sample with the marker inside the session, as the tests check with Rows.Count > 1.
            scope.Start();
            Thread.Sleep(350);
            scope.MarkerAddRapid();
            Thread.Sleep(150);
            scope.Pause();
            for (int i = 0; i < scope.ScopeData.Rows.Count; i++)
            {
                // Column 0 is TickTime and stays; each other cell gets i * 10 + c + 0.25, so row
                // 1, column 3 holds 10 + 3 + 0.25 = 13.25, the LAMBDA_VAL_1 value the second test
                // reads.
                for (int c = 1; c < scope.ScopeData.Columns.Count; c++)
                {
                    scope.ScopeData.Rows[i][c] = i * 10 + c + 0.25;
                }
            }
            scope.Stop();
        }

        [Fact]
        public void SessionSavedAsScopeSaveLoadsBackTheSameSeries()
        {
            Registra(vm.Scope);
            // Offset and color of the second series are changed before saving and reset after it,
            // so the asserts on 3 and "#FF102030" only pass if the loader takes them from the
            // file.
            vm.ChartSeriesDataList[1].Offset = 3;
            vm.ChartSeriesDataList[1].ColorString = "#FF102030";
            // Rows and markers are copied here because Clear empties the scope before the load.
            DataTable registrati = vm.Scope.ScopeData.Copy();
            Scope.Marker[] marcatori = vm.Scope.Markers.ToArray();
            string file = Salva(vm.Scope, vm.ChartSeriesDataList, null);

            vm.ChartSeriesDataList[1].Offset = 0;
            vm.ChartSeriesDataList[1].ColorString = "#FFFFFFFF";
            // Clear empties the scope and removes the temporary log, so whatever is asserted below
            // can only have come from the saved file.
            vm.Scope.Clear();
            Assert.False(File.Exists(Dispaccio.Instance.Folders.LoggerFileTemp));
            new LogFileLoader { Owner = commonUse }.Load(file);

            Assert.Empty(commonUse.Avvisi);
            Assert.True(registrati.Rows.Count > 1);
            Assert.Equal(new[] { "TickTime", "PERIOD_GM", "PRESS_MAP" }, vm.Scope.ScopeData.Columns.Cast<DataColumn>().Select(x => x.ColumnName));
            // Rows are compared cell by cell, TickTime included.
            Assert.Equal(registrati.Rows.Cast<DataRow>().Select(x => x.ItemArray), vm.Scope.ScopeData.Rows.Cast<DataRow>().Select(x => x.ItemArray));
            Assert.Equal(new[] { "Start", "M1", "Stop" }, vm.Scope.Markers.Select(x => x.Comment));
            Assert.Equal(marcatori.Select(x => x.Value), vm.Scope.Markers.Select(x => x.Value));
            Assert.Equal(new[] { "PERIOD_GM", "PRESS_MAP" }, vm.ChartSeriesDataList.Select(x => x.ParameterName));
            Assert.Equal(3, vm.ChartSeriesDataList[1].Offset);
            Assert.Equal("#FF102030", vm.ChartSeriesDataList[1].ColorString);
            Assert.All(vm.ChartSeriesDataList, x => Assert.True(x.LoadedFromFile));
            Assert.False(vm.Scope.LoadedMessageChanged);
        }

        [Fact]
        public void FileOfAnotherUnitBringsItsSeriesAndMasking()
        {
            // A second scope with its own three parameters stands for a recording from another
            // unit; vm's scope keeps PERIOD_GM and PRESS_MAP until the load replaces them.
            BindingList<ChartSeriesData> altre = new BindingList<ChartSeriesData>();
            Scope altro = new Scope(Parametri("TEMP_FINE_GAS#SCOPE#SCOPETEMPERATURE#", "PERIOD_GM#SCOPE#SCOPERPM#", "LAMBDA_VAL_1#SCOPE#SCOPEVOLTAGE#"), altre);
            Registra(altro);
            string file = Salva(altro, altre, "M6C_TEST");
            altro.Clear();
            // The masking is added only after the save, so only the loader's lookup by TextCode
            // can hand back this same instance, as Assert.Same checks.
            Masking mascheratura = new Masking { TextCode = "M6C_TEST", Hardware = new Hardware { NCil = 6 } };
            Dispaccio.Instance.MaskingList.Add(mascheratura);

            new LogFileLoader { Owner = commonUse }.Load(file);

            Assert.Equal(new[] { "TEMP_FINE_GAS", "PERIOD_GM", "LAMBDA_VAL_1" }, vm.ChartSeriesDataList.Select(x => x.ParameterName));
            Assert.Equal(new[] { "TickTime", "TEMP_FINE_GAS", "PERIOD_GM", "LAMBDA_VAL_1" }, vm.Scope.ScopeData.Columns.Cast<DataColumn>().Select(x => x.ColumnName));
            Assert.True(vm.Scope.ScopeData.Rows.Count > 1);
            Assert.Equal(13.25, vm.Scope.ScopeData.Rows[1]["LAMBDA_VAL_1"]);
            Assert.True(vm.Scope.LoadedMessageChanged);
            Assert.Same(mascheratura, vm.Scope.MaskLoad);
        }

        [Fact]
        public void UnreadableFileIsReportedAndStillEndsTheWait()
        {
            string file = Path.Combine(cartella, "rotto" + SELTEFENFileExtension.LoggerExt);
            // Plain text under the logger extension is not a zip archive.
            File.WriteAllText(file, "not a zip");

            new LogFileLoader { Owner = commonUse }.Load(file);

            // One alert, no rows loaded, and the series still marked LoadedFromFile even though
            // the load failed.
            Assert.Single(commonUse.Avvisi);
            Assert.Equal(0, vm.Scope.ScopeData.Rows.Count);
            Assert.True(vm.ChartSeriesDataList.First().LoadedFromFile);
        }
    }
}

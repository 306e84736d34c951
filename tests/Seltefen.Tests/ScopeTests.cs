/*
 * Runs the recorder against a temporary Folders directory. The constructor swaps Dispaccio's
 * Folders for one rooted in a fresh temp folder, and Dispose restores the saved one and deletes
 * the folder. The test feeds PERIOD_GM through the shared helper, then starts, pauses and stops
 * the Scope. It checks that sampling halts during the pause, that every row holds the fed value
 * and that the chart scale follows it. It also checks for Start and Stop markers and that the
 * temporary log file holds the same rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using Seltefen.Models;
using Seltefen.Priv;
using Xunit;

namespace Seltefen.Tests
{
    /// <summary>
    /// The recorder (job 21) on the program's data: it samples the unit's values of its series.
    /// </summary>
    [Collection("Dispaccio")]
    public class ScopeTests : IDisposable
    {
        /// <summary>
        /// A GUID in the name gives each test instance its own folder, so one run never reuses
        /// another run's files.
        /// </summary>
        private readonly string cartella = Path.Combine(Path.GetTempPath(), "SeltefenScope_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Field initializers run before the constructor body, so this keeps the Folders in use
        /// before the constructor replaces it.
        /// </summary>
        private readonly Folders folders = Dispaccio.Instance.Folders;

        public ScopeTests()
        {
            Dispaccio.Instance.Folders = new Folders(cartella);
        }

        public void Dispose()
        {
            Dispaccio.Instance.Folders = folders;
            Directory.Delete(cartella, true);
        }

        [Fact]
        public void RecordingSamplesTheSeriesValuesUntilStopWritesThem()
        {
            ViewModelOne vm = ViewModelOneWithoutWpf.Install();
            vm.ChartSeriesDataList = new BindingList<ChartSeriesData>();
            // The series are the parameters the data tags for the recorder.
            vm.Scope = new Scope(null, vm.ChartSeriesDataList);
            Assert.Contains(vm.ChartSeriesDataList, x => x.ParameterName == "PERIOD_GM" && x.TAG == "#SCOPE#SCOPERPM#");
            vm.Chart = new Chart();
            ParametroTests.DallaCentralina("PERIOD_GM", 200);

            vm.Scope.Start();
            // A recording of 350 ms must give more than one sample, and the 250 ms pause after it
            // must add none.
            Thread.Sleep(350);
            vm.Scope.Pause();
            int inPausa = vm.Scope.ScopeData.Rows.Count;
            Thread.Sleep(250);
            vm.Scope.Stop();

            Assert.True(inPausa > 1);
            Assert.Equal(inPausa, vm.Scope.ScopeData.Rows.Count);
            // CounterTick counts the same samples as the rows of ScopeData.
            Assert.Equal(inPausa, vm.Scope.CounterTick);
            Assert.All(vm.Scope.ScopeData.Rows.Cast<DataRow>(), x => Assert.Equal(200d, x["PERIOD_GM"]));
            // Each sample widens its unit's scale.
            Assert.Equal(200, vm.Chart.MaxScopeRPM);
            Assert.Equal(new[] { "Start", "Stop" }, vm.Scope.Markers.Select(x => x.Comment));
            DataTable temporaneo = new DataTable();
            temporaneo.ReadXml(Dispaccio.Instance.Folders.LoggerFileTemp);
            Assert.Equal(inPausa, temporaneo.Rows.Count);
        }
    }
}

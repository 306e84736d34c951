/*
 * Checks a configuration round trip through Shared. A firmware, a mask, N_CIL = 6 and one map cell
 * are written to a temporary file. They are then overwritten and read back, and the test compares
 * them with the saved values.
 */
using System;
using System.IO;
using Seltefen.Common;
using Seltefen.Priv;
using Xunit;

namespace Seltefen.Tests
{
    /// <summary>
    /// Shares the Dispaccio collection, so it never runs alongside other tests that change the
    /// singleton.
    /// </summary>
    [Collection("Dispaccio")]
    public class ConfigurationFileTests
    {
        [Fact]
        public void ASavedConfigurationLoadsBackItsParametersAndMaps()
        {
            ViewModelOneWithoutWpf vm = ViewModelOneWithoutWpf.Install();
            Dispaccio d = Dispaccio.Instance;
            vm.FirmManager.FirmwareInUse = d.FirmwarerList[0];
            vm.FirmManager.MaskRead = d.MaskingList[0];
            d.Plist.Add("N_CIL", 6);
            d.Plist.Execute(false);
            var map = d.Maps[0];
            map.dataOriginalFromEcu.Rows[2][3] = 123m;
            // A fresh GUID name with the configuration extension keeps parallel or repeated runs
            // from colliding.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + SELTEFENFileExtension.ConfigurationExt);
            Shared sh = new Shared();
            try
            {
                sh.WriteConfigurationToFile(path, false);
                // After saving, N_CIL becomes 3 and the map is re-initialised, so the asserted 6
                // and 123 can only come from the file.
                d.Plist.Add("N_CIL", 3);
                d.Plist.Execute(false);
                map.Init();

                Assert.Equal(EnumReadDataFile.Completed, sh.ReadConfigurationFromFile(path));
                // N_CIL is queued again with UseValueFromLoadedFile, so Execute takes the value
                // read from the file.
                d.Plist.Add("N_CIL", EnumConstByte.UseValueFromLoadedFile);
                d.Plist.Execute(false);

                Assert.Equal(6, SELTEFENConvert.ToInt32(d.GetMessageParameter("N_CIL").Valore));
                Assert.Equal(123m, map.dataToUse.Rows[2][3]);
                Assert.Equal(d.FirmwarerList[0].CodFirmware, vm.ApplicationStatus.FirmwareCodeFromFile);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}

/*
 * Checks that CommonUse.FindDistributionFunction gives a menu's screen in three cases: no firmware
 * in use, the newest firmware in Dispaccio.Instance.Rep.Data, and a firmware dated before every
 * listed one, which gives null.
 */
using System.Linq;
using Seltefen.Models;
using Seltefen.Priv;
using Xunit;

namespace Seltefen.Tests
{
    [Collection("Dispaccio")]
    public class CommonUseTests
    {
        [Fact]
        public void AMenuFindsItsScreenFromTheFirstFirmwareThatHasIt()
        {
            ViewModelOneWithoutWpf vm = ViewModelOneWithoutWpf.Install();
            Dispaccio d = Dispaccio.Instance;
            CommonUse cu = new CommonUse();
            // This is the earliest firmware date; the last case builds a firmware one year before
            // it.
            Firmware oldest = d.Rep.Data.Firmwares.OrderBy(x => x.Date).First();

            vm.FirmManager.FirmwareInUse = null;
            Assert.Equal("Map_01", cu.FindDistributionFunction("Map").CodVisualization);

            vm.FirmManager.FirmwareInUse = d.Rep.Data.Firmwares.OrderBy(x => x.Date).Last();
            Assert.Equal("Main_01", cu.FindDistributionFunction("Main").CodVisualization);
            Assert.Null(cu.FindDistributionFunction("ViewChangelog"));

            // A firmware older than the first one that has the screens: no menu, the button greys out.
            vm.FirmManager.FirmwareInUse = new Firmware { CodFirmware = "OLD", Date = oldest.Date.AddYears(-1) };
            Assert.Null(cu.FindDistributionFunction("Main"));
        }
    }
}

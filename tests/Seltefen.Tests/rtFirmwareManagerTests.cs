/*
 * Saves Dispaccio's MCUFWVers and FirmwarerList in fields and restores them in Dispose, so each
 * test can replace them freely. The first two tests give a version reply to a new
 * rtFirmwareManager and read the parsed firmware and loader versions and dates. The third checks
 * that Init picks the newest firmware for the unit's hardware and takes its mandatory flag.
 */
using System;
using System.Collections.Generic;
using Seltefen.Models;
using Seltefen.Models.Rt;
using Seltefen.Priv;
using Xunit;

namespace Seltefen.Tests
{
    /// <summary>
    /// The unit's firmware as the ECU-info screens and the configuration file header show it: the
    /// CMD_READ_VERS reply (packed decimal, description, FE FE, loader) and the newest firmware of
    /// the data for the unit's hardware.
    /// </summary>
    [Collection("Dispaccio")]
    public class rtFirmwareManagerTests : IDisposable
    {
        /// <summary>
        /// xUnit creates the class anew for each test, so these fields are read before every test
        /// body changes them.
        /// </summary>
        private readonly byte[] versioneSalvata = Dispaccio.Instance.MCUFWVers;
        private readonly List<Firmware> firmwareSalvati = Dispaccio.Instance.FirmwarerList;

        public void Dispose()
        {
            Dispaccio.Instance.MCUFWVers = versioneSalvata;
            Dispaccio.Instance.FirmwarerList = firmwareSalvati;
        }

        [Fact]
        public void VersioneEDateDallaRisposta()
        {
            // 2.15 of 05/06/2024, "AB", then loader 1.02 of 31/12/2019.
            Dispaccio.Instance.MCUFWVers = new byte[] { 0x02, 0x15, 0x05, 0x06, 0x20, 0x24, 0x41, 0x42, 0xFE, 0xFE, 0x01, 0x02, 0x31, 0x12, 0x20, 0x19 };
            var fm = new rtFirmwareManager();

            Assert.Equal("2.15", fm.FirmwareReadVersion);
            Assert.Equal(new DateTime(2024, 6, 5), fm.FirmwareReadDate);
            // The loader bytes 01 02 read as 1.2, not 1.02: the minor part drops its leading zero,
            // while the firmware's 15 keeps both digits.
            Assert.Equal("1.2", fm.LoaderReadVersion);
            Assert.Equal(new DateTime(2019, 12, 31), fm.LoaderReadDate);
        }

        [Fact]
        public void RispostaMancanteNessunaVersione()
        {
            // An empty reply gives null versions and DateTime.MinValue as the date.
            Dispaccio.Instance.MCUFWVers = new byte[0];
            var fm = new rtFirmwareManager();

            Assert.Null(fm.FirmwareReadVersion);
            Assert.Equal(DateTime.MinValue, fm.FirmwareReadDate);
            Assert.Null(fm.LoaderReadVersion);
        }

        [Fact]
        public void UltimoFirmwareDellHardwareObbligatorio()
        {
            // A is the firmware in use on hardware 7. B is newer on the same hardware and
            // mandatory. C is the newest of all but is for hardware 8, so it must be passed over.
            var inUso = new Firmware { CodFirmware = "A", HardwareId = 7, Date = new DateTime(2020, 1, 1) };
            var nuovo = new Firmware { CodFirmware = "B", HardwareId = 7, Date = new DateTime(2023, 1, 1), UpdateMandatory = true };
            var altroHw = new Firmware { CodFirmware = "C", HardwareId = 8, Date = new DateTime(2025, 1, 1) };
            Dispaccio.Instance.FirmwarerList = new List<Firmware> { inUso, nuovo, altroHw };
            var fm = new rtFirmwareManager { FirmwareInUse = inUso };

            fm.Init();

            // B wins over the later C because only hardware 7 counts, and B's UpdateMandatory
            // makes the update type Mandatory.
            Assert.Same(nuovo, fm.FirmwareLastAvail);
            Assert.Equal(EnumFirmwareUpdateType.Mandatory, fm.UpdateFirmwareType);
        }
    }
}

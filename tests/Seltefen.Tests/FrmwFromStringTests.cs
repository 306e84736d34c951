using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Seltefen.Common;
using Seltefen.Models;
using Seltefen.Priv;
using Xunit;

namespace Seltefen.Tests
{
    /// <summary>
    /// Firmware files (job 23): a Motorola S-record image read by Shared.FrmwFromString into the
    /// Firmware that the update screen takes (version, date, description, and the bytes of the
    /// catalogue firmware's write ranges).
    /// </summary>
    [Collection("Dispaccio")]
    public class FrmwFromStringTests : IDisposable
    {
        // Hardware 1 is not among the NXP ids, so FwInfo reads the Fujitsu layout at 0xFFE000:
        // version major and minor, day, month, two-byte year, then the description.
        private const int HardwareId = 1;
        private readonly string file = Path.Combine(Path.GetTempPath(), "SeltefenFw_" + Guid.NewGuid().ToString("N") + ".mhx");

        private readonly Repository rep = Dispaccio.Instance.Rep;
        private readonly List<Firmware> listaFirmware = Dispaccio.Instance.FirmwarerList;

        public FrmwFromStringTests()
        {
            Dispaccio.Instance.Rep = new Repository();
            Dispaccio.Instance.FirmwarerList = new List<Firmware>
            {
                new Firmware { HardwareId = HardwareId, Date = new DateTime(2020, 1, 1), MemoryToWrite = "FFE000H-FFE01FH" },
            };
        }

        public void Dispose()
        {
            Dispaccio.Instance.Rep = rep;
            Dispaccio.Instance.FirmwarerList = listaFirmware;
            File.Delete(file);
        }

        /// <summary>
        /// An S2 record (3-byte address) with its byte count and checksum.
        /// </summary>
        private static string S2(uint address, byte[] data)
        {
            List<byte> bytes = new List<byte> { (byte)(data.Length + 4), (byte)(address >> 16), (byte)(address >> 8), (byte)address };
            bytes.AddRange(data);
            bytes.Add((byte)~bytes.Sum(x => x));
            return "S2" + Convert.ToHexString(bytes.ToArray());
        }

        private static string Immagine()
        {
            byte[] info = new byte[16];
            new byte[] { 0x01, 0x20, 0x15, 0x06, 0x20, 0x24 }.CopyTo(info, 0);
            Encoding.ASCII.GetBytes("TEST FW").CopyTo(info, 6);
            return string.Join("\r\n",
                "S00600004844521B",
                S2(0xFFE000, info),
                S2(0xFFE010, new byte[8]),
                S2(0xFF0000, new byte[] { 0xAA, 0xBB }),
                "S804000000FB");
        }

        [Fact]
        public void ImageGivesVersionDateAndTheWriteRangeBytes()
        {
            File.WriteAllText(file, Immagine());

            Firmware firmware = new Shared().FrmwFromString(file, true, HardwareId);

            // The version bytes are packed decimal: 0x01 0x20 is version 1.20.
            Assert.Equal("01.20", firmware.Version);
            Assert.Equal(new DateTime(2024, 6, 15), firmware.Date);
            Assert.Equal("TEST FW", firmware.Description);
            // 0xFFE000-0xFFE01F: the 16 info bytes, the 8 zero bytes, then 8 bytes no record
            // covers (0xFF); the record at 0xFF0000 lies outside and is left out.
            Assert.Equal("01201506202454455354204657000000" + "0000000000000000" + "FFFFFFFFFFFFFFFF", firmware.RawFile);
            Assert.Equal(HardwareId, firmware.HardwareId);
        }

        [Fact]
        public void RecordWithAWrongChecksumIsRefused()
        {
            string immagine = Immagine();
            int riga = immagine.IndexOf("S2");
            // The last two characters of the first S2 line are its checksum.
            int fine = immagine.IndexOf("\r\n", riga);
            string sbagliata = immagine.Substring(0, fine - 2) + (immagine.Substring(fine - 2, 2) == "00" ? "01" : "00") + immagine.Substring(fine);
            File.WriteAllText(file, sbagliata);

            Assert.Throws<FormatException>(() => new Shared().FrmwFromString(file, true, HardwareId));
        }

        [Fact]
        public void PlainImageIsRefusedUnlessPlainTextIsEnabled()
        {
            File.WriteAllText(file, Immagine());

            Assert.Null(new Shared().FrmwFromString(file, false, HardwareId));
        }
    }
}

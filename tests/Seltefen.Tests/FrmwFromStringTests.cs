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
    /// catalogue firmware's write range), on the program's data.
    /// </summary>
    [Collection("Dispaccio")]
    public class FrmwFromStringTests : IDisposable
    {
        private readonly string file = Path.Combine(Path.GetTempPath(), "SeltefenFw_" + Guid.NewGuid().ToString("N") + ".mhx");

        // The newest firmware of the data: its image, written from the start of its range, holds
        // the version block where FwInfo looks for it for its hardware.
        private readonly Firmware shipped = Dispaccio.Instance.FirmwarerList.OrderBy(x => x.Date).Last();

        public void Dispose()
        {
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

        /// <summary>
        /// The shipped image as an S-record file, 16 bytes a record from the start of the write
        /// range, and one record outside it.
        /// </summary>
        private string Immagine()
        {
            byte[] image = SELTEFENConvert.StringHexToArrByte(shipped.RawFile);
            uint start = uint.Parse(shipped.MemoryToWrite.Substring(0, shipped.MemoryToWrite.IndexOf("-")).Replace("H", string.Empty), System.Globalization.NumberStyles.HexNumber);
            List<string> lines = new List<string> { "S00600004844521B" };
            for (int i = 0; i < image.Length; i += 16)
            {
                lines.Add(S2(start + (uint)i, image.Skip(i).Take(16).ToArray()));
            }
            lines.Add(S2(0x010000, new byte[] { 0xAA, 0xBB }));
            lines.Add("S804000000FB");
            return string.Join("\r\n", lines);
        }

        [Fact]
        public void ImageGivesVersionDateAndTheWriteRangeBytes()
        {
            File.WriteAllText(file, Immagine());

            Firmware firmware = new Shared().FrmwFromString(file, true, shipped.HardwareId);

            // The version bytes are packed decimal, shown as two digits each ("1.21" is "01.21").
            Assert.Equal("0" + shipped.Version, firmware.Version);
            Assert.Equal(shipped.Date, firmware.Date);
            Assert.Equal(shipped.Description, firmware.Description);
            // The whole write range: the image, then 0xFF where no record is; the record outside
            // the range is left out.
            Assert.StartsWith(shipped.RawFile, firmware.RawFile);
            Assert.Equal(shipped.MemoryToWrite, firmware.MemoryToWrite);
            Assert.Equal(0x1000 * 2, firmware.RawFile.Length);
            Assert.Equal(shipped.HardwareId, firmware.HardwareId);
        }

        [Fact]
        public void ARecordWhollyInsideAnExcludedRangeIsLeftOut()
        {
            // 16 data bytes from 0x110 end at 0x11F, the last address of the excluded range.
            string file = S2(0x000110, Enumerable.Repeat((byte)0x11, 16).ToArray());

            byte[] image = new Shared().FrmwByteFromString("000110H-00011FH", "000100H-00012FH", file);

            Assert.All(image, x => Assert.Equal(0xFF, x));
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

            Assert.Throws<FormatException>(() => new Shared().FrmwFromString(file, true, shipped.HardwareId));
        }

        [Fact]
        public void PlainImageIsRefusedUnlessPlainTextIsEnabled()
        {
            File.WriteAllText(file, Immagine());

            Assert.Null(new Shared().FrmwFromString(file, false, shipped.HardwareId));
        }
    }
}

// Stand-in for the vendor FirmwareFile library: the Motorola S-record reader. Only the member
// that Seltefen calls (Shared.FirmwareFileAndDeadTime).
using System;
using System.Globalization;
using System.IO;

namespace FirmwareFile
{
    /// <summary>
    /// Reads Motorola S-record text into a FirmwareFile.
    /// </summary>
    public static class MotorolaFileLoader
    {
        /// <summary>
        /// Each line is "S", the record type, a byte count, the address, the data and a checksum,
        /// all in hex. The count covers address, data and checksum; the checksum is the ones'
        /// complement of the low byte of the sum of count, address and data. S1, S2 and S3 carry
        /// data at a 2-, 3- or 4-byte address; S0 (header), S5/S6 (counts) and S7/S8/S9 (start
        /// address) carry none for the image. A malformed record or a wrong checksum throws a
        /// FormatException. Blank lines are skipped.
        /// </summary>
        public static FirmwareFile Load(Stream stream)
        {
            FirmwareFile firmware = new FirmwareFile();
            StreamReader reader = new StreamReader(stream);
            string line;
            int number = 0;
            while ((line = reader.ReadLine()) != null)
            {
                number++;
                line = line.Trim();
                if (line.Length == 0)
                    continue;
                if (line.Length < 4 || line.Length % 2 != 0 || line[0] != 'S')
                    throw new FormatException("Line " + number + " is not an S-record");
                byte[] bytes = new byte[(line.Length - 2) / 2];
                for (int i = 0; i < bytes.Length; i++)
                    if (!byte.TryParse(line.AsSpan(2 + i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out bytes[i]))
                        throw new FormatException("Line " + number + " holds a character that is not hex");
                if (bytes[0] != bytes.Length - 1)
                    throw new FormatException("Line " + number + " has a wrong byte count");
                int sum = 0;
                for (int i = 0; i < bytes.Length - 1; i++)
                    sum += bytes[i];
                if ((byte)~sum != bytes[bytes.Length - 1])
                    throw new FormatException("Line " + number + " has a wrong checksum");

                int addressLength;
                switch (line[1])
                {
                    case '1': addressLength = 2; break;
                    case '2': addressLength = 3; break;
                    case '3': addressLength = 4; break;
                    case '0': case '5': case '6': case '7': case '8': case '9': continue;
                    default: throw new FormatException("Line " + number + " has an unknown record type S" + line[1]);
                }
                if (bytes.Length < addressLength + 2)
                    throw new FormatException("Line " + number + " is too short for its address");
                uint address = 0;
                for (int i = 1; i <= addressLength; i++)
                    address = (address << 8) | bytes[i];
                for (int i = addressLength + 1; i < bytes.Length - 1; i++)
                    firmware.SetByte(address++, bytes[i]);
            }
            return firmware;
        }
    }
}

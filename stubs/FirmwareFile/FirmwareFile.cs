// Stand-in for the vendor FirmwareFile library: the firmware image that MotorolaFileLoader
// builds. Only the members that Seltefen calls (Shared.FirmwareFileAndDeadTime, Shared.EcuCheckAndFirmwareInfo).
using System.Collections.Generic;

namespace FirmwareFile
{
    /// <summary>
    /// A firmware image as a map from memory address to byte.
    /// </summary>
    public class FirmwareFile
    {
        private readonly Dictionary<uint, byte> memory = new Dictionary<uint, byte>();

        internal void SetByte(uint address, byte value)
        {
            memory[address] = value;
        }

        /// <summary>
        /// The bytes from address on, at most length of them. Null when the image holds no byte at
        /// address; shorter than length when the image runs out of bytes before the end.
        /// </summary>
        public byte[] GetData(uint address, uint length)
        {
            if (!memory.ContainsKey(address))
                return null;
            List<byte> data = new List<byte>();
            for (uint a = address; a - address < length && memory.TryGetValue(a, out byte b); a++)
                data.Add(b);
            return data.ToArray();
        }
    }
}

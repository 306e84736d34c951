namespace Seltefen.Priv
{
    /// <summary>
    /// Cipher of every byte on the wire (serial and Bluetooth). Each byte is replaced on its own
    /// (XOR, rotation, addition: a fixed permutation of 0-255), so the length stays the same and
    /// the pieces of a reply can be deciphered one by one.
    /// </summary>
    public static class MessageCipher
    {
        private const byte Maschera = 0xA5;
        private const byte Scostamento = 0x3C;

        public static byte[] CriptMsg(byte[] msg)
        {
            byte[] res = new byte[msg.Length];
            for (int i = 0; i < msg.Length; i++)
            {
                int b = msg[i] ^ Maschera;
                b = ((b << 3) | (b >> 5)) & 0xFF;
                res[i] = (byte)(b + Scostamento);
            }
            return res;
        }

        public static byte[] DecriptMsg(byte[] msg)
        {
            byte[] res = new byte[msg.Length];
            for (int i = 0; i < msg.Length; i++)
            {
                int b = (msg[i] - Scostamento) & 0xFF;
                b = ((b >> 3) | (b << 5)) & 0xFF;
                res[i] = (byte)(b ^ Maschera);
            }
            return res;
        }
    }
}

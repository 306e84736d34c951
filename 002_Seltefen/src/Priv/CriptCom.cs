using System;
using System.Text;

namespace Seltefen.Priv
{
    /// <summary>
    /// Cipher of the program's files and logs. A cipher text is one line of printable ASCII: a
    /// marker ("@SC1@", or "@SC2@" for the New form of the firmware files) and the Base64 of the
    /// UTF-8 text XORed with a keystream. The New form also chains each byte to the cipher byte
    /// before it. Each Decript undoes its Cript.
    /// </summary>
    public class CriptCom
    {
        private const string Marcatore = "@SC1@";
        private const string MarcatoreNew = "@SC2@";
        private static readonly byte[] Chiave = Encoding.ASCII.GetBytes("Seltefen.CriptCom");

        /// <summary>
        /// The callers always pass true (text cipher); the flag is kept for their calls.
        /// </summary>
        public CriptCom(bool testo)
        {
        }

        public string CriptMsg(string msg)
        {
            return Marcatore + Convert.ToBase64String(Applica(Encoding.UTF8.GetBytes(msg), false, true));
        }

        public string DecriptMsg(string msg)
        {
            return Encoding.UTF8.GetString(Applica(Convert.FromBase64String(msg.Trim().Substring(Marcatore.Length)), false, false));
        }

        public bool IsCripted(string msg)
        {
            return msg != null && msg.TrimStart().StartsWith(Marcatore, StringComparison.Ordinal);
        }

        public string DecriptMsgNew(string msg)
        {
            return Encoding.UTF8.GetString(Applica(Convert.FromBase64String(msg.Trim().Substring(MarcatoreNew.Length)), true, false));
        }

        public bool IsCriptedNew(string msg)
        {
            return msg != null && msg.TrimStart().StartsWith(MarcatoreNew, StringComparison.Ordinal);
        }

        /// <summary>
        /// XOR with a keystream of the key and the position; with concatena each byte is also
        /// XORed with the cipher byte before it.
        /// </summary>
        private static byte[] Applica(byte[] dati, bool concatena, bool cripta)
        {
            byte[] res = new byte[dati.Length];
            byte precedente = 0;
            for (int i = 0; i < dati.Length; i++)
            {
                byte k = (byte)(Chiave[i % Chiave.Length] ^ (i * 31 + 7));
                if (concatena)
                {
                    k ^= precedente;
                }
                res[i] = (byte)(dati[i] ^ k);
                precedente = cripta ? res[i] : dati[i];
            }
            return res;
        }
    }
}

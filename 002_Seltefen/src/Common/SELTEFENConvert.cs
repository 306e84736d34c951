using System;
using System.Text;

namespace Seltefen.Common
{
    /// <summary>
    /// Conversions of parameter values, table cells and texts. A null, DBNull or blank value gives
    /// the type's default. Byte arrays and texts map one byte to one character (Latin-1), hex texts
    /// use two digits a byte, and the checksum is the XOR of the bytes as in a frame.
    /// </summary>
    public static class SELTEFENConvert
    {
        private static readonly Encoding ByteText = Encoding.Latin1;

        private static bool IsEmpty(object value)
        {
            return value == null || value is DBNull || (value is string s && s.Trim().Length == 0);
        }

        public static int ToInt32(this object value)
        {
            return IsEmpty(value) ? 0 : Convert.ToInt32(value is string s ? (decimal.TryParse(s.Trim(), out decimal d) ? d : 0) : value);
        }

        public static short ToInt16(this object value)
        {
            return IsEmpty(value) ? (short)0 : Convert.ToInt16(value is string s ? Convert.ToDecimal(s.Trim()) : value);
        }

        public static double ToDouble(this object value)
        {
            return IsEmpty(value) ? 0 : Convert.ToDouble(value is string s ? s.Trim() : value);
        }

        public static decimal ToDecimal(this object value)
        {
            return IsEmpty(value) ? 0 : Convert.ToDecimal(value is string s ? s.Trim() : value);
        }

        /// <summary>
        /// "True"/"False" texts and numbers (as value or text): anything but 0 is true.
        /// </summary>
        public static bool ToBoolean(this object value)
        {
            if (IsEmpty(value))
            {
                return false;
            }
            if (value is string s)
            {
                return bool.TryParse(s.Trim(), out bool b) ? b : Convert.ToDecimal(s.Trim()) != 0;
            }
            return Convert.ToBoolean(value);
        }

        public static DateTime ToDateTime(this object value)
        {
            return IsEmpty(value) ? DateTime.MinValue : Convert.ToDateTime(value);
        }

        public static string ToString(object value)
        {
            return Convert.ToString(value);
        }

        /// <summary>
        /// The text with its first character in upper case, the rest as it is.
        /// </summary>
        public static string ToStringFirstUpper(string value)
        {
            return string.IsNullOrEmpty(value) ? value : char.ToUpper(value[0]) + value.Substring(1);
        }

        /// <summary>
        /// Hex text (two digits a byte, either case) to bytes; null if the text is not hex.
        /// </summary>
        public static byte[] StringHexToArrByte(string hex)
        {
            try
            {
                return Convert.FromHexString(hex);
            }
            catch (FormatException)
            {
                return null;
            }
        }

        /// <summary>
        /// Bytes to hex text in upper case, two digits a byte, no separators.
        /// </summary>
        public static string ByteArrayToSingleLineString(this byte[] data)
        {
            return Convert.ToHexString(data);
        }

        /// <summary>
        /// Bytes to text, one character a byte (NUL bytes stay as '\0').
        /// </summary>
        public static string ByteArrayToString(this byte[] data)
        {
            return ByteText.GetString(data);
        }

        /// <summary>
        /// Text to bytes, one byte a character.
        /// </summary>
        public static byte[] StringToByteArray(string text)
        {
            return ByteText.GetBytes(text);
        }

        /// <summary>
        /// XOR of all the bytes: the checksum that ends a frame.
        /// </summary>
        public static byte GetCheckSum(byte[] data)
        {
            return MakeCkSumXor(data);
        }

        /// <summary>
        /// True if the last byte is the XOR of all the bytes before it.
        /// </summary>
        public static bool CheckCheckSum(byte[] data)
        {
            return MakeCkSumXor(data) == 0;
        }

        public static byte MakeCkSumXor(this byte[] data)
        {
            byte ck = 0;
            foreach (byte b in data)
            {
                ck ^= b;
            }
            return ck;
        }

        /// <summary>
        /// XOR of the characters, each taken as one byte.
        /// </summary>
        public static byte MakeCkSumXor(this string text)
        {
            return MakeCkSumXor(StringToByteArray(text));
        }
    }
}

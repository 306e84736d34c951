using System.IO;

namespace GalneLix
{
    /// <summary>
    /// Small extension methods the Giotto switch screens use.
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// Exchanges the two bytes of a 16-bit word (0x1000 becomes 0x0010).
        /// </summary>
        public static ushort SwapBytes(this ushort value)
        {
            return (ushort)((value << 8) | (value >> 8));
        }

        /// <summary>
        /// Replaces every character not allowed in a file name with the given text.
        /// </summary>
        public static string ReplaceInvalidFileNameChars(this string text, string replacement)
        {
            return string.Join(replacement, text.Split(Path.GetInvalidFileNameChars()));
        }

        /// <summary>
        /// Sets the colour's name and returns the colour, so it can follow its creation.
        /// </summary>
        public static GiottoColor SetName(this GiottoColor color, string name)
        {
            color.Name = name;
            return color;
        }
    }
}

// Stand-in for the ConvertUtils utility library, which is outside code that cannot be had here.
// It holds only the members that the parser calls.
using System;
using System.Globalization;

namespace Melvitia.Utils.ConvertUtils
{
    public static class Hexa
    {
        /// <summary>
        /// Turns each two hex digits into a byte; anything else throws. With reverse true the bytes
        /// come back in reverse order, so "3F800000" gives 00 00 80 3F, which BitConverter reads
        /// as 1.0f.
        /// </summary>
        public static byte[] StringToByteArray(string hex, bool reverse)
        {
            if (hex.Length % 2 != 0)
                throw new FormatException("Odd number of hex digits: " + hex);

            var bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = byte.Parse(hex.Substring(2 * i, 2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);

            if (reverse)
                Array.Reverse(bytes);
            return bytes;
        }
    }

    public static class Numerics
    {
        /// <summary>
        /// Returns value with bit number bit (0 is the lowest) set or cleared.
        /// </summary>
        public static byte SetBit(this byte value, int bit, bool set)
        {
            return set ? (byte)(value | (1 << bit)) : (byte)(value & ~(1 << bit));
        }
    }
}

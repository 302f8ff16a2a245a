/*
 * Writers take the platform's BitConverter bytes and reverse them when the machine's byte order
 * differs from the one asked for. Readers copy the first 2, 4 or 8 bytes into a new array, put
 * them into the machine's order the same way, and convert them. Single bytes ignore the order
 * flag.
 */
using System;

namespace Sword
{
    /// <summary>
    /// Integers to and from bytes in a chosen byte order: littleEndian true gives the least
    /// significant byte first (the frame length header), false the most significant first.
    /// Readers take the value from the start of the array.
    /// </summary>
    public static class TypeConvert
    {
        private static byte[] Order(byte[] bytes, bool littleEndian)
        {
            // Reverses in place. For example, on a little-endian machine getBytes(256, false)
            // turns {0, 1, 0, 0} into {0, 0, 1, 0}.
            if (BitConverter.IsLittleEndian != littleEndian)
            {
                Array.Reverse(bytes);
            }
            return bytes;
        }

        private static byte[] Take(byte[] bytes, int count, bool littleEndian)
        {
            // Copying leaves the caller's buffer unreversed and ignores any bytes past count. A
            // buffer shorter than count makes Array.Copy throw.
            byte[] part = new byte[count];
            Array.Copy(bytes, part, count);
            return Order(part, littleEndian);
        }

        public static byte[] getBytes(sbyte value, bool littleEndian) { return new byte[] { (byte)value }; }
        public static byte[] getBytes(byte value, bool littleEndian) { return new byte[] { value }; }
        public static byte[] getBytes(short value, bool littleEndian) { return Order(BitConverter.GetBytes(value), littleEndian); }
        public static byte[] getBytes(ushort value, bool littleEndian) { return Order(BitConverter.GetBytes(value), littleEndian); }
        public static byte[] getBytes(int value, bool littleEndian) { return Order(BitConverter.GetBytes(value), littleEndian); }
        public static byte[] getBytes(uint value, bool littleEndian) { return Order(BitConverter.GetBytes(value), littleEndian); }
        public static byte[] getBytes(long value, bool littleEndian) { return Order(BitConverter.GetBytes(value), littleEndian); }
        public static byte[] getBytes(ulong value, bool littleEndian) { return Order(BitConverter.GetBytes(value), littleEndian); }

        /// <summary>
        /// The sign comes from the cast alone, so 0xFF reads as -1.
        /// </summary>
        public static sbyte getSByte(byte[] bytes, bool littleEndian) { return (sbyte)bytes[0]; }
        public static byte getByte(byte[] bytes, bool littleEndian) { return bytes[0]; }
        public static short getShort(byte[] bytes, bool littleEndian) { return BitConverter.ToInt16(Take(bytes, 2, littleEndian), 0); }
        public static ushort getUShort(byte[] bytes, bool littleEndian) { return BitConverter.ToUInt16(Take(bytes, 2, littleEndian), 0); }
        /// <summary>
        /// For example, getInt32({0, 0, 1, 0}, false) is 256, and getInt32({0, 1, 0, 0}, true) is
        /// also 256.
        /// </summary>
        public static int getInt32(byte[] bytes, bool littleEndian) { return BitConverter.ToInt32(Take(bytes, 4, littleEndian), 0); }
        public static uint getUInt32(byte[] bytes, bool littleEndian) { return BitConverter.ToUInt32(Take(bytes, 4, littleEndian), 0); }
        public static long getInt64(byte[] bytes, bool littleEndian) { return BitConverter.ToInt64(Take(bytes, 8, littleEndian), 0); }
        public static ulong getUInt64(byte[] bytes, bool littleEndian) { return BitConverter.ToUInt64(Take(bytes, 8, littleEndian), 0); }
    }
}

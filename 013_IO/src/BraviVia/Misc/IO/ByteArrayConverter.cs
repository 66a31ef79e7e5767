/*
 * Converts 16-, 32- and 64-bit integers to and from little-endian bytes, least significant byte
 * first, using shifts so the result does not depend on the machine's byte order. The From* methods
 * encode into a caller's buffer at an offset, or into a new array when the buffer is null. The
 * Write* methods send that encoding to a stream. The Read* methods fill a buffer of the exact size
 * through ReadFully and decode it with the matching To* method, so a value written by Write* reads
 * back unchanged.
 */
using System;
using System.IO;

namespace BraviVia.Misc.IO
{
    /// <summary>
    /// Declared abstract with only static members, so it is used through the type and never through
    /// an instance.
    /// </summary>
    public abstract class ByteArrayConverter
    {
        /// <summary>
        /// Loops because a single Stream.Read may return fewer bytes than asked for; a return of
        /// zero or less means the stream ended early, so the partly filled array is dropped and
        /// EndOfStreamException is thrown. With a count of 0 the loop never runs and an empty array
        /// is returned.
        /// </summary>
        private static byte[] ReadFully(Stream stream, int count)
        {
            byte[] data = new byte[count];
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(data, read, count - read);
                if (n <= 0)
                    throw new EndOfStreamException();
                read += n;
            }
            return data;
        }

        /// <summary>
        /// These one-argument overloads pass a null buffer, so a new array of exactly the value's
        /// size is returned with the value at index 0.
        /// </summary>
        public static byte[] FromInt16(short val)
        {
            return FromInt16(val, null, 0);
        }

        public static byte[] FromUInt16(ushort val)
        {
            return FromUInt16(val, null, 0);
        }

        public static byte[] FromInt32(int val)
        {
            return FromInt32(val, null, 0);
        }

        public static byte[] FromUInt32(uint val)
        {
            return FromUInt32(val, null, 0);
        }

        public static byte[] FromInt64(long val)
        {
            return FromInt64(val, null, 0);
        }

        public static byte[] FromUInt64(ulong val)
        {
            return FromUInt64(val, null, 0);
        }

        /// <summary>
        /// The array is freshly allocated on each call.
        /// </summary>
        public static void WriteInt16(Stream stream, short val)
        {
            stream.Write(FromInt16(val, null, 0), 0, 2);
        }

        public static void WriteUInt16(Stream stream, ushort val)
        {
            stream.Write(FromUInt16(val, null, 0), 0, 2);
        }

        public static void WriteInt32(Stream stream, int val)
        {
            stream.Write(FromInt32(val, null, 0), 0, 4);
        }

        public static void WriteUInt32(Stream stream, uint val)
        {
            stream.Write(FromUInt32(val, null, 0), 0, 4);
        }

        public static void WriteInt64(Stream stream, long val)
        {
            stream.Write(FromInt64(val, null, 0), 0, 8);
        }

        public static void WriteUInt64(Stream stream, ulong val)
        {
            stream.Write(FromUInt64(val, null, 0), 0, 8);
        }

        /// <summary>
        /// With a null buffer a new two-byte array is created but the given offset is still used,
        /// so only offset 0 fits. With a caller's buffer, offset and offset+1 must be in range. For
        /// example, 0x1234 stores 0x34 then 0x12. For -2, the shift sign-extends and the byte cast
        /// truncates, giving FE FF.
        /// </summary>
        public static byte[] FromInt16(short value, byte[] buffer, int offset)
        {
            if (buffer == null)
                buffer = new byte[2];
            buffer[offset] = (byte)value;
            buffer[offset + 1] = (byte)(value >> 8);
            return buffer;
        }

        /// <summary>
        /// Unsigned types are not CLS-compliant while the assembly is marked CLSCompliant(true), so
        /// each unsigned overload with a buffer carries this attribute.
        /// </summary>
        [CLSCompliant(false)]
        public static byte[] FromUInt16(ushort value, byte[] buffer, int offset)
        {
            if (buffer == null)
                buffer = new byte[2];
            buffer[offset] = (byte)value;
            buffer[offset + 1] = (byte)(value >> 8);
            return buffer;
        }

        public static byte[] FromInt32(int value, byte[] buffer, int offset)
        {
            if (buffer == null)
                buffer = new byte[4];
            buffer[offset] = (byte)value;
            buffer[offset + 1] = (byte)(value >> 8);
            buffer[offset + 2] = (byte)(value >> 16);
            buffer[offset + 3] = (byte)(value >> 24);
            return buffer;
        }

        [CLSCompliant(false)]
        public static byte[] FromUInt32(uint value, byte[] buffer, int offset)
        {
            if (buffer == null)
                buffer = new byte[4];
            buffer[offset] = (byte)value;
            buffer[offset + 1] = (byte)(value >> 8);
            buffer[offset + 2] = (byte)(value >> 16);
            buffer[offset + 3] = (byte)(value >> 24);
            return buffer;
        }

        /// <summary>
        /// Shifts are done on the 64-bit value, so high bytes are kept. For example, 1L &lt;&lt; 32
        /// yields a 1 at offset+4 and zeros elsewhere.
        /// </summary>
        public static byte[] FromInt64(long value, byte[] buffer, int offset)
        {
            if (buffer == null)
                buffer = new byte[8];
            buffer[offset] = (byte)value;
            buffer[offset + 1] = (byte)(value >> 8);
            buffer[offset + 2] = (byte)(value >> 16);
            buffer[offset + 3] = (byte)(value >> 24);
            buffer[offset + 4] = (byte)(value >> 32);
            buffer[offset + 5] = (byte)(value >> 40);
            buffer[offset + 6] = (byte)(value >> 48);
            buffer[offset + 7] = (byte)(value >> 56);
            return buffer;
        }

        [CLSCompliant(false)]
        public static byte[] FromUInt64(ulong value, byte[] buffer, int offset)
        {
            if (buffer == null)
                buffer = new byte[8];
            buffer[offset] = (byte)value;
            buffer[offset + 1] = (byte)(value >> 8);
            buffer[offset + 2] = (byte)(value >> 16);
            buffer[offset + 3] = (byte)(value >> 24);
            buffer[offset + 4] = (byte)(value >> 32);
            buffer[offset + 5] = (byte)(value >> 40);
            buffer[offset + 6] = (byte)(value >> 48);
            buffer[offset + 7] = (byte)(value >> 56);
            return buffer;
        }

        /// <summary>
        /// These overloads read from offset 0; a longer buffer is allowed and only its leading
        /// bytes are used.
        /// </summary>
        public static short ToInt16(byte[] buffer)
        {
            return ToInt16(buffer, 0);
        }

        public static ushort ToUInt16(byte[] buffer)
        {
            return ToUInt16(buffer, 0);
        }

        public static int ToInt32(byte[] buffer)
        {
            return ToInt32(buffer, 0);
        }

        public static uint ToUInt32(byte[] buffer)
        {
            return ToUInt32(buffer, 0);
        }

        public static long ToInt64(byte[] buffer)
        {
            return ToInt64(buffer, 0);
        }

        public static ulong ToUInt64(byte[] buffer)
        {
            return ToUInt64(buffer, 0);
        }

        /// <summary>
        /// Stream.Read is repeated until all bytes arrive; if the stream ends first an
        /// EndOfStreamException is thrown.
        /// </summary>
        public static short ReadInt16(Stream stream)
        {
            return ToInt16(ReadFully(stream, 2), 0);
        }

        public static ushort ReadUInt16(Stream stream)
        {
            return ToUInt16(ReadFully(stream, 2), 0);
        }

        public static int ReadInt32(Stream stream)
        {
            return ToInt32(ReadFully(stream, 4), 0);
        }

        public static uint ReadUInt32(Stream stream)
        {
            return ToUInt32(ReadFully(stream, 4), 0);
        }

        public static long ReadInt64(Stream stream)
        {
            return ToInt64(ReadFully(stream, 8), 0);
        }

        public static ulong ReadUInt64(Stream stream)
        {
            return ToUInt64(ReadFully(stream, 8), 0);
        }

        /// <summary>
        /// Each byte is promoted to int before shifting, and the cast to short makes bit 15 the
        /// sign bit. For example, FE FF gives 0xFFFE, which is -2.
        /// </summary>
        public static short ToInt16(byte[] buffer, int offset)
        {
            return (short)((buffer[offset] & 0xff) | ((buffer[offset + 1] << 8)));
        }

        [CLSCompliant(false)]
        public static ushort ToUInt16(byte[] buffer, int offset)
        {
            return (ushort)((buffer[offset] & 0xff) | ((buffer[offset + 1] << 8)));
        }

        /// <summary>
        /// Shifting the fourth byte by 24 in int arithmetic puts its top bit in the sign position,
        /// so FF FF FF FF decodes directly to -1 with no further cast.
        /// </summary>
        public static int ToInt32(byte[] buffer, int offset)
        {
            return (((buffer[offset] & 0xff) | ((buffer[offset + 1] << 8)) | ((buffer[offset + 2] << 16)) | ((buffer[offset + 3] << 24))));
        }

        [CLSCompliant(false)]
        public static uint ToUInt32(byte[] buffer, int offset)
        {
            return (uint)(((buffer[offset] & 0xff) | ((buffer[offset + 1] << 8)) | ((buffer[offset + 2] << 16)) | ((buffer[offset + 3] << 24))));
        }

        /// <summary>
        /// The two halves are built as uint so that OR-ing the low half into the 64-bit result does
        /// not sign-extend into the upper 32 bits. For example, the bytes 00 00 00 80 01 00 00 00
        /// give l = 0x80000000 and r = 1, which combine to 0x180000000.
        /// </summary>
        public static long ToInt64(byte[] buffer, int offset)
        {
            uint l = (uint)((buffer[offset] & 0xff) | ((buffer[offset + 1] << 8)) | ((buffer[offset + 2] << 16)) | ((buffer[offset + 3] << 24)));
            uint r = (uint)((buffer[offset + 4] & 0xff) | ((buffer[offset + 5] << 8)) | ((buffer[offset + 6] << 16)) | ((buffer[offset + 7] << 24)));
            return (long)(((ulong)r << 32) | l);
        }

        [CLSCompliant(false)]
        public static ulong ToUInt64(byte[] buffer, int offset)
        {
            // This follows the same split as ToInt64 without the final signed cast, so eight FF
            // bytes give ulong.MaxValue here, where ToInt64 gives -1.
            uint l = (uint)((buffer[offset] & 0xff) | ((buffer[offset + 1] << 8)) | ((buffer[offset + 2] << 16)) | ((buffer[offset + 3] << 24)));
            uint r = (uint)((buffer[offset + 4] & 0xff) | ((buffer[offset + 5] << 8)) | ((buffer[offset + 6] << 16)) | ((buffer[offset + 7] << 24)));
            return ((ulong)r << 32) | l;
        }
    }
}

/*
 * Holds one box of a parsed MP4-style file: its four-byte type code, its size and offset in the
 * file, and, for a 'data' box, its 8-byte type field and its payload. Size follows edits made
 * through Data, while SizeOld keeps the size the box had in the file. AtomParser.__Write uses
 * SizeOld to copy untouched bytes. Both constructors go through the virtual FinalConstruct, so
 * AtomContainer can create its child list before any constructor body runs.
 */
using System;

namespace BraviVia.MediaTag {
	public class AtomBase {
        protected long m_Type;
        protected long m_Size;
        protected long m_SizeOld;
        protected long m_Offset;
        protected long m_DataType;
        protected byte[] m_Data;
        protected AtomContainer m_Parent;

        protected AtomBase() {
            this.FinalConstruct(0, 0, 0, 0, null, null);
        }
        public AtomBase(long type, long size, long offset, long dataType, byte[] data, AtomContainer parent) {
            this.FinalConstruct(type, size, offset, dataType, data, parent);
        }

        public long Type {
            get {
                return m_Type;
            }
            set {
                m_Type = value;
            }
        }

        public long Size {
            get {
                return m_Size;
            }
        }

        public long Offset {
            get {
                return m_Offset;
            }
        }

        public long DataType {
            get {
                return m_DataType;
            }
        }

        public byte[] Data {
            get {
                return m_Data;
            }
            set {
                // Size moves by the change in payload length, so the header written later still
                // covers the new payload; e.g. a 30-byte box whose 14-byte payload becomes 20
                // bytes grows to 36.
                long delta = value.Length - m_Data.Length;
                m_Data = value;
                if (delta != 0)
                    m_Size = m_Size + delta;
            }
        }

        public AtomContainer Parent {
            get {
                return m_Parent;
            }
        }

        public long SizeOld {
            get {
                return m_SizeOld;
            }
        }

        public string GetString() {
            return Module.ByteArrayToString(Data);
        }

        public int GetInt() {
            byte[] data = Data;
            // Reads the first two payload bytes as a big-endian unsigned 16-bit value; e.g. bytes
            // 0x00 0x78 give 120.
            return data[0] * 256 + data[1];
        }

        /// <summary>
        /// Reads payload bytes 2-3 and 4-5 as big-endian 16-bit values, writing each one only
        /// through a non-null pointer; e.g. 00 00 00 03 00 0C gives 3 and 12.
        /// </summary>
        public unsafe void GetInt2(int* val1, int* val2) {
            if (val1 != null) {
                byte[] data = Data;
                *val1 = data[2] * 256 + data[3];
            }
            if (val2 != null) {
                byte[] data = Data;
                *val2 = data[4] * 256 + data[5];
            }
        }

        protected virtual void FinalConstruct(long type, long size, long offset, long dataType, byte[] data, AtomContainer parent) {
            m_Type = type;
            m_Size = size;
            // SizeOld is assigned only here, so it keeps the size the box was read with even after
            // Data changes Size.
            m_SizeOld = size;
            m_Offset = offset;
            m_DataType = dataType;
            m_Data = data;
            m_Parent = parent;
        }
    }
}

/*
 * Reads the tree of boxes in an MP4-style file into AtomContainer and AtomBase nodes, with the
 * parser itself as the root, and walks that tree. Parse must run first: it records the path that
 * Read later reopens, and it fills the tree by recursing into every type that __IsContainer lists.
 * Query visits the boxes depth-first with a callback. Find returns the first box of a type in that
 * same order. __Write lays the tree out again in the format __Parse reads, copying unchanged
 * leaves from the source stream by their old sizes.
 */
using System;
using System.Collections;
using System.IO;
using BraviVia.QUASL;

namespace BraviVia.MediaTag {
    public class AtomParser : AtomContainer {
        /// <summary>
        /// A callback returning false skips the current box's children and its later siblings; the
        /// walk then goes on with the next sibling of the parent.
        /// </summary>
        public delegate bool AtomEventHandler(AtomBase atom);

        /// <summary>
        /// Built on the first call to __IsContainer; it holds boxed long values, so lookups match
        /// only when a long is passed.
        /// </summary>
        private ArrayList m_ContainerTypes;
        /// <summary>
        /// Read reopens this path, so the file must still hold the same bytes for the stored
        /// offsets to be right.
        /// </summary>
        private string m_Filename;

        /// <summary>
        /// Reads the tree of boxes of a file; the payload of a 'data' box is kept in memory, any
        /// other leaf stays in the file until Read.
        /// </summary>
        public void Parse(string filename) {
            m_Filename = filename;
            // Clearing first lets one parser be reused for another file without keeping the old
            // tree.
            m_Atoms.Clear();
            FileStream fs = File.OpenRead(filename);
            try {
                __Parse(fs, this, fs.Length);
            }
            finally {
                fs.Close();
            }
        }

        public void Query(AtomEventHandler handler) {
            this.__Query(this, handler);
        }

        public AtomBase Find(long type) {
            // The search is depth-first, so a match nested in an earlier box wins over a shallower
            // one that comes later in the file.
            return this.__Find(type, this, true);
        }

        public byte[] Read(AtomBase atom) {
            FileStream fs = File.OpenRead(m_Filename);
            // Comparing Size with Length - Offset avoids the overflow that Offset + Size could hit
            // with a huge 64-bit size.
            if (atom.Offset < 0 || atom.Size < 0 || atom.Offset > fs.Length || atom.Size > fs.Length - atom.Offset) {
                fs.Close();
                throw new InvalidDataException("Atom extends beyond the end of the file.");
            }
            // The returned bytes start at the box's own header, so they include its size and type
            // as well as its content.
            fs.Seek(atom.Offset, SeekOrigin.Begin);
            byte[] data = new byte[atom.Size];
            Array.Clear(data, 0, data.Length);
            fs.Read(data, 0, data.Length);
            fs.Close();
            return data;
        }

        private void __Query(AtomContainer parent, AtomEventHandler handler) {
            for (int i = 0; i < parent.Atoms.Count; i++) {
                AtomBase pAtom = parent.Atoms[i] as AtomBase;
                PTrace.D2(Module.Atom2String(pAtom));
                if (handler != null && !handler(pAtom))
                    break;
                // A container's children are visited right after it and before its next sibling;
                // Indent and Unindent nest the trace output to match.
                if (__IsContainer(pAtom.Type)) {
                    PTrace.Indent();
                    __Query(pAtom as AtomContainer, handler);
                    PTrace.Unindent();
                }
            }
        }

        private AtomBase __Find(long type, AtomContainer parent, bool deep) {
            for (int i = 0; i < parent.Atoms.Count; i++) {
                AtomBase pAtom = parent.Atoms[i] as AtomBase;
                if (pAtom.Type == type)
                    return pAtom;
                if (__IsContainer(pAtom.Type) && deep) {
                    AtomBase pNested = __Find(type, pAtom as AtomContainer, deep);
                    if (pNested != null)
                        return pNested;
                }
            }
            return null;
        }
        
        /// <summary>
        /// The boxes from the stream's position up to end, as __Write lays them out: a 32-bit size
        /// (1: a 64-bit size follows the type, 0: up to end) and the type; 'meta' skips its 4 bytes
        /// of version and flags, a 'data' box holds an 8-byte type before its payload. A size that
        /// does not fit ends this level.
        /// </summary>
        private void __Parse(FileStream fs, AtomContainer parent, long end) {
            byte[] header = new byte[8];
            // At least 8 bytes are needed for size and type; a shorter tail before end is left
            // unread.
            while (fs.Position + 8 <= end) {
                long offset = fs.Position;
                fs.Read(header, 0, 8);
                // The uint cast keeps a 32-bit value above 0x7FFFFFFF positive once it is widened
                // to long.
                long size = (uint)Module.ByteArrayToInt32(header, 0);
                long type = (uint)Module.ByteArrayToInt32(header, 4);
                // With size 1 the real size is the 64-bit value after the type, and the header is
                // 16 bytes long.
                if (size == 1) {
                    fs.Read(header, 0, 8);
                    size = Module.ByteArrayToInt64(header, 0);
                }
                else if (size == 0)
                    size = end - offset;
                // The size must cover the header just read (8 or 16 bytes) and stay inside the
                // parent, or the rest of this level is dropped. E.g. a box at offset 100 with size
                // 4 fails, because 4 is less than the 8 bytes already read.
                if (size < fs.Position - offset || offset + size > end)
                    break;
                AtomBase pAtom;
                if (__IsContainer(type)) {
                    AtomContainer pContainer = new AtomContainer(type, size, offset, parent);
                    // 'meta' holds 4 bytes of version and flags before its children, so they are
                    // stepped over.
                    if (type == 0x6D657461) // 'meta'
                        fs.Seek(4, SeekOrigin.Current);
                    // Children are read only within this box's bounds; the recursion can leave the
                    // stream anywhere, which the seek below corrects.
                    __Parse(fs, pContainer, offset + size);
                    pAtom = pContainer;
                }
                else if (type == 0x64617461 && offset + size - fs.Position >= 8) { // 'data'
                    fs.Read(header, 0, 8);
                    byte[] data = new byte[offset + size - fs.Position];
                    fs.Read(data, 0, data.Length);
                    pAtom = new AtomBase(type, size, offset, Module.ByteArrayToInt64(header, 0), data, parent);
                }
                else
                    pAtom = new AtomBase(type, size, offset, 0, null, parent);
                parent.Atoms.Add(pAtom);
                // Seeking to the box end skips any content not read and realigns the stream after
                // the children.
                fs.Seek(offset + size, SeekOrigin.Begin);
            }
        }

        /// <summary>
        /// Writes each child's header and content to streamW in tree order. Leaves other than
        /// 'data' boxes with a payload and 'free' boxes are copied from streamR, which must be the
        /// file the tree was parsed from.
        /// </summary>
        private void __Write(FileStream streamR, FileStream streamW, AtomContainer parent) {
            for (int i = 0; i < parent.Atoms.Count; i++) {
                AtomBase pAtom = parent.Atoms[i] as AtomBase;
                PTrace.D1(Module.Atom2String(pAtom));
                byte[] nAtomType = Module.Int32ToByteArray((int)pAtom.Type, null, 0);
                // Sizes above 32 bits use the 16-byte form: a size field of 1, the type, then the
                // 64-bit size.
                if (pAtom.Size > 0xFFFFFFFF) {
                    byte[] nAtomSizeLarge = Module.Int32ToByteArray(1, null, 0);
                    streamW.Write(nAtomSizeLarge, 0, nAtomSizeLarge.Length);
                    streamW.Write(nAtomType, 0, nAtomType.Length);
                    byte[] nAtomSize64 = Module.Int64ToByteArray(pAtom.Size, null, 0);
                    streamW.Write(nAtomSize64, 0, nAtomSize64.Length);
                }
                else {
                    byte[] nAtomSize32 = Module.Int32ToByteArray((int)pAtom.Size, null, 0);
                    streamW.Write(nAtomSize32, 0, nAtomSize32.Length);
                    streamW.Write(nAtomType, 0, nAtomType.Length);
                }
                // 'meta' gets four zero bytes in the place where __Parse skipped its version and
                // flags.
                if (pAtom.Type == 0x6D657461) { // 'meta'
                    byte[] nAtomReserved = Module.Int32ToByteArray(0, null, 0);
                    streamW.Write(nAtomReserved, 0, nAtomReserved.Length);
                }
                if (__IsContainer(pAtom.Type)) {
                    PTrace.Indent();
                    __Write(streamR, streamW, pAtom as AtomContainer);
                    PTrace.Unindent();
                }
                else {
                    // The 8-byte type field and then the payload are written, the same split that
                    // __Parse made when reading.
                    if (pAtom.Type == 0x64617461 && pAtom.Data != null) { // 'data'
                        byte[] nAtomDataType = Module.Int64ToByteArray(pAtom.DataType, null, 0);
                        streamW.Write(nAtomDataType, 0, nAtomDataType.Length);
                        streamW.Write(pAtom.Data, 0, pAtom.Data.Length);
                    }
                    else if (pAtom.Type == 0x66726565) { // 'free'
                        byte[] nBuffer = new byte[4096];
                        Array.Clear(nBuffer, 0, nBuffer.Length);

                        // 'free' is filled with zeros up to its size less the 8-byte header, in
                        // blocks of at most 4096 bytes; e.g. size 10000 writes 4096, 4096 and
                        // 1800.
                        long nOffset = pAtom.Size - (1 + 1) * 4;
                        if (0 < nOffset) {
                            do {
                                int nBlock = (int)Math.Min(nBuffer.Length, nOffset);
                                streamW.Write(nBuffer, 0, nBlock);
                                nOffset -= nBuffer.Length;
                            } while (0 < nOffset);
                        }
                    }
                    else {
                        byte[] nBuffer = new byte[4096];
                        Array.Clear(nBuffer, 0, nBuffer.Length);
                        
                        // The content is copied from just past the old 8-byte header for SizeOld -
                        // 8 bytes. This also covers a 'data' box that __Parse left without a
                        // payload.
                        streamR.Seek(pAtom.Offset + (1 + 1) * 4, SeekOrigin.Begin);
                        long nOffset = pAtom.SizeOld - (1 + 1) * 4;
                        if (0 < nOffset) {
                            do {
                                int nBlock = (int)Math.Min(nBuffer.Length, nOffset);
                                streamR.Read(nBuffer, 0, nBlock); 
                                streamW.Write(nBuffer, 0, nBlock);
                                nOffset -= nBuffer.Length;
                            } while (0 < nOffset);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The list includes the item boxes such as '\xA9nam' and 'trkn', so their inner 'data' box
        /// becomes a child; MediaTagAAC depends on this when it takes Atoms[0].
        /// </summary>
        private bool __IsContainer(long type) {
            if (m_ContainerTypes == null) {
                m_ContainerTypes = new ArrayList();
                m_ContainerTypes.Add(0x64696E66L); // 'dinf'
                m_ContainerTypes.Add(0x65647473L); // 'edts'
                m_ContainerTypes.Add(0x696C7374L); // 'ilst'
                m_ContainerTypes.Add(0x696D6167L); // 'imag'
                m_ContainerTypes.Add(0x696D6170L); // 'imap'
                m_ContainerTypes.Add(0x6D646961L); // 'mdia'
                m_ContainerTypes.Add(0x6D647261L); // 'mdra'
                m_ContainerTypes.Add(0x6D657461L); // 'meta'
                m_ContainerTypes.Add(0x6D696E66L); // 'minf'
                m_ContainerTypes.Add(0x6D6F6F76L); // 'moov'
                m_ContainerTypes.Add(0x726D7261L); // 'rmra'
                m_ContainerTypes.Add(0x7374626CL); // 'stbl'
                m_ContainerTypes.Add(0x7472616BL); // 'trak'
                m_ContainerTypes.Add(0x74726566L); // 'tref'
                m_ContainerTypes.Add(0x75647461L); // 'udta'
                m_ContainerTypes.Add(0x766E7270L); // 'vnrp'
                m_ContainerTypes.Add(0xA96E616DL); // '\xA9nam'
                m_ContainerTypes.Add(0xA9415254L); // '\xA9ART'
                m_ContainerTypes.Add(0xA9616C62L); // '\xA9alb'
                m_ContainerTypes.Add(0xA967656EL); // '\xA9gen'
                m_ContainerTypes.Add(0x676E7265L); // 'gnre'
                m_ContainerTypes.Add(0xA9677270L); // '\xA9grp'
                m_ContainerTypes.Add(0xA9777274L); // '\xA9wrt'
                m_ContainerTypes.Add(0x74726B6EL); // 'trkn'
                m_ContainerTypes.Add(0x6469736BL); // 'disk'
                m_ContainerTypes.Add(0xA9646179L); // '\xA9day'
                m_ContainerTypes.Add(0xA9636D74L); // '\xA9cmt'
                m_ContainerTypes.Add(0x746D706FL); // 'tmpo'
            }
            return m_ContainerTypes.Contains(type);
        }
    }
}

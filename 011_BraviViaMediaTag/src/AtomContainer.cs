/*
 * Adds a list of child boxes to AtomBase for boxes that hold other boxes; the FinalConstruct
 * override creates the list, so both constructors start with an empty one.
 */
using System.Collections;

namespace BraviVia.MediaTag {
    public class AtomContainer : AtomBase {
        public ArrayList m_Atoms;

        public AtomContainer() {
        }
        public AtomContainer(long type, long size, long offset, AtomContainer parent)
            : base(type, size, offset, 0, null, parent) {
        }

        public ArrayList Atoms {
            get {
                return m_Atoms;
            }
        }

        protected override void FinalConstruct(long type, long size, long offset, long dataType, byte[] data, AtomContainer parent) {
            base.FinalConstruct(type, size, offset, dataType, data, parent);
            m_Atoms = new ArrayList();
        }
    }
}

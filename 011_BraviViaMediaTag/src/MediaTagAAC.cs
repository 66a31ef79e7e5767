using System;

namespace BraviVia.MediaTag {
    public class MediaTagAAC : MediaTag {
        /// <summary>
        /// Returns the first child of the first box of atomType found anywhere in the tree; create
        /// is not read here.
        /// </summary>
        private AtomBase __GetMetadata(AtomParser pParser, long atomType, bool create) {
            AtomContainer pContainer = pParser.Find(atomType) as AtomContainer;
            if (pContainer != null && 0 < pContainer.Atoms.Count)
                return pContainer.Atoms[0] as AtomBase;
            return null;
        }
    }
}

/*
 * Reads iTunes-style tags from an MP4 file by parsing its box tree with AtomParser. For each item
 * box, such as '\xA9nam', it takes the first child, the 'data' box whose payload was kept in
 * memory. Text items go through __ReadString. 'gnre', 'tmpo', 'trkn', 'disk' and '\xA9day' are
 * decoded from their payload bytes.
 */
using System;

namespace BraviVia.MediaTag {
    /// <summary>
    /// The iTunes-style tags of an AAC/MP4 file ('ilst' boxes under moov/udta/meta), read through
    /// AtomParser.
    /// </summary>
    public class MediaTagAAC : MediaTag {
        public MediaTagAAC() {
            m_pSupported.AddRange(new Tags[] { Tags.Album, Tags.Artist, Tags.BeatsPerMinute, Tags.Composer, Tags.Comment, Tags.ContainerIndex, Tags.ContainerCount, Tags.CreationYear, Tags.Genre, Tags.Grouping, Tags.SubContainerIndex, Tags.SubContainerCount, Tags.Title });
        }

        public override unsafe void ReadFromFile(string pFilename, Flags flags) {
            base.ReadFromFile(pFilename, flags);
            AtomParser pParser = new AtomParser();
            pParser.Parse(pFilename);
            __ReadString(pParser, 0xA96E616DL, Tags.Title); // '\xA9nam'
            __ReadString(pParser, 0xA9415254L, Tags.Artist); // '\xA9ART'
            __ReadString(pParser, 0xA9616C62L, Tags.Album); // '\xA9alb'
            __ReadString(pParser, 0xA967656EL, Tags.Genre); // '\xA9gen'
            __ReadString(pParser, 0xA9677270L, Tags.Grouping); // '\xA9grp'
            __ReadString(pParser, 0xA9777274L, Tags.Composer); // '\xA9wrt'
            __ReadString(pParser, 0xA9636D74L, Tags.Comment); // '\xA9cmt'
            AtomBase pAtom = __GetMetadata(pParser, 0x676E7265L, false); // 'gnre': ID3v1 genre + 1
            // 'gnre' fills Genre only when '\xA9gen' gave no text; e.g. a stored 18 is passed as
            // index 17.
            if (!HasTag(Tags.Genre) && pAtom != null)
                SetFoundTag(Tags.Genre, TagLib.Genres.IndexToAudio((byte)(pAtom.GetInt() - 1)));
            if ((pAtom = __GetMetadata(pParser, 0x746D706FL, false)) != null) // 'tmpo'
                SetFoundTag(Tags.BeatsPerMinute, pAtom.GetInt());
            // Both variables are reused: 'trkn' fills them first, then 'disk' overwrites them.
            int nIndex = 0, nCount = 0;
            if ((pAtom = __GetMetadata(pParser, 0x74726B6EL, false)) != null) { // 'trkn'
                // E.g. a payload of 00 00 00 05 00 0C gives index 5 and count 12.
                pAtom.GetInt2(&nIndex, &nCount);
                SetFoundTag(Tags.ContainerIndex, nIndex);
                SetFoundTag(Tags.ContainerCount, nCount);
            }
            if ((pAtom = __GetMetadata(pParser, 0x6469736BL, false)) != null) { // 'disk'
                pAtom.GetInt2(&nIndex, &nCount);
                SetFoundTag(Tags.SubContainerIndex, nIndex);
                SetFoundTag(Tags.SubContainerCount, nCount);
            }
            pAtom = __GetMetadata(pParser, 0xA9646179L, false); // '\xA9day': the year first
            string pDay = pAtom != null ? pAtom.GetString() : "";
            // Only the first four characters are parsed, so text starting with a four-digit year
            // yields that year. A missing box gives an empty string, which fails TryParse and
            // leaves CreationYear unset.
            if (int.TryParse(pDay.Substring(0, Math.Min(4, pDay.Length)), out nIndex))
                SetFoundTag(Tags.CreationYear, nIndex);
        }

        private void __ReadString(AtomParser pParser, long atomType, Tags tag) {
            AtomBase pAtom = __GetMetadata(pParser, atomType, false);
            if (pAtom != null)
                SetFoundTag(tag, pAtom.GetString());
        }

        /// <summary>
        /// Finds the first box of the item type anywhere in the tree and returns its first child; a
        /// match that is not a container, or that has no children, gives null.
        /// </summary>
        private AtomBase __GetMetadata(AtomParser pParser, long atomType, bool create) {
            AtomContainer pContainer = pParser.Find(atomType) as AtomContainer;
            if (pContainer != null && 0 < pContainer.Atoms.Count)
                return pContainer.Atoms[0] as AtomBase;
            return null;
        }
    }
}

/*
 * Base of the per-format tag readers. CreateInstance picks a reader by type. ReadFromFile clears
 * the table keyed by the Tags enum, and each subclass then fills it. HasTag, GetTag and SetTag
 * work on that table, and SupportedTags exposes the tags each subclass lists in m_pSupported.
 * Values stored through SetFoundTag skip empty text and zeros. GetTypedTag returns a value in a
 * requested type, leaving out the marker objects.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace BraviVia.MediaTag {
    public class MediaTag {
        [Flags()]
        public enum Flags {
            None = 0x00,
            CreateMissingTags = 0x01,
        }

        public enum Tags {
            Unknown = -1,
            Album,
            AlbumArtist,
            Artist,
            BeatsPerMinute,
            Composer,
            Comment,
            ContainerIndex,
            ContainerCount,
            CreationDate,
            CreationYear,
            Genre,
            Grouping,
            Hash,
            Mirror,
            PlayCount,
            Rating,
            Rotation,
            SubContainerIndex,
            SubContainerCount,
            Title,
        }

        public enum Types {
            Unknown = -1,
            AAC,
            EXIF,
            ID3,
            WMA,
        }

        /// <summary>
        /// These markers are compared by reference in GetValidTag.
        /// </summary>
        public static object AmbiguousValue;
        public static object UnknownValue;
        public static object NullValue;

        protected Hashtable m_pTags;
        protected ArrayList m_pSupported;

        protected MediaTag() {
            m_pTags = new Hashtable();
            m_pSupported = new ArrayList();
        }

        public static MediaTag CreateInstance(Types type) {
            if (type == Types.AAC)
                return new MediaTagAAC();
            else if (type == Types.EXIF)
                return new MediaTagEXIF();
            else if (type == Types.ID3)
                return new MediaTagID3();
            else if (type == Types.WMA)
                return new MediaTagWMA();
            // Unknown, or any value outside the four formats, gives null.
            return null;
        }

        /// <summary>
        /// Forgets the tags read before; each format reads its own after this.
        /// </summary>
        public virtual void ReadFromFile(string pFilename, Flags flags) {
            m_pTags.Clear();
        }

        public virtual bool HasTag(Tags tag) {
            object index = tag;
            return m_pTags.Contains(index);
        }

        public virtual object GetTag(Tags tag) {
            object index = tag;
            if (m_pTags.Contains(index))
                return m_pTags[index];
            return null;
        }

        public virtual void SetTag(Tags tag, object pValue) {
            object index = tag;
            // A null value is stored as an entry, so HasTag then answers true while GetTag returns
            // null.
            if (m_pTags.Contains(index))
                m_pTags[index] = pValue;
            else
                m_pTags.Add(index, pValue);
        }

        public virtual Tags[] SupportedTags {
            get {
                // ToArray builds a new array on each call, so callers can't change the supported
                // list through it.
                return (Tags[])m_pSupported.ToArray(typeof(Tags));
            }
        }

        protected virtual object GetValidTag(Tags tag) {
            object pValue = this.GetTag(tag);
            if (pValue != null && pValue != MediaTag.AmbiguousValue && pValue != MediaTag.UnknownValue)
                return pValue;
            return null;
        }

        /// <summary>
        /// Keeps a value read from a file; an empty text or a zero number means the file has no
        /// such tag.
        /// </summary>
        protected void SetFoundTag(Tags tag, object pValue) {
            // Text counts when it is not empty; any other value counts when it is non-null and not
            // equal to an int 0. E.g. (int)0 is dropped, but a long 0 is kept, since 0.Equals(0L)
            // is false.
            if (pValue is string ? ((string)pValue).Length != 0 : pValue != null && !0.Equals(pValue))
                this.SetTag(tag, pValue);
        }

        /// <summary>
        /// The tags that ID3 and WMA files hold alike, as TagLibSharp reads them.
        /// </summary>
        protected void ReadCommonTags(TagLib.Tag pTag) {
            SetFoundTag(Tags.Album, pTag.Album);
            SetFoundTag(Tags.AlbumArtist, pTag.FirstAlbumArtist);
            SetFoundTag(Tags.Artist, pTag.FirstPerformer);
            // TagLibSharp's unsigned numbers are cast to int, so a zero matches the int 0 that
            // SetFoundTag drops.
            SetFoundTag(Tags.BeatsPerMinute, (int)pTag.BeatsPerMinute);
            SetFoundTag(Tags.Composer, pTag.FirstComposer);
            SetFoundTag(Tags.Comment, pTag.Comment);
            SetFoundTag(Tags.ContainerIndex, (int)pTag.Track);
            SetFoundTag(Tags.ContainerCount, (int)pTag.TrackCount);
            SetFoundTag(Tags.CreationYear, (int)pTag.Year);
            SetFoundTag(Tags.Genre, pTag.FirstGenre);
            SetFoundTag(Tags.Grouping, pTag.Grouping);
            SetFoundTag(Tags.SubContainerIndex, (int)pTag.Disc);
            SetFoundTag(Tags.SubContainerCount, (int)pTag.DiscCount);
            SetFoundTag(Tags.Title, pTag.Title);
        }

        protected virtual object GetTypedTag(Tags tag, Type pType) {
            object pValue = this.GetValidTag(tag);
            if (pValue == null)
                return null;
            else if (pValue.GetType() == pType)
                return pValue;

            // Otherwise the target type's converter does the work; e.g. the string "120" asked for
            // as int becomes 120, and a conversion that throws yields null.
            TypeConverter pConverter = TypeDescriptor.GetConverter(pType);
            if (pConverter == null)
                return null;
            try {
                pValue = pConverter.ConvertFrom(pValue);
            }
            catch (Exception) {
                pValue = null;
            }
            return pValue;
        }
    }
}

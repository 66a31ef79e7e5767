/*
 * Reads the tags TagLibSharp shares across formats from a WMA file, then the rating from its ASF
 * tag.
 */
namespace BraviVia.MediaTag {
    /// <summary>
    /// The attributes of a WMA/ASF file's header, read through TagLibSharp; the rating is
    /// WM/SharedUserRating (0 to 99).
    /// </summary>
    public class MediaTagWMA : MediaTag {
        public MediaTagWMA() {
            m_pSupported.AddRange(new Tags[] { Tags.Album, Tags.AlbumArtist, Tags.Artist, Tags.BeatsPerMinute, Tags.Composer, Tags.Comment, Tags.ContainerIndex, Tags.ContainerCount, Tags.CreationYear, Tags.Genre, Tags.Grouping, Tags.Rating, Tags.SubContainerIndex, Tags.SubContainerCount, Tags.Title });
        }

        public override void ReadFromFile(string pFilename, Flags flags) {
            base.ReadFromFile(pFilename, flags);
            using (TagLib.File pFile = TagLib.File.Create(pFilename, "taglib/wma", TagLib.ReadStyle.None)) {
                ReadCommonTags(pFile.Tag);
                TagLib.Asf.Tag pTag = pFile.GetTag(TagLib.TagTypes.Asf) as TagLib.Asf.Tag;
                // Without an ASF tag, only the common tags are kept.
                if (pTag == null)
                    return;
                // Only the first descriptor is used; a rating of 0 is dropped by SetFoundTag, so
                // an unrated file has no Rating tag.
                foreach (TagLib.Asf.ContentDescriptor pRating in pTag.GetDescriptors("WM/SharedUserRating")) {
                    SetFoundTag(Tags.Rating, (int)pRating.ToDWord());
                    break;
                }
            }
        }
    }
}

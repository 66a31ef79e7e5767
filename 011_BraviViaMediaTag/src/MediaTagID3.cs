namespace BraviVia.MediaTag {
    /// <summary>
    /// ID3 tags (v1 and v2) of an MP3 file, read through TagLibSharp; rating and play count come
    /// from the first POPM frame, a PCNT frame's count standing before it.
    /// </summary>
    public class MediaTagID3 : MediaTag {
        public MediaTagID3() {
            m_pSupported.AddRange(new Tags[] { Tags.Album, Tags.AlbumArtist, Tags.Artist, Tags.BeatsPerMinute, Tags.Composer, Tags.Comment, Tags.ContainerIndex, Tags.ContainerCount, Tags.CreationYear, Tags.Genre, Tags.Grouping, Tags.PlayCount, Tags.Rating, Tags.SubContainerIndex, Tags.SubContainerCount, Tags.Title });
        }

        public override void ReadFromFile(string pFilename, Flags flags) {
            base.ReadFromFile(pFilename, flags);
            using (TagLib.File pFile = TagLib.File.Create(pFilename, "taglib/mp3", TagLib.ReadStyle.None)) {
                ReadCommonTags(pFile.Tag);
                TagLib.Id3v2.Tag pTag = pFile.GetTag(TagLib.TagTypes.Id3v2) as TagLib.Id3v2.Tag;
                if (pTag == null)
                    return;
                foreach (TagLib.Id3v2.PopularimeterFrame pFrame in pTag.GetFrames<TagLib.Id3v2.PopularimeterFrame>()) {
                    SetFoundTag(Tags.Rating, (int)pFrame.Rating);
                    SetFoundTag(Tags.PlayCount, (int)pFrame.PlayCount);
                    break;
                }
                foreach (TagLib.Id3v2.PlayCountFrame pFrame in pTag.GetFrames<TagLib.Id3v2.PlayCountFrame>()) {
                    SetFoundTag(Tags.PlayCount, (int)pFrame.PlayCount);
                    break;
                }
            }
        }
    }
}

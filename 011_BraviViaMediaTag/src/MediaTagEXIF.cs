using System;
using MetadataExtractor;
using MetadataExtractor.Formats.Exif;

namespace BraviVia.MediaTag {
    /// <summary>
    /// The EXIF data of a JPEG file, read through MetadataExtractor: the date the picture was taken
    /// and its orientation as rotation and mirror. Each tag is looked for in every EXIF directory,
    /// the first holding it wins.
    /// </summary>
    public class MediaTagEXIF : MediaTag {
        public MediaTagEXIF() {
            m_pSupported.AddRange(new Tags[] { Tags.CreationDate, Tags.CreationYear, Tags.Mirror, Tags.Rotation });
        }

        public override void ReadFromFile(string pFilename, Flags flags) {
            base.ReadFromFile(pFilename, flags);
            foreach (Directory pDir in ImageMetadataReader.ReadMetadata(pFilename)) {
                ExifDirectoryBase pExif = pDir as ExifDirectoryBase;
                if (pExif == null)
                    continue;
                int nOrientation;
                if (!HasTag(Tags.Rotation) && pExif.TryGetInt32(ExifDirectoryBase.TagOrientation, out nOrientation)) {
                    ImageOrientation pOrientation = new ImageOrientation();
                    pOrientation.Orientation = nOrientation;
                    SetTag(Tags.Rotation, pOrientation.Rotation);
                    SetTag(Tags.Mirror, pOrientation.Mirror);
                }
                DateTime pDate;
                if (!HasTag(Tags.CreationDate) && pExif.TryGetDateTime(ExifDirectoryBase.TagDateTimeOriginal, out pDate)) {
                    SetTag(Tags.CreationDate, pDate);
                    SetTag(Tags.CreationYear, pDate.Year);
                }
            }
        }
    }
}

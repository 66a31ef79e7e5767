/*
 * Reads a photo's EXIF creation date, mirror flag and rotation through the MediaTag library and
 * returns them as an ExifTag. The library is initialized before the read and terminated after it,
 * and the reader instance is kept in a field and replaced on each call.
 */
using System;

namespace LORRETOR.Controller.Browser.MediaInfo.MediaTagInfo
{
	public class PhotoTagParser
	{
		BraviVia.MediaTag.MediaTag tags;

		public ExifTag ParseFile(string filePath)
		{
			BraviVia.MediaTag.ManagedWrapper.minitialize();
			
			tags = BraviVia.MediaTag.MediaTag.CreateInstance(BraviVia.MediaTag.MediaTag.Types.EXIF);
			tags.ReadFromFile(filePath, BraviVia.MediaTag.MediaTag.Flags.None);
			
			// Exif files.
			DateTime exifCreationDate = (DateTime)tags.GetTag(BraviVia.MediaTag.MediaTag.Tags.CreationDate);
			int exifCreationYear = 0;
			bool exifMirror = (bool)tags.GetTag(BraviVia.MediaTag.MediaTag.Tags.Mirror);
			int exifRotation = (int)tags.GetTag(BraviVia.MediaTag.MediaTag.Tags.Rotation);
			
			BraviVia.MediaTag.ManagedWrapper.mterminate();
			
			return new ExifTag(exifCreationDate, exifCreationYear, exifMirror, exifRotation);
		}
	}
}

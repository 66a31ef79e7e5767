using System;

namespace LORRETOR.Controller.Browser.MediaInfo.MediaTagInfo
{
	public class PhotoTagParser
	{
		BraviVia.MediaTag tags;

		/// <summary>
		/// Reads the EXIF date, mirror flag and rotation; the casts throw if the library returns
		/// another type for a tag.
		/// </summary>
		public ExifTag ParseFile(string filePath)
		{
			BraviVia.MediaTag_ManagedWrapper.minitialize();
			
			tags = BraviVia.MediaTag.CreateInstance(BraviVia.MediaTag.Types.EXIF);
			tags.ReadFromFile((string)filePath, BraviVia.MediaTag.Flags.MT_FULL_READ);
			
			// Exif files.
			DateTime exifCreationDate = (DateTime)tags.GetTag(BraviVia.MediaTag.Tags.MT_TAKEN_ON);
			// The year is always passed as 0 here; it is not derived from the capture date.
			int exifCreationYear = 0;
			bool exifMirror = (bool)tags.GetTag(BraviVia.MediaTag.Tags.MT_MIRROR);
			int exifRotation = (int)tags.GetTag(BraviVia.MediaTag.Tags.MT_ROTATION);
			
			// Terminate is reached only when all tag reads succeed.
			BraviVia.MediaTag_ManagedWrapper.mterminate();
			
			return new ExifTag(exifCreationDate, exifCreationYear, exifMirror, exifRotation);
		}
	}
}

/*
 * Read-only holder for photo metadata produced by PhotoTagParser: creation date and year, a mirror
 * flag and a rotation value, all fixed when the tag is built.
 */
using System;

namespace LORRETOR.Controller.Browser.MediaInfo.MediaTagInfo
{
	/// <summary>
	/// Summary description for ExifTag.
	/// </summary>
	public class ExifTag
	{
		public readonly DateTime creationDate;
		public readonly int creationYear;
		public readonly bool mirror;
		public readonly int rotation;

		internal ExifTag(DateTime creationDate, int creationYear, bool mirror, int rotation)
		{
			this.creationDate = creationDate;
			this.creationYear = creationYear;
			this.mirror = mirror;
			this.rotation = rotation;
		}
	}
}

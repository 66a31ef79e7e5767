/*
 * Read-only holder for the album, artist and information text read from an audio file's tags; the
 * parameterless form, used for unsupported files, sets all three to empty strings.
 */
namespace LORRETOR.Controller.Browser.MediaInfo.MediaTagInfo
{
	/// <summary>
	/// Summary description for AudioTag.
	/// </summary>
	public class AudioTag
	{
		public readonly string album;
		public readonly string artist;
		public readonly string information;

		internal AudioTag()
		{
			this.album = "";
			this.artist = "";
			this.information = "";
		}

		internal AudioTag(string album, string artist, string information)
		{
			this.album = album;
			this.artist = artist;
			this.information = information;
		}
	}
}

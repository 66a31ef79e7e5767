namespace LORRETOR.AudioCD.CBE
{
	/// <summary>
	/// One track of an audio CD as stored by DalAudioTrackInfo: album, artist and title from FreeDB
	/// (or "Track n"), its 1-based number and the file name of the track on the disc.
	/// </summary>
	public class AudioTrackInfo
	{
		private int audioTrackId;
		private int audioCdId;
		private string album;
		private string artist;
		private string name;
		private int trackNumber;
		private string filename;

		public int AudioTrackId
		{
			get { return audioTrackId; }
			set { audioTrackId = value; }
		}

		public int AudioCdId
		{
			get { return audioCdId; }
			set { audioCdId = value; }
		}

		public string Album
		{
			get { return album; }
			set { album = value; }
		}

		public string Artist
		{
			get { return artist; }
			set { artist = value; }
		}

		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		public int TrackNumber
		{
			get { return trackNumber; }
			set { trackNumber = value; }
		}

		public string Filename
		{
			get { return filename; }
			set { filename = value; }
		}
	}
}

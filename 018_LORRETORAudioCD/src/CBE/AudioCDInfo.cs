namespace LORRETOR.AudioCD.CBE
{
	/// <summary>
	/// An audio CD as stored by DalAudioCdInfo: its key and its CDDB disc ID.
	/// </summary>
	public class AudioCDInfo
	{
		private int id;
		private string cddbDiskId;

		public int Id
		{
			get { return id; }
			set { id = value; }
		}

		public string CddbDiskId
		{
			get { return cddbDiskId; }
			set { cddbDiskId = value; }
		}
	}
}

namespace LORRETOR.AudioCD.CdInfo
{
	/// <summary>
	/// Signature for handlers that receive CD read progress reports.
	/// </summary>
	public delegate void CdReadProgressEventHandler(object sender, ReadProgressEventArgs ea);

	/// <summary>
	/// How far a CD read has come; a handler sets CancelRead to stop it.
	/// </summary>
	public class ReadProgressEventArgs : System.EventArgs
	{
		private uint bytes2Read;
		private uint bytesRead;
		private bool cancelRead;

		public ReadProgressEventArgs(uint bytes2Read, uint bytesRead)
		{
			this.bytes2Read = bytes2Read;
			this.bytesRead = bytesRead;
		}

		public uint Bytes2Read
		{
			get { return bytes2Read; }
		}

		public uint BytesRead
		{
			get { return bytesRead; }
		}

		public bool CancelRead
		{
			get { return cancelRead; }
			set { cancelRead = value; }
		}
	}
}

namespace LORRETOR.AudioCD.CdInfo
{
	/// <summary>
	/// Signature for handlers that receive CD read progress reports.
	/// </summary>
	public delegate void CdReadProgressEventHandler(object sender, ReadProgressEventArgs ea);
}

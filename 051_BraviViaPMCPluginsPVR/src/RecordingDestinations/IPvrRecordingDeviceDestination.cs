namespace BraviVia.PMC.Plugins.PVR.RecordingDestinations
{
	/// <summary>
	/// IPvr recording device destination.
	/// A pvr recording device destination extends the common recording device destination.
	/// </summary>
	public interface IPvrRecordingDeviceDestination
	{
		/// <summary>
		/// Default recording format name.
		/// </summary>
		string DefaultFormatName{get;}
		/// <summary>
		/// Default quality.
		/// </summary>
		PMC.Base.Schedule.RecordingQuality DefaultQuality{get;}
	}
}

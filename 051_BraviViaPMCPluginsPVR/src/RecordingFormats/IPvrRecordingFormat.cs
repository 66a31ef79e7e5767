using Interop.TaldeVel;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Schedule;

namespace BraviVia.PMC.Plugins.PVR.RecordingFormats
{
	/// <summary>
	/// PVR audio formats utilized when recording.
	/// </summary>
	public enum PvrAudioFormat
	{
		/// <summary>Native audio stream of input, ie format is defined by source</summary>
		native,
		/// <summary>Audio stream is compressed by either the input device or the decoder</summary> 
		MPEG,
		/// <summary>Audio stream is recorded as AC3</summary> 
		AC3,
		/// <summary>Audio stream is compressed to MP3 by the audio instance</summary> 
		MP3,
		/// <summary>Audio stream is recorded as 3gp audio with content type as preference</summary> 
		AAC
	}
	/// <summary>
	/// An interface defining methods required to use a RecordingFormat instance in the pvr recorder.
	/// </summary>
	public interface IPvrRecordingFormat : PMC.Base.Schedule.IRecordingFormat
	{
		/// <summary>
		/// Can it support this destination with this PVR recording for this media type?
		/// </summary>
		/// <param name="destination">The recording device destination.</param>
		/// <param name="pvrComponent">The PVR recorder.</param>
		/// <param name="mediaType">The media type to test.</param>
		/// <returns>True if can.</returns>
		bool CanSupport(PMC.Base.Schedule.IRecordingDeviceDestination destination, PvrComponent pvrComponent, MediaItemType mediaType);
		/// <summary>
		/// Set source parameters for this format.
		/// </summary>
		/// <param name="parameters">The parameters.</param>
		/// <param name="quality">The RecordingQuality level.</param>
		/// <param name="videoStandard">The source video standard to store relevant source parameters.</param>
		/// <param name="audioFormat">The PvrAudioFormat type.</param>
		void SetSourceParameters(IParameters parameters, RecordingQuality quality, tagAnalogVideoStandard videoStandard, PvrAudioFormat audioFormat);
		/// <summary>
		/// Set compressor parameters for this format.
		/// </summary>
		/// <param name="parameters">The parameters.</param>
		/// <param name="quality">The RecordingQuality level.</param>
		/// <param name="videoStandard">The source video standard to store releveant source parameters.</param>
		/// <param name="audioFormat">The PvrAudioFormat type.</param>
		void SetCompressorParameters(IParameters parameters, RecordingQuality quality, tagAnalogVideoStandard videoStandard, PvrAudioFormat audioFormat);
		/// <summary>
		/// Set destination properties.
		/// </summary>
		/// <param name="destination">The destination.</param>
		/// <param name="quality">The RecordingQuality level.</param>
		/// <param name="videoStandard">The source video standard to store relevant source parameters.</param>
		/// <param name="audioFormat">The PvrAudioFormat type.</param>
		void SetDestinationProperties(IDestination destination, RecordingQuality quality, tagAnalogVideoStandard videoStandard, PvrAudioFormat audioFormat);
		/// <summary>
		/// Get destination name.
		/// </summary>
		/// <param name="pvrComponent">The PVR recorder.</param>
		/// <returns>The destination name.</returns>
		string GetDestinationName(PvrComponent pvrComponent);
	}
}

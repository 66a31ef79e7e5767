/*
 * Writes the recording to a file through the base file-recording destination. It changes only the
 * reported name, the lookup of supported formats, the per-tick work for AVI files and the
 * defaults: the default format comes from the "Capture.Format" setting and the default quality is
 * Normal.
 */
using System;
using Interop.TaldeVel;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.QUASL;
using BraviVia.PMC.Licensing;
using BraviVia.PMC.Base.Record;
using BraviVia.LORRETOR.Base.Record;
using BraviVia.PMC.PMCSettingsManager;

namespace BraviVia.PMC.Plugins.PVR.RecordingDestinations
{
	/// <summary>Transcoded file destination</summary>
	public class TranscodedFileRecordingDestination : FileRecordingDeviceDestination, IPvrRecordingDeviceDestination
	{
		#region Constructor/Destructor

		/// <summary>Creates a new instance of <see cref="TranscodedFileRecordingDestination"/></summary>
		public TranscodedFileRecordingDestination() : base()
		{
		}


		/// <summary>Creates a new instance of <see cref="TranscodedFileRecordingDestination"/></summary>
		/// <param name="filename">The file to record to</param>
		public TranscodedFileRecordingDestination( string filename ) : base(filename)
		{
		}
		#endregion Constructor/Destructor

		#region IRecordingDeviceDestination Members

		public override string Name
		{
			get
			{
				return "FileWriterTranscoded";
			}
		}

		public override IRecordingFormat[] GetSupportedFormats (object recorder, object objToRecord)
		{
			return RecordingFormats.PvrRecordingFormatHelper.GetRecordingFormats (this, recorder, objToRecord);
		}

		/// <summary>
		/// The check ignores case, so a name such as "Show.AVI" also skips the base tick. Every
		/// other extension runs the base RecordingTick.
		/// </summary>
		public override void RecordingTick ()
		{
			if ( Filename.ToLower().EndsWith( ".avi" ) )
			{
				// AVI recordings skip the database update and the disk space check
				PTrace.D1( PTraceConfig.RecorderTraceModule, "Skip database update and diskspace check" );
				return;
			}
			base.RecordingTick ();
		}

		#endregion IRecordingDeviceDestination Members

		#region IPvrRecordingDeviceDestination

		public string DefaultFormatName
		{
			get
			{
				return PmcSettingsManager.GetInstance().GetProperty("Capture.Format");
			}
		}

		public RecordingQuality DefaultQuality
		{
			get
			{
				return RecordingQuality.Normal;
			}
		}
		#endregion IPvrRecordingDeviceDestination
	}
}

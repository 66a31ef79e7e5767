/*
 * Works out, for one scheduled recording task, where it is written, in what format and at what
 * quality. All three are resolved together the first time any property is read and then cached.
 * Destination is resolved first, format from the destination's supported list, then quality
 * checked against that format. Each step trusts the task's own choice only if the next layer
 * accepts it, and otherwise falls back to settings, then a fixed default.
 */
using BraviVia.PMC.Base.Schedule;
using BraviVia.QUASL;

namespace BraviVia.PMC.Plugins.PVR
{
	/// <summary>
	/// Recorder configuration.
	/// </summary>
	public class RecorderConfig
	{
		#region Member Variables

		IRecordingDeviceDestination _destination;
		IRecordingFormat _format;
		RecordingQuality _quality = RecordingQuality.Auto;
		PvrComponent _pvrComponent;
		SchedulerRecordTask _task;

		#endregion 

		/// <summary>
		/// Construct the RecorderConfig object.
		/// </summary>
		/// <param name="pvrComponent">The pvr recorder.</param>
		/// <param name="task">The SchedulerRecordTask.</param>
		public RecorderConfig( PvrComponent pvrComponent, SchedulerRecordTask task )
		{
			_pvrComponent = pvrComponent;
			_task = task;
		}

		/// <summary>
		/// Get RecordingDeviceDestination.
		/// </summary>
		public IRecordingDeviceDestination Destination
		{
			get
			{
				Initialize();
				return _destination;
			}
		}

		/// <summary>
		/// Get RecordingFormat.
		/// </summary>
		public IRecordingFormat Format
		{
			get
			{
				Initialize();
				return _format;
			}
		}

		/// <summary>
		/// Get RecordingQuality.
		/// </summary>
		public RecordingQuality Quality
		{
			get
			{
				Initialize();
				return _quality;
			}
		}

		private void Initialize()
		{
			// _destination doubles as the "already initialized" flag; InitializeDestination never
			// leaves it null, so the three steps run once.
			if( _destination != null)
				return;

			InitializeDestination();
			InitializeFormat();
			InitializeQuality();
		}

		private void InitializeDestination()
		{
			if(_task.RecordingDeviceDestination != null)
			{
				_destination = _task.RecordingDeviceDestination;
				PTrace.D1(PTraceConfig.RecorderTraceModule, "Check destination: " + _destination.GetType().FullName);
				// The task itself is passed as the object to record, so the configuration can
				// judge it by its content.
				if(_pvrComponent.Configuration.CanAcceptDeviceDestination(_destination, _task) == false)
				{
					_destination = null;
					PTrace.D1(PTraceConfig.RecorderTraceModule, "not accepted");
				}
			}

			if(_destination == null)
			{
				_destination = new RecordingDestinations.TranscodedFileRecordingDestination();
			}
			PTrace.D1(PTraceConfig.RecorderTraceModule, "destination: " + _destination.GetType().FullName);
		}

		private void InitializeFormat()
		{
			IRecordingFormat[] formats = _destination.GetSupportedFormats(_pvrComponent, _task);
			// With no supported formats, _format stays null and InitializeQuality then ends at
			// Auto.
			if( formats == null || formats.Length == 0)
				return;

			_format = _task.Format;

			if( _format != null)
			{
				PTrace.D1(PTraceConfig.RecorderTraceModule, "Check format: " + _format.GetType().FullName);
				int n;
				for(n = 0; n < formats.Length; n++)
				{
					// Matching is by Name, so an accepted format keeps the task's own instance
					// rather than the list's.
					if( formats[n].Name == _format.Name)
					{
						PTrace.D1(PTraceConfig.RecorderTraceModule, "accepted");
						return;
					}
				}
				_format = null;
			}

			if(_format == null)
			{
				string key = "Capture.Format";
				if(_destination is RecordingDestinations.DVDRecordingDeviceDestination)
					key = "General.DVDBurner.Format";

				object value = SettingsHelper.GetValue(key, _pvrComponent.FullName);
				// A missing setting yields "MPEG".
				string format = (value != null ? value.ToString() : "MPEG");

				// A DefaultDigital configuration recording to a non-DVD destination uses "RAW"
				// unless Capture.Recompress is true, whatever the format setting says.
				if(_pvrComponent.Configuration is Configuration.DefaultDigital)
					if(_destination is RecordingDestinations.DVDRecordingDeviceDestination == false)
						if(PMCSettingsManager.PmcSettingsManager.GetInstance().GetPropertyAsBool("Capture.Recompress", false) == false)
							format = "RAW";

				PTrace.D1(PTraceConfig.RecorderTraceModule, "find format: " + format);
				int n;
				for(n = 0; n < formats.Length; n++)
				{
					if( formats[n].Name == format )
					{
						_format = formats[n];
						PTrace.D1(PTraceConfig.RecorderTraceModule, "use format: " + _format.GetType().FullName);
						return;
					}
				}
			}

			if(_format == null)
			{
				// Neither the task's format nor the settings name matched, so the destination's
				// first format is used.
				_format = formats[0];
			}
			PTrace.D1(PTraceConfig.RecorderTraceModule, "use format: " + _format.GetType().FullName);
		}
		private void InitializeQuality()
		{
			_quality = _task.Quality;
			// Auto is resolved from settings; a missing or unparsable value gives High.
			if(_quality == RecordingQuality.Auto)
			{
				string parameterName = "Capture.Quality";
				if(_destination is RecordingDestinations.DVDRecordingDeviceDestination)
					parameterName = "General.DVDBurner.Quality";

				_quality = SettingsHelper.GetRecordingQuality(_quality, parameterName);
			}

			if(_format != null)
			{
				RecordingQuality[] qualities = _format.SupportedQualities;
				if(qualities != null && qualities.Length > 0)
				{
					foreach(RecordingQuality q in qualities)
					{
						if(q == _quality)
							return;
					}
				}
			}
			// Reached when no format exists or it does not list the quality; e.g. High against a
			// format listing only Low becomes Auto.
			_quality = RecordingQuality.Auto;
		}
	}
}

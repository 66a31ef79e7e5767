/*
 * Finds the recording formats that fit a destination, a component and the item to record by asking
 * each plug-in format's CanSupport. The list of format components is fetched from the
 * PluginManager on first use and kept in a static field.
 */
using System.Collections;

using BraviVia.PMC.Base;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Schedule;


namespace BraviVia.PMC.Plugins.PVR.RecordingFormats
{
	public class PvrRecordingFormatHelper
	{
		static ArrayList _recordingFormats;
		public static ArrayList RecordingFormats
		{
			get
			{
				// Once the field is non-null, every later call returns the same cached list
				// without a new lookup.
				if (_recordingFormats == null)
				{
					_recordingFormats = PluginManager.Instance.FindComponents(typeof(IPvrRecordingFormat));
				}
				return _recordingFormats;
			}
		}

		public static IRecordingFormat[] GetRecordingFormats(IRecordingDeviceDestination destination, object componentToUse, object objToUse)
		{
			PvrComponent pvrComponent = null;
			// A Recorder contributes its PvrComponent and a PvrComponent is used as it is;
			// anything else leaves null, which FileRAW accepts without its configuration check.
			if (componentToUse is Recorder)
				pvrComponent = (componentToUse as Recorder).PvrComponent;
			if (componentToUse is PvrComponent)
				pvrComponent = componentToUse as PvrComponent;

			MediaItemType mediaType = GetMediaType(objToUse);
			ArrayList list = new ArrayList();
			foreach (IPvrRecordingFormat format in RecordingFormats)
			{
				if (format.CanSupport(destination, pvrComponent, mediaType))
				{
					list.Add(format);
				}
			}
			// The result keeps plug-in order and may be empty, but is never null.
			return (IRecordingFormat[])list.ToArray(typeof(IRecordingFormat));
		}
		private static MediaItemType GetMediaType(object objToUse)
		{
			//Channel to record contains media type information
			if (objToUse is MediaItemType)
			{
				return (MediaItemType)objToUse;
			}
			if (objToUse is SchedulerRecordTask)
			{
				// A record task is resolved through its channel.
				return GetMediaType((objToUse as SchedulerRecordTask).Channel);
			}
			if (objToUse is Channel)
			{
				return (objToUse as Channel).MediaType;
			}
			if (objToUse is IChannelDescriptor)
			{
				return (objToUse as IChannelDescriptor).MediaType;
			}
			// Anything not recognised, null included, counts as Video.
			return MediaItemType.Video;
		}
	}
}

// Stands in for the COM type library of the EPG decoder (Interop.PcleEpgDecoderLib), the guide
// grabber that a TaldeVel source offers as its extension "EpgDecoder". Only its types are here:
// the decoder object itself is part of the tuner engine stand-in (stubs/TaldeVel, EpgDecoder),
// which decodes the guide of the tuned station.
using System;

namespace Interop.PcleEpgDecoderLib
{
	/// <summary>
	/// Which guide tables the decoder collects.
	/// </summary>
	public enum tagEpgContent
	{
		epgcontentSIEIT = 1,
		epgcontentEEPG = 2,
		SDNowNext = 3,
		LDE_CONTENT_EVENTLIST = 4,
		/// <summary>
		/// The DVB-SI event information table of the actual transport stream: the SI EIT.
		/// </summary>
		EIT_ACTUAL = epgcontentSIEIT,
	}

	public interface IEpgStatus
	{
		/// <summary>
		/// True once the decoder has seen guide data in the stream.
		/// </summary>
		bool EpgAvailable { get; }
		/// <summary>
		/// True once all events are received and written to the database.
		/// </summary>
		bool EpgReady { get; }
		int EventsReceived { get; }
		int EventsEstimated { get; }
	}

	public interface IEpgDecoder
	{
		/// <summary>
		/// Path of the database file the decoded events are written to.
		/// </summary>
		string ConnectionString { get; set; }
		void Start(tagEpgContent content, EpgServices services);
		void Stop();
		IEpgStatus Status { get; }
	}

	/// <summary>
	/// Services the host hands to the decoder; the decoder calls none of them.
	/// </summary>
	public interface EpgServices
	{
	}

	public class EpgServicesClass : EpgServices
	{
	}
}

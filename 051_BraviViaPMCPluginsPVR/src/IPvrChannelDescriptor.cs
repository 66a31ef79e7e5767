using System;
using System.Collections;
using Interop.TaldeVel;
using BraviVia.PMC.Base.MediaItems;

namespace BraviVia.PMC.Plugins.PVR
{
	/// <summary>
	/// An object that identifies a channel.
	/// </summary>
	public interface IPvrChannelDescriptor : IChannelDescriptor
	{
		/// <summary>
		/// The PVR controller.
		/// </summary>
		PvrComponent PvrComponent{get;}
		/// <summary>
		/// PvrChannelManagerListItemObjectID object that is a uniqe identifier for this channel.
		/// This tuple should have a unique value for every physical object in the channel database. 
		/// This would be an equivalent to ... ( SID, TSID, NID, CNID, Transport stream DataKey )
		/// </summary>
		PvrChannelManagerListItemObjectID PvrId{get; set;}
		/// <summary>
		/// The runtime component id.
		/// </summary>
		Guid RuntimeComponentId{get; set;}
		/// <summary>
		/// Device name.
		/// </summary>
		string DeviceName{get; set;}
		/// <summary>
		/// Languages.
		/// </summary>
		string Languages{get; set;}
		/// <summary>
		/// Antenna index.
		/// </summary>
		int AntennaIndex{get; set;}
		/// <summary>
		/// Get or set frequency.
		/// </summary>
		int Frequency{get; set;}
		/// <summary>
		/// Signals if the configuration utilized when scanning the channel is not pure. 
		/// Crippled configurations being apply settings, scan audio/video only signal, and channels with no usable data.
		/// </summary>
		bool IsCalibrationChannel{get;}
		/// <summary>
		/// Get or set the scrambled flag.
		/// </summary>
		bool Scrambled{get; set;}
		/// <summary>
		/// The channel.
		/// </summary>
		Channel Channel{get;}
		
		/// <summary>
		/// Assign the relevant playback information and commit the changes to mediamanagement.
		/// This will also result in players waiting for the media item change with 
		/// the new information being queued to playback.
		/// </summary>
		void Commit();
		/// <summary>
		/// Comparator.
		/// </summary>
		/// <param name="cd">The PvrChannelDescriptor to check equality with.</param>
		/// <returns>true if equal</returns>
		bool IsEqual( IPvrChannelDescriptor cd );
		/// <summary>
		/// Update the PVR descriptor with the information from the PVR playback settings iterator.
		/// </summary>
		/// <param name="information">A reference to a IPVRPlaybackSettings iterator object.
		/// It must contain info about the VideoPID, VideoStreamType, AudioStreamTypes, 
		/// TransportStreamID, SID and FoundDVBSIInfo.
		/// 
		/// TransportStreamID,
		/// NetworkID and
		/// SID must actually be equal to the PvrId.
		/// </param>
		/// It will also add the following members to the channel descriptors info
		/// TransportStreamData,
		/// VideoStreamType,
		/// VideoPID,
		/// AudioStreamList ( Array of AudioStreamInfo objects )
		/// <remarks>The Changedt fields will (if they are inequal to the existing values) result in the scheduler
		/// queueing a SchedulerTaskStateChange which will cause all players waiting for a channel change with the new
		/// info and any players playing this content.</remarks>
		void UpdatePlaybackInformation(Hashtable information);

		/// <summary>
		/// EPG supported type(s).
		/// </summary>
		PMC.Base.MediaItems.EPGDataAvailabilty EPGSupported { get; set; }

		/// <summary>
		/// Gets a unique key for this channel
		/// </summary>
		/// <returns>String containing text to be used for equality comparison</returns>
		string CreateHashkey();
	}
}

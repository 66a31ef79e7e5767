using System;
using System.ComponentModel.Design;
using System.Security.Permissions;					// Code Access Permissions
using System.Security.Policy;						// Security Policy
using System.Security.Principal;					// Identity
using System.Windows.Forms;

using BraviVia.PMC;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.EPG;
//using BraviVia.PMC.Base.Scheduler; // declared nowhere: BraviVia.PMC.Base.Schedule, used here too
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Base.Player;
using BraviVia.PMC.Base.Teletext;
using BraviVia.PMC.Base.IPC;
//using BraviVia.PMC.Base.Scheduler.Tasks; // declared nowhere, and nothing in this file uses it
//using BraviVia.PMC.Base.EPG.Matchmaking; // declared nowhere, and nothing in this file uses it
using BraviVia.PMC.Base.Record;
using Interop.TaldeVel;
using Interop.PcleEpgDecoderLib;
using BraviVia.PMC.Plugins.PVR.Configuration;
using BraviVia.PMC.Licensing;

namespace BraviVia.PMC.Plugins.PVR
{
	/// <summary>
	/// Enumeration for PVR busy state.
	/// </summary>
	[Flags]
	public enum PvrComponentBusyState
	{
		/// <summary>
		/// Idle.
		/// </summary>
		Idle = 0,
		/// <summary>
		/// Inactive Player.
		/// </summary>
		InactivePlayer = 1,
		/// <summary>
		/// Teletext decoder.
		/// </summary>
		TeletextDecoding = 2,
		/// <summary>
		/// EPG decoder.
		/// </summary>
		EPGDecoder = 4,
		/// <summary>
		/// Active Player.
		/// </summary>
		ActivePlayer = 8,
		/// <summary>
		/// Recording.
		/// </summary>
		Recording = 16
	}

	/// <summary>
	/// Enumeration for select mode for scan.
	/// </summary>
	public enum PvrTunerScanMode
	{
		/// <summary>
		/// Normal scan mode.
		/// </summary>
		Normal,
		/// <summary>
		/// Calibration scan mode.
		/// </summary>
		Calibration
	}
	
	#region PvrTunerChannelFoundEventHandler
	/// <summary>
	/// PVR tuner channel found event handler.
	/// </summary>
	public delegate void PvrTunerChannelFoundEventHandler(object sender, PvrTunerChannelFoundEventArgs e);
	#endregion
	#region PvrTunerScanTickEventHandler
	/// <summary>
	/// PVR tuner scan tick event handler.
	/// </summary>
	public delegate void PvrTunerScanTickEventHandler(object sender, PvrTunerScanTickEventArgs e);
	#endregion

	#region PvrComponentPriority enumeration
	/// <summary>
	/// Enumeration for PVR component priority.
	/// </summary>
	public enum PvrComponentPriority
	{
		/// <summary>Pvr recording device time shift player.</summary>
		Lowest = 0,

		/// <summary>An inactive player (i.e. Player.ActiveItemSet == false)</summary>
		Low = 1,
		/// <summary>An inactive player that is marked as MediaItem.FetchPriority == MediaPriority.SlightlyDelayed </summary>
		BelowNormal = 2,
		/// <summary>A standard (non slower or faster that bitrate) active pvr player</summary>
		Normal = 3,

		/// <summary>Pvr Teletext Decoder</summary>
		AboveNormal = 4,

		/// <summary>Pvr EPG Decoder</summary>
		High = 5,

		/// <summary>An active pvr player with one player item set for faster that bitrate playback.</summary>
		Highest = 6,

		/// <summary>Non busy pvr component</summary>
		Idle = Lowest,

		/// <summary>An inactive player (i.e. Player.ActiveItemSet == false)</summary>
		InactivePlayer = Low,
		/// <summary>Pvr Teletext Decoder</summary> 
		TeletextDecoder = BelowNormal,
		/// <summary>Pvr EPG Decoder</summary>
		EPGDecoder = Normal,
		/// <summary>A standard (non slower or faster that bitrate) active pvr player</summary>
		ActivePlayer = High,
		/// <summary>A pvr recording device</summary>
		Recorder = Highest
	}
	#endregion
	#region PvrComponentUpdateStateType enumeration
	/// <summary>
	/// Enumeration for pvr component update state type.
	/// </summary>
	public enum PvrComponentUpdateStateType
	{
		/// <summary>
		/// Verify state of component.
		/// </summary>
		Verify,
		/// <summary>
		/// Disable state of component.
		/// </summary>
		Disable,
		/// <summary>
		/// Enable state of component.
		/// </summary>
		Enable
	}
	#endregion
	#region ServiceType enumeration
	/// <summary>
	/// Enumeration for service type.
	/// </summary>
	public enum ServiceType
	{
		/// <summary>
		/// Reserved.
		/// </summary>
		servReserved = 0,
		/// <summary>
		/// Digital television.
		/// </summary>
		servDigitalTelevision = 0x1,
		/// <summary>
		/// Digital radio.
		/// </summary>
		servDigitalRadio = 0x2,
		/// <summary>
		/// Teletext.
		/// </summary>
		servTeletext = 0x3,
		/// <summary>servNearVideoOnDemandReference.</summary>
		servNearVideoOnDemandReference = 0x4,
		/// <summary>servNearVideoOnDemandTimeShifted.</summary>
		servNearVideoOnDemandTimeShifted = 0x5,
		/// <summary>
		/// Mosaic.
		/// </summary>
		servMosaic = 0x6,
		/// <summary>
		/// PAL coded signal.
		/// </summary>
		servPALCodedSignal = 0x7,
		/// <summary>
		/// SECAM coded signal.
		/// </summary>
		servSECAMCodedSignal = 0x8,
		/// <summary>
		/// D/D2-Mac.
		/// </summary>
		servD_D2_MAC = 0x9,
		/// <summary>
		/// FM radio.
		/// </summary>
		servFMRadio = 0xA,
		/// <summary>
		/// NTSC coded signal.
		/// </summary>
		servNTSCCodedSignal = 0xB,
		/// <summary>
		/// Data broadcast.
		/// </summary>
		servDataBroadcast = 0xC,
		/// <summary>
		/// Common interface usage.
		/// </summary>
		servCommonInterfaceUsage = 0xD,
		/// <summary>
		/// RCS map.
		/// </summary>
		servRCSMap = 0xE,
		/// <summary>
		/// RCS FLS.
		/// </summary>
		servRCSFLS = 0xF,
		/// <summary>
		/// DVB MHP.
		/// </summary>
		servDvbMhp = 0x10,
		/// <summary>
		/// MPEG-2 HD digital television.
		/// </summary>
		servMpeg2HD_DigitalTelevision = 0x11,
		/// <summary>
		/// AC-SD digital television.
		/// </summary>
		servACSD_DigitalTelevision = 0x16,
		/// <summary>
		/// AC-SD near video on demand time shifted.
		/// </summary>
		servACSD_NearVideoOnDemandTimeShifted  = 0x17,
		/// <summary>
		/// AC-SD near video on demand reference.
		/// </summary>
		servACSD_NearVideoOnDemandReference  = 0x18,
		/// <summary>
		/// AC-HD digital television.
		/// </summary>
		servACHD_DigitalTelevision  = 0x19,
		/// <summary>
		/// AC-HD near video on demand time shifted.
		/// </summary>
		servACHD_NearVideoOnDemandTimeShifted = 0x1A,
		/// <summary>
		/// AC-HD near video on demand reference.
		/// </summary>
		servACHD_NearVideoOnDemandReference = 0x1B,
		/// <summary>
		/// Undefined.
		/// </summary>
		servUndefined = 0x80,
		//ISO-DES-ITU-MUX-0160-MPA1L2-INTARIC
		servMpeg1L2Radio = 0x88,
		//ISO-DES-ITU-MUX-0150-MPVMP-INTARIC
		servMpeg2MpMlSDTV = 0x90,
		//ISO-DES-ITU-MUX-0155-MPVMP-INTARIC
		servMpeg2MpHlHDTV = 0x98
	}
	#endregion
	#region Polarisation enumeration
	/// <summary>
	/// Enumeration of satellite polarisation type.
	/// </summary>
	public enum Polarisation
	{
		/// <summary>BDA_POLARISATION_NOT_SET</summary>
		BDA_POLARISATION_NOT_SET = -1,
		/// <summary>BDA_POLARISATION_NOT_DEFINED</summary>
		BDA_POLARISATION_NOT_DEFINED = 0,
		/// <summary>BDA_POLARISATION_LINEAR_H</summary>
		BDA_POLARISATION_LINEAR_H,
		/// <summary>BDA_POLARISATION_LINEAR_V</summary>
		BDA_POLARISATION_LINEAR_V,
		/// <summary>BDA_POLARISATION_CIRCULAR_L</summary>
		BDA_POLARISATION_CIRCULAR_L,
		/// <summary>BDA_POLARISATION_CIRCULAR_R</summary>
		BDA_POLARISATION_CIRCULAR_R,
		/// <summary>BDA_POLARISATION_MAX</summary>
		BDA_POLARISATION_MAX
	}
	#endregion
	#region DiSEqCType enumeration
	/// <summary>
	/// Enumeration of DiSEqC type.
	/// </summary>
	public enum DiSEqCType
	{
		/// <summary>
		/// Positioner A Standard A.
		/// </summary>
		PosAOptA = 0,
		/// <summary>
		/// Positioner B Standard A.
		/// </summary>
		PosBOptA,
		/// <summary>
		/// Positioner A Standard B.
		/// </summary>
		PosAOptB = 256,
		/// <summary>
		/// Positioner B Standard B.
		/// </summary>
		PosBOptB
	};
	#endregion
}

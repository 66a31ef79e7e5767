/*
 * Read-only description of a tuned channel, gathered into one object. Names, standards and modes
 * come as strings, the broadcast kind as SignalType, and the logo as an Image. Numeric tuning and
 * reception figures come as IChannelInfoValue, which pairs each number with its own availability
 * flag.
 */
using System.Drawing;

namespace LORRETOR.Typedefs
{
	public interface IChannelInfo
	{
		string ChannelName { get; }
		int Frequency { get; }
		string CountryName { get; }
		int CountryCode { get; }
		string AudioMode { get; }

		SignalType SignalType { get; }
		string DeviceName { get; }
		string BandName { get; }

		string TvStandard { get; }
		bool Scrambled { get; }
		string SatelliteName { get; }

		/// <summary>
		/// Before using Value on these numeric fields, a caller checks IsAvailable, because a
		/// channel may not supply every figure.
		/// </summary>
		IChannelInfoValue ServiceId { get; }
		IChannelInfoValue OriginalNetworkId { get; }
		IChannelInfoValue TransportStreamId { get; }
		IChannelInfoValue SignalStrength { get; }
		IChannelInfoValue SignalQuality { get; }
		IChannelInfoValue AntennaIndex { get; }

		Image ChannelLogo { get; }
		IChannelInfoValue VideoPid { get; }
		IChannelInfoValue AudioPid { get; }
		IChannelInfoValue TeletextPid { get; }
		IChannelInfoValue SymbolRate { get; }

		string Language { get; }
		string CompletePipName { get; }
		IChannelInfoValue Polarisation { get; }
		IChannelInfoValue CNID { get; }

		/// <summary>
		/// The `new` ToString re-declares object.ToString on the interface, and a class's public
		/// ToString satisfies it.
		/// </summary>
		new string ToString();
	}
}

/*
 * Defines the integer enumerations that name antenna kinds and connector kinds, and the property
 * keys for channel lists, channels, connectors and the DVB decompressor. Members are listed
 * alphabetically, not by value, so their order here says nothing about numeric order.
 */
namespace Interop.TaldeVel
{
    /// <summary>
    /// anttypeUnknown is 0, so an _AntennaType field left at its default reads as unknown.
    /// </summary>
    public enum _AntennaType
    {
        anttypeCable = 4,
        anttypeFMRadio = 5,
        anttypeRoof = 1,
        anttypeRoomActive = 2,
        anttypeRoomPassive = 3,
        anttypeSatellite = 6,
        anttypeUnknown = 0
    }

    /// <summary>
    /// Channel list keys sit in the 0x1000 range: 0x10xx for the list itself and 0x110x for LNB
    /// data, which keeps them apart from channel keys.
    /// </summary>
    public enum _ChannelListProperty
    {
        propChannelListCountryCode = 0x1010,
        propChannelListId = 0x1000,
        propChannelListLnb = 0x1102,
        propChannelListLnbId = 0x1101,
        propChannelListLnbListId = 0x1100,
        propChannelListMaxChannelId = 0x1003,
        propChannelListName = 0x1002,
        propChannelListSatellite = 0x1011,
        propChannelListTunerType = 0x1001
    }

    /// <summary>
    /// Channel keys occupy 0x2000 upwards, grouped by the second hex digit: 0x20xx for general and
    /// tuning values, 0x21xx for LNB and DiSEqC details (though LNB identifiers also appear at
    /// 0x2046 to 0x2048), 0x22xx for country and video standard, 0x23xx for signal quality and
    /// strength, and 0x24xx for frequency limits.
    /// </summary>
    public enum _ChannelProperty
    {
        propChannelBandwidth = 0x2040,
        propChannelChannelListId = 0x2001,
        propChannelCountryCode = 0x2202,
        propChannelCountryName = 0x2203,
        propChannelCountryNetworkId = 0x2201,
        propChannelFrequency = 0x2005,
        propChannelGuardInterval = 0x2043,
        propChannelHAlpha = 0x2044,
        propChannelId = 0x2000,
        propChannelInnerFecMethod = 0x2030,
        propChannelInnerFecRate = 0x2031,
        propChannelLnb = 0x2048,
        propChannelLnbChannelListId = 0x2113,
        propChannelLnbDiSEqCCmd = 0x2105,
        propChannelLnbDiSEqCPosOpt = 0x2110,
        propChannelLnbDiSEqCRepeat = 0x2106,
        propChannelLnbDiSEqCVersion = 0x2104,
        propChannelLnbEastWest = 0x2112,
        propChannelLnbHighFrequency = 0x2107,
        propChannelLnbId = 0x2047,
        propChannelLnbListId = 0x2046,
        propChannelLnbLowFrequency = 0x2108,
        propChannelLnbOrbitalPosition = 0x2111,
        propChannelLnbSwitchFrequency = 0x2109,
        propChannelLpInnerFecMethod = 0x2041,
        propChannelLpInnerFecRate = 0x2042,
        propChannelMaxFrequency = 0x2401,
        propChannelMediaStreams = 0x2004,
        propChannelMinFrequency = 0x2400,
        propChannelModulation = 0x2034,
        propChannelName = 0x2003,
        propChannelNetworkId = 0x2011,
        propChannelOriginalNetworkId = 0x2012,
        propChannelOuterFecMethod = 0x2032,
        propChannelOuterFecRate = 0x2033,
        propChannelPcrPid = 0x2016,
        propChannelPmtPid = 0x2015,
        propChannelPolarisation = 0x2045,
        propChannelSatellite = 0x2103,
        propChannelScrambled = 0x2020,
        propChannelServiceId = 0x2010,
        propChannelServiceType = 0x2014,
        propChannelSignalQuality = 0x2300,
        propChannelSignalStrength = 0x2301,
        propChannelSymbolRate = 0x2035,
        propChannelTeletextCache = 0x2006,
        propChannelTransportStreamId = 0x2013,
        propChannelTunerType = 0x2002,
        propChannelValid = 0x2007,
        propChannelVideoStandard = 0x2200
    }

    /// <summary>
    /// Connector keys run from 1 to 7 with no gaps, unlike the list and channel keys.
    /// </summary>
    public enum _ConnectorProperty
    {
        propConnectorAmplified = 7,
        propConnectorAntennaType = 5,
        propConnectorCanAmplify = 6,
        propConnectorConnectorType = 4,
        propConnectorDeviceBoard = 2,
        propConnectorDeviceClass = 1,
        propConnectorDeviceConnector = 3
    }

    /// <summary>
    /// cnctUnknown is 0, the default for an unset _ConnectorType.
    /// </summary>
    public enum _ConnectorType
    {
        cnctCoaxFemale = 2,
        cnctCoaxMale = 1,
        cnctFSeries = 3,
        cnctUnknown = 0
    }

    /// <summary>
    /// Decompressor keys start at 0, so an unset key reads as propDvbDecompressorMediaStreams.
    /// </summary>
    public enum _DvbDecompressorProperty
    {
        propDvbDecompressorMediaStreams = 0,
        propDvbDecompressorPreferDXVA = 2,
        propDvbDecompressorPreferSPDIF = 1
    }
}

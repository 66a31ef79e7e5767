/*
 * Provides editors for four kinds of PVR channel descriptors (analog TV, DVB-S, DVB-T and FM
 * radio), each deriving from PvrChannelDescriptorEditor and bound to one PvrComponent and antenna
 * index. Each editor builds new descriptors through its two Create overloads: one copies an
 * existing descriptor, and the other initializes a fresh one against the component with preset
 * defaults. Each editor's typed properties read and write the inherited
 * _temporaryChannelDescriptor, casting it to that editor's descriptor class. The analog, DVB-S and
 * DVB-T editors override ChannelDescriptor so that only their own descriptor type is passed to the
 * base setter.
 */
using BraviVia.PMC.Base.MediaItems;

namespace BraviVia.PMC.Plugins.PVR
{
	/// <summary>
	/// Editor for analog TV channels, adding frequency, country code and video standard to the base
	/// editor.
	/// </summary>
	public class AnalogPvrChannelDescriptorEditor : PvrChannelDescriptorEditor
	{
		public AnalogPvrChannelDescriptorEditor(PvrComponent pvrComponent, int antennaIndex) : base(pvrComponent, antennaIndex)
		{
		}

		/// <summary>
		/// Narrows copyFrom with an as-cast, so a descriptor of any other class reaches the copy
		/// constructor as null rather than throwing here.
		/// </summary>
		public override IChannelDescriptor Create(IChannelDescriptor copyFrom)
		{
			return new AnalogTVPvrChannelDescriptor(copyFrom as AnalogTVPvrChannelDescriptor);
		}

		/// <summary>
		/// Builds a new analog descriptor: it is initialized against the component, then given the
		/// fixed frequency 515000 and no video standard. The country code is copied from the
		/// antenna's scan settings when a finder exists.
		/// </summary>
		public override IChannelDescriptor Create()
		{
			AnalogTVPvrChannelDescriptor result = new AnalogTVPvrChannelDescriptor();
			result.Initialize(PvrComponent);

			result.Frequency = 515000;
			result.VideoStandard = Interop.TaldeVel.tagAnalogVideoStandard.AnalogVideo_None;

			// The as-cast makes finder null when the component returns a finder of another class.
			// The country code is then left at whatever Initialize produced.
			ChannelFinder finder = PvrComponent.GetChannelFinder(AntennaIndex) as ChannelFinder;
			if ((finder != null) && (finder.Settings != null))
				result.CountryCode = (finder.Settings as Configuration.DefaultScanSettings).CountryCode;

			return result;
		}

		public override IChannelDescriptor ChannelDescriptor
		{
			get { return base.ChannelDescriptor; }
			// Values that are not AnalogTVPvrChannelDescriptor, including null, are dropped
			// silently and the current descriptor stays in place.
			set
			{
				if (value is AnalogTVPvrChannelDescriptor)
					base.ChannelDescriptor = value;
			}
		}

		/// <summary>
		/// Frequency is reached through the base descriptor type, so unlike the members below it
		/// needs no cast.
		/// </summary>
		public int Frequency
		{
			get { return _temporaryChannelDescriptor.Frequency; }
			set { _temporaryChannelDescriptor.Frequency = value; }
		}

		/// <summary>
		/// This and VideoStandard assume the temporary descriptor is an
		/// AnalogTVPvrChannelDescriptor; otherwise the as-cast gives null and access throws
		/// NullReferenceException.
		/// </summary>
		public Properties.CountryCode CountryCode
		{
			get { return (_temporaryChannelDescriptor as AnalogTVPvrChannelDescriptor).CountryCode; }
			set { (_temporaryChannelDescriptor as AnalogTVPvrChannelDescriptor).CountryCode = value; }
		}

		public Interop.TaldeVel.tagAnalogVideoStandard VideoStandard
		{
			get { return (_temporaryChannelDescriptor as AnalogTVPvrChannelDescriptor).VideoStandard; }
			set { (_temporaryChannelDescriptor as AnalogTVPvrChannelDescriptor).VideoStandard = value; }
		}
	}

	/// <summary>
	/// Editor for DVB-S channels; besides the descriptor fields, it keeps a DiSEqC selection that
	/// lives on the editor itself.
	/// </summary>
	public class DVBSPvrChannelDescriptorEditor : PvrChannelDescriptorEditor
	{
		/// <summary>
		/// Held only by this editor and not written into any descriptor; it is set by Create and by
		/// the DiSEqCType property.
		/// </summary>
		private DiSEqCType _diseqType;

		public DVBSPvrChannelDescriptorEditor(PvrComponent pvrComponent, int antennaIndex) : base(pvrComponent, antennaIndex)
		{
		}

		public override IChannelDescriptor Create(IChannelDescriptor copyFrom)
		{
			return new DVBSPvrChannelDescriptor(copyFrom as DVBSPvrChannelDescriptor);
		}

		/// <summary>
		/// Resets the editor's DiSEqC choice to PosAOptA as a side effect, so calling Create
		/// discards any earlier selection. The new descriptor is given frequency 515000, zeroed
		/// service, transport stream and network ids, and an undefined polarisation. No country
		/// code is applied.
		/// </summary>
		public override IChannelDescriptor Create()
		{
			DVBSPvrChannelDescriptor result = new DVBSPvrChannelDescriptor();
			_diseqType = DiSEqCType.PosAOptA;
			result.Initialize(PvrComponent);

			result.Frequency = 515000;
			result.ServiceId = 0;
			result.TransportStreamId = 0;
			result.OriginalNetworkId = 0;
			result.Polarisation = Polarisation.BDA_POLARISATION_NOT_DEFINED;

			return result;
		}

		public override IChannelDescriptor ChannelDescriptor
		{
			get { return base.ChannelDescriptor; }
			set
			{
				// Only DVBSPvrChannelDescriptor values reach the base setter; anything else is
				// ignored without error.
				if (value is DVBSPvrChannelDescriptor)
					base.ChannelDescriptor = value;
			}
		}

		public MediaItemType MediaType
		{
			get { return _temporaryChannelDescriptor.MediaType; }
			set { _temporaryChannelDescriptor.MediaType = value; }
		}

		/// <summary>
		/// Reads and writes only _diseqType, so changing it does not touch the descriptor being
		/// edited.
		/// </summary>
		public DiSEqCType DiSEqCType
		{
			get { return _diseqType; }
			set { _diseqType = value; }
		}

		public int Frequency
		{
			get { return _temporaryChannelDescriptor.Frequency; }
			set { _temporaryChannelDescriptor.Frequency = value; }
		}

		/// <summary>
		/// These DVB-S fields cast the temporary descriptor with as; they require it to be a
		/// DVBSPvrChannelDescriptor, or every access throws.
		/// </summary>
		public int TransportStreamId
		{
			get { return (_temporaryChannelDescriptor as DVBSPvrChannelDescriptor).TransportStreamId; }
			set { (_temporaryChannelDescriptor as DVBSPvrChannelDescriptor).TransportStreamId = value; }
		}

		public int ServiceId
		{
			get { return (_temporaryChannelDescriptor as DVBSPvrChannelDescriptor).ServiceId; }
			set { (_temporaryChannelDescriptor as DVBSPvrChannelDescriptor).ServiceId = value; }
		}

		public int OriginalNetworkId
		{
			get { return (_temporaryChannelDescriptor as DVBSPvrChannelDescriptor).OriginalNetworkId; }
			set { (_temporaryChannelDescriptor as DVBSPvrChannelDescriptor).OriginalNetworkId = value; }
		}

		public int PMTPID
		{
			get { return (_temporaryChannelDescriptor as DVBSPvrChannelDescriptor).PMTPID; }
			set { (_temporaryChannelDescriptor as DVBSPvrChannelDescriptor).PMTPID = value; }
		}

		public int VideoPID
		{
			get { return (_temporaryChannelDescriptor as DVBSPvrChannelDescriptor).VideoPID; }
			set { (_temporaryChannelDescriptor as DVBSPvrChannelDescriptor).VideoPID = value; }
		}

		public int AudioPID
		{
			get { return (_temporaryChannelDescriptor as DVBSPvrChannelDescriptor).AudioPID; }
			set { (_temporaryChannelDescriptor as DVBSPvrChannelDescriptor).AudioPID = value; }
		}

		public int TeletextPID
		{
			get { return (_temporaryChannelDescriptor as DVBSPvrChannelDescriptor).TeletextPID; }
			set { (_temporaryChannelDescriptor as DVBSPvrChannelDescriptor).TeletextPID = value; }
		}

		public int SymbolRate
		{
			get { return (_temporaryChannelDescriptor as DVBSPvrChannelDescriptor).SymbolRate; }
			set { (_temporaryChannelDescriptor as DVBSPvrChannelDescriptor).SymbolRate = value; }
		}

		public Polarisation Polarisation
		{
			get { return (_temporaryChannelDescriptor as DVBSPvrChannelDescriptor).Polarisation; }
			set { (_temporaryChannelDescriptor as DVBSPvrChannelDescriptor).Polarisation = value; }
		}
	}

	/// <summary>
	/// Editor for DVB-T channels; it exposes the DVB ids, PIDs and bandwidth, plus a country code
	/// taken from scan settings.
	/// </summary>
	public class DVBTPvrChannelDescriptorEditor : PvrChannelDescriptorEditor
	{
		public DVBTPvrChannelDescriptorEditor(PvrComponent pvrComponent, int antennaIndex) : base(pvrComponent, antennaIndex)
		{
		}

		public override IChannelDescriptor Create(IChannelDescriptor copyFrom)
		{
			return new DVBTPvrChannelDescriptor(copyFrom as DVBTPvrChannelDescriptor);
		}

		/// <summary>
		/// Same default pattern as DVB-S, adding BandWidth 0, and taking the country code from the
		/// antenna's DefaultScanSettings when a finder with settings exists. There is no DiSEqC
		/// state here.
		/// </summary>
		public override IChannelDescriptor Create()
		{
			DVBTPvrChannelDescriptor result = new DVBTPvrChannelDescriptor();
			result.Initialize(PvrComponent);

			result.Frequency = 515000;
			result.ServiceId = 0;
			result.TransportStreamId = 0;
			result.OriginalNetworkId = 0;
			result.BandWidth = 0;

			ChannelFinder finder = PvrComponent.GetChannelFinder(AntennaIndex) as ChannelFinder;
			if ((finder != null) && (finder.Settings != null))
				result.CountryCode = (finder.Settings as Configuration.DefaultScanSettings).CountryCode;

			return result;
		}

		public override IChannelDescriptor ChannelDescriptor
		{
			get { return base.ChannelDescriptor; }
			set
			{
				// Silently ignores values that are not DVBTPvrChannelDescriptor.
				if (value is DVBTPvrChannelDescriptor)
					base.ChannelDescriptor = value;
			}
		}

		public MediaItemType MediaType
		{
			get { return _temporaryChannelDescriptor.MediaType; }
			set { _temporaryChannelDescriptor.MediaType = value; }
		}

		public int Frequency
		{
			get { return _temporaryChannelDescriptor.Frequency; }
			set { _temporaryChannelDescriptor.Frequency = value; }
		}

		/// <summary>
		/// From here on, each property casts to DVBTPvrChannelDescriptor and throws if the
		/// temporary descriptor is a different class.
		/// </summary>
		public Properties.CountryCode CountryCode
		{
			get { return (_temporaryChannelDescriptor as DVBTPvrChannelDescriptor).CountryCode; }
			set { (_temporaryChannelDescriptor as DVBTPvrChannelDescriptor).CountryCode = value; }
		}

		public int TransportStreamId
		{
			get { return (_temporaryChannelDescriptor as DVBTPvrChannelDescriptor).TransportStreamId; }
			set { (_temporaryChannelDescriptor as DVBTPvrChannelDescriptor).TransportStreamId = value; }
		}

		public int ServiceId
		{
			get { return (_temporaryChannelDescriptor as DVBTPvrChannelDescriptor).ServiceId; }
			set { (_temporaryChannelDescriptor as DVBTPvrChannelDescriptor).ServiceId = value; }
		}

		public int OriginalNetworkId
		{
			get { return (_temporaryChannelDescriptor as DVBTPvrChannelDescriptor).OriginalNetworkId; }
			set { (_temporaryChannelDescriptor as DVBTPvrChannelDescriptor).OriginalNetworkId = value; }
		}

		public int PMTPID
		{
			get { return (_temporaryChannelDescriptor as DVBTPvrChannelDescriptor).PMTPID; }
			set { (_temporaryChannelDescriptor as DVBTPvrChannelDescriptor).PMTPID = value; }
		}

		public int VideoPID
		{
			get { return (_temporaryChannelDescriptor as DVBTPvrChannelDescriptor).VideoPID; }
			set { (_temporaryChannelDescriptor as DVBTPvrChannelDescriptor).VideoPID = value; }
		}

		public int AudioPID
		{
			get { return (_temporaryChannelDescriptor as DVBTPvrChannelDescriptor).AudioPID; }
			set { (_temporaryChannelDescriptor as DVBTPvrChannelDescriptor).AudioPID = value; }
		}

		public int TeletextPID
		{
			get { return (_temporaryChannelDescriptor as DVBTPvrChannelDescriptor).TeletextPID; }
			set { (_temporaryChannelDescriptor as DVBTPvrChannelDescriptor).TeletextPID = value; }
		}

		public int BandWidth
		{
			get { return (_temporaryChannelDescriptor as DVBTPvrChannelDescriptor).BandWidth; }
			set { (_temporaryChannelDescriptor as DVBTPvrChannelDescriptor).BandWidth = value; }
		}
	}

	/// <summary>
	/// Editor for FM radio channels, limited to frequency and country code. It keeps the inherited
	/// ChannelDescriptor property without a type filter of its own.
	/// </summary>
	public class FMRadioPvrChannelDescriptorEditor : PvrChannelDescriptorEditor
	{
		public FMRadioPvrChannelDescriptorEditor(PvrComponent pvrComponent, int antennaIndex) : base(pvrComponent, antennaIndex)
		{
		}

		public override IChannelDescriptor Create(IChannelDescriptor copyFrom)
		{
			return new FMRadioPvrChannelDescriptor(copyFrom as FMRadioPvrChannelDescriptor);
		}

		/// <summary>
		/// Initializes a fresh descriptor with frequency 515000 and, when a finder with settings is
		/// found for this antenna, its scan country code.
		/// </summary>
		public override IChannelDescriptor Create()
		{
			FMRadioPvrChannelDescriptor result = new FMRadioPvrChannelDescriptor();
			result.Initialize(PvrComponent);

			result.Frequency = 515000;

			ChannelFinder finder = PvrComponent.GetChannelFinder(AntennaIndex) as ChannelFinder;
			if ((finder != null) && (finder.Settings != null))
				result.CountryCode = (finder.Settings as Configuration.DefaultScanSettings).CountryCode;

			return result;
		}

		public int Frequency
		{
			get { return _temporaryChannelDescriptor.Frequency; }
			set { _temporaryChannelDescriptor.Frequency = value; }
		}

		/// <summary>
		/// Requires the temporary descriptor to be an FMRadioPvrChannelDescriptor; because this
		/// editor adds no type check on ChannelDescriptor, that depends on what the base accepts.
		/// </summary>
		public Properties.CountryCode CountryCode
		{
			get { return (_temporaryChannelDescriptor as FMRadioPvrChannelDescriptor).CountryCode; }
			set { (_temporaryChannelDescriptor as FMRadioPvrChannelDescriptor).CountryCode = value; }
		}
	}
}

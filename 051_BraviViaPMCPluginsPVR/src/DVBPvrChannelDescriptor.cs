/*
 * Describes DVB channels: an abstract base holding the service, transport stream and network ids
 * plus the PIDs, and DVB-T and DVB-S subclasses that add their own tuning values. Reading from an
 * IGetSetParamDisp always calls the base first and then fetches each own field. Copying from
 * another descriptor copies the subclass fields first and calls base last. Writing to an
 * IGetSetParamDisp also calls the base first. Setters of tuning values change the field, set the
 * inherited _updatePVRChannel flag and fire a property change only when the value differs. The
 * PIDs and the satellite name use plain setters. The Persistent attributes mark which properties
 * are stored.
 */
using System;

using BraviVia.OOF;
using Interop.TaldeVel;

namespace BraviVia.PMC.Plugins.PVR
{
	/// <summary>
	/// A digital (DVB) channel: a service of a transport stream, identified by its service,
	/// transport stream and original network ids. Equality, the hash key and the EPG key use
	/// those three ids. The PIDs are kept with the descriptor.
	/// </summary>
	public abstract class DVBPvrChannelDescriptor : PvrChannelDescriptor
	{
		/// <summary>
		/// All ids and PIDs are 0 until read, copied or set.
		/// </summary>
		private int _serviceId = 0;
		private int _transportStreamId = 0;
		private int _originalNetworkId = 0;
		private int _pmtPid = 0;
		private int _videoPid = 0;
		private int _audioPid = 0;
		private int _teletextPid = 0;

		#region constructors

		public DVBPvrChannelDescriptor()
		{
		}

		public DVBPvrChannelDescriptor(PvrComponent pvrComponent) : base(pvrComponent)
		{
		}

		public DVBPvrChannelDescriptor(PvrComponent pvrComponent, IGetSetParamDisp paramDisp, PvrTunerScanMode scanMode) : base(pvrComponent, paramDisp, scanMode)
		{
		}

		public DVBPvrChannelDescriptor(PvrComponent pvrComponent, PvrChannelDescriptor cd) : base(pvrComponent, cd)
		{
		}

		#endregion constructors

		#region PvrChannelDescriptor

		/// <summary>
		/// The DVB fields are read one at a time. A field that cannot be read keeps its current
		/// value.
		/// </summary>
		public override void CopyFrom(IGetSetParamDisp paramDisp)
		{
			// The base reads the general channel fields before the DVB-specific ones are read.
			base.CopyFrom(paramDisp);

			// Passing the field by ref writes it directly, bypassing the setter, so reading does
			// not set _updatePVRChannel or fire property changes.
			try { paramDisp.GetLongParam((int)_ChannelProperty.propChannelServiceId, ref _serviceId); } catch {}
			try { paramDisp.GetLongParam((int)_ChannelProperty.propChannelTransportStreamId, ref _transportStreamId); } catch {}
			try { paramDisp.GetLongParam((int)_ChannelProperty.propChannelOriginalNetworkId, ref _originalNetworkId); } catch {}
			try { paramDisp.GetLongParam((int)_ChannelProperty.propChannelPmtPid, ref _pmtPid); } catch {}
			try
			{
				// The flag arrives as an integer; any nonzero value counts as scrambled.
				int scrambled = 0;
				paramDisp.GetLongParam((int)_ChannelProperty.propChannelScrambled, ref scrambled);
				this.Scrambled = scrambled != 0;
			}
			catch
			{
			}
		}

		/// <summary>
		/// The DVB fields are copied before base.CopyFrom, which marks the object as changed.
		/// </summary>
		public override void CopyFrom(PvrChannelDescriptor cd)
		{
			DVBPvrChannelDescriptor dvbcd = cd as DVBPvrChannelDescriptor;

			// When cd is not a DVB descriptor, only the general fields are copied, by the base
			// call below.
			if (dvbcd != null)
			{
				// Fields are assigned directly, so no property change fires for them; unlike the
				// parameter read, this also copies the video, audio and teletext PIDs.
				this._serviceId = dvbcd.ServiceId;
				this._transportStreamId = dvbcd.TransportStreamId;
				this._originalNetworkId = dvbcd.OriginalNetworkId;
				this._pmtPid = dvbcd.PMTPID;
				this._videoPid = dvbcd.VideoPID;
				this._audioPid = dvbcd.AudioPID;
				this._teletextPid = dvbcd.TeletextPID;
			}

			base.CopyFrom(cd);
		}

		public override void CopyTo(IGetSetParamDisp paramDisp)
		{
			base.CopyTo(paramDisp);

			// All four writes share one try, so if one throws, the writes after it are skipped;
			// for example, a failed ServiceId write also leaves the PMT PID unwritten.
			try
			{
				paramDisp.SetLongParam((int)_ChannelProperty.propChannelServiceId, this.ServiceId);
				paramDisp.SetLongParam((int)_ChannelProperty.propChannelTransportStreamId, this.TransportStreamId);
				paramDisp.SetLongParam((int)_ChannelProperty.propChannelOriginalNetworkId, this.OriginalNetworkId);
				paramDisp.SetLongParam((int)_ChannelProperty.propChannelPmtPid, this.PMTPID);
			}
			catch
			{
			}
		}

		public override void UpdatePlaybackInformation(System.Collections.Hashtable information)
		{
			base.UpdatePlaybackInformation(information);

			// Only the three ids are added; the PIDs do not appear in the playback information.
			this.AddPlaybackInformation(information, "ChannelDescriptor.DVB.ServiceId", this.ServiceId);
			this.AddPlaybackInformation(information, "ChannelDescriptor.DVB.TransportStreamId", this.TransportStreamId);
			this.AddPlaybackInformation(information, "ChannelDescriptor.DVB.OriginalNetworkId", this.OriginalNetworkId);
		}

		#endregion PvrChannelDescriptor

		#region Properties

		[PersistentAttributeADO]
		[PersistentAttributeFile]
		[PersistentAttributeWinReg]
		public int ServiceId
		{
			get { return this._serviceId; }
			set
			{
				// Assigning the current value does nothing, so no flag is set and no event fires.
				if (this._serviceId != value)
				{
					int oldvalue = this._serviceId;
					this._serviceId = value;
					this._updatePVRChannel = true;
					this.FirePropertyChange("ServiceId", oldvalue, value);
				}
			}
		}

		[PersistentAttributeADO]
		[PersistentAttributeFile]
		[PersistentAttributeWinReg]
		public int TransportStreamId
		{
			get { return this._transportStreamId; }
			set
			{
				if (this._transportStreamId != value)
				{
					int oldvalue = this._transportStreamId;
					this._transportStreamId = value;
					this._updatePVRChannel = true;
					this.FirePropertyChange("TransportStreamId", oldvalue, value);
				}
			}
		}

		[PersistentAttributeADO]
		[PersistentAttributeFile]
		[PersistentAttributeWinReg]
		public int OriginalNetworkId
		{
			get { return this._originalNetworkId; }
			set
			{
				if (this._originalNetworkId != value)
				{
					int oldvalue = this._originalNetworkId;
					this._originalNetworkId = value;
					this._updatePVRChannel = true;
					this.FirePropertyChange("OriginalNetworkId", oldvalue, value);
				}
			}
		}

		[PersistentAttributeADO]
		[PersistentAttributeFile]
		[PersistentAttributeWinReg]
		public int PMTPID
		{
			get { return this._pmtPid; }
			set
			{
				if (this._pmtPid != value)
				{
					int oldvalue = this._pmtPid;
					this._pmtPid = value;
					this._updatePVRChannel = true;
					this.FirePropertyChange("PMTPID", oldvalue, value);
				}
			}
		}

		[PersistentAttributeADO]
		[PersistentAttributeFile]
		[PersistentAttributeWinReg]
		public int VideoPID
		{
			get { return this._videoPid; }
			// Plain setter: changing a PID neither sets _updatePVRChannel nor fires a property
			// change.
			set { this._videoPid = value; }
		}

		[PersistentAttributeADO]
		[PersistentAttributeFile]
		[PersistentAttributeWinReg]
		public int AudioPID
		{
			get { return this._audioPid; }
			set { this._audioPid = value; }
		}

		[PersistentAttributeADO]
		[PersistentAttributeFile]
		[PersistentAttributeWinReg]
		public int TeletextPID
		{
			get { return this._teletextPid; }
			set { this._teletextPid = value; }
		}

		#endregion Properties

		#region IPvrChannelDescriptor

		public override bool IsEqual(IPvrChannelDescriptor cd)
		{
			DVBPvrChannelDescriptor dvbcd = cd as DVBPvrChannelDescriptor;
			// Only the three ids are compared; PIDs, frequency and name are ignored. A null or
			// non-DVB argument gives false. Because the cast is to the shared base, a DVB-T and a
			// DVB-S descriptor with the same ids compare equal.
			return (dvbcd != null) && (this.ServiceId == dvbcd.ServiceId) && (this.TransportStreamId == dvbcd.TransportStreamId) && (this.OriginalNetworkId == dvbcd.OriginalNetworkId);
		}

		/// <summary>
		/// For example, sid 28006, tsid 1079 and onid 1 give "28006:1079:1".
		/// </summary>
		public override string CreateHashkey()
		{
			// Uses the same three ids as IsEqual, so equal descriptors produce the same key.
			return this.ServiceId + ":" + this.TransportStreamId + ":" + this.OriginalNetworkId;
		}

		#endregion IPvrChannelDescriptor
	}

	/// <summary>
	/// A DVB-T channel adds the country of its channel table and the bandwidth of its
	/// multiplex.
	/// </summary>
	public class DVBTPvrChannelDescriptor : DVBPvrChannelDescriptor
	{
		/// <summary>
		/// Null until a country is read, copied or set; CopyTo and CountryCodeName handle the null
		/// case.
		/// </summary>
		private Properties.CountryCode _countryCode = null;
		private int _bandWidth = 0;

		#region constructors

		public DVBTPvrChannelDescriptor()
		{
		}

		public DVBTPvrChannelDescriptor(PvrComponent pvrComponent) : base(pvrComponent)
		{
		}

		/// <summary>
		/// Without an explicit mode the descriptor is built with PvrTunerScanMode.Normal.
		/// </summary>
		public DVBTPvrChannelDescriptor(PvrComponent pvrComponent, IGetSetParamDisp paramDisp) : this(pvrComponent, paramDisp, PvrTunerScanMode.Normal)
		{
		}

		public DVBTPvrChannelDescriptor(PvrComponent pvrComponent, IGetSetParamDisp paramDisp, PvrTunerScanMode scanMode) : base(pvrComponent, paramDisp, scanMode)
		{
		}

		/// <summary>
		/// The component is taken from cd, so cd must not be null.
		/// </summary>
		public DVBTPvrChannelDescriptor(PvrChannelDescriptor cd) : this(cd.PvrComponent, cd)
		{
		}

		public DVBTPvrChannelDescriptor(PvrComponent pvrComponent, PvrChannelDescriptor cd) : base(pvrComponent, cd)
		{
		}

		#endregion constructors

		#region PvrChannelDescriptor

		public override PvrChannelDescriptorObjectID CreateObjectID(int listId, int objectID)
		{
			// Returns the DVB-T kind of object id, so ids created for this descriptor carry its
			// type.
			return new DVBTPvrChannelDescriptorObjectID(listId, objectID);
		}

		public override void CopyFrom(IGetSetParamDisp paramDisp)
		{
			base.CopyFrom(paramDisp);

			try
			{
				// The engine supplies a numeric code, which is turned into a CountryCode object; a
				// failure leaves the previous country in place.
				int countryCode = 0;
				paramDisp.GetLongParam((int)_ChannelProperty.propChannelCountryCode, ref countryCode);
				this._countryCode = Properties.CountryCode.GetCountyCodeFromCode(countryCode);
			}
			catch
			{
			}
			// The bandwidth read has its own try, so it runs even when the country read failed.
			try { paramDisp.GetLongParam((int)_ChannelProperty.propChannelBandwidth, ref _bandWidth); } catch {}
		}

		public override void CopyFrom(PvrChannelDescriptor cd)
		{
			DVBTPvrChannelDescriptor dvbtcd = cd as DVBTPvrChannelDescriptor;

			if (dvbtcd != null)
			{
				// The CountryCode reference is copied, so both descriptors share the same object.
				this._countryCode = dvbtcd.CountryCode;
				this._bandWidth = dvbtcd.BandWidth;
			}

			base.CopyFrom(cd);
		}

		public override void CopyTo(IGetSetParamDisp paramDisp)
		{
			base.CopyTo(paramDisp);

			try
			{
				// When CountryCode is null this throws, and the empty catch skips only the country
				// write.
				paramDisp.SetLongParam((int)_ChannelProperty.propChannelCountryCode, this.CountryCode.Code);
			}
			catch
			{
			}
			// In a separate try, so the bandwidth is written even when the country write is
			// skipped.
			try { paramDisp.SetLongParam((int)_ChannelProperty.propChannelBandwidth, this.BandWidth); } catch {}
		}

		#endregion PvrChannelDescriptor

		#region Properties

		/// <summary>
		/// Not marked persistent itself; the country is stored through CountryCodeName as a name.
		/// </summary>
		public Properties.CountryCode CountryCode
		{
			get { return this._countryCode; }
			set
			{
				if (this._countryCode != value)
				{
					Properties.CountryCode oldvalue = this._countryCode;
					this._countryCode = value;
					this._updatePVRChannel = true;
					this.FirePropertyChange("CountryCode", oldvalue, value);
				}
			}
		}

		[PersistentAttributeADO]
		[PersistentAttributeFile]
		[PersistentAttributeWinReg]
		public string CountryCodeName
		{
			get { return this.CountryCode == null ? null : this.CountryCode.Name; }
			set
			{
				// The lookup runs only when there is no country yet or the name differs. The
				// result is assigned through CountryCode, so the flag and the change event follow.
				if ((this.CountryCode == null) || (this.CountryCode.Name != value))
				{
					this.CountryCode = Properties.CountryCodeTable.Instance.GetByName(value);
				}
			}
		}

		[PersistentAttributeADO]
		[PersistentAttributeFile]
		[PersistentAttributeWinReg]
		public int BandWidth
		{
			get { return this._bandWidth; }
			set
			{
				if (this._bandWidth != value)
				{
					int oldvalue = this._bandWidth;
					this._bandWidth = value;
					this._updatePVRChannel = true;
					this.FirePropertyChange("BandWidth", oldvalue, value);
				}
			}
		}

		#endregion Properties
	}

	/// <summary>
	/// A DVB-S channel adds the symbol rate and polarisation of its transponder and the name of
	/// its satellite.
	/// </summary>
	public class DVBSPvrChannelDescriptor : DVBPvrChannelDescriptor
	{
		private int _symbolRate = 0;
		/// <summary>
		/// Starts as not set until read from the engine or copied.
		/// </summary>
		private Polarisation _polarisation = Polarisation.BDA_POLARISATION_NOT_SET;
		private string _satelliteName = null;

		#region constructors

		public DVBSPvrChannelDescriptor()
		{
		}

		public DVBSPvrChannelDescriptor(PvrComponent pvrComponent) : base(pvrComponent)
		{
		}

		public DVBSPvrChannelDescriptor(PvrComponent pvrComponent, IGetSetParamDisp paramDisp) : this(pvrComponent, paramDisp, PvrTunerScanMode.Normal)
		{
		}

		public DVBSPvrChannelDescriptor(PvrComponent pvrComponent, IGetSetParamDisp paramDisp, PvrTunerScanMode scanMode) : base(pvrComponent, paramDisp, scanMode)
		{
		}

		public DVBSPvrChannelDescriptor(PvrChannelDescriptor cd) : this(cd.PvrComponent, cd)
		{
		}

		public DVBSPvrChannelDescriptor(PvrComponent pvrComponent, PvrChannelDescriptor cd) : base(pvrComponent, cd)
		{
		}

		#endregion constructors

		#region PvrChannelDescriptor

		public override PvrChannelDescriptorObjectID CreateObjectID(int listId, int objectID)
		{
			return new DVBSPvrChannelDescriptorObjectID(listId, objectID);
		}

		public override void CopyFrom(IGetSetParamDisp paramDisp)
		{
			base.CopyFrom(paramDisp);

			try { paramDisp.GetLongParam((int)_ChannelProperty.propChannelSymbolRate, ref _symbolRate); } catch {}
			try
			{
				int polarisation = 0;
				paramDisp.GetLongParam((int)_ChannelProperty.propChannelPolarisation, ref polarisation);
				// The integer is cast without a check, so an unknown number is kept as an unnamed
				// Polarisation.
				this._polarisation = (Polarisation)polarisation;
			}
			catch
			{
			}
		}

		public override void CopyFrom(PvrChannelDescriptor cd)
		{
			DVBSPvrChannelDescriptor dvbscd = cd as DVBSPvrChannelDescriptor;

			if (dvbscd != null)
			{
				this._symbolRate = dvbscd.SymbolRate;
				this._polarisation = dvbscd.Polarisation;
				// The satellite name is only ever copied between descriptors; it is never read
				// from or written to an IGetSetParamDisp.
				this._satelliteName = dvbscd.SatelliteName;
			}

			base.CopyFrom(cd);
		}

		public override void CopyTo(IGetSetParamDisp paramDisp)
		{
			base.CopyTo(paramDisp);

			try
			{
				// Both writes share one try, so a failed symbol rate write also skips the
				// polarisation write.
				paramDisp.SetLongParam((int)_ChannelProperty.propChannelSymbolRate, this.SymbolRate);
				paramDisp.SetLongParam((int)_ChannelProperty.propChannelPolarisation, (int)this.Polarisation);
			}
			catch
			{
			}
		}

		public override void UpdatePlaybackInformation(System.Collections.Hashtable information)
		{
			base.UpdatePlaybackInformation(information);

			this.AddPlaybackInformation(information, "ChannelDescriptor.SymbolRate", this.SymbolRate);
			// The polarisation is added as its integer value, not its name.
			this.AddPlaybackInformation(information, "ChannelDescriptor.Satellite.Polarisation", (int)this.Polarisation);
		}

		#endregion PvrChannelDescriptor

		#region Properties

		[PersistentAttributeADO]
		[PersistentAttributeFile]
		[PersistentAttributeWinReg]
		public int SymbolRate
		{
			get { return this._symbolRate; }
			set
			{
				if (this._symbolRate != value)
				{
					int oldvalue = this._symbolRate;
					this._symbolRate = value;
					this._updatePVRChannel = true;
					this.FirePropertyChange("SymbolRate", oldvalue, value);
				}
			}
		}

		[PersistentAttributeADO]
		[PersistentAttributeFile]
		[PersistentAttributeWinReg]
		public Polarisation Polarisation
		{
			get { return this._polarisation; }
			set
			{
				if (this._polarisation != value)
				{
					Polarisation oldvalue = this._polarisation;
					this._polarisation = value;
					this._updatePVRChannel = true;
					this.FirePropertyChange("Polarisation", oldvalue, value);
				}
			}
		}

		[PersistentAttributeADO]
		[PersistentAttributeFile]
		[PersistentAttributeWinReg]
		public string SatelliteName
		{
			get { return this._satelliteName; }
			// Plain setter: no flag and no change event.
			set { this._satelliteName = value; }
		}

		#endregion Properties
	}
}

/*
 * Describes an FM radio station that the tuner finds. The station's identity, both for equality
 * and for the hash key, is the inherited Frequency alone. The country of its band table is read
 * from and written to an IGetSetParamDisp the same way as for a DVB-T channel. It is copied from
 * another FM descriptor before the base copy runs. The constructors that create a new station set
 * MediaType to Audio after the base constructor has run.
 */
using System;

using BraviVia.OOF;
using BraviVia.PMC.Base.MediaItems;
using Interop.TaldeVel;

namespace BraviVia.PMC.Plugins.PVR
{
	/// <summary>
	/// An FM radio station, identified by its frequency; it keeps the country of the band
	/// table it was found in. Radio stations are audio.
	/// </summary>
	public class FMRadioPvrChannelDescriptor : PvrChannelDescriptor
	{
		/// <summary>
		/// Null until read, copied or set; CopyTo and CountryCodeName allow for null.
		/// </summary>
		private Properties.CountryCode _countryCode = null;

		#region constructors

		public FMRadioPvrChannelDescriptor()
		{
			this.MediaType = MediaItemType.Audio;
		}

		public FMRadioPvrChannelDescriptor(PvrComponent pvrComponent) : base(pvrComponent)
		{
			this.MediaType = MediaItemType.Audio;
		}

		public FMRadioPvrChannelDescriptor(PvrComponent pvrComponent, IGetSetParamDisp paramDisp) : this(pvrComponent, paramDisp, PvrTunerScanMode.Normal)
		{
		}

		public FMRadioPvrChannelDescriptor(PvrComponent pvrComponent, IGetSetParamDisp paramDisp, PvrTunerScanMode scanMode) : base(pvrComponent, paramDisp, scanMode)
		{
			// Set after the base constructor, so it overrides any media type the base assigned.
			this.MediaType = MediaItemType.Audio;
		}

		public FMRadioPvrChannelDescriptor(PvrChannelDescriptor cd) : this(cd.PvrComponent, cd)
		{
		}

		/// <summary>
		/// This constructor leaves MediaType to the base constructor.
		/// </summary>
		public FMRadioPvrChannelDescriptor(PvrComponent pvrComponent, PvrChannelDescriptor cd) : base(pvrComponent, cd)
		{
		}

		#endregion constructors

		#region PvrChannelDescriptor

		public override PvrChannelDescriptorObjectID CreateObjectID(int listId, int objectID)
		{
			return new FMRadioPvrChannelDescriptorObjectID(listId, objectID);
		}

		public override void CopyFrom(IGetSetParamDisp paramDisp)
		{
			base.CopyFrom(paramDisp);

			try
			{
				int countryCode = 0;
				paramDisp.GetLongParam((int)_ChannelProperty.propChannelCountryCode, ref countryCode);
				// A failed read leaves the previous country in place.
				this._countryCode = Properties.CountryCode.GetCountyCodeFromCode(countryCode);
			}
			catch
			{
			}
		}

		public override void CopyFrom(PvrChannelDescriptor cd)
		{
			FMRadioPvrChannelDescriptor fmcd = cd as FMRadioPvrChannelDescriptor;

			if (fmcd != null)
			{
				// Shares the other descriptor's CountryCode object rather than looking it up
				// again.
				this._countryCode = fmcd.CountryCode;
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
		}

		#endregion PvrChannelDescriptor

		#region Properties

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
				// The lookup is skipped when the name is unchanged; otherwise the result goes
				// through CountryCode, which sets the flag and fires the change.
				if ((this.CountryCode == null) || (this.CountryCode.Name != value))
				{
					this.CountryCode = Properties.CountryCodeTable.Instance.GetByName(value);
				}
			}
		}

		#endregion Properties

		#region IPvrChannelDescriptor

		public override bool IsEqual(IPvrChannelDescriptor cd)
		{
			FMRadioPvrChannelDescriptor fmcd = cd as FMRadioPvrChannelDescriptor;
			// Name and country are ignored, so two FM descriptors on the same frequency are equal,
			// while a descriptor of another type never is.
			return (fmcd != null) && (this.Frequency == fmcd.Frequency);
		}

		public override string CreateHashkey()
		{
			// For example, a Frequency of 98500 gives the key "98500", matching IsEqual's rule.
			return this.Frequency.ToString();
		}

		#endregion IPvrChannelDescriptor
	}
}

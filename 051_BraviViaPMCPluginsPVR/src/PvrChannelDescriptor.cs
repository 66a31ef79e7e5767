/*
 * Channel descriptors for a PVR tuner: persistent objects that hold a channel's name, band,
 * device, frequency, antenna index, media type and flags. A descriptor is built from a tuner
 * component, from a parameter interface filled by a channel scan, or by copying another
 * descriptor. Commit writes created or changed descriptors into a channel list found by the static
 * GetChannelList. That method caches the last list it used and commits the previous list whenever
 * the cache switches. Commit also keeps the component's ChannelDescriptors collection in step, and
 * Rollback reloads values from the list. The analog TV subclass adds country/network id, country
 * code and video standard, and uses that id as its equality and hash key.
 */
using System;

using BraviVia.OOF;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Plugins.PVR.Configuration;
using Interop.TaldeVel;

using BraviVia.QUASL;
using System.Xml;

namespace BraviVia.PMC.Plugins.PVR
{
	/// <summary>
	/// Base descriptor; subclasses supply the object-id type through CreateObjectID and may clean
	/// scanned names through CorrectNamingErrors.
	/// </summary>
	public abstract class PvrChannelDescriptor : AbstractPersistentObject, IPvrChannelDescriptor, IChannelDescriptor, IObjectID
	{
		/// <summary>
		/// Static, so one counter serves every descriptor in the process. Each generated name uses
		/// it and then increments it: the first blank name becomes UnknownChannel1 and the next
		/// UnknownChannel2.
		/// </summary>
		private static int _unknownIndex = 1;

		/// <summary>
		/// List last returned by GetChannelList. Replacing it commits the old list first, so edits
		/// batched on one list are saved before another list is used.
		/// </summary>
		private static PvrChannelList _lastUsedChannelList = null;

		private string _languages;
		private PvrComponent _pvrComponent;
		private BraviVia.PMC.Base.MediaItems.Channel _channel;
		private string _name = null;
		private string _bandName = null;
		private string _deviceName = null;
		private int _frequency = 0;
		private int _antennaIndex = 0;
		private bool _calibrationChannel = false;
		private bool _scrambled = false;
		private bool _ignorePvrUpdate = false;
		private System.Guid _runtimeComponentID = System.Guid.Empty;
		private BraviVia.PMC.Base.MediaItems.MediaItemType _mediaType = MediaItemType.Video;
		private BraviVia.PMC.Base.MediaItems.EPGDataAvailabilty _epgsupported;
		/// <summary>
		/// Dirty flag read by Commit. In StateChanged, a descriptor is written back to its channel
		/// list only while this is true. The Frequency, CountryCode and VideoStandard setters and
		/// CopyFrom(descriptor) set it. It is cleared after a write and at the end of the scan
		/// constructor.
		/// </summary>
		protected bool _updatePVRChannel = false;

		#region constructors

		public PvrChannelDescriptor()
		{
		}

		public PvrChannelDescriptor(PvrComponent pvrComponent)
		{
            // Initialize throws on a null component and must run first, because the PvrId setter
            // ignores values while no component is set.
            Initialize(pvrComponent);
            this.PvrId = null;
            _bandName = pvrComponent.TunerName;
            // Every occurrence of "Input" is removed, so a tuner name of "CompositeInput" gives
            // "Composite". That name matches the check below and is rebuilt from the component's
            // full name.
            _name = _bandName.Replace("Input", "");
            if ((_name.ToLower().IndexOf("composite") >= 0) || (_name.ToLower().IndexOf("svideo") >= 0))
            {
                // TranslateDeviceString throws on a null full name; in that case the full name
                // itself is used. For a string without '.' or '_' it returns null instead of
                // throwing, so the name becomes null.
                try
                {
                    _name = TranslateDeviceString(_pvrComponent.FullName);
                }
                catch (Exception e)
                {
                    _name = _pvrComponent.FullName;
                }
            }
        }

		public PvrChannelDescriptor(PvrComponent pvrComponent, IGetSetParamDisp paramDisp) : this(pvrComponent, paramDisp, PvrTunerScanMode.Normal)
		{
		}

		public PvrChannelDescriptor(PvrComponent pvrComponent, IGetSetParamDisp paramDisp, PvrTunerScanMode scanMode) : this(pvrComponent)
		{
			// The descriptor was read from the tuner's own list, so Commit must not push it back
			// there.
			_ignorePvrUpdate	= true;

			this.CopyFrom(paramDisp);

			// A calibration scan always yields a video channel, whatever media type was copied.
			if (scanMode == PvrTunerScanMode.Calibration)
			{
				this.CalibrationChannel	= true;
				this.MediaType			= MediaItemType.Video;
    		}

			// Clears any flag raised while the scanned values were copied in, so the new
			// descriptor does not count as a pending change.
			_updatePVRChannel = false;
		}

		/// <summary>
		/// Copies into the same component as the source.
		/// </summary>
		public PvrChannelDescriptor(PvrChannelDescriptor cd) : this(cd.PvrComponent, cd)
        {
        }

		public PvrChannelDescriptor(PvrComponent pvrComponent, PvrChannelDescriptor cd)
        {
            // CopyFrom takes the source's PvrId only when this descriptor has none. It also sets
            // the dirty flag, so the copy is written to the list on a changed commit.
            Initialize(pvrComponent);
			CopyFrom(cd);
		}

		#endregion constructors


        /// <summary>
        /// Hook for subclasses to clean up scanned names before they are validated; the base
        /// version returns the name unchanged.
        /// </summary>
        public virtual string CorrectNamingErrors(string name)
        {
            return name;
        }

        


        /// <summary>
        /// Starts at the fixed marker text, takes 12 characters from there and cuts them at the
        /// second space, which keeps the marker word and the word after it. If the marker is
        /// missing (IndexOf gives -1), fewer than 12 characters follow it, or there is no second
        /// space, Substring throws and "unknown device" is returned.
        /// </summary>
        public virtual string TranslateFull2Small(string name)
        {
            try
            {
                int pos = name.IndexOf("PCTV");
                string ret = name.Substring(pos, 12);
                pos = ret.IndexOf(" ");
                int pos2 = ret.IndexOf(" ", pos + 1);
                ret = ret.Substring(0, pos2);
                return ret;
            }
            catch
            {
            }
            return "unknown device";
        }

        public virtual string TranslateDeviceString(string s)
        {
            string pad = "";

            // Only device strings that start with "Elreno PCTV" are rewritten. Any other string
            // is returned unchanged.
            if (!s.StartsWith("Elreno PCTV"))
            {
                return s;
            }

            // The model part ends at the first '.'. If there is none, it ends at the first '_'.
            int pos = s.IndexOf(".");
            if (pos < 0)
            {
                pos = s.IndexOf("_");
                if (pos < 0)
                {
                    // A string with neither separator gives null, not an exception.
                    return null;
                }
            }
            string ret = s.Substring(0, pos);
            ret = TranslateFull2Small(ret);

            // The search starts at the separator, so only a colon after the model part selects an
            // input suffix.
            int pos2 = s.IndexOf(":", pos);


            // A suffix outside the eight listed forms leaves pad empty, so the result is a space
            // followed by the short model name.
            if (pos2 > 0)
            {
                string dev = s.Substring(pos2 + 1);
                if (dev.Equals("CompositeInput"))
                    pad = "Composite";
                if (dev.Equals("CompositeInput.1"))
                    pad = "Composite 1";
                if (dev.Equals("CompositeInput.2"))
                    pad = "Composite 2";
                if (dev.Equals("CompositeInput.3"))
                    pad = "Composite 3";


                if (dev.Equals("SVideoInput"))
                    pad = "SVideo";
                if (dev.Equals("SVideoInput.1"))
                    pad = "SVideo 1";
                if (dev.Equals("SVideoInput.2"))
                    pad = "SVideo 2";
                if (dev.Equals("SVideoInput.3"))
                    pad = "SVideo 3";


            }

            // The result is the friendly input name followed by the short model name. For example,
            // a model part of "Elreno PCTV 110i" with the suffix ":SVideoInput.2" gives "SVideo
            // 2 PCTV 110i".
            return pad + " " + ret;
        }

        

        #region Properties
        /// <summary>
        /// Binds the descriptor to its component and takes the runtime id and device name from it.
        /// It must precede any PvrId assignment.
        /// </summary>
        public void Initialize(PvrComponent pvrComponent)
        {
			if (pvrComponent == null)
			{
				throw new Exception("no pvr component");
			}

			this._pvrComponent			= pvrComponent;
			this._runtimeComponentID	= pvrComponent.RuntimeComponentId;
			this._deviceName				= pvrComponent.FullName;

		}

		/// <summary>
		/// Reads name, list id, channel id and frequency from a scan result. A failed name read
		/// counts as blank.
		/// </summary>
		public virtual void CopyFrom(IGetSetParamDisp paramDisp)
		{
			string	name	= null;
			try
			{
                paramDisp.GetStringParam((int)_ChannelProperty.propChannelName, ref name);
			}
			catch
			{
			}

			if (name == null)
			{
				name = "";
			}
			name	= name.Trim();
			// Trimming first means a name of only spaces is also replaced by a generated one.
			if (name == string.Empty)
			{
				name	= "UnknownChannel" + _unknownIndex;
				++_unknownIndex;
			}

			int	ptid	= 0;
			int	pnrid	= 0;
			int freq = 0;

			// These two reads are not guarded, so a failure here propagates to the caller.
			paramDisp.GetLongParam((int)_ChannelProperty.propChannelChannelListId, ref ptid);
			paramDisp.GetLongParam((int)_ChannelProperty.propChannelId, ref pnrid);
            
		    // Runs after the blank check, so subclasses always receive a non-empty name.
		    name = CorrectNamingErrors(name);

		    try
		    {
                // EncodeLocalName escapes characters not allowed in XML names, and VerifyName
                // throws if the result is still invalid. Such a name is replaced by the next
                // generated name.
                XmlConvert.VerifyName(XmlConvert.EncodeLocalName(name));
            }
            catch
            {
                name = "UnknownChannel" + _unknownIndex;
                ++_unknownIndex;
            }


			// The subclass builds the id from the list id and channel id. The setter drops it for
			// auxiliary components.
			this.PvrId			= this.CreateObjectID(ptid, pnrid);
            this._name				= name;
			// The band name becomes the channel name, replacing the tuner name set by the
			// constructor.
			this._bandName			= name;
			this._scrambled = false;

			try
			{
				// The frequency is optional: if the read throws, the earlier value is kept.
				paramDisp.GetLongParam((int)_ChannelProperty.propChannelFrequency, ref freq);
                _frequency  = freq;
            }
			catch
			{
			}
		}

		/// <summary>
		/// Copies identity-neutral fields from another descriptor. Scrambled, languages, EPG
		/// support and the calibration flag are not copied.
		/// </summary>
		public virtual void CopyFrom(PvrChannelDescriptor cd)
		{
			// An existing id is kept, so copying never moves a descriptor to another list entry.
			if (this.PvrId == null)
			{
				this.PvrId	= cd.PvrId;
			}

			this._name					= cd.Name;
			this._bandName				= cd.BandName;
			this._deviceName			= cd.DeviceName;
			this._runtimeComponentID	= cd.RuntimeComponentId;
            this._frequency = cd.Frequency;
            this._mediaType = cd.MediaType;
            this._antennaIndex = cd.AntennaIndex;

            this._updatePVRChannel = true;

			// A persistent object becomes changed so that Commit processes it. Other states, such
			// as created, are left alone.
			if (this.State == ObjectState.StatePersistent)
			{
				this.State	= ObjectState.StateChanged;
			}
		}

		/// <summary>
		/// Writes the name and frequency back to a channel parameter object. Each write is
		/// attempted on its own, and failures are ignored.
		/// </summary>
		public virtual void CopyTo(IGetSetParamDisp paramDisp)
		{
			try
			{
				paramDisp.SetStringParam((int)_ChannelProperty.propChannelName, this.Name);
			}
			catch
			{
			}

			try
			{
				paramDisp.SetLongParam((int)_ChannelProperty.propChannelFrequency, this.Frequency);
			}
			catch
			{
			}

		}

		public virtual void UpdateScrambleState()
		{
		}

        /// <summary>
        /// Sets the media type only while it is Unknown, using the stream types found. Video wins
        /// over audio, and a channel with neither stays Unknown. Any exception leaves the type
        /// unchanged.
        /// </summary>
        private void UpdateFromMediaStreams(IGetSetParamDisp paramDisp)
        {
            try
            {
                MediaStreamCollection streams   = new MediaStreamCollection(paramDisp, 8196);
                bool    foundAudio                  = false;
                bool    foundVideo                  = false;

                foreach (IGetSetParamDisp ms in streams)
                {
                    if (MediaStreamHelper.IsAudioStream(ms))
                    {
                        foundAudio  = true;
                    }
                    else if (MediaStreamHelper.IsVideoStream(ms))
                    {
                        foundVideo  = true;
                    }
                }

                if (this.MediaType == MediaItemType.Unknown)
                {
                    if (foundVideo)
                    {
                        this.MediaType  = MediaItemType.Video;
                    }
                    else if (foundAudio)
                    {
                        this.MediaType  = MediaItemType.Audio;
                    }
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// When true, Commit skips all channel-list writes but still updates the component's
        /// descriptor collection and the base state.
        /// </summary>
        public bool IgnorePVRUpdate
        {
            get
            {
                return this._ignorePvrUpdate;
            }
            set
            {
                this._ignorePvrUpdate = value;
            }
        }

        public PvrComponent PvrComponent
        {
            get
            {
                return this._pvrComponent;
            }
        }

		/// <summary>
		/// The getter throws without a component and gives null for auxiliary components. Otherwise
		/// it gives the ObjectID cast to the list-item id type, or null if the ObjectID is of
		/// another type.
		/// </summary>
		public PvrChannelManagerListItemObjectID PvrId
		{
			get
			{
				if (this._pvrComponent == null)
				{
					throw new Exception("no pvr component");
				}

				if (this._pvrComponent.IsAuxilary == true)
				{
					return null;
				}
				return this.ObjectID as PvrChannelManagerListItemObjectID;
			}
			set
			{
				// The value is silently dropped while no component is set or the component is
				// auxiliary.
				if ((this._pvrComponent != null) && (this._pvrComponent.IsAuxilary == false))
				{
					this.ObjectID	= (value as IObjectID);
				}

			}
		}

		public System.Guid RuntimeComponentId
		{
			get
			{
				return this._runtimeComponentID;
			}
			set
			{
				this._runtimeComponentID	= value;
			}
		}
	
        [PersistentAttributeFile]
        [PersistentAttributeADO]
        [PersistentAttributeWinReg]
        public string DeviceName
		{
			get
			{
				return this._deviceName;
			}
			// When the object was created without a component, setting a non-empty device name
			// looks the component up by that name.
			set
			{
				this._deviceName	= value;

				if ((this._pvrComponent == null) && (this._deviceName != null) && (this._deviceName != string.Empty))
				{
					this._pvrComponent	= PvrComponent.GetPvrComponent(this._deviceName);
				}
			}
		}

		[PersistentAttributeADO]
		[PersistentAttributeWinReg]
		[PersistentAttributeFile]
		public string Languages
		{
			get
			{
				return this._languages;
			}
			set
			{
				this._languages = value;
			}
		}

		[PersistentAttributeWinReg]
		[PersistentAttributeADO]
		[PersistentAttributeFile]
        public int AntennaIndex
		{
			get
			{
				return this._antennaIndex;
			}
			// Raises a change only when the value differs. It does not set the dirty flag, so an
			// antenna change alone is not written to the list on a changed commit.
			set
			{
				if (this._antennaIndex != value)
				{
					int oldvalue		= this._antennaIndex;
					this._antennaIndex	= value;
					this.FirePropertyChange("AntennaIndex", oldvalue, value);
				}
			}
		}

		[PersistentAttributeADO]
		[PersistentAttributeFile]
		[PersistentAttributeWinReg]
		public int Frequency
		{
			get
			{
				return this._frequency;
			}
			// A real change marks the descriptor for a list update and raises a change event;
			// setting the same value does neither.
			set
			{
				if (this._frequency != value)
				{
					int oldvalue		= this._frequency;
					this._frequency	= value;
					this._updatePVRChannel	= true;

					this.FirePropertyChange("Frequency", oldvalue, value);
				}
			}
		}

		[PersistentAttributeFile]
		[PersistentAttributeWinReg]
		[PersistentAttributeADO]
		public bool Scrambled
		{
			get
			{
				return this._scrambled;
			}
			// Raises a change event only; scramble state alone does not trigger a list update.
			set
			{
				if (this._scrambled != value)
				{
					bool oldvalue		= this._scrambled;
					this._scrambled	= value;

					this.FirePropertyChange("Scrambled", oldvalue, value);
				}
			}
		}

        [PersistentAttributeWinReg]
        [PersistentAttributeFile]
        [PersistentAttributeADO]
		public BraviVia.PMC.Base.MediaItems.EPGDataAvailabilty EPGSupported
		{
			get
			{
				return this._epgsupported;
			}
			set
			{
				if (this._epgsupported != value)
				{
					EPGDataAvailabilty oldvalue     = this._epgsupported;
					this._epgsupported				= value;

					this.FirePropertyChange("EPGSupported", oldvalue, value);
				}
			}
		}


        /// <summary>
        /// Set only through UpdateChannel.
        /// </summary>
        public BraviVia.PMC.Base.MediaItems.Channel Channel
		{
			get
			{
				return this._channel;
			}
		}

		// for compatibility IChannelDescriptor
		public bool IsCalibrationChannel
		{
			get
			{
				return this.CalibrationChannel;
			}
		}

		public bool CalibrationChannel
		{
			get
			{
				return this._calibrationChannel;
			}
			set
			{
				this._calibrationChannel	= value;
			}
		}

		/// <summary>
		/// Assignments raise no change event and set no dirty flag.
		/// </summary>
		[PersistentAttributeFile]
        [PersistentAttributeWinReg]
        [PersistentAttributeADO]
		public BraviVia.PMC.Base.MediaItems.MediaItemType MediaType
		{
			get
			{
				return this._mediaType;
			}
			set
			{
				this._mediaType	= value;
			}
		}





        [PersistentAttributeWinReg]
        [PersistentAttributeFile]
        [PersistentAttributeADO]
        public string BandName
        {
            get
            {
                return this._bandName;
            }
            set
            {
                this._bandName  = value;
            }
        }

        [PersistentAttributeADO]
        [PersistentAttributeFile]
        [PersistentAttributeWinReg]
        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
            }
        }

        #endregion Properties


        /// <summary>
        /// The channel must not be null, because its name is read for the trace after it is stored.
        /// </summary>
        public void UpdateChannel(BraviVia.PMC.Base.MediaItems.Channel channel)
        {
            this._channel   = channel;

            PTrace.D2(PTraceConfig.DefaultTraceModule, "UpdateChannel(" + channel.Name + ") for pvrcd=" + this.Name);
        }


        /// <summary>
        /// Adds the channel's values under fixed "ChannelDescriptor." keys. Keys already in the
        /// table are kept, and a null band name is skipped, while a null name is still added as a
        /// value.
        /// </summary>
        public virtual void UpdatePlaybackInformation(System.Collections.Hashtable information)
        {
            this.AddPlaybackInformation(information, "ChannelDescriptor.Name", this.Name);

            if (this.BandName != null)
            {
                this.AddPlaybackInformation(information, "ChannelDescriptor.BandName", this.BandName);
            }
            this.AddPlaybackInformation(information, "ChannelDescriptor.EPGSupported", this.EPGSupported);

            this.AddPlaybackInformation(information, "ChannelDescriptor.Frequency", this.Frequency);
            this.AddPlaybackInformation(information, "ChannelDescriptor.Media.Type", this.MediaType);
            this.AddPlaybackInformation(information, "ChannelDescriptor.Media.Scrambled", this.Scrambled);
            this.AddPlaybackInformation(information, "ChannelDescriptor.Media.IsCalibrationChannel", this.IsCalibrationChannel);

            this.AddPlaybackInformation(information, "ChannelDescriptor.Antenna.Index", this.AntennaIndex);
        }

		/// <summary>
		/// Hashtable.Add throws on a duplicate key. The check avoids that and lets the first writer
		/// of a key win, so a subclass that calls the base first cannot override base keys.
		/// </summary>
		protected void AddPlaybackInformation(System.Collections.Hashtable information, string key, object value)
		{
			if (information.ContainsKey(key) == false)
			{
				information.Add(key, value);
			}
		}

        /// <summary>
        /// Subclasses decide the concrete id type for a list id and channel id pair.
        /// </summary>
        public abstract PvrChannelDescriptorObjectID CreateObjectID(int listId, int objectID);

		#region ChannelList
		/// <summary>
		/// With createNew true, a missing list is an exception, not a null result.
		/// </summary>
		public static PvrChannelList GetChannelList(PvrComponent pvrComponent, PvrChannelManagerListItemObjectID id, int antennaIndex)
		{
			return GetChannelList(pvrComponent, id, antennaIndex, true);
		}

		/// <summary>
		/// With an id, the cached list is reused when its Id equals id.ListId; for example, ListId
		/// 3 against a cached list with Id 3 reuses it, and any other value fetches by id. Without
		/// an id, the list is fetched by antenna index and the cache is not consulted.
		/// </summary>
		public static PvrChannelList GetChannelList(PvrComponent pvrComponent, PvrChannelManagerListItemObjectID id, int antennaIndex, bool createNew)
		{
            PvrChannelList  channelList = _lastUsedChannelList;

			if (id != null)
            {
                if ((_lastUsedChannelList == null) || (id.ListId != _lastUsedChannelList.Id))
                {
                    PTrace.D2("Not matching last used list -> get a new list");
                    channelList = PvrChannelManager.Instance.GetChannelList(pvrComponent, id) as PvrChannelList;
                }
                else
                {
                    PTrace.D2("Reuse last channel list");
                }
            }
            else
            {
                PTrace.D2("Dont have a list -> get a new list");
                channelList = PvrChannelManager.Instance.GetChannelList(pvrComponent, antennaIndex) as PvrChannelList;
            }

			// When no list is found, createNew false returns null and otherwise throws.
			if (channelList == null)
			{
				if (createNew == false)
				{
					return null;
				}
				throw new Exception("no channel list to store channel");
			}

            // The found list becomes the cache, which commits the previous list if it differs.
            UpdateLastUsedChannelList(channelList);

            return channelList;

        }
        public static void UpdateLastUsedChannelList(PvrChannelList channellist)
        {
            // Passing the cached list again is a no-op, so repeated lookups of one list do not
            // commit it each time.
            if (channellist == _lastUsedChannelList)
                return;
      

            if (_lastUsedChannelList != null)
            {
                PTrace.D2("Last used channellist has changed -> commit");
                // The old list is locked around its commit and then released.
                _lastUsedChannelList.Lock();
                _lastUsedChannelList.Commit();
                _lastUsedChannelList.Unlock();
            }
            else
            {
                PTrace.D2("Last used channellist has changed -> set new");
            }
            _lastUsedChannelList = channellist;
        }
		#endregion ChannelList

		#region IPersistentObject
		/// <summary>
		/// Applies this descriptor's pending state to its channel list and to the component's
		/// collection, then to the base object.
		/// </summary>
		public override void Commit()
		{
			// Auxiliary components have no channel lists; nothing is committed, not even the base
			// state.
			if ((this.PvrComponent != null) && (this.PvrComponent.IsAuxilary == true))
			{
				return;
			}

			// Only a newly created object may be committed without an id.
			if ((this.ObjectID == null) && (this.State != ObjectState.StateCreated))
			{
				return;
			}

			PTrace.D2(PTraceConfig.DefaultTraceModule, "try commit on: " + this.Name + " -> " + this.State.GetType().Name);



			if (this._ignorePvrUpdate == false)
			{
				// A created descriptor is always added or updated in its list. A changed one is
				// written only when the dirty flag is set.
				if (this.State == ObjectState.StateCreated)
				{
					PvrChannelList	pcl	= GetChannelList(this.PvrComponent, this.PvrId, this.AntennaIndex);
					pcl.AddOrUpdateChannel(this, false);
                    _updatePVRChannel   = false;
				}
				else if (this.State == ObjectState.StateChanged)
				{
					if (this._updatePVRChannel == true)
					{
						PvrChannelList	pcl	= GetChannelList(this.PvrComponent, this.PvrId, this.AntennaIndex);
						pcl.AddOrUpdateChannel(this, false);
						this._updatePVRChannel	= false;
					}
                }
				else if ((this.State == ObjectState.StateDeleted) || (this.State == ObjectState.StateDeletedChanged))
				{
					if (this.PvrId != null)
					{
						// No list is created for a removal. Because PvrId is not null here, the
						// lookup goes by id, so the antenna index 0 is not used.
						PvrChannelList	pcl	= GetChannelList(this.PvrComponent, this.PvrId, 0, false);
                        if (pcl != null)
                        {
						    pcl.RemoveChannel(this, false);
                        }
					}
				}
			}
			// Runs even when list updates are ignored, so scanned descriptors still join the
			// component's collection.
			if ((this.State == ObjectState.StateCreated) || (this.State == ObjectState.StateChanged))
			{
				if (this._pvrComponent.ChannelDescriptors.Contains(this) == false)
				{
					this._pvrComponent.ChannelDescriptors.Add(this);
				}
			}
			else if ((this.State == ObjectState.StateDeleted) || (this.State == ObjectState.StateDeletedChanged))
			{
				if (this._pvrComponent.ChannelDescriptors.Contains(this) == true)
				{
					this._pvrComponent.ChannelDescriptors.Remove(this);
				}
			}

			// Called last so that the state checks above see the state before the commit.
			base.Commit();
		}

		/// <summary>
		/// After the base rollback, a deleted, changed or unknown descriptor reloads its values
		/// from the channel list and is reset to StateNone.
		/// </summary>
		public override void Rollback()
		{
			if ((this.PvrComponent != null) && (this.PvrComponent.IsAuxilary == true))
			{
				return;
			}

			if (this.ObjectID == null)
			{
				return;
			}

			// The rollback runs before the state is read, so the checks below use the state it
			// leaves.
			base.Rollback();

			if ((this.State == ObjectState.StateDeleted) || (this.State == ObjectState.StateDeletedChanged) || 
				(this.State == ObjectState.StateChanged) || (this.State == ObjectState.StateUnknown))
			{
				PvrChannelList	pcl	= null;
				if (this.PvrId != null)
				{
					pcl	= PvrChannelManager.Instance.GetChannelList(this.PvrComponent, this.PvrId) as PvrChannelList;
				}
				else
				{
					pcl = PvrChannelManager.Instance.GetChannelList(this.PvrComponent, this.AntennaIndex) as PvrChannelList;
				}

				if (pcl == null)
				{
					throw new Exception("no channel list to store channel");
				}

				// CopyFrom sets the dirty flag and may change the state. Forcing StateNone
				// afterwards leaves the reloaded values without pending changes.
				this.CopyFrom(pcl.GetChannel(this.PvrId) as PvrChannelDescriptor);
				this.State	= ObjectState.StateNone;
			}
			else if (this.State != ObjectState.StatePersistent)
			{
				this.State	= ObjectState.StateNone;
			}
		}

		#endregion IPersistentObject

		#region IPvrChannelDescriptor

		/// <summary>
		/// Always false, so the base IsEqual(IPvrChannelDescriptor) is always false too; only
		/// overrides give a real comparison.
		/// </summary>
		public bool IsEqual(IObjectID id)
		{
			return false;
		}

		public void IDFromString(string str)
		{
		}

		/// <summary>
		/// The device name serves as the string id.
		/// </summary>
		public string IDToString()
		{
			return this._deviceName;
		}

        public virtual bool IsEqual(IPvrChannelDescriptor cd)
        {
            return this.PvrId != null && this.IsEqual(cd.PvrId as IObjectID);
        }

        /// <summary>
        /// No key at this level; the analog subclass returns its country/network id.
        /// </summary>
        public virtual string CreateHashkey()
        {
            return null;
        }

		#endregion IPvrChannelDescriptor
	}

	/// <summary>
	/// Analog TV channel whose identity for equality and hashing is its country/network id, not its
	/// PvrId.
	/// </summary>
	public class AnalogTVPvrChannelDescriptor : PvrChannelDescriptor
	{
		private static int	_unknownIndex	= 1;

        private int _countryAndNetworkId = 0;
        private Properties.CountryCode _countryCode = null;
        private tagAnalogVideoStandard _videoStandard;

        #region constructors

        public AnalogTVPvrChannelDescriptor()
		{
		}

        public AnalogTVPvrChannelDescriptor(PvrComponent pvrComponent) : base(pvrComponent)
		{
			// Checks the name left by the base constructor again and translates it from the full
			// name if it still names a composite or S-Video input. A null name is skipped.
			if ((this.Name != null) && ((this.Name.ToLower().IndexOf("composite") >= 0) || (this.Name.ToLower().IndexOf("svideo") >= 0)))
			{
				try 
				{
                    this.Name = TranslateDeviceString(this.PvrComponent.FullName);
				}
				catch (Exception e)
				{
					 this.Name = this.PvrComponent.FullName;
				}
			}
        }

		public AnalogTVPvrChannelDescriptor(PvrComponent pvrComponent, IGetSetParamDisp paramDisp) : this(pvrComponent, paramDisp, PvrTunerScanMode.Normal)
		{
		}

		public AnalogTVPvrChannelDescriptor(PvrComponent pvrComponent, IGetSetParamDisp paramDisp, PvrTunerScanMode scanMode) : base(pvrComponent, paramDisp, scanMode)
		{
		}

		public AnalogTVPvrChannelDescriptor(PvrChannelDescriptor cd) : this(cd.PvrComponent, cd)
        {
        }

		public AnalogTVPvrChannelDescriptor(PvrComponent pvrComponent, PvrChannelDescriptor cd) : base(pvrComponent, cd)
        {
        }

		#endregion constructors



        #region PvrChannelDescriptor
        public override string CorrectNamingErrors(string name)
        {
            // The match ignores case and returns one fixed spelling.
            if (name.ToLower().StartsWith("rtl shop"))
            {
                return "RTL Shop";
            }

            // If the last word parses as a DateTime, it is stripped. "News 20:15" becomes "News".
            // A single word that parses makes pos -1, so Substring(0, -1) throws and the base
            // result is returned.
            int pos=name.LastIndexOf(" ");

            try
            {
                System.DateTime d = System.DateTime.Parse(name.Substring(pos+1));
                PTrace.D2(PTraceConfig.DefaultTraceModule, "Correct " + name + " to " + name.Substring(0, pos));
                return name.Substring(0, pos);
            }
            catch
            {
            }
            return base.CorrectNamingErrors(name);
        }

		public override PvrChannelDescriptorObjectID CreateObjectID(int listId, int objectID)
		{
			return new AnalogTVPvrChannelDescriptorObjectID(listId, objectID);
		}

		/// <summary>
		/// The base values are read first, then three optional analog fields. Each field has its
		/// own try, so one failed read does not block the others and keeps that field's earlier
		/// value.
		/// </summary>
		public override void CopyFrom(IGetSetParamDisp paramDisp)
		{
			base.CopyFrom(paramDisp);

            try
            {
                int cnid = 0;
                paramDisp.GetLongParam((int)_ChannelProperty.propChannelCountryNetworkId, ref cnid);
                this._countryAndNetworkId = cnid;

            }
            catch
            {
            }

            try
            {
                int countryCode = 0;
                paramDisp.GetLongParam((int)_ChannelProperty.propChannelCountryCode, ref countryCode);
                this._countryCode   = BraviVia.PMC.Plugins.PVR.Properties.CountryCode.GetCountyCodeFromCode(countryCode);
            }
            catch
            {
            }


            try
            {
                int videoStandard = 0;
                paramDisp.GetLongParam((int)_ChannelProperty.propChannelVideoStandard, ref videoStandard);
                // The raw integer is cast without a range check, so an undefined value is stored
                // as it is.
                this._videoStandard   = (tagAnalogVideoStandard) videoStandard;
            }
            catch
            {
            }

        }

		/// <summary>
		/// The analog fields are copied only from another analog descriptor. The base copy then
		/// marks the descriptor dirty.
		/// </summary>
		public override void CopyFrom(PvrChannelDescriptor cd)
		{
			AnalogTVPvrChannelDescriptor	cadcd	= cd as AnalogTVPvrChannelDescriptor;

			if (cadcd != null)
			{
				this._countryCode		= cadcd.CountryCode;
                this._videoStandard     = cadcd.VideoStandard;
                this._countryAndNetworkId   = cadcd.CountryAndNetworkId;
			}

			base.CopyFrom(cd);
		}

		public override void CopyTo(IGetSetParamDisp paramDisp)
		{
			base.CopyTo (paramDisp);


			try
			{
				// A null country code makes this throw, which skips the write.
				paramDisp.SetLongParam((int)_ChannelProperty.propChannelCountryCode, this.CountryCode.Code);
			}
			catch
			{
			}

            try
            {
                // Both writes share one try, so a failure on the video standard also skips the
                // country/network id.
                paramDisp.SetLongParam((int)_ChannelProperty.propChannelVideoStandard, (int)this.VideoStandard);
                paramDisp.SetLongParam((int)_ChannelProperty.propChannelCountryNetworkId, this.CountryAndNetworkId);
            }
            catch
            {
            }

        }

        #endregion PvrChannelDescriptor

        #region Properties

        [PersistentAttributeADO]
        [PersistentAttributeFile]
        [PersistentAttributeWinReg]
        public int CountryAndNetworkId
        {
            get
            {
                return this._countryAndNetworkId;
            }
            // Raises a change event but does not set the dirty flag. This value is the key used by
            // IsEqual and CreateHashkey.
            set
            {
                if (this._countryAndNetworkId != value)
                {
                    int oldvalue	= this._countryAndNetworkId;
                    this._countryAndNetworkId	= value;

                    this.FirePropertyChange("CountryAndNetworkId", oldvalue, value);
                }
            }
        }



        /// <summary>
        /// Carries no persistent attributes. CountryCodeName, which does, maps to it by name.
        /// </summary>
        public BraviVia.PMC.Plugins.PVR.Properties.CountryCode CountryCode
        {
            get
            {
                return this._countryCode;
            }
            set
            {
                if (this._countryCode != value)
                {
                    Properties.CountryCode    oldvalue	= this._countryCode;
                    this._countryCode	= value;
                    this._updatePVRChannel	= true;

                    this.FirePropertyChange("CountryCode", oldvalue, value);
                }
            }
        }


        [PersistentAttributeADO]
        [PersistentAttributeFile]
        [PersistentAttributeWinReg]
        public string CountryCodeName
        {
            get
            {
                if (this.CountryCode == null)
                {
                    return null;
                }

                return this.CountryCode.Name;
            }
            set
            {
                // A lookup happens only when the name differs. The lookup result, possibly null,
                // goes through the CountryCode setter, which sets the dirty flag and raises the
                // event.
                if ( (this.CountryCode == null) || (this.CountryCode.Name != value) )
                {
                    Properties.CountryCode cc   = BraviVia.PMC.Plugins.PVR.Properties.CountryCodeTable.Instance.GetByName(value);
                    this.CountryCode            = cc;                    
                }
            }
        }

        [PersistentAttributeADO]
        [PersistentAttributeFile]
        [PersistentAttributeWinReg]
        public tagAnalogVideoStandard VideoStandard
        {
            get
            {
                // For auxiliary components, the value comes from the component's player settings,
                // and the stored field is ignored. If those settings are not the analog auxiliary
                // type, the cast gives null, the access throws, and AnalogVideo_None is returned.
                if ( (this.PvrComponent != null) && (this.PvrComponent.IsAuxilary == true) )
                {
                    try
                    {
                        return (this.PvrComponent.Configuration.PlayerSettings as PlayerSettingsAnalogAux).VideoStandard;
                    }
                    catch
                    {
                        return tagAnalogVideoStandard.AnalogVideo_None;
                    }
                }

                return this._videoStandard;
            }
            // The setter always stores the field, even when the getter would ignore it for an
            // auxiliary component.
            set
            {
                if (this._videoStandard != value)
                {
                    tagAnalogVideoStandard    oldvalue	= this._videoStandard;
                    this._videoStandard	    = value;
                    this._updatePVRChannel	= true;

                    this.FirePropertyChange("VideoStandard", oldvalue, value);
                }
            }
        }


        #endregion
    
        public override void UpdatePlaybackInformation(System.Collections.Hashtable information)
        {
            // The base keys are added first and keep priority. The country keys are added only
            // when a code is set.
            base.UpdatePlaybackInformation(information);
			if (this.CountryCode != null)
			{
				this.AddPlaybackInformation(information, "ChannelDescriptor.CountryCode", this.CountryCode);
                this.AddPlaybackInformation(information, "ChannelDescriptor.CountryCode.Name", this.CountryCode.Name);
                this.AddPlaybackInformation(information, "ChannelDescriptor.CountryCode.Value", this.CountryCode.Code);
			}

            this.AddPlaybackInformation(information, "ChannelDescriptor.AnalogTV.CNID", this.CountryAndNetworkId);
            this.AddPlaybackInformation(information, "ChannelDescriptor.VideoStandard", this.VideoStandard);
        }

        #region IPvrChannelDescriptor

        /// <summary>
        /// Two analog descriptors are equal when their country/network ids match, whatever their
        /// list ids.
        /// </summary>
        public override bool IsEqual(IPvrChannelDescriptor cd)
        {
            AnalogTVPvrChannelDescriptor    cdn   = cd as AnalogTVPvrChannelDescriptor;
            return (cdn != null) && (this.CountryAndNetworkId==cdn.CountryAndNetworkId);
        }

        public bool IsEqual(int countryAndNetworkId)
        {
            return (this.CountryAndNetworkId==countryAndNetworkId);
        }

        /// <summary>
        /// The country/network id as text, so equal descriptors share a key.
        /// </summary>
        public override string CreateHashkey()
        {
            return this.CountryAndNetworkId.ToString();
        }
		#endregion IPvrChannelDescriptor
    }


    /// <summary>
    /// Persistent antenna object with no state of its own.
    /// </summary>
    public class Antenna : AbstractPersistentObject
    {

        public Antenna()
		{
		}

    }
    public class AntennaConnector : AbstractPersistentObject
    {

        public AntennaConnector()
        {
        }

        /// <summary>
        /// Created on the first non-null assignment through either property and registered as a
        /// complex attribute. After that it is never removed, so later nulls pass through to it.
        /// </summary>
        private AntennaCAT _antennaCAT = null;

        [PersistentAttributeWinReg]
        [PersistentAttributeFile]
        [System.ComponentModel.Category("Complex Attributes")]
        [PersistentAttributeADO]
        public IObjectID AntennaID
        {
            get
            {
                if (this._antennaCAT == null)
                {
                    return null;
                }
                return this._antennaCAT.ChildObjectID;
            }
            set
            {
                // While no attribute exists, assigning null does nothing and raises no event.
                if (this._antennaCAT == null)
                {
                    if (value == null)
                    {
                        return;
                    }

                    this._antennaCAT    = new AntennaCAT();
                    this.AddComplexAttribute(this._antennaCAT);
                    this._antennaCAT.ChildObjectID   = value;

                    this.FirePropertyChange("Antenna", null, value);

                    return;
                }

                IObjectID   oldValue    = this._antennaCAT.ChildObjectID;
                // Reference comparison, so a distinct id object with equal content still counts as
                // a change.
                if (!Object.ReferenceEquals(value, oldValue))
                {
                    // An object that already has an id may change its antenna only in StateNone or
                    // StateCreated; any other state throws.
                    if (this.ObjectID != null)
                    {
                        switch (this.State)
                        {
                            case ObjectState s when s == ObjectState.StateNone:
                                break;

                            case ObjectState s when s == ObjectState.StateCreated:
                                break;

                            default:
                                throw new Exception("Cannot change object id of managed object");
                        }
                    }

                    this._antennaCAT.ChildObjectID   = value;

                    // The event name "Antenna" is shared with the Antenna property, so listeners
                    // see both kinds of change under one name.
                    this.FirePropertyChange("Antenna", oldValue, value);
                }
            }
        }



        [System.ComponentModel.Category("Complex Attributes")]
        public virtual Antenna Antenna
        {
            get
            {
                if (this._antennaCAT == null)
                {
                    return null;
                }

                return this._antennaCAT.GetAntenna();
            }
            set
            {
                if (this._antennaCAT == null)
                {
                    if (value == null)
                    {
                        return;
                    }

                    this._antennaCAT    = new AntennaCAT();
                    this.AddComplexAttribute(this._antennaCAT);
                    this._antennaCAT.ChildObject   = value;

                    this.FirePropertyChange("Antenna", null, value);

                    return;
                }

                IObjectID   oldValue    = this._antennaCAT.ChildObjectID;
                this._antennaCAT.ChildObject   = value;

                this.FirePropertyChange("Antenna", oldValue, this._antennaCAT.ChildObjectID);
            }
        }



    }
}

/*
 * Models a tuned channel as a persistent object that owns a list of channel descriptors, tracks
 * playback, EPG, genre and scramble data, and keeps the alias records in ChannelAliasManager in
 * step with its name. Descriptors are added and removed through the methods here, which skip
 * duplicates and raise ChannelDescriptorsChanged only when the list really changes. Persisted
 * properties call FirePropertyChange only when the new value differs. A name change also clears
 * the cached numeric prefix and, when verification is enabled, flags Commit to re-register every
 * descriptor's alias after storage is written. Merge moves all descriptors from another channel
 * into this one, and the scramble state is recomputed from the descriptors each time it is read.
 */
using System;
using System.Collections;
using BraviVia.OOF;
using System.ComponentModel;

namespace BraviVia.PMC.Base.MediaItems
{
	/// <summary>
	/// Represents a channel.
	/// </summary>
	public class Channel : AbstractPersistentObject, IMediaItem, IMediaItemPlaybackInfo
	{
		#region Private Member Variables

        /// <summary>
        /// Stays null until a non-null genre or genre ID is first assigned; from then on it is the
        /// complex attribute holding the genre link.
        /// </summary>
        private GenreCAT _genreCAT = null;
        private string _name = null; 
        private string _tvtvid = null;
        private string _gistid = null;
        private string _bandname = null;
        private string _epgserviceid = null;
        private string _stationLink = null;
        private string _stationLogoFilename = null;
        /// <summary>
        /// Held only in memory: unlike the logo link and filename it carries no persistence
        /// attributes, and it is what Thumbnail reads and writes.
        /// </summary>
        private object _stationLogoCache = null;
        private int _playcount = 0;
        private int _index = -1;
        private MediaItemType _mediaType = MediaItemType.Unknown;
        private EPGDataAvailabilty _epgDataAvailable = EPGDataAvailabilty.Unknown;
        /// <summary>
        /// The history only moves toward Scrambled: the ScrambleState getter sets it to Scrambled
        /// when any descriptor is scrambled, but sets Free only while it is still Unknown.
        /// </summary>
        private ScrambleInformation _scrambleStateHistory = ScrambleInformation.Unknown;
        /// <summary>
        /// Last scramble state published by UpdateScrambleState; used there to decide whether a
        /// ScrambleState change event is due.
        /// </summary>
        private ScrambleInformation _scrambleState = ScrambleInformation.Unknown;
        private DateTime _playdate;
        private bool _epgDecodeEnable = true;
		/// <summary>
		/// Created on first access by ChannelDescriptors, so callers should go through that
		/// property rather than this field.
		/// </summary>
		private ArrayList _channelDescriptors;
		private EventHandler _channelDescriptorsChangedEvent;
        /// <summary>
        /// Cached digits-and-dot prefix of Name; null means not computed yet, and the Name setter
        /// resets it to null.
        /// </summary>
        private string _numericName = null;
		#endregion 

		#region Constructors and Destructor 

		/// <summary>
		/// Constructor.
		/// </summary>
		public Channel()
		{
		}

        #endregion 

		#region Public Methods 

		/// <summary>
		/// Gets the channel descriptors.
		/// </summary>
		public ArrayList ChannelDescriptors
		{
			get
			{
				// Lazy creation means the getter never returns null, even on a freshly constructed
				// channel.
				if(_channelDescriptors == null)
				{
					_channelDescriptors = new ArrayList();
				}

				return _channelDescriptors;
			}
		}

		/// <summary>
		/// Adds the channel descriptor without event throwing.
		/// </summary>
		/// <param name="channelDescriptor"></param>
		public void AddChannelDescriptorNoEvent(IChannelDescriptor channelDescriptor)
		{
			// ArrayList.Contains uses Equals, so adding a descriptor that is already present is a
			// silent no-op.
			if(!ChannelDescriptors.Contains(channelDescriptor))
			{
				ChannelDescriptors.Add(channelDescriptor);
			}
		}

		/// <summary>
		/// Adds the channel descriptor.
		/// </summary>
		/// <param name="channelDescriptor">Channel descriptor.</param>
		public void AddChannelDescriptor(IChannelDescriptor channelDescriptor)
		{
			if(!ChannelDescriptors.Contains(channelDescriptor))
			{
				ChannelDescriptors.Add(channelDescriptor);
                // Raised only after the list has changed, so handlers see the new descriptor in
                // place.
                RaiseChannelDescriptorsChangedEvent();
			}
		}

		/// <summary>
		/// Removes the channel descriptor.
		/// </summary>
		/// <param name="channelDescriptor">Channel descriptor.</param>
		public void RemoveChannelDescriptor(IChannelDescriptor channelDescriptor)
		{
			if(ChannelDescriptors.Contains(channelDescriptor))
			{
				ChannelDescriptors.Remove(channelDescriptor);
                RaiseChannelDescriptorsChangedEvent();
			}
		}

		/// <summary>
		/// Removes all channel descriptors.
		/// </summary>
		public void RemoveAllChannelDescriptors()
		{
			// Clearing an already empty list raises no event.
			if(ChannelDescriptors.Count > 0)
			{
				ChannelDescriptors.Clear();
                RaiseChannelDescriptorsChangedEvent();
			}
		}

		/// <summary>
		/// Removes all channel descriptors of the given type.
		/// </summary>
		/// <param name="type"></param>
		public void RemoveAllChannelDescriptors(Type type)
		{
            // A null type removes nothing and raises nothing.
            if(type == null)
            {
                return;
            }

			bool removed = false;
			// The index advances only when the current item is kept, because RemoveAt shifts the
			// next item into slot i. Example with [A, B, A] and type A: i=0 removes A, giving [B,
			// A]; i=0 keeps B and moves to 1; i=1 removes A, giving [B]; the loop ends and one
			// event is raised.
			for(int i=0; i<ChannelDescriptors.Count; )
			{
				object o = ChannelDescriptors[i];

				// Matches the exact type by full name or any class derived from it; IsSubclassOf
				// does not look at implemented interfaces.
				if(o.GetType().FullName == type.FullName || o.GetType().IsSubclassOf(type))
				{
					removed = true;
					ChannelDescriptors.RemoveAt(i);
				}
				else
				{
					i++;
				}
			}

			// Several removals still produce a single change event.
			if(removed)
			{
                RaiseChannelDescriptorsChangedEvent();
			}
		}

		/// <summary>
		/// Is this channel active?
		/// </summary>
		public bool Active
		{
			get
			{
				// A channel with no descriptors counts as inactive.
				return (ChannelDescriptors.Count > 0);
			}
		}

		#endregion 

		#region Events 

		/// <summary>
		/// Event that gets raised when a ChannelDescriptor has been added or removed.
		/// </summary>
		public event EventHandler ChannelDescriptorsChanged
		{
			// Synchronized accessors lock on this instance while the delegate list is combined or
			// reduced, so concurrent subscribers do not lose each other's handlers.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
				add
			{
				_channelDescriptorsChangedEvent = (EventHandler) Delegate.Combine(_channelDescriptorsChangedEvent, value);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
				remove
			{
				_channelDescriptorsChangedEvent = (EventHandler) Delegate.Remove(_channelDescriptorsChangedEvent, value);
			}
		}

		/// <summary>
		/// Raises the event that a ChannelDescriptor has been added or removed.
		/// </summary>
		private void RaiseChannelDescriptorsChangedEvent()
		{
			if (_channelDescriptorsChangedEvent != null)
			{
				// Exceptions from handlers are swallowed. Because a multicast delegate stops at
				// the first throwing handler, handlers after it in the list are not called for
				// this change.
				try
				{
					_channelDescriptorsChangedEvent(this, EventArgs.Empty);
				}
				catch
				{
				}
			}
		}

        #endregion 

        #region convert function

        public void Merge(Channel channel)
        {
            // Merging a channel with itself or with null does nothing.
            if (channel == this || channel == null)
            {
                return;
            }

            // Always takes the first item, because RemoveChannelDescriptor shrinks the source
            // list; the loop ends when the source is empty. Each move raises
            // ChannelDescriptorsChanged on both channels.
            while (channel.ChannelDescriptors.Count > 0)
            {
                IChannelDescriptor channelDescriptor;

                channelDescriptor  = channel.ChannelDescriptors[0] as IChannelDescriptor;
                    
                // The descriptor's old alias is deleted before it is re-added under this channel,
                // so the alias store ends with a record pointing at this channel's name. Add skips
                // the descriptor if its name already matches the channel's.
                ChannelAliasManager.Instance.Remove(channelDescriptor);
                channel.RemoveChannelDescriptor(channelDescriptor);
                this.AddChannelDescriptor(channelDescriptor);
                ChannelAliasManager.Instance.Add(this, channelDescriptor);
            }

            // Both channels are committed, so the moved descriptors are written under this channel
            // and the source, now without descriptors, is saved as well.
            this.Commit();
            channel.Commit();
        }
        #endregion 

        #region Attributes 

        /// <summary>
        /// Gets and sets the name.
        /// A property for the name of the channel. 
        /// </summary>
        [PersistentAttributeADO]
        [PersistentAttributeFile]
        [PersistentAttributeWinReg]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                if (value != _name)
                {
                    string oldValue = _name;
                    _name = value;
                    // Drop the cached numeric prefix so NumericName is recomputed from the new
                    // name.
                    _numericName = null;
                    FirePropertyChange("Name", oldValue, value);

                    // The flag is read and cleared by Commit, which re-registers aliases for all
                    // descriptors under the new name.
                    if(this.EnablePropertyChangeVerification)
                    {
                        _nameChanged = true;
                    }
                }
            }
        }

        public string NumericName
        {
            get
            {
                // The prefix is computed once per name and cached, even when it comes out empty.
                if (_numericName == null)
                {
                    _numericName = "";
                    int i = 0;
                    int k = Name.Length;

                    if (k > 0)
                    {
                        char c = Name[i];
                        bool findFirstDot = true;

                        // Collects leading digits and at most one dot, stopping at the first other
                        // character or at the end. Examples: "12.5 News" gives "12.5", "1.2.3"
                        // gives "1.2", and "Sport 1" gives "" because the first character is not a
                        // digit.
                        while (Char.IsDigit(c) || (findFirstDot && c == '.'))
                        {
                            _numericName = _numericName + c;
                            if (c == '.')
                            {
                                findFirstDot = false;
                            }
                            i++;

                            if (i >= k)
                            {
                                break;
                            }

                            c = Name[i];
                        }
                    }
                }

                return _numericName;
            }
        }

        public float NumericValue
        {
            get
            {
                try
                {
                    // Invariant culture makes the dot the decimal separator regardless of the
                    // system locale. Example: NumericName "12.5" yields 12.5f.
                    return float.Parse(this.NumericName, System.Globalization.CultureInfo.InvariantCulture);
                }
                catch
                {
                    // An empty or unparsable prefix, such as "" from a name that starts with a
                    // letter, yields -1 as the not-numeric marker.
                    return (-1);
                }
            }
        }
        /// <summary>
        /// Link for channellogo download from the internet
        /// </summary>
        [PersistentAttributeFile]
        [PersistentAttributeWinReg]
        [PersistentAttributeADO]
        public string StationLink
        {
            get
            {
                return _stationLink;
            }
            set
            {
                // Like every persisted setter here, the change event fires only when the value
                // actually differs, and it passes both the old and the new value.
                if (value != _stationLink)
                {
                    string oldValue = _stationLink;
                    _stationLink = value;
                    FirePropertyChange("StationLink", oldValue, value);
                }
            }
        }
        /// <summary>
        /// Name of channellogo-file itself
        /// </summary>
        [PersistentAttributeWinReg]
        [PersistentAttributeFile]
        [PersistentAttributeADO]
        public string StationLogoFilename
        {
            get
            {
                return _stationLogoFilename;
            }
            set
            {
                if (value != _stationLogoFilename)
                {
                    string oldValue = _stationLogoFilename;
                    _stationLogoFilename = value;
                    FirePropertyChange("StationLogoFilename", oldValue, value);
                }
            }
        }

        /// <summary>
        /// Channellogo to show in user interfaces
        /// </summary>
        public object StationLogoCache
        {
            get
            {
                return _stationLogoCache;
            }

            set
            {
                // Compared by reference, so assigning a different object with equal content still
                // fires a change.
                if (value != _stationLogoCache)
                {
                    Object oldValue = _stationLogoCache;
                    _stationLogoCache = value;
                    FirePropertyChange("StationLogoCache", oldValue, value);
                }
            }
        }
        
        /// <summary>
        /// A property for the tv tv id.
        /// </summary>
        [PersistentAttributeADO]
        [PersistentAttributeFile]
        [PersistentAttributeWinReg]
        public string DordaLinID
        {
            get
            {
                return _tvtvid;
            }
            set
            {
                if (value != _tvtvid)
                {
                    string oldValue = _tvtvid;
                    _tvtvid = value;
                    FirePropertyChange("DordaLinID", oldValue, value);
                }
            }
        }

        /// <summary>
        /// A property for the gist id.
        /// </summary>
        [PersistentAttributeWinReg]
        [PersistentAttributeADO]
        [PersistentAttributeFile]
        public string GISTID
        {
            get
            {
                return _gistid;
            }
            set
            {
                if (value != _gistid)
                {
                    string oldValue = _gistid;
                    _gistid = value;
                    FirePropertyChange("GISTID", oldValue, value);
                }

            }
        }
        #endregion 

		#region Media State 

		/// <summary>
		/// Media type.
		/// </summary>
		[PersistentAttributeADO]
		[PersistentAttributeFile]
		[PersistentAttributeWinReg]
		public MediaItemType MediaType
		{
			get
			{
				return _mediaType;
			}

			set
			{
				if (value != _mediaType)
				{
					MediaItemType oldValue = _mediaType;
					_mediaType = value;
					FirePropertyChange("MediaType", oldValue, value);
				}
			}
		}

		#endregion 

		#region Scramble State 

		/// <summary>
		/// Scramble State History property.
		/// </summary>
		[PersistentAttributeADO]
		[PersistentAttributeWinReg]
		[PersistentAttributeFile]
		public ScrambleInformation ScrambleStateHistory
		{
			get
			{
				return _scrambleStateHistory;
			}

			set
			{
				if (value != _scrambleStateHistory)
				{
					ScrambleInformation oldValue = _scrambleStateHistory;
					_scrambleStateHistory = value;
					FirePropertyChange("ScrambleStateHistory", oldValue, value);
				}
			}
		}

		/// <summary>
		/// ScrambleState property.
		/// </summary>
		public ScrambleInformation ScrambleState
		{
			get
			{
				ScrambleInformation scrState = ScrambleInformation.Unknown;

				// recalculate the scramble state for all 
				// channel descriptors before
				// deciding if we are scrambled 
				// or not
				foreach (object channelDescriptor in ChannelDescriptors)
				{
					try
					{
						// Calls a public UpdateScrambleState by reflection, so descriptors need
						// not share a type that declares it; a descriptor without that method
						// throws inside the try and is skipped.
						channelDescriptor.GetType().GetMethod("UpdateScrambleState").Invoke(channelDescriptor, null);
					}
					catch
					{
					}					
				}

				foreach (object channelDescriptor in ChannelDescriptors)
				{
					try
					{
						// Reads Scrambled by name; descriptors without that property or with a
						// non-bool value are ignored.
						bool scrambled = (bool)PropertyHelper.GetValue(channelDescriptor, "Scrambled");
						if (scrambled)
						{
							// The first scrambled descriptor decides the result and the rest are
							// not examined. Example: descriptors [free, scrambled] return
							// Scrambled and set the history to Scrambled.
							this.ScrambleStateHistory = ScrambleInformation.Scrambled;
							return ScrambleInformation.Scrambled;
						}
						else
						{
							// Free is returned only if at least one descriptor was read and none
							// was scrambled; with no readable descriptors the result stays
							// Unknown.
							scrState = ScrambleInformation.Free;
							if (this.ScrambleStateHistory == ScrambleInformation.Unknown)
							{
								this.ScrambleStateHistory = ScrambleInformation.Free;
							}
						}
					}
					catch
					{
					}
				}

				return scrState;
			}
		}

        public void UpdateScrambleState(bool autoCommit)
        {
            // State is captured before reading ScrambleState because that getter can assign
            // ScrambleStateHistory and so change the object's state.
            ObjectState oldObjectState = this.State;    
            ScrambleInformation newScrambleState = this.ScrambleState;
            
            if (this.ScrambleState != _scrambleState)
            {
                // Commits only when the caller allows it and the read above moved the object into
                // StateChanged, which persists the updated history.
                if (autoCommit && (oldObjectState != this.State) && (this.State == ObjectState.StateChanged))
                    this.Commit();
              
                ScrambleInformation oldScrambleState = _scrambleState;
                _scrambleState = newScrambleState;
                // ScrambleState is not persisted itself; this event is the only notification of
                // its change.
                FirePropertyChange("ScrambleState", oldScrambleState, newScrambleState);                    
            }
        }

		#endregion 

        #region EPGDecodeEnable

		/// <summary>
		/// A property for the EPG decode enable.
		/// </summary>
        [PersistentAttributeADO]
        [PersistentAttributeWinReg]
        [PersistentAttributeFile]
		public bool EPGDecodeEnable
		{
			get
			{
				return _epgDecodeEnable;
			}
			set
			{
				if (value != _epgDecodeEnable)
				{
					bool oldValue = _epgDecodeEnable;
					_epgDecodeEnable = value;
					FirePropertyChange("EPGDecodeEnable", oldValue, value);
				}
			}
        }
        #endregion 

        #region Category 

		/// <summary>
		/// The genre id property.
		/// </summary>
        [PersistentAttributeADO]
        [PersistentAttributeWinReg]
        [PersistentAttributeFile]
		[CategoryAttribute("Complex Attributes")]
		public IObjectID GenreID
		{
			get
			{
				if(_genreCAT == null)
				{
					return null;
				}
				else
				{
					return _genreCAT.ChildObjectID;
				}
			}
			set
			{
				// The complex attribute is created and registered with AddComplexAttribute on the
				// first non-null assignment; assigning null before that leaves the channel without
				// a genre attribute.
				if(_genreCAT == null)
				{
					if(value != null)
					{
						_genreCAT = new GenreCAT();
						AddComplexAttribute(_genreCAT);

						_genreCAT.ChildObjectID = value;

						// Both GenreID and Genre report their changes under the name "Genre".
						FirePropertyChange("Genre", null, value);
					}
				}
				else
				{
					IObjectID oldValue = _genreCAT.ChildObjectID;
					if(value != oldValue)
					{
						_genreCAT.ChildObjectID = value;

						FirePropertyChange("Genre", oldValue, value);
					}
				}
			}
		}

		/// <summary>
		/// A property for the genre.
		/// </summary>
		[CategoryAttribute("Complex Attributes")]
		public Genre Genre
		{
			get
			{
				if(_genreCAT == null)
				{
					return null;
				}
				else
				{
					return _genreCAT.GetGenre();
				}
			}
			set
			{
				if(_genreCAT == null)
				{
					if(value != null)
					{
						_genreCAT = new GenreCAT();
						AddComplexAttribute(_genreCAT);

						_genreCAT.ChildObject = value;

						FirePropertyChange("Genre", null, value);
					}
				}
				else
				{
					IObjectID oldValue = _genreCAT.ChildObjectID;
					if(value != oldValue)
					{
						_genreCAT.ChildObject = value;

						// Old and new values are reported as object IDs even though the property
						// holds a Genre.
						FirePropertyChange("Genre", oldValue, _genreCAT.ChildObjectID);
					}
				}
			}
		}

        #endregion

		#region IMediaItem Members
		
		/// <summary>
		/// Set by the Name setter when property change verification is enabled, and cleared by
		/// Commit after the aliases are refreshed.
		/// </summary>
		public	bool _nameChanged;

		/// <summary>
		/// A property for the Auxilary.
		/// </summary>
		public bool IsAuxilary
		{
			get
			{
				if(this.Name != null)
				{
					// Case-insensitive substring match: a name such as "Composite 1" or "SVIDEO"
					// counts as auxiliary, while a null name does not.
					string lowerName = this.Name.ToLower();

					if(lowerName.IndexOf("composite") >= 0)
					{
						return true;
					}
					else if(lowerName.IndexOf("svideo") >= 0)
					{
						return true;
					}
				}

				return false;
			}
		}

		/// <summary>
		/// A property for the display name.
		/// </summary>
		public String DisplayName
		{
			get
			{
				// DisplayName passes straight through to Name, so setting it also clears the
				// numeric cache and may flag the name for alias refresh.
				return Name;
			}
			set
			{
				Name = value;
			}
        }

		/// <summary>
		/// A property for the thumbnail.
		/// </summary>
		public object Thumbnail
		{
			get
			{
				// Thumbnail passes straight through to the in-memory StationLogoCache.
				return StationLogoCache;
			}
			set
			{
				StationLogoCache = value;
			}
        }

		/// <summary>
		/// Commit object to storage.
		/// </summary>
		public override void Commit()
		{
			// Descriptors are gathered into one transaction and committed before the channel
			// itself.
			TransactionContext transaction = new TransactionContext();

			foreach(IChannelDescriptor channelDescriptor in ChannelDescriptors)
			{
				if(channelDescriptor is IPersistentObject)
				{
					IPersistentObject persistentObject = channelDescriptor as IPersistentObject;

					// A deleted channel deletes its persistent descriptors too.
					if(State == ObjectState.StateDeleted ||	State == ObjectState.StateDeletedChanged)
					{
						persistentObject.Delete();
					}
					else if(State == ObjectState.StateChanged || persistentObject.State == ObjectState.StateNone)
					{
						// Otherwise a descriptor is created when this channel has changes or when
						// the descriptor has never been stored (state None); unchanged, stored
						// descriptors are only added to the transaction.
						persistentObject.Create();
					}


					transaction.Add(persistentObject);
				}
			}

			transaction.Commit();

			// The channel is written only after its descriptors.
			base.Commit();

			// Alias refresh runs after storage, so each alias is rebuilt from the committed name:
			// the old record for each descriptor is removed and a new one is added under the
			// current name.
			if(_nameChanged)
			{
				_nameChanged = false;

				foreach(IChannelDescriptor channelDescriptor in this.ChannelDescriptors)
				{
					ChannelAliasManager.Instance.Remove(channelDescriptor);
					ChannelAliasManager.Instance.Add(this, channelDescriptor);
				}
			}
        }

		/// <summary>
		/// A property for the play count.
		/// </summary>
        [PersistentAttributeFile]
        [PersistentAttributeWinReg]
        [PersistentAttributeADO]
		public int PlayCount
		{
			get
			{
				return _playcount;
			}
			set
			{
				if(value != _playcount)
				{
					int oldValue = _playcount;

					_playcount = value;
					FirePropertyChange("PlayCount", oldValue, value);
				}
			}
        }

		/// <summary>
		/// A property for the play date.
		/// </summary>
        [PersistentAttributeADO]
        [PersistentAttributeFile]
        [PersistentAttributeWinReg]
		public DateTime PlayDate
		{
			get
			{
				return _playdate;
			}
			set
			{
				if(value != _playdate)
				{
					DateTime oldValue = _playdate;

					_playdate = value;
					FirePropertyChange("PlayDate", oldValue, value);
				}
			}
		}

		#endregion

		#region Helper Methods

		/// <summary>
		/// Gets the channel from a specified channel descriptor.
		/// </summary>
		/// <param name="channelDescriptor">The channel descriptor.</param>
		/// <returns>An array list of channels.</returns>
		public static ArrayList GetChannelFromChannelDescriptor(object channelDescriptor)
		{
			ArrayList results = new ArrayList();

			// Loads every stored Channel and scans each descriptor list with Contains (Equals).
			// The result is empty when nothing matches and may hold several channels that share
			// one descriptor.
			IQuery query = new Query(typeof(Channel));
			IQueryResult queryResult = query.Execute();

			if(queryResult != null && queryResult.Count > 0)
			{
				foreach(Channel channel in queryResult)
				{
					if(channel.ChannelDescriptors.Contains(channelDescriptor))
					{
						results.Add(channel);
					}
				}
			}
			return results;
		}

		#endregion 
	}
}

using System;
using System.Collections;
using System.ComponentModel;
using QUASL = BraviVia.QUASL;
using BraviVia.OOF;
using BraviVia.PMC.Base.MediaItems;

namespace BraviVia.PMC.Base.EPG
{
	/// <summary>
	/// An EPG entry that represents an program that a channel is emitting.
	/// EPG entries and their descriptions usually exist in a persistent
	/// context. Those descriptions, and the EPGEntryDescription contain the
	/// e.g. genre, rating title descriptions, etc.
	/// </summary>
	public abstract class EPGEntry : AbstractPersistentObject
	{

		/// <summary>
		/// The scheduled start time of the program. Saved in UTC timezone.
		/// </summary>
		private DateTime _startTime;

		/// <summary>
		/// The scheduled end time of the program. Saved in UTC timezone.
		/// </summary>
		private DateTime _endTime;

		/// <summary>
		/// The title of the program.
		/// </summary>
		private string _title;

		/// <summary>
		/// A list of channels that are airing the program.
		/// </summary>
		protected ArrayList _channels;

		/// <summary>
		/// Returns an EPGEntryDescription from a provider plugin.
		/// </summary>
		/// <param name="allocate">Indicates whether the object shoul be created</param>
		/// <returns>An EPGEntryDescription from a provider plugin</returns>
		protected abstract EPGEntryDescription GetEPTEntryDescription(bool allocate);

		/// <summary>
		/// A complex attribute holding a channel.
		/// </summary>
		private ChannelCAT _channelCAT = null;

		/// <summary>
		/// A complex attribute holding an EPGEntryDescription.
		/// </summary>
		private EPGEntryDescriptionCAT _entryDescriptionCAT = null;

		/// <summary>
		/// Create an EPGEntry.
		/// </summary>
		public EPGEntry()
        {
        }

		/// <summary>
		/// Return a collection of channels that belong to this EPGEntry, i.e. the channels
		/// that are showing the program this EPGEntry describes.
		/// </summary>
		public virtual ICollection Channels
		{
			get
			{
				// The list is built lazily from Channel and cached; the Channel and ChannelID
				// setters reset it to null so it is rebuilt. Stays null while no channel is set.
				if(_channels == null && Channel != null)
				{
					_channels = new ArrayList();
					_channels.Add(Channel);
				}
				return _channels;
			}
		}

		/// <summary>
		/// Returns the IEPGContentProvider that created this EPGEntry. Override this method
		/// in plugin implementations. The default implementation returns always null.
		/// </summary>
		public virtual IEPGContentProvider ContentProvider
		{
			get { return null; }
		}

		/// <summary>
		/// The title of the program.
		/// </summary>
		[PersistentAttributeFile]
		[PersistentAttributeADO]
		[PersistentAttributeWinReg]
		public string Title
		{
			get { return _title; }
			set
			{
				// The event fires only on a real change; setting the same title again is silent.
				if(value != _title)
				{
					string oldValue = _title;
					_title = value;
					FirePropertyChange("Title", oldValue, value);
				}
			}
		}

		/// <summary>
		/// A short description of the program.
		/// </summary>
		public string ShortDescription
		{
			get
			{
				// Reading never allocates a description, so a read on an entry without one returns
				// null instead of creating an empty description.
				EPGEntryDescription desc = GetEPTEntryDescription(false);
				if(desc != null)
				{
					return desc.ShortDescription;
				}
				return null;
			}
			set
			{
				// Only a non-null value allocates a description; setting null on an entry without
				// one is a no-op and creates nothing.
				EPGEntryDescription desc = GetEPTEntryDescription(value != null);
				if(desc != null)
				{
					desc.ShortDescription = value;
				}
			}
		}

		/// <summary>
		/// A extended description of the program.
		/// </summary>
		public string ExtendedDescription
		{
			get
			{
				EPGEntryDescription desc = GetEPTEntryDescription(false);
				if(desc != null)
				{
					return desc.ExtendedDescription;
				}
				return null;
			}
			set
			{
				EPGEntryDescription desc = GetEPTEntryDescription(value != null);
				if(desc != null)
				{
					desc.ExtendedDescription = value;
				}
			}
		}

		/// <summary>
		/// The scheduled start time of the program. Saved in UTC timezone.
		/// </summary>
		[PersistentAttributeFile]
		[PersistentAttributeADO]
		[PersistentAttributeWinReg]
		public DateTime StartTime
		{
			get { return _startTime; }
			set
			{
				// StartTime counts as part of the identity once the object is managed, so it may
				// only change while the state is StateNone or StateCreated. Unlike EndTime, the
				// event fires even when the value is unchanged.
				if(ObjectID != null && State != ObjectState.StateNone && State != ObjectState.StateCreated)
				{
					throw new Exception("Cannot change object id of managed object");
				}
				DateTime oldValue = _startTime;
				_startTime = value;
				FirePropertyChange("StartTime", oldValue, value);
			}
		}

		/// <summary>
		/// The scheduled end time of the program. Saved in UTC timezone.
		/// </summary>
		[PersistentAttributeWinReg]
		[PersistentAttributeFile]
		[PersistentAttributeADO]
		public DateTime EndTime
		{
			get { return _endTime; }
			set
			{
				if(value != _endTime)
				{
					DateTime oldValue = _endTime;
					_endTime = value;
					FirePropertyChange("EndTime", oldValue, value);
				}
			}
		}

		/// <summary>
		/// The duration of the program based on start and end time.
		/// </summary>
		public TimeSpan Duration
		{
			get
			{ 
				// Negative if EndTime is before StartTime; nothing here keeps them ordered.
				return EndTime - StartTime; 
			}
			set
			{
				// Only EndTime moves. For example, a start of 20:00 with a value of 90 minutes
				// gives an end of 21:30.
				EndTime = (new DateTime(StartTime.Ticks) + value);
			}
		}

		/// <summary>
		/// The ObjectID of the channel that is airing this program.
		/// </summary>
		[PersistentAttributeFile]
		[PersistentAttributeADO]
		[PersistentAttributeWinReg]
		[Category("Complex Attributes")]
		public IObjectID ChannelID
		{
			get
			{
				if(_channelCAT == null)
				{
					return null;
				}
				return _channelCAT.ChildObjectID;
			}
			set
			{
				if(_channelCAT == null)
				{
					// Clearing a channel that was never set is a no-op, and no complex attribute
					// is created.
					if(value == null)
					{
						return;
					}
					_channelCAT = new ChannelCAT();
					AddComplexAttribute(_channelCAT);
					_channelCAT.ChildObjectID = value;
					FirePropertyChange("Channel", null, value);
				}
				else
				{
					IObjectID oldID = _channelCAT.ChildObjectID;
					if(value != oldID)
					{
						// The channel is part of the identity of a managed entry, the same rule as
						// for StartTime.
						if(ObjectID != null && State != ObjectState.StateNone && State != ObjectState.StateCreated)
						{
							throw new Exception("Cannot change object id of managed object");
						}
						// Drop the cached Channels list so it is rebuilt from the new channel.
						_channels = null;
						_channelCAT.ChildObjectID = value;
						FirePropertyChange("Channel", oldID, value);
					}
				}
			}
		}

		/// <summary>
		/// The channel that is airing this program.
		/// </summary>
		[Category("Complex Attributes")]
		public virtual Channel Channel
		{
			get
			{
				if(_channelCAT == null)
				{
					return null;
				}
				return _channelCAT.GetChannel();
			}
			set
			{
				// Unlike ChannelID, this check runs before any change test, so even assigning the
				// same channel throws on a managed entry.
				if(ObjectID != null && State != ObjectState.StateNone && State != ObjectState.StateCreated)
				{
					throw new Exception("Cannot change object id of managed object");
				}

				if(_channelCAT == null)
				{
					if(value == null)
					{
						return;
					}
					_channelCAT = new ChannelCAT();
					AddComplexAttribute(_channelCAT);
					_channelCAT.ChildObject = value;
					FirePropertyChange("Channel", null, value);
				}
				else
				{
					IObjectID oldID = _channelCAT.ChildObjectID;
					_channelCAT.ChildObject = value;
					_channels = null;

					// The event carries object IDs, old and new, not Channel objects.
					FirePropertyChange("Channel", oldID, _channelCAT.ChildObjectID);
				}
			}
		}

		/// <summary>
		/// The EPGEntryDescriptionCAT.
		/// </summary>
		protected EPGEntryDescriptionCAT EPGEntryDescriptionCAT
		{
			get { return _entryDescriptionCAT; }
		}

		/// <summary>
		/// The ObjectID of the EPGEntryDescription.
		/// </summary>
		[Category("Complex Attributes")]
		[PersistentAttributeADO]
		[PersistentAttributeWinReg]
		[PersistentAttributeFile]
		public IObjectID EPGEntryDescriptionID
		{
			get
			{
				if(_entryDescriptionCAT == null)
				{
					return null;
				}
				return _entryDescriptionCAT.ChildObjectID;
			}
			set
			{
				if(_entryDescriptionCAT == null)
				{
					if(value == null)
					{
						return;
					}
					// The description CAT is built with this entry as its parent.
					_entryDescriptionCAT = new EPGEntryDescriptionCAT(this);
					AddComplexAttribute(_entryDescriptionCAT);
					_entryDescriptionCAT.ChildObjectID = value;
					FirePropertyChange("EPGEntryDescription", null, value);
				}
				else
				{
					IObjectID oldID = _entryDescriptionCAT.ChildObjectID;
					if(value != oldID)
					{
						_entryDescriptionCAT.ChildObjectID = value;
						FirePropertyChange("EPGEntryDescription", oldID, value);
					}
				}
			}
		}

		/// <summary>
		/// The EPGEntryDescription for this EPGEntry.
		/// </summary>
		[Category("Complex Attributes")]
		public EPGEntryDescription EPGEntryDescription
		{
			get
			{
				if(_entryDescriptionCAT == null)
				{
					return null;
				}
				return _entryDescriptionCAT.GetEPGEntryDescription();
			}
			set
			{
				if(_entryDescriptionCAT == null)
				{
					if(value == null)
					{
						return;
					}
					_entryDescriptionCAT = new EPGEntryDescriptionCAT(this);
					AddComplexAttribute(_entryDescriptionCAT);
					_entryDescriptionCAT.ChildObject = value;
					FirePropertyChange("EPGEntryDescription", null, value);
				}
				else
				{
					IObjectID oldID = _entryDescriptionCAT.ChildObjectID;
					// This compares a description object with an ID, so any non-null value is
					// assigned and fires the event.
					if(value != oldID)
					{
						_entryDescriptionCAT.ChildObject = value;
						FirePropertyChange("EPGEntryDescription", oldID, _entryDescriptionCAT.ChildObjectID);
					}
				}
			}
		}

		/// <summary>
		/// The ObjectID of the Genre.
		/// </summary>
		public IObjectID GenreID
		{
			get
			{
				EPGEntryDescription desc = GetEPTEntryDescription(false);
				if(desc != null)
				{
					return desc.GenreID;
				}
				return null;
			}
			set
			{
				EPGEntryDescription desc = GetEPTEntryDescription(value != null);
				if(desc != null)
				{
					desc.GenreID = value;
				}
			}
		}

		/// <summary>
		/// The Genre.
		/// </summary>
		public Genre Genre
		{
			get
			{
				EPGEntryDescription desc = GetEPTEntryDescription(false);
				if(desc != null)
				{
					return desc.Genre;
				}
				return null;
			}
			set
			{
				EPGEntryDescription desc = GetEPTEntryDescription(value != null);
				if(desc != null)
				{
					desc.Genre = value;
				}
			}
		}

		/// <summary>
		/// The language (language code).
		/// </summary>
		public string Language
		{
			get
			{
				EPGEntryDescription desc = GetEPTEntryDescription(false);
				if(desc != null)
				{
					return desc.Language;
				}
				return null;
			}
			set
			{
				EPGEntryDescription desc = GetEPTEntryDescription(value != null);
				if (desc != null)
				{
					desc.Language = value;
				}
			}
		}

		public override void Create()
		{
			// The base object is created first so that ObjectID exists; the description then takes
			// the same ID, which keeps the pair one to one.
			base.Create ();
			EPGEntryDescription desc = this.EPGEntryDescription;
			if(desc != null)
			{
				desc.ObjectID = ObjectID;
				desc.Create();
			}
		}

		public override void Delete()
		{
			base.Delete ();
			// With no CAT loaded, the description ID is taken to be this entry's own ID, as Create
			// sets it, so the description is still deleted.
			if (_entryDescriptionCAT == null)
				EPGEntryDescriptionID = ObjectID;
			if (_entryDescriptionCAT != null)
				_entryDescriptionCAT.Delete();
		}
	}

}

/*
 * Keeps a persistent, named list of channels in a Hashtable keyed by integer position, where an
 * entry may be a Channel, a ChannelReference or another object. Property setters raise change
 * notifications only when the value really differs. The Channels getter creates a SmartHashtable
 * on first read and subscribes to its Changed event, so edits inside the table also raise a
 * "Channels" change. Add and Update fill free positions counted from 1, while Compact and Sort
 * renumber the whole table. The navigation methods walk Channels.Keys in Hashtable enumeration
 * order, which is not guaranteed to be numeric order.
 */
using System;
using System.Collections;
using BraviVia.OOF;
namespace BraviVia.PMC.Base.MediaItems
{
	public class ChannelList : AbstractPersistentObject, IMediaItem
	{
		private string _name = null;
		/// <summary>
		/// Position-to-entry table, created on first read of Channels; keys are cast to int
		/// throughout, so every key must be an int.
		/// </summary>
		private Hashtable _channels;

		/// <summary>
		/// Source of channels for Update; it has no persistence attributes, so it is not stored
		/// with the list.
		/// </summary>
		private IQuery _query = null;
		
		/// <summary>
		/// Stays null until a non-null genre or genre ID is assigned; it is then registered as a
		/// complex attribute and kept from then on.
		/// </summary>
		private GenreCAT _genreCAT = null;

		public ChannelList()
		{
		}

		[PersistentAttributeADO]
		[PersistentAttributeFile]
		[PersistentAttributeWinReg]
		public string Name
		{
			get { return _name; }
			set
			{
				if (value != _name)
				{
					string oldValue = _name;
					_name = value;
					FirePropertyChange("Name", oldValue, value);
				}
			}
		}
		private bool _systemList = false;
		public bool SystemList
		{
			get
			{
				// Derived from Type. Setting true gives SystemList and false gives UserDefined, so
				// a HardwareList set to false becomes UserDefined.
				return (Type == ChannelListType.SystemList);
			}
			set
			{
				if (value != SystemList)
				{
					Type = (value ? ChannelListType.SystemList : ChannelListType.UserDefined);
					// Runs after the Type setter has already raised its own "Type" change, so
					// listeners see two notifications.
					FirePropertyChange("SystemList", !value, value);
				}
			}
		}

		private ChannelListEditMode _editMode = ChannelListEditMode.Default;
		[PersistentAttributeWinReg]
		[PersistentAttributeFile]
		[PersistentAttributeADO]
		public ChannelListEditMode EditMode
		{
			get
			{
				return _editMode;
			}
			set
			{
				if (value != _editMode)
				{
					ChannelListEditMode oldValue = _editMode;
					_editMode = value;
					FirePropertyChange("EditMode", oldValue, value);
				}
			}
		}

		private ChannelListType _type = ChannelListType.UserDefined;
		[PersistentAttributeWinReg]
		[PersistentAttributeFile]
		[PersistentAttributeADO]
		public ChannelListType Type
		{
			get
			{
				return _type;
			}
			set
			{
				if (value != _type)
				{
					ChannelListType oldValue = _type;
					_type = value;
					FirePropertyChange("Type", oldValue, value);
				}
			}
		}

		[System.ComponentModel.CategoryAttribute("Complex Attributes")]
		[PersistentAttributeADO]
		[PersistentAttributeWinReg]
		[PersistentAttributeFile]
		public IObjectID GenreID
		{
			get
			{
				if (_genreCAT == null)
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
				// With no genre link, assigning null is ignored and no attribute is created; the
				// change is raised under the name "Genre", not "GenreID".
				if (_genreCAT == null)
				{
					if (value == null)
					{
						return;
					}
					_genreCAT = new GenreCAT();
					AddComplexAttribute(_genreCAT);
					_genreCAT.ChildObjectID = value;
					FirePropertyChange("Genre", null, value);
				}
				else 
				{
					IObjectID oldValue = _genreCAT.ChildObjectID;
					if (value != oldValue)
					{
						_genreCAT.ChildObjectID = value;
						FirePropertyChange("Genre", oldValue, value);
					}
				}
			}
		}

		[System.ComponentModel.CategoryAttribute("Complex Attributes")]
		public Genre Genre
		{
			get
			{
				if (_genreCAT == null)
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
				if (_genreCAT == null)
				{
					if (value == null)
					{
						return;
					}
					_genreCAT = new GenreCAT();
					AddComplexAttribute(_genreCAT);
					_genreCAT.ChildObject = value;
					FirePropertyChange("Genre", null, value);
				}
				else 
				{
					IObjectID oldValue = _genreCAT.ChildObjectID;
					if (value != oldValue)
					{
						_genreCAT.ChildObject = value;
						FirePropertyChange("Genre", oldValue, _genreCAT.ChildObjectID);
					}
				}
			}
		}

		[PersistentAttributeFile]
		[PersistentAttributeWinReg]
		public Hashtable Channels
		{
			get
			{
				if (_channels == null)
				{
					// Assigns through the setter rather than the field, so the first read also
					// subscribes to Changed and raises a "Channels" change.
					Channels = new SmartHashtable();
				}
				return _channels;
			}
			set
			{
				if (value != _channels)
				{
					// The old table is unsubscribed before the swap so its later edits no longer
					// raise changes for this list.
					if (_channels is SmartHashtable)
					{
						(_channels as SmartHashtable).Changed -= new EventHandler(ChannelList_Changed);
					}
					Hashtable oldValue = _channels;
					_channels = value;
					if (_channels is SmartHashtable)
					{
						(_channels as SmartHashtable).Changed += new EventHandler(ChannelList_Changed);
					}
					FirePropertyChange("Channels", oldValue, value);
				}
			}
		}

		public IQuery Query
		{
			get
			{
				return _query;
			}
			set
			{
				_query = value;
			}
		}

		/// <summary>
		/// Removes null entries and entries whose resolved channel has a null Name; a
		/// ChannelReference whose channel is unnamed is removed too. Keys are gathered first
		/// because removing while enumerating Keys would throw. Verification is switched off for
		/// the removals, and a single "Channels" change is raised afterwards.
		/// </summary>
		public void Cleanup()
		{
			ArrayList keysToRemove = new ArrayList();
			foreach (int index in Channels.Keys)
			{
				Channel channel = GetChannel(index);
				if (Channels[index] == null || (channel != null && channel.Name == null))
				{
					keysToRemove.Add(index);
				}
			}
			if (keysToRemove.Count > 0)
			{
				this.EnablePropertyChangeVerification = false;
				foreach (int index in keysToRemove)
				{
					Channels.Remove(index);
				}
				this.EnablePropertyChangeVerification = true;
				FirePropertyChange("Channels", null, Channels);
			}
		}

		/// <summary>
		/// Keys are sorted numerically and non-null entries are renumbered from 1, so keys {2,5,9}
		/// become {1,2,3}. Assigning Channels swaps in the new table, which re-subscribes to its
		/// events and raises one change.
		/// </summary>
		public void Compact()
		{
			SmartHashtable tempHash = new SmartHashtable();
			int newIndex = 1;
			ArrayList al = new ArrayList(Channels.Keys);
			al.Sort();
			foreach (int index in al)
			{
				if (Channels[index] != null)
				{
					tempHash.Add(newIndex++, Channels[index]);
				}
			}
			Channels = tempHash;
		}

		/// <summary>
		/// A value already present, as found by ContainsValue's Equals check, is ignored; otherwise
		/// the value goes to the position GetNextFreeIndex returns.
		/// </summary>
		public void Add(Channel channel)
		{
			if (!Channels.ContainsValue(channel))
			{
				int index = GetNextFreeIndex();
				Channels.Add(index, channel);
			}
		}
		public void Remove(Channel channel)
		{
			// IndexOf gives -1 for an absent channel, and Hashtable.Remove ignores a missing key,
			// so removing an absent channel changes nothing.
			Channels.Remove(IndexOf(channel));
		}

		/// <summary>
		/// Compares by reference and returns the first matching key in enumeration order, or -1.
		/// </summary>
		public int IndexOf(Channel channel)
		{
			foreach (int key in Channels.Keys)
			{
				if (Channels[key] == channel)
				{
					return key;
				}
			}
			return -1;
		}

		/// <summary>
		/// A negative index is ignored. If the target position is free, the channel moves there. If
		/// another entry holds it, the two swap: with A at 1 and B at 3, SetIndex(A, 3) leaves B at
		/// 1 and A at 3.
		/// </summary>
		public void SetIndex(Channel channel, int index)
		{
			if (index >= 0)
			{
				if (!Channels.ContainsKey(index))
				{
					Remove(channel);
					Channels.Add(index, channel);
				}
				else
				{
					object displaced = Channels[index];
					if (displaced != channel)
					{
						int oldIndex = IndexOf(channel);
						Channels[oldIndex] = displaced;
						Channels[index] = channel;
					}
				} 
			}
		}

		/// <summary>
		/// Returns the entry under the first enumerated key, cast with as, so a ChannelReference
		/// there gives null rather than its channel.
		/// </summary>
		public Channel GetFirst()
		{
			if (Channels.Count > 0)
			{
				foreach (int index in Channels.Keys)
				{
					return Channels[index] as Channel;
				}
			}
			return null;
		}

		public Channel GetLast()
		{
			Channel last = null;
			if (Channels.Count > 0)
			{
				foreach (int index in Channels.Keys)
				{
					last = Channels[index] as Channel;
				}
			}
			return last;
		}

		/// <summary>
		/// A null current gives the first entry. The entry after current is resolved through
		/// GetChannel, and the result is null when current is last or absent.
		/// </summary>
		public Channel GetNext(object current)
		{
			if (Channels.Count > 0)
			{
				if (current == null)
				{
					return GetFirst();
				}
				bool foundCurrent = false;
				foreach (int index in Channels.Keys)
				{
					if (foundCurrent)
					{
						return GetChannel(index);
					}
					if (Channels[index] == current)
					{
						foundCurrent = true;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// A null current gives the first entry, not the last; the first entry itself has no
		/// predecessor, so GetChannel(null) returns null.
		/// </summary>
		public Channel GetPrevious(object current)
		{
			if (Channels.Count > 0)
			{
				if (current == null)
				{
					return GetFirst();
				}
				object previous = null;
				foreach (int index in Channels.Keys)
				{
					if (Channels[index] == current)
					{
						return GetChannel(previous);
					}
					previous = Channels[index];
				}
			}
			return null;
		}

		private Channel GetChannel(int index)
		{
			return GetChannel(Channels[index]);
		}

		/// <summary>
		/// Resolves a Channel directly or through a ChannelReference; any other entry yields null.
		/// </summary>
		private Channel GetChannel(object o)
		{
			if (o is Channel)
			{
				return o as Channel;
			}
			else if (o is ChannelReference)
			{
				return (o as ChannelReference).Channel;
			}
			return null;
		}

		/// <summary>
		/// Adds query results not yet in the list. The first pass places each channel whose Name
		/// parses to a free integer position at that position. Channels that are taken, non-numeric
		/// or fail parsing, including a null name or overflow, are caught into the leftover list.
		/// The second pass sorts the leftovers by name and gives each the next free position. For
		/// example, with position 3 taken, a channel named "3" becomes a leftover.
		/// </summary>
		public void Update()
		{
			if (Query == null)
			{
				return;
			}
			IQueryResult qr = Query.Execute();
			if (qr == null || qr.Count == 0)
			{
				return;
			}
			ArrayList al = new ArrayList();
			foreach (object o in qr)
			{
				Channel c = o as Channel;
				if (c != null && !Channels.ContainsValue(c))
				{
					try
					{
						int index = int.Parse(c.Name);
						if (Channels.ContainsKey(index))
						{
							al.Add(c);
						}
						else
						{
							Channels.Add(index, c);
						}
					}
					catch
					{
						al.Add(c);
					}
				}
			}

			al.Sort(new ChannelComparer(ChannelCompareMethod.Name));
			foreach (object o in al)
			{
				Channel c = o as Channel;
				// Checked again because a channel listed twice in the result can reach the
				// leftover list twice.
				if (c != null && !Channels.ContainsValue(c))
				{
					int index = GetNextFreeIndex();
					Channels.Add(index, c);
				}
			}
		}

		/// <summary>
		/// Walks the sorted keys with an offset starting at 1 and returns the first offset that a
		/// key skips over. Keys {1,2,4} return 3, {1,2,3} return 4, and an empty table returns 1.
		/// </summary>
		public int GetNextFreeIndex()
		{
			ArrayList al = new ArrayList(Channels.Keys);
			al.Sort(new ChannelIndexComparer());
			int offset = 1;
			foreach (int index in al)
			{
				if (index > offset)
				{
					return offset;
				}
				offset++;
			}
			return offset;
		}

		/// <summary>
		/// Sorts the values by name, clears the table and renumbers from 1. A channel with
		/// NumericValue &gt; 0 and an integer Name jumps to that number when it is larger than the
		/// running index, and later entries continue after it. The order X, "5", Y gives X→1,
		/// "5"→5, Y→6; a "2" reached at index 3 stays at 3. References and complex attributes are
		/// resolved only to find the number, and the original entry is stored.
		/// </summary>
		public void Sort()
		{
			ArrayList al = new ArrayList(Channels.Values);
			al.Sort(new ChannelComparer(ChannelCompareMethod.Name));
			Channels.Clear();
			int index = 1;
			foreach (object o in al)
			{
				int tempIndex = index;
				Channel c = o as Channel;
				if (o is ChannelReference)
				{
					c = (o as ChannelReference).Channel;
				}
				if (o is BaseComplexAttribute)
				{
					c = (o as BaseComplexAttribute).ChildObject as Channel;
				}
				if (c != null && c.NumericValue > 0)
				{
					try
					{
						tempIndex = int.Parse(c.Name);
					}
					catch{}
				}
				if (tempIndex > index)
				{
					index = tempIndex;
				}
				Channels.Add(index, o);
				index++;
			}
		}

		private class ChannelIndexComparer : IComparer
		{
			#region IComparer Members

			public int Compare(object x, object y)
			{
				// Subtracts the keys after casting them to int, so a non-int key throws
				// InvalidCastException.
				return (int)x - (int)y;
			}

			#endregion
		}

		/// <summary>
		/// Forwards an edit inside the SmartHashtable as a "Channels" change with a null old value.
		/// </summary>
		private void ChannelList_Changed(object sender, EventArgs e)
		{
			FirePropertyChange("Channels", null, _channels);
		}

		#region IMediaItem Members

		public MediaItemType MediaType
		{
			get
			{
				// Starts from Playlist and ORs in the MediaType of every entry that implements
				// IMediaItem, so the result is a flag combination; the setter discards its value.
				MediaItemType mediaType = MediaItemType.Playlist;
				foreach (object o in Channels.Keys)
				{
					IMediaItem item = Channels[o] as IMediaItem;
					if (item != null)
					{
						mediaType |= item.MediaType;
					}
				}
				return mediaType;
			}
			set
			{
			}
		}

		public string DisplayName
		{
			get
			{
				// An alias of Name, so setting it raises a "Name" change.
				return Name;
			}
			set
			{
				Name = value;
			}
		}

		public object Thumbnail
		{
			get
			{
				return null;
			}
			set
			{
			}
		}

		#endregion
	}
}

/*
 * A persistent pointer to a Channel and one of its descriptors, the descriptor being kept as its
 * ID string. The channel link lives in a ChannelCAT complex attribute created on the first
 * non-null assignment. Once the reference has an ObjectID and a state other than None or Created,
 * changing the linked channel throws.
 */
using System;
using BraviVia.OOF;

namespace BraviVia.PMC.Base.MediaItems
{
	public class ChannelReference : AbstractPersistentObject
	{
		/// <summary>
		/// Holds the IDToString form of the chosen descriptor's object ID.
		/// </summary>
		private string _channelDescriptorId = null;

		//not persistent
		private ChannelCAT _channelCAT = null;

		public ChannelReference()
		{
		}

		[PersistentAttributeWinReg]
		[PersistentAttributeADO]
		[PersistentAttributeFile]
		public string ChannelDescriptorId
		{
			get 
			{
				return _channelDescriptorId;
			}
			set
			{
				if (value != _channelDescriptorId)
				{
					string oldValue = _channelDescriptorId;
					_channelDescriptorId = value;
					FirePropertyChange("ChannelDescriptorId", oldValue, value);
				}
			}
		}

		[System.ComponentModel.CategoryAttribute("Complex Attributes")]
		[PersistentAttributeADO]
		[PersistentAttributeWinReg]
		[PersistentAttributeFile]
		public IObjectID ChannelID
		{
			get
			{
				if (_channelCAT == null)
				{
					return null;
				}
				else
				{
					return _channelCAT.ChildObjectID;
				}
			}
			set
			{
				// With no link yet, assigning null is ignored; the change is raised under the name
				// "Channel".
				if (_channelCAT == null)
				{
					if (value == null)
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
					IObjectID oldValue = _channelCAT.ChildObjectID;
					if (value != oldValue)
					{
						// The guard runs only when the ID actually differs, so reassigning the
						// same ID to a managed object is allowed.
						if (this.ObjectID != null && State != ObjectState.StateNone && State != ObjectState.StateCreated)
						{
							throw new Exception("Cannot change object id of managed object");
						}
						_channelCAT.ChildObjectID = value;
						FirePropertyChange("Channel", oldValue, value);
					}
				}
			}
		}

		[System.ComponentModel.CategoryAttribute("Complex Attributes")]
		public virtual Channel Channel
		{
			get
			{
				if (_channelCAT == null)
				{
					return null;
				}
				else
				{
					return _channelCAT.GetChannel();
				}
			}
			set
			{
				// The state check comes first, so on a managed object even assigning null or the
				// same channel throws.
				if (this.ObjectID != null && State != ObjectState.StateNone && State != ObjectState.StateCreated)
				{
					throw new Exception("Cannot change object id of managed object");
				}
				if (_channelCAT == null)
				{
					if (value == null)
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
					IObjectID oldValue = _channelCAT.ChildObjectID;
					_channelCAT.ChildObject = value;
					FirePropertyChange("Channel", oldValue, _channelCAT.ChildObjectID);
				}
			}
		}

		public IChannelDescriptor ChannelDescriptor
		{
			// Searches the linked channel's descriptors for one whose ID string matches.
			// Descriptors that are not IObjectID never match, and the result is null with no
			// channel or no match; the setter ignores values that are not IObjectID.
			get
			{
				if (Channel == null)
				{
					return null;
				}
				foreach (IChannelDescriptor cd in Channel.ChannelDescriptors)
				{
					if (cd is IObjectID && (cd as IObjectID).IDToString() == ChannelDescriptorId)
					{
						return cd;
					}
				}
				return null;
			}
			set
			{
				if (value is IObjectID)
				{
					ChannelDescriptorId = (value as IObjectID).IDToString();
				}
			}
		}
	}
}

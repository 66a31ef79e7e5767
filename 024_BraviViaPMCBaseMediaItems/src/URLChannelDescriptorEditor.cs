/*
 * Edits a URLChannelDescriptor through a working copy. Assigning ChannelDescriptor copies it into
 * a template, the ChannelName, URL and MediaType properties change only that template, and Commit
 * copies the template back into the edited descriptor. Until a descriptor is assigned, edits go to
 * a blank template and Commit does nothing.
 */
using System;
using System.IO;
using System.ComponentModel;

using BraviVia.QUASL;
using BraviVia.OOF;

namespace BraviVia.PMC.Base.MediaItems
{
	public class URLChannelDescriptorEditor : Component, IChannelDescriptorEditor
	{
		private URLChannelDescriptor _channelDescriptor;
		private URLChannelDescriptor _template;

		#region constructors
		public URLChannelDescriptorEditor() : base()
		{
			_template = new URLChannelDescriptor();
		}
		#endregion

		#region properties
		[Browsable(true)]
		public string ChannelName
		{
			set
			{
				_template.Name = value;
			}
			get
			{
				return _template.Name;
			}
		}

		[Browsable(true)]
		public string URL
		{
			set
			{
				_template.URL = value;
			}
			get
			{
				return _template.URL;
			}
		}

		[Browsable(true)]
		public MediaItemType MediaType
		{
			set
			{
				_template.MediaType = value;
			}
			get
			{
				return _template.MediaType;
			}
		}
		#endregion

		#region IChannelDescriptorEditor implementation
		public string Name
		{
			#region IChannelDescriptorEditor implementation
			get
			{
				return typeof(URLChannelDescriptor).Name;
			}
			#endregion
		}

		public bool CanAccept(IChannelDescriptor cd)
		{
			// Accepts only URLChannelDescriptor instances, matching the ChannelDescriptor setter.
			return (cd is URLChannelDescriptor);
		}

		public IChannelDescriptor ChannelDescriptor
		{
			#region IChannelDescriptorEditor implementation
			get
			{
				return _channelDescriptor;
			}
			#endregion
			#region IChannelDescriptorEditor implementation
			set
			{
				if( _channelDescriptor != value )
				{
					// Any other value, null included, throws, so a failed assignment keeps the
					// previous descriptor and template.
					if( value is URLChannelDescriptor )
					{
						_channelDescriptor = value as URLChannelDescriptor;
						// Replacing the template discards edits not yet committed.
						_template = new URLChannelDescriptor( _channelDescriptor );
					}
					else
					{
						throw new InvalidCastException("cannot convert channel descriptor to type " + typeof(URLChannelDescriptor).FullName );
					}
				}
			}
			#endregion
		}

		public IChannelDescriptor Create()
		{
			return new URLChannelDescriptor();
		}

		IChannelDescriptor IChannelDescriptorEditor.Create(IChannelDescriptor copyFrom)
		{
			URLChannelDescriptor newChannel = copyFrom as URLChannelDescriptor;

			if( newChannel != null )
			{
				// Other descriptor types yield null instead of a copy.
				return new URLChannelDescriptor( newChannel );
			}
			else
			{
				return null;
			}
		}

		public void Commit()
		{
			if( _channelDescriptor != null )
			{
				// Uses CopyFrom, so the descriptor's Filename is left as it was.
				_channelDescriptor.CopyFrom( _template );
			}
		}
		#endregion
	}
}

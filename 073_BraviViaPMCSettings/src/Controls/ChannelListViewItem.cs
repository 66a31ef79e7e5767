using System.Windows.Forms;

using BraviVia.PMC.Base.MediaItems;
using BraviVia.OOF;

namespace BraviVia.PMC.Settings.Controls
{
	/// <summary>
	/// Represents a channel in a list.
	/// </summary>
  public class ChannelListViewItem : ListViewItem
	{
		Channel _channel;
		IChannelDescriptor _ChannelDescriptor;

		public ChannelListViewItem( Channel channel, int index )
		{
			_channel = channel;

			// Make sure we update the UI if the name changes.
			_channel.PropertyChange += new PropertyChangeEventHandler( _channel_PropertyChange );
			
			Update( index );
		}

		public void Update( int index )
		{
			// Zero-padded to three digits, so 7 becomes "007". The list sorts ascending by item
			// text, so this keeps numeric order up to 999.
			Text = index.ToString( "000" );
			SubItems.Add( _channel.Name );
		}

		public ChannelListViewItem( Channel channel )
		{
			_channel = channel;

			// Make sure we update the UI if the name changes.
			_channel.PropertyChange += new PropertyChangeEventHandler( _channel_PropertyChange );
			
			Text = channel.Name;
		}

		public ChannelListViewItem( Channel channel, IChannelDescriptor channelDescriptor ) : this( channel )
		{
			_ChannelDescriptor = channelDescriptor;
		}

		public Channel Channel
		{
			get
			{ 
				return _channel;
			}
		}

		public IChannelDescriptor ChannelDescriptor
		{
			get
			{ 
				return _ChannelDescriptor;
			}
		}

		private void _channel_PropertyChange( object sender, PropertyChangeEventArgs args )
		{
			// Only name changes affect what is shown; the name sits in column 1, or in the item text when there is no column 1.
			if ( args.PropertyName == "Name" )
			{
				if ( SubItems.Count > 1 )
					SubItems[ 1 ].Text = _channel.Name;
				else
					Text = _channel.Name;
			}
		}
	}
}

/*
 * Abstract channel list that works in one of two modes. When a media-items ChannelList is selected
 * (mediaItemsChannelList is non-null), channels are addressed by that list's integer keys and
 * filtered through the subclass's AcceptChannel. Otherwise it falls back to the flat channelList,
 * filled by LoadAll and addressed by 1-based number. The constructor first validates the stored
 * last used list, then assigns ActiveListName, which selects the list and builds the player table
 * that HaveAvailablePlayers reads. Subclasses supply channel acceptance, the list names, and
 * storage of the last used list.
 */
using System;
using System.Collections;
using BraviVia.OOF;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Player;
using LORRETOR.Logging;
//using BraviVia.Interop.Misc; // declared nowhere

namespace LORRETOR.PVR.Facade
{
	public abstract class PmcChannelList : IEnumerable
	{

    /// <summary>
    /// Static, so it is shared by every instance. Nothing shown ever sets it back to false.
    /// </summary>
    static bool completeListFound = false;

		public IEnumerator GetEnumerator()
		{
			return new ChannelListEnumerator( this );
		}

		public int Count
		{
			get
			{
				// In list mode this counts every entry in Channels, including channels that
				// AcceptChannel would reject.
				return UseChannelLists
					? mediaItemsChannelList.Channels.Count
					: channelList.Count;
			}
		}

		internal Channel this[int index]
		{
			get
			{
				// In list mode the index is a list key. In flat mode it is a 1-based position.
				return GetChannelByNumber( index );
			}
		}

		#region IChannelList members

		public string ActiveListName
		{
			get
			{
				return UseChannelLists
					? mediaItemsChannelList.DisplayName
					: GetFlatListName();
			}
			set
			{
				// Reassigning the name of the current list does nothing. Any other name re-selects
				// the list, which may fall back to flat mode, and then rebuilds the player table
				// for it.
				if( mediaItemsChannelList != null
					&& mediaItemsChannelList.DisplayName == value )
					return;
				SetActiveChannelList( value );

				InitializePlayersList();
			}
		}

    private ArrayList allChannelLists = null;

		public ArrayList GetChannelLists()
		{
      long ticks;
      long tb;
      ticks = tb = DateTime.Now.Ticks;
      // The result is cached in an instance field and reused while it is non-empty. An empty
      // result is rebuilt on the next call.
      if (null != allChannelLists && allChannelLists.Count > 0)
      {
          ticks = DateTime.Now.Ticks;
          Logger.GetLogger().Info("no channels : " + new TimeSpan(ticks - tb).ToString());
          return allChannelLists;
      }

      allChannelLists = new ArrayList();

				IQuery query = new Query( typeof( ChannelList ) );
				IQueryResult result = query.Execute();
        if (null == result || result.Count <= 0)
        {
            ticks = DateTime.Now.Ticks;
            Logger.GetLogger().Info("no queries : " + new TimeSpan(ticks - tb).ToString());
            return allChannelLists;
        }

				// Blocks the calling thread, polling every 500 ms, until the channel finder
				// process stops, and only then reads the query result.
				while( ChannelFinderProcess.Instance.IsRunning() )
				{
					Logger.GetLogger().Info( "Waiting for the channel finder process to complete." );
					System.Threading.Thread.Sleep( 500 );
				}

				foreach( ChannelList list in result )
				{
        // The match is against the unlocalized name, because DisplayName is replaced with its
        // localized form on the next line.
        if (list.DisplayName.CompareTo(this.GetAllChannelsListName()) == 0)
        {
            completeListFound = true;
        }
					list.DisplayName = GetLocalizedChannelListName( list.DisplayName );
					allChannelLists.Add( list );
				}
				// Returns without sorting or adding a synthetic list when there are no lists, or
				// when the only list is the complete one.
				if( allChannelLists.Count <= 0
          || (completeListFound && allChannelLists.Count == 1))
        {
            ticks = DateTime.Now.Ticks;
            Logger.GetLogger().Info("no channel lists: " + new TimeSpan(ticks - tb).ToString());
            return allChannelLists;
        }

				// The synthetic all-channels list is inserted at the front. The sort that follows
				// then reorders it by Name along with the rest.
				if( !completeListFound )
				{
					ArrayList allChannels = new ArrayList();
					LoadAll( allChannels );
					ChannelList allList = new ChannelList();
					allList.DisplayName = GetAllChannelsListName();
					foreach( Channel channel in allChannels )
						allList.Add( channel );
					allChannelLists.Insert( 0, allList );

				}

				// Sort the channel lists
				allChannelLists.Sort( new ChannelListSort() );

        ticks = DateTime.Now.Ticks;
        Logger.GetLogger().Info("allChannelLists completed: " + new TimeSpan(ticks - tb).ToString());
				return allChannelLists;
		}

		public Channel GetChannelByName( string aChannelName )
		{

			if( UseChannelLists )
			{
				foreach( Channel channel in this )
				{
					if( channel != null && channel.Name.CompareTo( aChannelName ) == 0 )
						return channel;
				}
			}
			else
			{
				foreach( Channel channel in channelList )
				{
					if( channel.Name.CompareTo( aChannelName ) == 0 )
						return channel;
				}
			}
			return null;
		}

		public Channel GetChannelByNumber( int aNumber )
		{

			// List mode uses aNumber directly as a key, with no decrement or range check.
			if( UseChannelLists )
			{
				Channel channel = mediaItemsChannelList.Channels[aNumber] as Channel;
				if( channel == null )
					LORRETOR.Logging.Logger.GetLogger().Info( "No channel found at key " + aNumber.ToString() );
				return channel;
			}
			// Flat mode converts the 1-based number to a 0-based index. For example, with 3
			// channels, number 4 becomes 3, which is out of range, so the method logs the
			// decremented value and returns null.
			--aNumber;
			if( aNumber < 0 || aNumber >= Count )
			{
				Logger.GetLogger().Error( "Channel number out of bounds: " + (aNumber).ToString()
					+ " (" + Count.ToString() + " channels.)" );
				return null;
			}
			return channelList[aNumber] as Channel;
		}

		public Channel GetFirstChannel()
		{

			// List mode takes the smallest key holding a Channel. If that channel is rejected, it
			// walks forward to the next accepted one.
			if( UseChannelLists )
			{
				Channel firstChannel = GetFirstChannelByKey();
				if( firstChannel == null || AcceptChannel( firstChannel ) )
					return firstChannel;
				return GetNextChannel( firstChannel );
			}

			if( channelList.Count > 0 )
				return this[1];
			return null;

		}

		public Channel GetLastChannel()
		{

			// List mode takes the largest key holding a Channel. If that channel is rejected, it
			// walks backward to the previous accepted one.
			if( UseChannelLists )
			{
				Channel lastChannel = GetLastChannelByKey();
				if( lastChannel == null || AcceptChannel( lastChannel ) )
					return lastChannel;
				return GetPreviousChannel( lastChannel );
			}

			if( channelList.Count > 0 )
				return this[channelList.Count];
			return null;
		}

		public Channel GetNextChannel( Channel aChannel )
		{

			// The loop returns on the first accepted channel or on null, so the flat-mode code
			// below runs only when no media-items list is selected.
			if( UseChannelLists )
			{
				Channel channel = aChannel;
				do
				{
					channel = GetNextChannelByKey( channel );
					if( channel == null || AcceptChannel( channel ) )
						return channel;
				}
				while( channel != null );
			}

			// In flat mode there is no wraparound: after the last channel the result is null. If
			// aChannel is not found, the index becomes 0 and GetChannelByNumber(0) logs and
			// returns null.
			int index = GetIndexOf( aChannel );
			if( index < channelList.Count )
			{
				++index;
				return this[index];
			}
			return null;
		}

		/// <summary>
		/// Returns the next channel that is in the channel list, and accepted by the player.
		/// Will return channels that are currently hidden in the channel list.
		/// </summary>
		/// <param name="aChannel">Current channel.</param>
		/// <returns>Next channel that is both in the channels list and accepted by the player, possibly the first channel in the list if current channel is the last.</returns>
		public Channel GetNextChannelInChannelList( Channel aChannel )
		{

			// List mode relies on the list's own GetNext, which the summary says also yields
			// hidden channels.
			if( UseChannelLists )
			{
				Channel channel = aChannel;
				do
				{
					channel = mediaItemsChannelList.GetNext( channel );
					if( channel == null || AcceptChannel( channel ) )
						return channel;
				}
				while( channel != null );
			}

			int index = GetIndexOf( aChannel );
			// In flat mode, a null or unknown channel starts from position 0, so the first channel
			// is returned. The enumerator depends on this to begin iteration.
			if( index < 0 )
				index = 0;
			if( index < channelList.Count )
			{
				++index;
				return this[index];
			}
			return null;
		}

		public Channel GetPreviousChannel( Channel aChannel )
		{

			if( UseChannelLists )
			{
				Channel channel = aChannel;
				do
				{
					channel = GetPrevChannelByKey( channel );
					if( channel == null || AcceptChannel( channel ) )
						return channel;
				}
				while( channel != null );
			}

			// In flat mode, position 1 has no predecessor, so the first channel returns null.
			int index = GetIndexOf( aChannel );
			if( index > 1 )
			{
				--index;
				return this[index];
			}
			return null;
		}

		public int GetIndexOf( Channel aChannel )
		{

			// Channels are matched by reference. List mode returns the channel's key and flat mode
			// returns its 1-based position; both return -1 when the channel is absent.
			if( UseChannelLists )
			{
				foreach( int key in mediaItemsChannelList.Channels.Keys )
				{
					if( mediaItemsChannelList.Channels[key] == aChannel )
						return key;
				}
				return -1;
			}
			for( int index = 1; index <= Count; ++index )
			{
				if( this[index] == aChannel )
					return index;
			}
			return -1;
		}

		#endregion

		#region Helpers

		public virtual void LoadAll( ArrayList aList )
		{
			// The base implementation only clears the list. Subclasses override it to fill the
			// flat channel list.
			aList.Clear();
		}

    public bool HaveAvailablePlayers()
    {
      // The table is keyed by ActiveListName, so this matches only the name that was current when
      // InitializePlayersList last ran.
      return playersLists.HasFreePlayers(ActiveListName);
    }

		public void InitializePlayersList()
		{
			playersLists.InitializeChannelList( this );
		}

		protected virtual string GetLocalizedChannelListName( string Name )
		{
			string localizedName = BraviVia.Translation.LanguageManager.GetInstance().GetString( Name );
			// An empty translation falls back to the untranslated name.
			if( localizedName.Equals( "" ) )
				return Name;
			return localizedName;
		}

		protected virtual bool AcceptList( ChannelList aChannelList )
		{
			if( aChannelList == null )
				return false;
			// Returns true as soon as any one channel is accepted. A channel that throws is logged
			// and skipped.
			foreach( int key in aChannelList.Channels.Keys )
			{
				try
				{
					Channel channel = aChannelList.Channels[key] as Channel;
					if( AcceptChannel( channel ) )
						return true;
				}
				catch( Exception ex )
				{
					Logger.GetLogger().Error( "Failed to check channel " + ex.Message );
				}
			}
			return false;
		}

		private bool UseChannelLists
		{
			get
			{
				return !( mediaItemsChannelList == null );
			}
		}

		private Channel GetNextChannelByKey( Channel aChannel )
		{
			// Finds the smallest key greater than the current one that holds a Channel. For
			// example, with keys {1,3,7} and current key 3, it finds 7. If no key qualifies,
			// int.MaxValue is looked up as a key.
			int currentKey = GetIndexOf( aChannel );
			int minKeyFound = int.MaxValue;
			foreach( int key in mediaItemsChannelList.Channels.Keys )
			{
				if( key > currentKey
					&& key < minKeyFound
					&& mediaItemsChannelList.Channels[key] is Channel )
				{
					minKeyFound = key;
				}
			}
			return this[minKeyFound];
		}

		private Channel GetPrevChannelByKey( Channel aChannel )
		{
			// Mirror of GetNextChannelByKey: finds the largest key below the current one that
			// holds a Channel, falling back to looking up int.MinValue.
			int currentKey = GetIndexOf( aChannel );
			int maxKeyFound = int.MinValue;
			foreach( int key in mediaItemsChannelList.Channels.Keys )
			{
				if( key < currentKey
					&& key > maxKeyFound
					&& mediaItemsChannelList.Channels[key] is Channel )
				{
					maxKeyFound = key;
				}
			}
			return this[maxKeyFound];
		}

		private Channel GetFirstChannelByKey()
		{
			// Finds the smallest key that holds a Channel, or looks up int.MaxValue if none does.
			int minKeyFound = int.MaxValue;
			foreach( int key in mediaItemsChannelList.Channels.Keys )
			{
				if( key < minKeyFound
					&& mediaItemsChannelList.Channels[key] is Channel )
				{
					minKeyFound = key;
				}
			}
			return this[minKeyFound];
		}

		private Channel GetLastChannelByKey()
		{
			// Finds the largest key that holds a Channel, or looks up int.MinValue if none does.
			int maxKeyFound = int.MinValue;
			foreach( int key in mediaItemsChannelList.Channels.Keys )
			{
				if( key > maxKeyFound
					&& mediaItemsChannelList.Channels[key] is Channel )
				{
					maxKeyFound = key;
				}
			}
			return this[maxKeyFound];
		}

		private void SetActiveChannelList( string aListName )
		{

			// The selection is cleared first, so a name that is not found leaves the instance in
			// flat mode, with the flat list reloaded by LoadAll.
			mediaItemsChannelList = null;
			ArrayList allChannelLists = GetChannelLists();
			if( allChannelLists == null )
				return;
			foreach( ChannelList channelList in allChannelLists )
			{
				// Display names are localized by GetChannelLists, so aListName must be the
				// localized name. A list matches only if it also contains at least one accepted
				// channel, and a match is persisted through SetLastUsedList.
				if( channelList.DisplayName == aListName
					&& AcceptList( channelList ) )
				{
					mediaItemsChannelList = channelList;

					Logger.GetLogger().Info(
								"Selected list " + channelList.DisplayName
								);

					SetLastUsedList( aListName );
					return;
				}
			}
			LoadAll( this.channelList );

			Logger.GetLogger().Info(
						"Required list not found: " + aListName
						);
		}

		private void CheckValidChannelList()
		{
			// If the stored last used list is missing or has no accepted channel, it is replaced
			// with the localized all-channels name. The constructor relies on this before it reads
			// GetLastUsedList.
			ArrayList allChannelLists = GetChannelLists();
			if( allChannelLists == null )
				return;
			string lastUsedList = GetLastUsedList();
			foreach( ChannelList channelList in allChannelLists )
			{
				if( channelList.DisplayName == lastUsedList
					&& AcceptList( channelList ) )
					return;
			}

			SetLastUsedList( GetLocalizedChannelListName( GetAllChannelsListName() ) );
		}

		#endregion

		#region Inheritable API

		/// <summary>
		/// Whether a particular channel is accepted (compatible) with the selected channel list.
		/// </summary>
		/// <param name="aChannel">Channel to check for compatibility.</param>
		/// <returns>True if channel is accepted.</returns>
		public abstract bool AcceptChannel( Channel aChannel );

		/// <summary>
		/// Sets the name of the last channel list used by the channel list implementation.
		/// </summary>
		/// <param name="aListName">List name (display name) to store for the channel list implementation.</param>
		protected abstract void SetLastUsedList( string aListName );

		/// <summary>
		/// Retrieves the name of the last channel list used by the channel list implementation.
		/// </summary>
		/// <returns>List name given by SetLastUsedList, or the first used list name. Returned list name must have a matching channel list found by GetChannelLists().</returns>
		protected abstract string GetLastUsedList();

		/// <summary>
		/// Returns the display name of the "all channels" list. Can only return a valid name once initialized.
		/// </summary>
		/// <returns>Display name of the "all channels" list (never cached).</returns>
		protected abstract string GetAllChannelsListName();

		/// <summary>
		/// Returns the name of the "flat" list. Can only be used when the player has no support for channel lists.
		/// </summary>
		/// <returns>Name of the "flat" list.</returns>
		protected abstract string GetFlatListName();

		#endregion

		#region Fields


		/// <summary>
		/// Iterates through GetNextChannelInChannelList. MoveNext calls Reset whenever Current is
		/// null, so a MoveNext after the end starts over from the first channel.
		/// </summary>
		private class ChannelListEnumerator : IEnumerator
		{
			public ChannelListEnumerator( PmcChannelList aList )
			{
				channelList = aList;
			}
			#region IEnumerator Members

			public bool MoveNext()
			{
				if( Current == null )
					Reset();
				else
					currentChannel = channelList.GetNextChannelInChannelList( Current as Channel );

				return currentChannel != null;
			}

			public void Reset()
			{
				currentChannel = channelList.GetNextChannelInChannelList( null );
			}

			public object Current
			{
				get
				{
					return currentChannel;
				}
			}

			#endregion

			private PmcChannelList channelList;
			private Channel currentChannel;
		}

        /// <summary>
        /// channelList is the 0-based storage behind flat mode. A non-null mediaItemsChannelList
        /// switches every accessor to list mode.
        /// </summary>
        protected ArrayList channelList;
        protected ChannelList mediaItemsChannelList;

		#region Private Fields

		PlayersLists playersLists;
		#endregion

		#region ChannelListSort class

		/// <summary>
		/// Compares by Name, not DisplayName. Null or non-ChannelList arguments compare as equal,
		/// and a null Name on the first argument sorts it first.
		/// </summary>
		internal class ChannelListSort : IComparer
		{
		  public int Compare(Object a, Object b)
		  {
                if( ( a == null | b == null )
                    || !( a is ChannelList ) || !( b is ChannelList ) )
                    return 0;

                if ( ( a as ChannelList ).Name == null )
                    return -1;

			    return ( a as ChannelList ).Name.CompareTo( ( b as ChannelList ).Name );
		  }
		}

		#endregion

		internal PmcChannelList()
		{
			// Both fields must exist before the next two calls, because selecting a list reloads
			// channelList and rebuilds playersLists. These calls reach abstract members, so
			// subclass overrides run before the subclass constructor body has run.
			channelList = new ArrayList();

			playersLists = new PlayersLists();

			CheckValidChannelList();
			ActiveListName = GetLastUsedList();
		}
			#endregion

	}
}

/*
 * Remembers, for each channel list name, the players that accept at least one channel of that
 * list, and reports whether any of them is free. InitializeChannelList must have run for a list
 * name before HasFreePlayers can return true for it.
 */
using System;
using System.Collections;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.Player;
using BraviVia.PMC.Base.Record;
using BraviVia.LORRETOR.Base.Player;
using BraviVia.PMC.Base.Schedule; // was BraviVia.PMC.Base.Scheduler, declared nowhere

namespace LORRETOR.PVR.Facade
{

	public class PlayersLists
	{
		private Hashtable playersLists;

		public PlayersLists()
		{
			playersLists = new Hashtable();
		}

		public void InitializeChannelList( PmcChannelList aList )
		{
			// Each channel gets a fresh PlayerAllocatorHelper, which is pruned to the players
			// accepting that channel. The results are merged without duplicates and replace any
			// earlier entry stored under the list's ActiveListName.
			ArrayList playersList = new ArrayList();
			foreach( BraviVia.PMC.Base.MediaItems.Channel channel in aList )
			{
				PlayerAllocatorHelper playerAllocatorHelper = new PlayerAllocatorHelper();
				playerAllocatorHelper.RemovePlayersNotAccepting( channel );
				foreach( IPlayer player in playerAllocatorHelper.Players )
				{
					if( playersList.IndexOf( player ) == -1 )
						playersList.Add( player );
				}
			}

			playersLists[aList.ActiveListName] = playersList;
		}

		public bool HasFreePlayers( string aListName )
		{
			// An unknown list name returns false. A player counts as free only if it is idle, none
			// of its recorder components is recording, and every descendant or embedded player is
			// also idle.
			ArrayList freePlayers = playersLists[aListName] as ArrayList;
			if( freePlayers == null )
				return false;
			foreach( IPlayer player in freePlayers )
			{
				if( player.PlayerState == PlayerState.Idle )
				{
					bool isRecording = false;
					ICollection recorders = ComponentGroupHelper.GetComponents( player, typeof( IRecorder ) );
					foreach( IRecorder recorder in recorders )
					{
						if( recorder.IsRecording() )
						{
							isRecording = true;
							break;
						}
					}
					if( !isRecording )
					{
						ICollection players = ComponentGroupHelper.GetComponents( player, typeof( IPlayer ), ComponentGroupHelperQueryFlags.Descend | ComponentGroupHelperQueryFlags.Embedded );
						foreach( IPlayer dependantPlayer in players )
						{
							if( dependantPlayer.PlayerState != PlayerState.Idle )
							{
								// The isRecording flag is reused here to mean "a dependent player
								// is busy".
								isRecording = true;
								break;
							}
						}
						if( !isRecording )
							return true;
					}
				}
			}
			return false;
		}
	}

}

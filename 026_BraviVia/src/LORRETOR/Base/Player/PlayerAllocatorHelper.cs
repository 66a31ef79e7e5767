/*
 * Collects every component registered as IPlayer when constructed, then narrows that one list in
 * place. Filters drop players that refuse an object, busy or idle players, or players whose
 * connected recorders are recording. Each filter changes the shared _players list, so calls chain
 * and Players then returns what is left. The parameterless overloads pass true for
 * includeComponentGroups.
 */
namespace BraviVia.LORRETOR.Base.Player
{
	using System.Collections;

	using BraviVia.OOF;
	using BraviVia.PMC.Base.Processes;
	using BraviVia.PMC.Base.Remote;
	using BraviVia.PMC.Base.MediaItems;
	using BraviVia.PMC.Base.Record;
	using BraviVia.PMC.Base.Player;
	using BraviVia.PMC.Base;
	using BraviVia.QUASL;

	public class PlayerAllocatorHelper
	{
		/// <summary>
		/// Helper class instantiates the currently registered players
		/// </summary>
		public PlayerAllocatorHelper()
		{
			_players = PluginManager.Instance.FindComponents( typeof( IPlayer ) );
		}

		private ArrayList _players;

		public ArrayList Players
		{
			get
			{
				return _players;
			}
		}

		public void RemovePlayersNotAccepting( object objectToBePlayed )
		{
			if ( _players == null )
				return;

			// The index only advances when a player is kept, because RemoveAt shifts later items
			// down; with [A,B,C] and B rejected at i=1, C moves to index 1 and is tested next.
			for ( int i = 0; i < _players.Count; )
			{
				if ( ( _players[i] as IPlayer ).CanAccept( objectToBePlayed ) )
					i++;
				else
					_players.RemoveAt( i );
			}
		}

		public void RemovePlayersConnectedToBusyRecorders( )
		{
			RemovePlayersConnectedToBusyRecorders( true );
		}
		
		public void RemovePlayersConnectedToBusyRecorders( bool includeComponentGroups )
		{
			if ( _players == null )
				return;

			// Players are gathered first and removed afterwards, since removing from an ArrayList
			// while a foreach runs over it throws InvalidOperationException.
			ArrayList removeList = new ArrayList();

			foreach ( IPlayer player in _players )
			{
				
				ICollection col = ComponentGroupHelper.GetComponents( player, typeof(IRecorder), ComponentGroupHelperQueryFlags.Connections );
				if ( col != null )
				{
					foreach ( IRecorder recorder in col )
					{
						if ( recorder.IsRecording() )
						{
							removeList.Add( player );
							// Stopping at the first recording recorder adds each player at most
							// once.
							break;
						}
					}
				}
			}
			
			foreach ( object obj in removeList )
			{
				_players.Remove(obj);
			}
		}
		
		public void RemoveBusyPlayers()
		{
			RemoveBusyPlayers( true );
		}

		public void RemoveBusyPlayers( bool includeComponentGroups )
		{
			if ( _players == null )
				return;

			// Same index-only-on-keep pattern as RemovePlayersNotAccepting, keeping players IsIdle
			// accepts.
			for ( int i = 0; i < _players.Count; )
			{
				if ( IsIdle( _players[i] as IPlayer, includeComponentGroups ) )
					i++;
				else
					_players.RemoveAt( i );
			}
		}

		public void RemoveIdlePlayers()
		{
			RemoveIdlePlayers( true );
		}

		public void RemoveIdlePlayers( bool includeComponentGroups )
		{
			if ( _players == null )
				return;

			for ( int i = 0; i < _players.Count; )
			{
				if ( !IsIdle( _players[i] as IPlayer, includeComponentGroups ) )
					i++;
				else
					_players.RemoveAt( i );
			}
		}

		public bool IsIdle( IPlayer player, bool includeComponentGroups )
		{
			if ( includeComponentGroups )
			{
				// With groups included, the player counts as idle only if every player in its
				// connection group is Idle; an empty collection gives true.
				ICollection col = ComponentGroupHelper.GetComponents( player, typeof(IPlayer), ComponentGroupHelperQueryFlags.Connections );
				foreach ( IPlayer item in col )
				{
					if ( item.PlayerState != PlayerState.Idle )
						return false;
				}
				return true;
			}
			else
				return player.PlayerState == PlayerState.Idle;
		}

		public ICollection GetConnectedPlayers( IPlayer player )
		{
			// Combines the composite and connection flags, so both kinds of related players are
			// returned.
			return ComponentGroupHelper.GetComponents( player, typeof(IPlayer), ComponentGroupHelperQueryFlags.Composites | ComponentGroupHelperQueryFlags.Connections );
		}
	}
}

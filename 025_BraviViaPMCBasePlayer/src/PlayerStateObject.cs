/*
 * Tracks one player within a player process and turns the player's skip, ending and interruption
 * events into a single StateChanged event. The constructor subscribes to the player, so Dispose
 * must be called to detach those handlers. Dispose then clears both references and raises
 * StateChanged one last time.
 */
using System;
using BraviVia.LORRETOR.Base.Player;

namespace BraviVia.PMC.Base.Player
{
	public class PlayerStateObject : IState, IDisposable
	{
		private PlayerEventHandler	_handlerPlayerEvents;
		private EventHandler				_handlerSystemEvents;
	
		private IPlayer							_player = null;
		private IPlayerProcess			_process = null;
	
		public PlayerStateObject(IPlayerProcess process, IPlayer player)
		{
			_process= process;
			_player = player;
			
			_handlerPlayerEvents	= new PlayerEventHandler(HandlePlayerEvents);
			_handlerSystemEvents	= new EventHandler(HandleSystemEvents);
		
			_player.PlaybackSkipped			+= _handlerPlayerEvents;
			_player.PlayerEnding				+= 	_handlerPlayerEvents;
      _player.PlayerInterrupted		+= 	_handlerSystemEvents;
		}
		
		public IPlayer Player
		{
			get{return _player;}
		}
		
		public IPlayerProcess Process
		{
			get{return _process;}
		}
		
		
		public event EventHandler StateChanged;
		
		public void Dispose()
		{
			// The null check makes a second Dispose skip unsubscribing, though it still raises
			// StateChanged again.
			if(_player != null)
			{
				_player.PlaybackSkipped	-= 	_handlerPlayerEvents;
				_player.PlayerEnding		-=	_handlerPlayerEvents;
		    _player.PlayerInterrupted	-=	_handlerSystemEvents;
				_player = null;
			}
			
			_process = null;
	
			RaiseStateChangedEvent();
		}

  /// <summary>
  /// Any exception thrown while raising is caught, including the one that occurs when no handler is
  /// attached, so a listener can never make the player's event fail.
  /// </summary>
  private void RaiseStateChangedEvent()
  {
      try
      {
          EventArgs e = new EventArgs();
          StateChanged(this, e);
      }
      catch (Exception)
      {}
  }

		private void HandlePlayerEvents(object sender, PlayerEventArgs args)
		{
			RaiseStateChangedEvent();
		}
		
		private void HandleSystemEvents(object sender, EventArgs args)
		{
			RaiseStateChangedEvent();
		}
	}
}

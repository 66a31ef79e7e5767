using System;

namespace BraviVia.PMC.Base.Player
{
	/// <summary>
	/// Flags; combine with bitwise OR, for example Start|Stop|Pause is 7.
	/// </summary>
	[Flags]
	public enum PlayerCapabilities
	{
		Empty = 0,
		Start = 1,
		Stop = 2,
		Pause = 4,
		SkipForward = 8,
		SkipBackward = 16,
		Position=32,
		Duration=64,
		Seekable=128,
	}

	/// <summary>
	/// Playback states a player reports through PlayerState.
	/// </summary>
	public enum PlayerState
	{		
		Stopped,
		Paused,
		Playing,
		Idle,
		Preparing
	}
	
	/// <summary>
	/// Contract for a player: capability checks, lifecycle steps, transport control and position
	/// range.
	/// </summary>
	public interface IPlayer
	{
		//	object type capabilities
		PlayerCapabilities	GetCapabilities(object o);
      
		//	current state
		PlayerState				PlayerState         {get;}
		
		string							Name                {get;}
		object							CurrentObject       {get;}
		
		//	capability / playback range
		bool				CanAccept(object o);

		//	prepare / activate / deactivate / shutdown
		void				PreparePlayer(object o);
		void 				ActivatePlayer();
		void 				DeactivatePlayer();
		void 				ShutdownPlayer();
		
		//	transport control
		void				Play(object o);
		void				Stop();
		void				Pause();
		void				SkipForward();
		void				SkipBackward();
    
		//	position / duration
		TimeCode			Position            {get; set;}
		TimeCode			PositionMinimum     {get;}
		TimeCode			PositionMaximum     {get;}    
		TimeCode			Duration            {get;}
		TimeCode			DurationMinimum     {get;}      
		TimeCode			DurationMaximum     {get;}
    
		//	Interrupted: The Player is removed by a Application State Change
		event System.EventHandler                 		PlayerInterrupted;
		//	Ending: The Player is "before-ending" (Eject, EOF, etc..)
		event PlayerEventHandler          				PlayerEnding;      
		//	skip first/last/na
		event PlayerEventHandler          				PlaybackSkipped;
		//	prepare / activate / deactivate / shutdown
		event System.EventHandler                 		PlayerPrepared;     
		event System.EventHandler                 		PlayerClosed;  
		//	state changed
		event System.EventHandler                 		PlayerStateChanged;
		event System.EventHandler                 		CurrentObjectChanged; 
	}
}

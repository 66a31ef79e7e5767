/*
 * Defines a business process that drives playback of added objects. Callers add or remove playback
 * objects, optionally starting playback on add, and choose the current one. The process gets
 * players through a player allocator and overlay players through an overlay allocator, both set
 * from outside. It exposes transport control, seeking, position and duration. Events report
 * changes of the current object, change requests, player activation, preparation, closing and
 * state changes.
 */
using System;
using BraviVia.OOF;
using BraviVia.QUASL;

namespace BraviVia.PMC.Base.Player
{
	//
	//	IPlayerProcess
	//
	
	public interface IPlayerProcess:
		BraviVia.OOF.IBusinessProcess	
	{
		//	transport control
		void				StartPlayback();    
		void				StopPlayback();       
		void				PausePlayback();
		bool				IsPlaying();
		bool				IsPaused();
		bool				IsSeekable();
		
		//	position / duration
		TimeCode			Position{get; set;}
		TimeCode			Duration{get;}
	
		IPlayerAllocator PlayerAllocator{get;set;}
		IOverlayAllocator OverlayAllocator { get; set; }
	
		void				AddPlaybackObject(object o);
		void				AddPlaybackObject(object o,bool autoPlayback);

        bool OverlayEnable { get; set; }
  
		void				RemovePlaybackObject(object o);
		object			CurrentObject{get;set;} 

		event System.EventHandler CurrentObjectChanged;
    
		//	change object request
		event PlayerProcessObjectChangeRequestEventHandler ObjectChangeRequest;
		//	activate / deactivate
		event System.EventHandler                 		PlayerActivated;
		event System.EventHandler                 		PlayerDeactivated;
		//	prepare / close
		event System.EventHandler                 		PlayerPrepared;
		event System.EventHandler                 		PlayerClosed;
		//	state changed
		event System.EventHandler                 		PlayerStateChanged;
	}
}

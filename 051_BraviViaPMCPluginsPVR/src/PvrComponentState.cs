/*
 * Holds a PVR component's current channel, channel descriptor and busy flags, and decides whether
 * a channel switch or a new busy state is allowed. The busy flags change only through SetState,
 * which raises StateChanged when the combined value really changes. Assigning a different Channel
 * first sends a ChannelChangeNotification through the owning component's Group and then raises
 * ChannelChanged.
 */
using System;
using System.Runtime.CompilerServices;
using BraviVia.QUASL;
using BraviVia.PMC.Base.MediaItems;

namespace BraviVia.PMC.Plugins.PVR
{
	public class PvrComponentState
	{
		#region Member Variables
		private PvrComponent _pvrComponent;
		private BraviVia.PMC.Base.MediaItems.Channel _channel = null;
		private PvrChannelDescriptor _channelDescriptor = null;
		/// <summary>
		/// Combination of busy flags; it starts as Idle, and IsIdle is true only while it equals
		/// Idle exactly.
		/// </summary>
		private PvrComponentBusyState _state = PvrComponentBusyState.Idle;
	
		#endregion
	
		#region Constructor
		public PvrComponentState (PvrComponent pvrComponent)
		{
			_pvrComponent = pvrComponent;
		}
		#endregion
	
		#region Events
		private EventHandler ChannelChangedEvent;
		public event EventHandler ChannelChanged
		{
			[MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				ChannelChangedEvent += value;
			}
			[MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				ChannelChangedEvent -= value;
			}
		}
		#endregion
	
		#region Presentation Properties
		public BraviVia.PMC.Base.MediaItems.Channel Channel
		{
			get
			{
				return _channel;
			}
			set
			{
				// Assigning the same channel again does nothing: no notification is sent and no
				// event is raised.
				if ((_channel != value))
				{
					_channel = value;
					// tell to PMC
					try {_pvrComponent.Group.Send(new ComponentMessages.ChannelChangeNotification(_pvrComponent, _channel));} catch {}
	
					//raise event
					if (null!=ChannelChangedEvent)
					{
						// Exceptions from Group.Send above and from the handlers are both
						// swallowed, so a failed send still lets this event fire and a throwing
						// handler never reaches the setter's caller.
						try { ChannelChangedEvent(this, EventArgs.Empty); } catch {}
					}
				}
			}
		}
	
		public PvrChannelDescriptor ChannelDescriptor
		{
			get
			{
				return _channelDescriptor;
			}
			set
			{
				_channelDescriptor = value;
			}
		}
	
		private EventHandler StateChangedEvent;
		public event EventHandler StateChanged
		{
			[MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				StateChangedEvent += value;
			}
			[MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				StateChangedEvent -= value;
			}
		}
	
		public PvrComponentBusyState State
		{
			get {return  _state;}
		}
		/// <summary>
		/// Turns the given flags on when enable is true and off when it is false. Example: with
		/// state Recording, SetState(ActivePlayer, true) gives Recording|ActivePlayer and raises
		/// StateChanged; repeating the call changes nothing and raises nothing.
		/// </summary>
		public void SetState(PvrComponentBusyState state, bool enable)
		{
			PvrComponentBusyState old = _state;
			if (enable)
				_state |= state;
			else
				_state &= ~state;
	
			if ((_state != old) && null!=StateChangedEvent)
			{
				try { StateChangedEvent(this, EventArgs.Empty); } catch {}
			}
		}
	
		#region forgot to expose of some of them :), and some aliases
	
		public bool IsRecording
		{
			get {return  (State & PvrComponentBusyState.Recording) == PvrComponentBusyState.Recording;}
		}
		public bool IsActivePlayer
		{
			get {return  (State & PvrComponentBusyState.ActivePlayer) == PvrComponentBusyState.ActivePlayer;}
		}
		public bool IsInactivePlayer
		{
			get {return (State & PvrComponentBusyState.InactivePlayer) == PvrComponentBusyState.InactivePlayer;}
		}
		public bool IsEPGDecoding
		{
			get {return  (State & PvrComponentBusyState.EPGDecoder) == PvrComponentBusyState.EPGDecoder;}
		}
		public bool IsTeletextDecoding
		{
			get {return (State & PvrComponentBusyState.TeletextDecoding) == PvrComponentBusyState.TeletextDecoding;}
		}
		public bool IsIdle
		{
			get { return State == PvrComponentBusyState.Idle;}
		}
	
		#endregion
	
		#endregion
	
		#region Busy State Manager
	
		/// <summary>
		/// Only the Recording flag blocks a switch here; the target channel is not considered.
		/// </summary>
		public bool CanSwitchChannel()
		{
			return (State & PvrComponentBusyState.Recording) != PvrComponentBusyState.Recording;
		}
	
		public bool CanSwitchChannel(Channel channel)
		{
			return CanEnableState(State, channel);
		}
	
		/// <summary>
		/// Flag values are compared numerically. For a different channel: recording gives false, a
		/// requested state not below the current one gives true, and an active player asked for
		/// anything below ActivePlayer gives false; all else is true. The current channel defers to
		/// the one-argument overload.
		/// </summary>
		public bool CanEnableState(PvrComponentBusyState state, Channel channel)
		{
			if (channel != Channel) 
			{
				if (IsRecording) return false; // disallow channel switching for recorded component (excake ATSC to ATSC)
				if (state >= State) return true; // elevating is always OK for non recording comp
				if (IsActivePlayer && state < PvrComponentBusyState.ActivePlayer) 
					return false;// cannot switch to anything else than Active without audio =SOS
				return true; // return true for allowed transitions
			}
			return CanEnableState(state);
		}
	
		/// <summary>
		/// Returns false only while recording; the final expression is always true, so any state is
		/// accepted otherwise.
		/// </summary>
		public bool CanEnableState(PvrComponentBusyState state)
		{
			if (IsRecording) return false;
	
			return !(state == State) || true; // we cannot use return _state=state here! beause then the constructunit will firs demand channel switch and only after that will check the state. So when there is no transition  required we avoid the channelswitch request.
		}
		#endregion
	}
}

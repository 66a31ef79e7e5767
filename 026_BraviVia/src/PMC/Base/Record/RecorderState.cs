using System;
using System.ComponentModel;
using System.Threading;

using BraviVia.PMC.Base;
using BraviVia.PMC.Base.IPC;
using BraviVia.QUASL;

namespace BraviVia.PMC.Base.Record
{
	/// <summary>
	/// Carries only a StateChanged event, which subclasses fire through RaiseStateChangedEvent.
	/// </summary>
	public class RecorderState : IState
	{
		public event EventHandler StateChanged;

		protected void RaiseStateChangedEvent()
		{
			// Any exception from a subscriber is caught and discarded, so a failing handler never
			// reaches the code that raised the change.
			try
			{
				if (StateChanged != null)
					StateChanged(this, EventArgs.Empty);
			}
			catch (Exception)
			{
			}
		}
	}

	/// <summary>
	/// Runs in one of two roles chosen by senderID. With null it is root and spawns a child of its
	/// own concrete type for each sender that reports "SchedulerTask.Started". Otherwise it is that
	/// child: it registers a RecorderState, pings its sender every second, and tears down on
	/// "SchedulerTask.Finished" or on a missed ping reply.
	/// </summary>
	public abstract class RecorderMessageListener : Component
	{
		private IPCMessageEventHandler _handlerIPCMessage;
		private IPCMessageFilter _messageFilter;

		/// <summary>
		/// Parameterless construction gives the root role.
		/// </summary>
		public RecorderMessageListener()
			: this(null)
		{}

		private string _senderID = null;
		private RecorderState _state = null;
		private bool _pingResponse = false;
		private System.Timers.Timer _pingTimer = null;

		public RecorderMessageListener(string senderID)
		{
			_senderID = senderID;

			if (_senderID == null)
			{
				//we are root, listen for messages from spawned sub processes

				_handlerIPCMessage = new IPCMessageEventHandler(this.HandleIPCMessageForRoot);
				// Root listens only for the started header, from any sender.
				_messageFilter = new IPCMessageFilter("SchedulerTask.Started", null, DateTime.Now, _handlerIPCMessage);
				EventManager.Instance.AddFilter(_messageFilter);
			}
			else
			{
				//we are not root, listen for incoming messages from root
				_handlerIPCMessage = new IPCMessageEventHandler(this.HandleIPCMessageForChildren);
				// A child accepts any header, but only from its own sender.
				_messageFilter = new IPCMessageFilter(null, _senderID, DateTime.Now, _handlerIPCMessage);

				//setup a ping timer
				_pingTimer = new System.Timers.Timer();
				_pingTimer.Interval = 1000; //ms
				_pingTimer.Elapsed += new System.Timers.ElapsedEventHandler(_pingTimer_Elapsed);
				// Because this starts true, the first tick sends a request instead of treating the
				// reply as missing.
				_pingResponse = true; //set True so ping request is transmitted immediately

				//setup state object
				_state = new RecorderState();
				StateManager.Instance.AddState(_state);

				// State and filter are registered before the timer starts, so the first tick finds
				// both in place.
				EventManager.Instance.AddFilter(_messageFilter);
				_pingTimer.Start();
			}
		}

		protected RecorderState State
		{
			get { return _state; }
		}

		private void HandleIPCMessageForRoot(object sender, IPCMessage message)
		{
			//filter messages sent by myself...
			if (message.Sender == IPCMessage.GetLocalSender())
				return;

			PTrace.D2("PMC.Base.Record", "Root called with " + message.Header);

			//create a child...
			try
			{
				// This calls the string constructor on the runtime subclass with the message's
				// sender, which sets the new instance up in the child role; the instance is not
				// stored here.
				object t = Activator.CreateInstance(GetType(), message.Sender);
			}
			catch (Exception e)
			{
				PTrace.DERR("PMC.Base.Record", "PMC.Base.Record", e);
				PTrace.D2("PMC.Base.Record", e.StackTrace);
			}
		}

		private void HandleIPCMessageForChildren(object sender, IPCMessage message)
		{
			//filter messages sent by myself...
			if (message.Sender == IPCMessage.GetLocalSender())
				return;

			PTrace.D2("PMC.Base.Record", "Child called with " + message.Header);

			if (message.Header == "SchedulerTask.Finished")
			{
				_pingTimer.Stop();

				PTrace.D2("PMC.Base.Record", "remove recorder state object");
				StateManager.Instance.RemoveState(_state);

				EventManager.Instance.RemoveFilter(_messageFilter);
				_messageFilter = null;
			}
			else
				if (message.Header == "ping.response")
					_pingResponse = true;
				else
					ProcessMessage(message);
		}

		/// <summary>
		/// Override this to handle payload messages; the base version ignores them.
		/// </summary>
		protected virtual void ProcessMessage(IPCMessage message)
		{
		}

		private void _pingTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			PTrace.D2(PTraceConfig.DefaultTraceModule, "timer elapsed");

			// For example, if a request sent at 1s gets no reply by the 2s tick, the child is
			// removed just as for Finished.
			if (_pingResponse == false)
			{
				_pingTimer.Stop();
				PTrace.DERR("PMC.Base.Record", "Recorder is not responing to ping");

				StateManager.Instance.RemoveState(_state);
				EventManager.Instance.RemoveFilter(_messageFilter);
				_messageFilter = null;
			}
			else
			{
				_pingResponse = false;
				EventManager.Instance.SendMessage(new IPCMessage("ping.request", null, _senderID));
			}
		}
	}
}

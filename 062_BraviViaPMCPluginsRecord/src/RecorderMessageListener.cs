/*
 * Watches for scheduler-task start messages from other senders and, for each one, creates a new
 * object of the same concrete subclass bound to that sender. Each such child object receives
 * messages from its sender, registers a RecorderState, and sends a ping request every second. The
 * child stops the timer and removes its state and filter either when the task-finished header
 * arrives or when a ping goes unanswered for one tick. Messages with any other header are passed
 * to ProcessMessage.
 */
using System;
using System.ComponentModel;

using BraviVia.QUASL;

using BraviVia.PMC.Base;
using BraviVia.PMC.Base.IPC;
using BraviVia.PMC.Base.MediaItems;

namespace BraviVia.PMC.Plugins.Record
{
	/// <summary>
	/// Subclasses need a public constructor taking one string, because the root creates children by
	/// reflection and passes the sender ID.
	/// </summary>
	public abstract class RecorderMessageListener : Component
	{
	    private IPCMessageEventHandler _handlerIPCMessage = null;
	    private IPCMessageFilter _messageFilter = null;
	    
	    public RecorderMessageListener() : this(null)
		{
		}
        
        private string _senderID = null;
        private RecorderState _state = null;
        private bool _pingResponse = false;
        private System.Timers.Timer _pingTimer = null;        
        
		public RecorderMessageListener(string senderID)
		{
		    _senderID = senderID;

		    if (_senderID == null)
		    {
	            _handlerIPCMessage = new IPCMessageEventHandler(HandleIPCMessageForRoot);
	            _messageFilter = new IPCMessageFilter("SchedulerTask.Started", null, System.DateTime.Now, _handlerIPCMessage);
	            EventManager.Instance.AddFilter(_messageFilter);
		    }
		    else
		    {
	            _handlerIPCMessage = new IPCMessageEventHandler(HandleIPCMessageForChildren);
	            _messageFilter = new IPCMessageFilter(null, _senderID, System.DateTime.Now, _handlerIPCMessage);
	            _pingTimer = new System.Timers.Timer();
	            _pingTimer.Interval = 1000;
	            _pingTimer.Elapsed += new System.Timers.ElapsedEventHandler(_pingTimer_Elapsed);
	            // Starts true so the first timer tick sends a ping instead of treating the new
	            // child as unresponsive.
	            _pingResponse = true;
	            _state = new RecorderState();	            
                StateManager.Instance.AddState(_state);
	            EventManager.Instance.AddFilter(_messageFilter);
	            _pingTimer.Start();
		    }
		}
		
		protected RecorderState State
		{
		    get
		    {
		        return _state;
		    }
		}
	    
		private void HandleIPCMessageForRoot(object sender, IPCMessage message)
		{
		    if (message.Sender == IPCMessage.GetLocalSender())
		    {
		        return;
		    }

		    PTrace.D2("Root called with " + message.Header);

		    try
		    {
                // Uses the runtime subclass type with a non-null sender, so the new object takes
                // the child branch of the constructor.
                Activator.CreateInstance(GetType(), new object[] {message.Sender});
		    }
		    catch (Exception e)
		    {
		        // Creation failures, such as a missing string constructor, are logged, so one bad
		        // start message does not propagate out of the handler.
		        PTrace.DERR(e.Message);
		        PTrace.D2(e.StackTrace);
		    }
		}

        private void HandleIPCMessageForChildren(object sender, IPCMessage message)
        {
            if (message.Sender == IPCMessage.GetLocalSender())
            {
                return;
            }

		    PTrace.D2("Child called with " + message.Header);

            if (message.Header == "SchedulerTask.Finished")
            {
                _pingTimer.Stop();
                PTrace.D2("remove recorder state object");
                StateManager.Instance.RemoveState(_state);
                EventManager.Instance.RemoveFilter(_messageFilter);
                _messageFilter = null;
                return;
            }
            
            // Any pong sets the flag, which the next timer tick reads and clears.
            if (message.Header == "ping.response")
            {
                _pingResponse = true;
                return;
            }
            
            ProcessMessage(message);       
	    }        
        
	    /// <summary>
	    /// Override point for messages from the child's sender other than the finished and
	    /// ping-response headers; the base version ignores them.
	    /// </summary>
	    protected virtual void ProcessMessage(IPCMessage message)
	    {
	    }

		private void _pingTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
		    // Each tick requires a pong since the previous tick; otherwise the sender is given up
		    // after roughly one 1000 ms interval.
		    if (!_pingResponse)
		    {
		        _pingTimer.Stop();
		        PTrace.DERR("Recorder is not responing to ping");
		        StateManager.Instance.RemoveState(_state);
                EventManager.Instance.RemoveFilter(_messageFilter);
                _messageFilter = null;
		        return;
		    }

		    _pingResponse = false;
			EventManager.Instance.SendMessage(new IPCMessage("ping.request", null, _senderID));
		}
	}
}

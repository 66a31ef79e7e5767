/*
 * Sends one message and blocks until a matching reply arrives or a timeout passes, then returns
 * the reply or the given default. Run registers a filter on the manager, sends the message and
 * starts a timer. Whichever fires first, the filter's handler or the timer, sets the result and
 * the completion flag that Run's 20 ms polling loop waits on.
 */
using System;
using System.Threading;

namespace BraviVia.PMC.Base.IPC
{
  public class IPCTimedMessageListener
  {
    private IPCMessageManager _manager;    
    private IPCMessage _messageToSend;
    private IPCMessage _messageDefault;
    private string _messageHeader;
    private string _messageSender;
    private IPCMessage _messageReturn;
    /// <summary>
    /// Volatile so the polling loop in Run sees the flag written by the timer or message thread.
    /// </summary>
    private volatile bool _completed;
    private TimeSpan _timeout;

    private System.Timers.Timer _timer;
    private IPCMessageEventHandler _messageEventHandler;
    private IPCMessageFilter _messageFilter;

    public IPCTimedMessageListener(IPCMessageManager ipcManager, IPCMessage messageToBeSend, IPCMessage messageDefault, string messageHeaderStart, string senderID, TimeSpan timeout)
    {
      _manager = ipcManager;
      _messageToSend = messageToBeSend;
      _messageDefault = messageDefault;
      _messageHeader = messageHeaderStart;
      _messageSender = senderID;
      _timeout = timeout;

      _timer = new System.Timers.Timer();
      _timer.Interval = _timeout.TotalMilliseconds;
      _timer.Elapsed += new System.Timers.ElapsedEventHandler(_timer_Elapsed); 
      _messageEventHandler = new IPCMessageEventHandler(OnMessageReceived);
      // A minimum timestamp of now stops replies stamped before this listener was built from being
      // taken as the answer.
      _messageFilter = new IPCMessageFilter(messageHeaderStart, senderID, DateTime.Now, _messageEventHandler);
    }

    public IPCMessage Run()
    {
      _manager.AddFilter(_messageFilter);
      _manager.SendMessage(_messageToSend);

      _timer.Start();
      while(!_completed)
      {        
        Thread.Sleep(20);
      }
      
      _manager.RemoveFilter(_messageFilter);
      return(_messageReturn);
    }

    private void _timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
    {
      _timer.Stop();
      _messageReturn = _messageDefault;
      _completed = true;
    }

    private void OnMessageReceived(object sender, IPCMessage message)
    {
      _timer.Stop();
      _messageReturn = message;
      _completed = true;
    }
  }
}

/*
 * Tracks which other processes are alive from the IPC traffic it sees, keeping a table from sender
 * id to the ticks of that sender's last message. Once connected to a manager, the start of
 * receiving sends a ping request and starts a one-second timer. Each tick drops senders silent for
 * longer than Timeout, raising ConnectionLost, and then pings again. Any message from another
 * process refreshes its entry, and a sender not yet in the table raises Running. ConnectoToIPC has
 * to come before the manager starts receiving, since that is what subscribes to ReceiveStarted.
 */
using BraviVia.QUASL;
using System;
using System.Threading;

namespace BraviVia.PMC.Base.IPC
{
  public delegate void IPCProcessWatchDogEventHandler(object sender, IPCProcessWatchDogEventArgs args);

  public class IPCProcessWatchDogEventArgs : EventArgs
  {
    public IPCProcessWatchDogEventArgs(string processID)
    {
      _processID = processID;
    }

    public string ProcessID
    {
      get
      {
        return(_processID);
      }
    }

    private string _processID;
  }

  public class IPCProcessWatchDog
  {
    private static IPCProcessWatchDog _instance = null;

    /// <summary>
    /// Returns one shared instance, created on the first call.
    /// </summary>
    public static IPCProcessWatchDog CreateProcessWatchDog()
    {
      if (_instance == null)
      {
        _instance = new IPCProcessWatchDog(); 
      }
      return _instance;
    }

    public event IPCProcessWatchDogEventHandler Running;
    public event IPCProcessWatchDogEventHandler ConnectionLost;

    private IPCProcessWatchDog()
    {
      _processes = new System.Collections.Hashtable();     
      _ipcMessageHandler = new IPCMessageEventHandler(HandleIPCMessage);
      _ipMessageManagerHandleReceiveStarted = new EventHandler(HandleMessageManagerReceiveStarted);
      _ipMessageManagerHandleReceiveStopped = new EventHandler(HandleMessageManagerReceiveStopped);
      _timer = new System.Timers.Timer();
      _timer.Interval = 1000;
      _timer.Elapsed += new System.Timers.ElapsedEventHandler(_timer_Elapsed);
    }

    /// <summary>
    /// Stored as ticks and zero until set; CheckResponses subtracts it from the current time.
    /// </summary>
    public TimeSpan Timeout
    {
      get
      {
        return new TimeSpan(_timeout);
      }
      set
      {
        _timeout = value.Ticks;
      }
    }

    /// <summary>
    /// New entries start at the current time; an id already present keeps its time.
    /// </summary>
    public void AddProcess(string processID)
    {
      if (!_processes.ContainsKey(processID))
      {
        _processes.Add(processID, DateTime.Now.Ticks);
      }
    }

    public void RemoveProcess(string processID)
    {
      if (_processes.ContainsKey(processID))
      {
        _processes.Remove(processID);
      }
    }

    public bool IsActive(string processID)
    {
      return(_processes.ContainsKey(processID)); 
    }

    public DateTime GetLastResponseTime(string processID)
    { 
      if(IsActive(processID))
      {  
        return(new DateTime((long)_processes[processID]));
      }
      return(DateTime.MinValue);
    }

    /// <summary>
    /// Connecting to the manager already held does nothing. Any other manager replaces the previous
    /// one, whose handlers are detached first so messages aren't counted twice.
    /// </summary>
    public void ConnectoToIPC(IPCMessageManager manager)
    { 
      if(manager == _ipcMessageManager)
      {
        // do not double connect
        return;
      }

      Disconnect();

      _ipcMessageManager = manager;

      _ipcMessageManager.MessageReceived += _ipcMessageHandler; 
      _ipcMessageManager.ReceiveStarted += _ipMessageManagerHandleReceiveStarted;
      _ipcMessageManager.ReceiveStopped += _ipMessageManagerHandleReceiveStopped;
    }

    public void Disconnect()
    {
      if(_ipcMessageManager != null)
      {
        _ipcMessageManager.ReceiveStarted -= _ipMessageManagerHandleReceiveStarted;
        _ipcMessageManager.ReceiveStopped -= _ipMessageManagerHandleReceiveStopped;
        _ipcMessageManager.MessageReceived -= _ipcMessageHandler; 
        _ipcMessageManager = null;
      }

    }

    private void HandleIPCMessage(object sender, IPCMessage args)
    {    
      // Any message from another process counts as a sign of life, not only ping responses.
      if(args.Sender == IPCMessage.GetLocalSender())
      {
        return;
      }
      bool added = false;
      lock(_processes)
      {
        if(_processes.ContainsKey(args.Sender))
        {
          _processes[args.Sender] = DateTime.Now.Ticks;
        }
        else
        { 
          AddProcess(args.Sender);
          added = true;
        }
      }
      // Running is raised after the lock is released, so its handlers may call back into the watch
      // dog.
      if(added)
      {
        RaiseRunningEvent(args.Sender);
      }
    }

    private void HandleMessageManagerReceiveStarted(object sender, EventArgs args)
    {
      if(_ipcMessageManager == null)
      {
        throw new Exception("not connected to a message manager");
      }
      // The immediate ping makes running peers answer, so they appear without waiting for the
      // first timer tick.
      _ipcMessageManager.SendMessage("ping.request");
      _timer.Start();
    }

    private void HandleMessageManagerReceiveStopped(object sender, EventArgs args)
    {
      _timer.Stop();
    }

    private void RaiseRunningEvent(string processId)
    {
      
      try
      {
        IPCProcessWatchDogEventArgs args = new IPCProcessWatchDogEventArgs(processId);
        Running(this, args);
      }
      catch(Exception)
      { 
      }
    }

    private void RaiseConnectionLostEvent(string processId)
    {
      
      try
      {
        IPCProcessWatchDogEventArgs args = new IPCProcessWatchDogEventArgs(processId);
        ConnectionLost(this, args);
      }
      catch(Exception)
      { 
      }
    }

    private void _timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
    {
      // Checks first and then pings, so answers to this ping are counted at the next tick.
      CheckResponses();
      _ipcMessageManager.SendMessage("ping.request");
    }

    private void CheckResponses()
    {
      // Example with Timeout of 5 s: at 100 s the limit is 95 s, so an entry last seen at 94 s is
      // removed and reported, while one seen at 96 s stays.
      long limit = DateTime.Now.Ticks - _timeout;
      System.Collections.ArrayList lost = new System.Collections.ArrayList();
      lock(_processes)
      {
        // The keys are copied because RemoveProcess changes the table inside the loop.
        // ConnectionLost is raised only after the lock is released.
        foreach(string key in new System.Collections.ArrayList(_processes.Keys))
        {
          if((long)_processes[key] < limit)
          {
            RemoveProcess(key);
            lost.Add(key);
          }
        }
      }
      foreach(string key in lost)
      {
        RaiseConnectionLostEvent(key);
      }
    }

    private long _timeout;
    private System.Timers.Timer _timer;
    private System.Collections.Hashtable _processes;
    private IPCMessageEventHandler _ipcMessageHandler;
    private IPCMessageManager _ipcMessageManager;
    private EventHandler _ipMessageManagerHandleReceiveStarted;
    private EventHandler _ipMessageManagerHandleReceiveStopped;

  }
}

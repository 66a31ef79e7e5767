/*
 * Routes IPC messages between this process and a pluggable transport module. The single manager
 * loads a module, by default from an assembly beside its own that is named after the preferred
 * module name, and registers that module's connector. SendMessage hands each message to every
 * connector, and messages arriving from connectors come back through ReceiveMessage into the
 * MessageReceived event. There, the manager's own handlers answer ping requests and pass each
 * message to the registered filters. BeginReceive and EndReceive start and stop the connectors and
 * raise ReceiveStarted and ReceiveStopped, which the watch dog listens to.
 */
using System;
using System.Collections;
using System.Reflection;
using BraviVia.QUASL;

using Microsoft.Win32;

namespace BraviVia.PMC.Base.IPC
{
  /// <summary>
  /// Thrown by SendMessage after every connector was tried and at least one failed; the text
  /// includes the message header.
  /// </summary>
  public class IPCMessageSendFailedException : Exception
  {
    public IPCMessageSendFailedException(IPCMessage message) : base ("sending IPC message failed: " + message.Header)
    {
      _message = message;
    }

    public IPCMessageSendFailedException(IPCMessage message, Exception exception) : base ("sending IPC message failed: " + message.Header + " (original exception: " + exception.Message + ")")
    {
      _message = message;
      _exception = exception;
    }

    public IPCMessage IPCMessage
    {
      get
      {
        return(_message);
      }
    }

    public Exception OriginalException
    {
      get
      {
        return _exception;
      }
    }

    private IPCMessage _message;
    private Exception _exception;
  }

  public class IPCMessageManager : IIPCMessageConnector
  {
    private static IPCMessageManager _instance = null;

    /// <summary>
    /// Returns the same object as Instance.
    /// </summary>
    public static IPCMessageManager CreateIPCMessageManager()
    {
      PTrace.DW(PTraceConfig.DefaultTraceModule, "Using old method for singleton instance access. Use Instance property instead");
      return IPCMessageManager.Instance;
    }

    /// <summary>
    /// Created on first access; the constructor also stores itself in _instance.
    /// </summary>
    public static IPCMessageManager Instance
    {
      get
      {
        if (_instance == null)
        {
          _instance = new IPCMessageManager();
        }
        return _instance;
      }
    }

    protected IPCMessageManager()
    {
      _filters = new ArrayList();
      // The ping handler is added before the filter dispatcher, so a ping request is answered
      // before any filter sees it.
      MessageReceived += new IPCMessageEventHandler(IPCMessageManager_Ping);
      MessageReceived += new IPCMessageEventHandler(IPCMessageManager_MessageReceived);

      _ipcmessagereceivedhandler = new IPCMessageEventHandler(ReceiveMessage);

      _ipcconnectors = new ArrayList();
      // Reading Module here triggers the module load. If that yields null or a module without a
      // connector, the list stays empty, so SendMessage sends nothing and BeginReceive starts
      // nothing.
      if (Module != null)
      {
        PTrace.D1(PTraceConfig.DefaultTraceModule, "Connector: " + (Module.Connector != null ? "available" : "not supported"));
        PTrace.D1(PTraceConfig.DefaultTraceModule, "Relay    : " + (Module.Relay != null ? "available" : "not supported"));
        if (Module.Connector != null)
        {
          Module.Connector.MessageReceived += _ipcmessagereceivedhandler;
          _ipcconnectors.Add(Module.Connector);
        }
      }

      _instance = this;
    }

    /// <summary>
    /// Read once from a machine-wide registry value and cached, falling back to "Files" when the
    /// key or value is missing. The setter replaces the cached name, which only matters for a
    /// Module lookup that hasn't yet loaded.
    /// </summary>
    public static string PreferedModuleName
    {
      get
      {
        if (_preferedModuleName == null)
        {
          RegistryKey key = Registry.LocalMachine.OpenSubKey("Software\\Elreno Systems\\MediaCenter");
          if (key != null)
          {
            object objectValue = key.GetValue("IPC.ModuleName");
            if (objectValue != null)
            {
              _preferedModuleName = objectValue.ToString();
            }
            key.Close();
          }
          if (_preferedModuleName == null)
          {
            _preferedModuleName = _defaultModuleName;
          }
        }
        return _preferedModuleName;
      }
      set
      {
        _preferedModuleName = value;
      }
    }

    /// <summary>
    /// When set before the first Module access, this module is used and no assembly is loaded.
    /// </summary>
    public static IIPCModule DefaultModule
    {
      get
      {
        return _defaultModule;
      }
      set
      {
        _defaultModule = value;
      }
    }

    public void AddFilter(IPCMessageFilter filter)
    {
      // Duplicate adds are ignored, so one filter object runs at most once per message.
      if (!_filters.Contains(filter))
      {
        _filters.Add(filter);
      }
    }

    public void RemoveFilter(IPCMessageFilter filter)
    {
      if (_filters.Contains(filter))
      {
        _filters.Remove(filter);
      }
    }

    public void SendMessage(string messageHeader)
    {
      SendMessage(messageHeader, null);
    }

    public void SendMessage(string messageHeader, string messageData)
    {
      SendMessage(new IPCMessage(messageHeader, messageData));
    }

    // event handling helper methods

    //IIPCMessageConnector Receiver
    public void ReceiveMessage(object sender, IPCMessage message)
    {
      RaiseMessageReceivedEvent(message);
    }

    private void RaiseReceiveStartedEvent()
    {
      if (ReceiveStarted != null)
      {
        try
        {
          EventArgs e = new EventArgs();
          ReceiveStarted(this, e);
        }
        catch (Exception)
        {

        }
      }
    }

    private void RaiseReceiveStoppedEvent()
    {
      if (ReceiveStopped != null)
      {
        try
        {
          EventArgs e = new EventArgs();
          ReceiveStopped(this, e);
        }
        catch (Exception)
        {

        }
      }
    }

    /// <summary>
    /// A handler exception is logged and swallowed, so the connector delivering the message never
    /// sees it; handlers later in the invocation list don't run for that message.
    /// </summary>
    private void RaiseMessageReceivedEvent(IPCMessage message)
    {
      if (MessageReceived != null)
      {
        try
        {
          MessageReceived(this, message);
        }
        catch (Exception e)
        {
          PTrace.DERR(PTraceConfig.DefaultTraceModule, e);
        }
      }
    }

    public void SendMessage(IPCMessage message)
    {
      bool failed = false;
      Exception firstException = null;

      PTrace.D1(PTraceConfig.DefaultTraceModule, "SendMessage: " + message.Header);
      PTrace.D1(PTraceConfig.DefaultTraceModule, "Connectors: " + (_ipcconnectors != null ? _ipcconnectors.Count.ToString() : "null"));
      
      // Every connector is tried even after one fails. Each failure overwrites the stored
      // exception, so the thrown exception wraps the last error seen.
      foreach (IIPCMessageConnector c in _ipcconnectors)
      {
        try
        {
          PTrace.D1(PTraceConfig.DefaultTraceModule, "Connector: " + c.GetType().ToString());
          c.SendMessage(message);
        }
        catch (Exception e)
        {
          PTrace.D1(PTraceConfig.DefaultTraceModule, "Error: " + e.Message);
          firstException = e;
          failed = true;
        }
      }
      
      if (failed)
      {
        throw new IPCMessageSendFailedException(message, firstException);
      }
    }

    public event IPCMessageEventHandler MessageReceived;
    public event EventHandler ReceiveStarted;
    public event EventHandler ReceiveStopped;

    /// <summary>
    /// Connectors are started first, with each failure logged and skipped; then ReceiveStarted is
    /// raised, and on it the watch dog sends its first ping.
    /// </summary>
    public void BeginReceive()
    {
      foreach (IIPCMessageConnector c in _ipcconnectors)
      {
        try
        {
          c.BeginReceive();
        }
        catch (Exception e)
        {
          PTrace.DERR(PTraceConfig.DefaultTraceModule, e);
        }
      }
      RaiseReceiveStartedEvent();
    }

    public void EndReceive()
    {
      // Listeners are told before the connectors stop, so the watch dog halts its timer first.
      RaiseReceiveStoppedEvent();
      foreach (IIPCMessageConnector c in _ipcconnectors)
      {
        try
        {
          c.EndReceive();
        }
        catch (Exception e)
        {
          PTrace.DERR(PTraceConfig.DefaultTraceModule, e);
        }
      }
    }

    public ICollection Connectors
    {
      get
      {
        return _ipcconnectors;
      }
    }
 
    /// <summary>
    /// Resolved lazily and cached. A failed load leaves the field null, so the next access tries
    /// again.
    /// </summary>
    public IIPCModule Module
    {
      get
      {
        if (_module == null)
        {
          if (DefaultModule != null)
          {
            PTrace.D1(PTraceConfig.DefaultTraceModule, "Use DefaultModule");
            _module = DefaultModule;
            return _module;
          }
          try
          {
            // get prefered type
            string type = PreferedModuleName;

            // correct Assembly file
            string assemblyFile = GetType().Assembly.CodeBase;
            assemblyFile = assemblyFile.ToLower();
            assemblyFile = assemblyFile.Replace("pmc.base.dll", "pmc.base.ipc.dll");
            assemblyFile = assemblyFile.Replace(".dll", "." + type + ".dll");

            assemblyFile = assemblyFile.Replace("file:///", "");
            assemblyFile = assemblyFile.Replace("/", "\\");
            // On Unix (Mono) the CodeBase is file:///dir/... in a case-sensitive file system: the
            // lines above lose its root and the folder's case, so the folder is taken as it is.
            if (System.IO.Path.DirectorySeparatorChar == '/') assemblyFile = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(GetType().Assembly.Location), System.IO.Path.GetFileName(assemblyFile.Replace("\\", "/")));
                        
            PTrace.D1(PTraceConfig.DefaultTraceModule, "AssemblyFile: " + assemblyFile);

            #pragma warning disable 618
            Assembly moduleAssembly = Assembly.LoadFile(assemblyFile);
            #pragma warning restore 618
            
            if (moduleAssembly != null)
            {
              // The class must be named Module in the library namespace plus the module name, so
              // Files gives BraviVia.PMC.Base.IPC.Files.Module. A class of that name that doesn't
              // implement IIPCModule leaves _module null.
              string className = "BraviVia.PMC.Base.IPC." + type + ".Module";

              PTrace.D1(PTraceConfig.DefaultTraceModule, "GetModule: " + className);
              
              object o = moduleAssembly.CreateInstance(className);
              PTrace.D1(PTraceConfig.DefaultTraceModule, "Object Created: " + (o != null ? "yes" : "no"));
              _module = o as IIPCModule;
              PTrace.D1(PTraceConfig.DefaultTraceModule, "Module Found: " + (_module != null ? "yes" : "no"));
              // When no class of that name exists, every type in the assembly is traced, to help
              // find the expected name.
              if (o == null)
              {
                Type[] types = moduleAssembly.GetTypes();
                PTrace.D1(PTraceConfig.DefaultTraceModule, "Types in assembly: " + types.Length.ToString());
                foreach (Type t in types)
                {
                  PTrace.D1(PTraceConfig.DefaultTraceModule, t.FullName);
                }
              }
            }

          }
          catch (Exception e)
          {
            PTrace.D1(PTraceConfig.DefaultTraceModule, "Error: " + e.Message);
            PTrace.DERR(PTraceConfig.DefaultTraceModule, e);
          }
        }
        return _module;
      }
    }

    private void IPCMessageManager_MessageReceived(object sender, IPCMessage args)
    {
      // Iterating a copy lets a filter's handler add or remove filters, as the timed listener
      // does, without breaking the loop; one filter's exception is logged and the rest still run.
      ArrayList list = new ArrayList(_filters);
      foreach (IPCMessageFilter filter in list)
      {
        try
        {
          filter.Execute(sender, args);
        }
        catch (Exception e)
        {
          PTrace.DERR(PTraceConfig.DefaultTraceModule, e);
          PTrace.D2(PTraceConfig.DefaultTraceModule, "filter = " + filter.GetType().FullName);
        }
      }
    }

    /// <summary>
    /// Answers ping requests from other processes with a ping.response addressed to the requester
    /// through Receiver; the process's own pings are ignored. A send failure here propagates to
    /// RaiseMessageReceivedEvent, which logs it.
    /// </summary>
    private void IPCMessageManager_Ping(object sender, IPCMessage args)
    {
      if (args.Header == "ping.request")
      {
        if (args.Sender != IPCMessage.GetLocalSender())
        {
          SendMessage(new IPCMessage("ping.response", null, args.Sender));
        }
      }
    }

    private ArrayList _filters = null;
    private ArrayList _ipcconnectors;
    private IPCMessageEventHandler _ipcmessagereceivedhandler;
    private IIPCModule _module;

    private static string _preferedModuleName;
    private static IIPCModule _defaultModule = null;
    private static string _defaultModuleName = "Files";
  }
}

/*
 * Carries one IPC message (header, optional data, sender, receiver and timestamp) and moves it
 * across a stream with BinaryFormatter. SendToStream writes one message, and ReceiveFromStream
 * reads one back through a binder that accepts only this message type. Serialization is custom:
 * GetObjectData writes named values and the serialization constructor reads the same names back,
 * so the two must change together.
 */
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Diagnostics;
using System.IO;

namespace BraviVia.PMC.Base.IPC
{
  public delegate void IPCMessageEventHandler(object sender, IPCMessage args);

  [Serializable]
  public partial class IPCMessage : EventArgs, ISerializable
  {
    /// <summary>
    /// Builds an identity from machine name and process id. For example, machine HOST with process
    /// 1234 gives "HOST:1234". The ping handler and the watch dog compare Sender against it to skip
    /// their own process's messages.
    /// </summary>
    public static string GetLocalSender()
    {
      Process currentProcess = Process.GetCurrentProcess();
      return(currentProcess.MachineName + ":" + currentProcess.Id.ToString());
    }

    public static void SendToStream(Stream stream, IPCMessage message)
    {
      BinaryFormatter formatter = new BinaryFormatter();
      formatter.Serialize(stream, message);
    }

    public static IPCMessage ReceiveFromStream(Stream stream)
    {
      BinaryFormatter formatter = new BinaryFormatter();
      // Without this binder the formatter could construct any type named in the stream; with it,
      // only IPCMessage is accepted.
      formatter.Binder = new IPCMessageBinder();
      return formatter.Deserialize(stream) as IPCMessage;
    }

    public IPCMessage(string messageHeader, string messageData)
        : this()
    {
      _header = messageHeader;
      _data = messageData;
    }

    public IPCMessage(string messageHeader, string messageData, string receiver)
        : this(messageHeader, messageData)
    {
      _receiver = receiver;
    }

    public IPCMessage(SerializationInfo si, StreamingContext context)
    {
      _receiver = si.GetString("Receiver");
      _sender = si.GetString("Sender");
      _header = si.GetString("Header");
      // TimeStamp travels as the text made by DateTime.ToString and is parsed back here.
      _timestamp = DateTime.Parse(si.GetString("TimeStamp"));
      bool dataAvailable = si.GetBoolean("DataAvailable");
      if(dataAvailable)
      {
        _data = si.GetString("Data");
      }
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      info.AddValue("Receiver", Receiver);
      info.AddValue("Sender", Sender);
      info.AddValue("Header", Header);
      info.AddValue("TimeStamp", TimeStamp.ToString());
      // The DataAvailable flag lets a null Data survive the round trip, because the reader asks
      // for Data only when the flag is true.
      if(_data != null)
      {
        info.AddValue("DataAvailable", true);
        info.AddValue("Data", Data.ToString());
      }
      else
      {
        info.AddValue("DataAvailable", false);
      }
    }

    public string Header
    {
      get
      {
        return _header;
      }
      set
      {
        _header = value;
      }
    }

    public string Data
    {
      get
      {
        return _data;
      }
      set
      {
        _data = value;
      }
    }

    public string Sender
    {
      get
      {
        return _sender;
      }
      set
      {
        _sender = value;
      }
    }

    public string Receiver
    {
      get
      {
        return _receiver;
      }
      set
      {
        _receiver = value;
      }
    }

    public DateTime TimeStamp
    {
      get
      {
        return _timestamp;
      }
      set
      {
        _timestamp = value;
      }
    }

    private sealed class IPCMessageBinder : SerializationBinder
    {
      public override Type BindToType(string assemblyName, string typeName)
      {
        // Only the type name is compared and the assembly name is ignored; any other type stops
        // deserialization with a SerializationException.
        if(typeName == typeof(IPCMessage).FullName)
        {
          return typeof(IPCMessage);
        }
        throw new SerializationException("unexpected type in IPC message stream: " + typeName);
      }
    }

    private string _receiver;
    private string _sender;
    private string _data;
    private string _header;
    private DateTime _timestamp;
  }
}

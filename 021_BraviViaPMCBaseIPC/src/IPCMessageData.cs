using System;
using System.Xml.Serialization;

namespace BraviVia.PMC.Base.IPC
{
  /// <summary>
  /// The rest of IPCMessage: a new message carries this process as its sender and the time it was
  /// made. Written as XML (TCP, MessageQueue) its root element is IPCMessageData.
  /// </summary>
  [XmlRoot("IPCMessageData")]
  public partial class IPCMessage
  {
    public IPCMessage()
    {
      _sender = GetLocalSender();
      _timestamp = DateTime.Now;
    }
  }
}

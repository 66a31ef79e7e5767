/*
 * Interfaces a transport module implements: a relay that starts and stops, and a connector that
 * sends, receives and delivers messages.
 */
namespace BraviVia.PMC.Base.IPC
{ 
  public interface IIPCMessageConnector
  {
    void SendMessage(IPCMessage message);
    event IPCMessageEventHandler MessageReceived;
    void BeginReceive();
    void EndReceive();
  }

  public interface IIPCMessageRelay
  {
    void Start();
    void Stop();
  }

  public interface IIPCModule
  {
    IIPCMessageRelay Relay
    {
      get;
    }
    IIPCMessageConnector Connector
    {
      get;
    }

  }
}

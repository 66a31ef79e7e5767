/*
 * Wraps a handler so it runs only for messages that pass every criterion that was set: a header
 * prefix, an exact sender and a minimum timestamp. A null prefix or sender skips that test, and
 * the manager calls Execute once per received message.
 */
using System;

namespace BraviVia.PMC.Base.IPC
{
  public class IPCMessageFilter
  {
    public IPCMessageFilter(string headerStart, string senderID, DateTime minTime, IPCMessageEventHandler handler)
    {
      _senderID = senderID;
      _headerStart = headerStart;
      _handler = handler;
      _minTimeStamp = minTime;
    }

    public IPCMessageFilter(string headerStart, string senderID, IPCMessageEventHandler handler) : this(headerStart, senderID, DateTime.MinValue, handler)
    {
    }

    public IPCMessageFilter(string headerStart, IPCMessageEventHandler handler) : this(headerStart, null, handler)
    {
    }

    public void Execute(object sender, IPCMessage message)
    {
      // For example, the prefix "ping." passes "ping.request" but rejects a message whose Header
      // is null.
      if(_headerStart != null)
      {
        if(message.Header == null)
        {
          return;
        }
        else if(!message.Header.StartsWith(_headerStart))
        {
          return;
        }
      }
      if(_senderID != null)
      {
        if(message.Sender != _senderID)
        {
          return;
        }
      }
      // With the default of DateTime.MinValue, no timestamp is rejected.
      if(message.TimeStamp < _minTimeStamp)
      {
        return;
      }
      _handler(sender, message);
    }

    private IPCMessageEventHandler _handler;
    private string _headerStart;
    private string _senderID;
    private DateTime _minTimeStamp;
  }
}

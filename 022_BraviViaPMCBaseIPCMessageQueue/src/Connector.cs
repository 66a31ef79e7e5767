using System;
using BraviVia.QUASL;
using System.Xml.Xsl;
using System.Messaging;
using System.Threading;
using System.Security.Principal;

namespace BraviVia.PMC.Base.IPC.MessageQueue
{
	//
	// The receiving thread will never remove messages that are not designated for itself from the
	// message queue, because that would mean the responsible sender would never receive a response.
	// But if the RemoveOldMessages property is set to true (default) all messages that are sent
	// BEFORE this Connector instance starts processing the queue will be removed. This is supposed
	// to avoid a potentially possible dispatch of a Result message that was already handled by
	// the initiator application.
	//
    public class Connector : IIPCMessageConnector, IDisposable
    {
		private bool _sendingMessage = false;
		private bool _terminating = false;
		private bool _removeOldItems = true;
		public bool RemoveOldMessages
		{
			get {return _removeOldItems;}
			set {_removeOldItems = value;}
		}
		public void SendMessage(IPCMessage message)
		{
			System.Messaging.MessageQueue queue = new System.Messaging.MessageQueue(".\\pmc");
			queue.Send(message);
		}
		public event IPCMessageEventHandler MessageReceived;
		public void BeginReceive()
		{
			if ( _receiverThread == null )
			{
				// Messages sent before this moment are removed from the queue (see RemoveOldMessages).
				_removeTime = DateTime.Now;
				_terminating = false;
				_receiverThread = new Thread(new ThreadStart(ReceiveMessage));
				_receiverThread.Name = "IPCMessageQueue.Receiver";
				_receiverThread.Start();
			}
		}
		public void EndReceive()
		{
			if ( _receiverThread != null )
			{
				_terminating = true;
				// Waits, polling every 50 ms, until a running handler returns, so Abort never cuts
				// a handler off mid-call.
				while (_sendingMessage)
				{
					Thread.Sleep(50);
				}
				_receiverThread.Abort();
				_receiverThread = null;
			}
		}
		public void Dispose()
		{
			EndReceive();
		}

		private Thread _receiverThread;
		private System.Messaging.MessageQueue _receiverQueue;
		private MessageEnumerator _receiverMessageEnumerator;
		private DateTime _removeTime;
		private void ReceiveMessage()
		{
			try
			{
				_receiverQueue = new System.Messaging.MessageQueue(".\\pmc");
				// Only IPCMessage is listed, so other bodies fail to deserialize and are skipped
				// below.
				_receiverQueue.Formatter = new XmlMessageFormatter(new Type[] {typeof(IPCMessage)});

				_receiverMessageEnumerator = _receiverQueue.GetMessageEnumerator();

				DateTime lastTimeStamp = DateTime.MinValue;
				while (!_terminating)
				{
					try
					{
						// Always advance the enumerator first
						// MoveNext is used by the ReceiveNext command but we have to start at the beginning
						_receiverMessageEnumerator.MoveNext();
						if(_receiverMessageEnumerator.Current == null)
						{
							continue;
						}
						Message queuedMessage = _receiverMessageEnumerator.Current;
						if(queuedMessage == null)
						{
							Thread.Sleep(20);
							continue;
						}

						IPCMessage message = queuedMessage.Body as IPCMessage;
						if (message == null)
						{
							continue;
						}
						// Always advance the receiver first, even when this message will be ignored
						// This is to avoid other receivers/clientprocesses to endlessly processing
						// the same message which isn't to meant to be received by them
						if (message.TimeStamp <= lastTimeStamp)
						{
							continue;
						}
						// Timestamps must strictly increase, so a message still left in the queue
						// and peeked again is handed on once. An equal timestamp also counts as a
						// repeat and is skipped.
						lastTimeStamp = message.TimeStamp;
						PTrace.D2(PTraceConfig.DefaultTraceModule,"Message: " + message.Header + " at " + message.TimeStamp);
						bool sentToMe = (message.Receiver == IPCMessage.GetLocalSender());
						// Messages for other receivers stay queued for them, unless they predate
						// _removeTime while purging is on.
						if (sentToMe || (RemoveOldMessages && message.TimeStamp < _removeTime))
						{
							_receiverQueue.ReceiveById(queuedMessage.Id); // Removes current message from queue
						}
						// A null or empty Receiver means a broadcast. It is handed on but only
						// dequeued when old.
						if (sentToMe || message.Receiver == null || message.Receiver.Length == 0)
						{
							RaiseMessageReceivedEvent(message);
						}
					}
					catch
					{
						// Any failure in one pass pauses briefly and retries, so only _terminating
						// or Abort ends the loop.
						Thread.Sleep(20);
					}
				}
			}
			catch (Exception exc)
			{
				PTrace.DERR(PTraceConfig.DefaultTraceModule,exc);
			}
		}

		private void RaiseMessageReceivedEvent(IPCMessage message)
		{
			// The flag lets EndReceive wait. Handler exceptions are swallowed so the receiver loop
			// keeps running.
			_sendingMessage = true;
			try
			{
				MessageReceived(this,message);
			}
			catch (Exception)
			{
			}
			_sendingMessage = false;
		}
    }
}

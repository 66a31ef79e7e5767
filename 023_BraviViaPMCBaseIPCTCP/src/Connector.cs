/*
 * Connects to a local TCP endpoint on the shared port and sends IPCMessage objects to it as XML. A
 * background thread reads text back, cuts it into messages at each closing IPCMessageData tag and
 * raises MessageReceived for each one. The Client property opens the connection lazily, and a send
 * or read failure leaves the connection to be reopened on next use. EndReceive waits for any
 * running event handler, closes the socket and aborts the reader thread.
 */
using BraviVia.QUASL;
using System;
using System.Net.Sockets;
using System.IO;
using System.Threading;
using System.Xml.Serialization;
using System.Text;

namespace BraviVia.PMC.Base.IPC.TCP
{
	public class Connector : IIPCMessageConnector
	{
		/// <summary>
		/// Set by RaiseMessageReceivedEvent while a handler runs, so EndReceive can wait for it
		/// before aborting the receiver thread.
		/// </summary>
		private bool _sendingMessage = false;

		private bool _terminating = false;

		private TcpClient _client = null;
    
		private Thread _receiverThread;

		private XmlSerializer _serializer = null;

		public Connector()
		{
		}

		/// <summary>
		/// Does nothing when no connection can be opened; after a write failure the client is
		/// dropped so the next call reconnects.
		/// </summary>
		public void SendMessage(IPCMessage message)
		{
			if (this.Client == null)
			{
				return;
			}
			try
			{
                Serializer.Serialize(Client.GetStream(), message);
                Client.GetStream().Flush();
			}
			catch (System.Exception exc)
			{
                PTrace.DERR(PTraceConfig.DefaultTraceModule, exc);
				_client = null;
			}
		}

		/// <summary>
		/// Returns null, without throwing, when nothing accepts on localhost at the port; each
		/// later access tries again.
		/// </summary>
		private TcpClient Client
		{
			get
			{
				if (_client == null)
				{
					try
					{
						_client = new TcpClient("localhost", BraviVia.PMC.Base.IPC.TCP.IPCMessageConnectorTCPConstants.Port);
					}
					catch
					{
					}
				}
				return _client;
			}
		}

	
		public event IPCMessageEventHandler MessageReceived;

		public void BeginReceive() 
		{ 
			if (_receiverThread == null) 
			{
				try 
				{
					_terminating = false;
					_receiverThread = new Thread(new ThreadStart(ReceiveMessage));
					_receiverThread.Name = "IPCMessageQueueTCP.Receiver";
					_receiverThread.Start();
				} 
				catch (Exception) 
				{}
			}
		}

		public void EndReceive() 
		{ 
			if (_receiverThread != null) 
			{
				_terminating = true;
				// Polls every 50 ms until a handler raised on the receiver thread returns, so
				// Abort does not cut into it.
				while (_sendingMessage)
				{
					Thread.Sleep(50);
				}
				if (_client != null)
				{
					_client.Close();
					_client = null;
				}
				_receiverThread.Abort(); 
				_receiverThread = null;
			}
		}

		public void Dispose() {EndReceive();}

		private void ReceiveMessage() 
		{
			string incoming = "";
			Decoder decoder = Encoding.UTF8.GetDecoder();
			while (!_terminating)
			{
				if (Client != null)
				{
					try
					{
						byte[] stringbyte = new byte[1024];
						if (Client.GetStream().DataAvailable)
						{
                            int bytesRead = Client.GetStream().Read(stringbyte, 0, 1024);
							if (bytesRead > 0)
							{
								// Bytes are decoded as UTF-8; a character split across reads is
								// completed by the next read.
								char[] chars = new char[Encoding.UTF8.GetMaxCharCount(bytesRead)];
								int charCount = decoder.GetChars(stringbyte, 0, bytesRead, chars, 0);
								incoming += new string(chars, 0, charCount);
								// Every complete message in the buffer is taken before the
								// next read.
								int endPos = incoming.IndexOf("</IPCMessageData>");
								// Example: a buffer holding one full message plus half of the next
								// raises one event and keeps the half for a later read.
								while (endPos > 0)
								{
									endPos += "</IPCMessageData>".Length;
									string inputMessage = incoming.Substring(0, endPos);
									incoming = incoming.Substring(endPos);
									try
									{
                                        // A message that fails to deserialize is skipped silently,
                                        // and the loop goes on with the rest of the buffer.
                                        IPCMessage message = (IPCMessage) this.Serializer.Deserialize(new StringReader(inputMessage));
										if (message != null)
										{
											RaiseMessageReceivedEvent(message);
										}
									}
									catch
									{
									}
									endPos = incoming.IndexOf("</IPCMessageData>");
								}
							}
						}
						else
						{
							System.Threading.Thread.Sleep(100);
						}
					}
					catch (Exception e)
					{
						PTrace.DERR(PTraceConfig.DefaultTraceModule, e);
						if (incoming != "")
						{
							// After an error, text before the next XML declaration is discarded so
							// the buffer restarts at a message start; with no declaration the
							// whole buffer is dropped.
							int startPos = incoming.IndexOf("<?xml version");
							if (startPos >= 0)
							{
								incoming = incoming.Substring(startPos);
							}
							else
							{
								incoming = "";
							}
						}

					}
				}	
				else
				{
					// Waits a second between reconnect attempts while no connection exists.
					System.Threading.Thread.Sleep(1000);
					if (incoming != "")
					{
						int startPos = incoming.IndexOf("<?xml version");
						if (startPos >= 0)
						{
							incoming = incoming.Substring(startPos);
						}
						else
						{
							incoming = "";
						}
					}
				}
			} 
		}

		private void RaiseMessageReceivedEvent(IPCMessage message)
		{ 
			_sendingMessage = true;
			try 
			{
				if (MessageReceived != null) 
				{
					MessageReceived(this, message);
				}
			} 
			catch (Exception) {}
			_sendingMessage = false;
		}

		private XmlSerializer Serializer
		{
			get 
			{
				if (_serializer == null)
				{
                    _serializer = new XmlSerializer(typeof(IPCMessage));
                }
				return _serializer;
			}
		}

	}
}

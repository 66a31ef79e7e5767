using BraviVia.QUASL;
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace BraviVia.PMC.Base.IPC.Files
{
	/// <summary>
	/// Writes each message as one file into the folder IPC under the program's data path; every
	/// receiving connector polls that folder and raises MessageReceived once for each file written
	/// after its BeginReceive (its own messages too, as the TCP relay does). Files older than a
	/// minute are deleted by whichever connector sees them.
	/// </summary>
	public class Connector : IIPCMessageConnector
	{
		private static int _counter = 0;

		private static readonly TimeSpan MaxAge = TimeSpan.FromMinutes(1);

		private bool _terminating = false;

		private Thread _receiverThread;

		private long _beginTicks;

		private Hashtable _received = new Hashtable();

		private string _folder = null;

		public Connector()
		{
		}

		public string Folder
		{
			get
			{
				if (_folder == null)
				{
					_folder = Path.Combine(BraviVia.PMC.Base.Environment.DataPath, "IPC");
					Directory.CreateDirectory(_folder);
				}
				return _folder;
			}
		}

		/// <summary>
		/// The name starts with the sending time (UTC ticks, 19 digits), then process id and a
		/// counter. The file is written under a .tmp name and then renamed, so readers never see
		/// a half written message.
		/// </summary>
		public void SendMessage(IPCMessage message)
		{
			string name = DateTime.UtcNow.Ticks.ToString("D19") + "_" + Process.GetCurrentProcess().Id.ToString() + "_" + Interlocked.Increment(ref _counter).ToString();
			string tempFile = Path.Combine(Folder, name + ".tmp");
			using (FileStream stream = new FileStream(tempFile, FileMode.Create, FileAccess.Write))
			{
				IPCMessage.SendToStream(stream, message);
			}
			File.Move(tempFile, Path.Combine(Folder, name + ".ipc"));
		}

		public event IPCMessageEventHandler MessageReceived;

		public void BeginReceive() 
		{ 
			if (_receiverThread == null) 
			{
				_terminating = false;
				_beginTicks = DateTime.UtcNow.Ticks;
				_receiverThread = new Thread(new ThreadStart(ReceiveMessage));
				_receiverThread.Name = "IPCMessageFiles.Receiver";
				_receiverThread.IsBackground = true;
				_receiverThread.Start();
			}
		}

		public void EndReceive() 
		{ 
			if (_receiverThread != null) 
			{
				_terminating = true;
				// Called from a MessageReceived handler the loop ends after that handler returns.
				if (Thread.CurrentThread != _receiverThread)
				{
					_receiverThread.Join();
				}
				_receiverThread = null;
			}
		}

		public void Dispose() {EndReceive();}

		/// <summary>
		/// Polls the folder every 100 ms. File names sort by sending time, so messages are handed
		/// on in that order; a name seen once is remembered while its file still exists.
		/// </summary>
		private void ReceiveMessage() 
		{
			while (!_terminating)
			{
				try
				{
					long oldTicks = DateTime.UtcNow.Ticks - MaxAge.Ticks;
					string[] files = Directory.GetFiles(Folder, "*.ipc");
					Array.Sort(files);
					Hashtable present = new Hashtable();
					foreach (string file in files)
					{
						string name = Path.GetFileName(file);
						long ticks = long.Parse(name.Substring(0, 19));
						if (ticks < oldTicks)
						{
							try
							{
								File.Delete(file);
							}
							catch
							{
							}
							continue;
						}
						present[name] = true;
						if (ticks < _beginTicks || _received.ContainsKey(name))
						{
							continue;
						}
						_received[name] = true;
						IPCMessage message = ReadMessage(file);
						if (message != null)
						{
							RaiseMessageReceivedEvent(message);
						}
						if (_terminating)
						{
							break;
						}
					}
					_received = present;
				}
				catch (Exception e)
				{
					PTrace.DERR(PTraceConfig.DefaultTraceModule, e);
				}
				Thread.Sleep(100);
			}
		}

		/// <summary>
		/// A file deleted or unreadable meanwhile gives null and is skipped.
		/// </summary>
		private IPCMessage ReadMessage(string file)
		{
			try
			{
				using (FileStream stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
				{
					return IPCMessage.ReceiveFromStream(stream);
				}
			}
			catch (Exception e)
			{
				PTrace.D2(PTraceConfig.DefaultTraceModule, "IPC file not read: " + file + " (" + e.Message + ")");
			}
			return null;
		}

		private void RaiseMessageReceivedEvent(IPCMessage message)
		{ 
			try 
			{
				if (MessageReceived != null) 
				{
					MessageReceived(this, message);
				}
			} 
			catch (Exception) {}
		}
	}
}

// Stands in for the media server service BraviVia.MediaServer (a Windows service with a database of
// its own) and the client library the programs reach it through. Here the server runs in the
// process: MediaServerProxy hands out its one media context (MediaContext.cs), which indexes the
// import folders named in the media server's settings and answers the queries from that index.
using System;

namespace BraviVia.MediaServer
{
	public delegate void MediaServerRestarted();
	public delegate void MediaServerShutdown();

	public class MediaServerException : Exception
	{
		public MediaServerException(string message) : base(message)
		{
		}
	}

	public interface IPMediaServerProxy
	{
		bool IsConnected { get; }
		void Connect();
		void Connect(string configFile);
		void Disconnect();
		IPMediaContext GetMediaContext(string name);
		event MediaServerRestarted MediaServerRestartedEvent;
		event MediaServerShutdown MediaServerShutdownEvent;
	}

	/// <summary>
	/// The server in this process neither restarts nor shuts down, so its two events are never
	/// raised.
	/// </summary>
	public class MediaServerProxy : IPMediaServerProxy
	{
		private bool _connected = false;

		public event MediaServerRestarted MediaServerRestartedEvent;
		public event MediaServerShutdown MediaServerShutdownEvent;

		public static IPMediaServerProxy CreateProxy()
		{
			return new MediaServerProxy();
		}

		public bool IsConnected
		{
			get { return _connected; }
		}

		public void Connect()
		{
			_connected = true;
		}

		/// <summary>
		/// The config file would name the server to use; there is only the one in this process.
		/// </summary>
		public void Connect(string configFile)
		{
			Connect();
		}

		public void Disconnect()
		{
			_connected = false;
		}

		/// <summary>
		/// The name would choose a context of the server; it has only its one context.
		/// </summary>
		public IPMediaContext GetMediaContext(string name)
		{
			if (!_connected)
			{
				throw new MediaServerException("not connected to the media server");
			}
			return MediaContext.Instance;
		}
	}
}

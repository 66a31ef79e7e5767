namespace BraviVia.PMC.Base.IPC.TCP
{
	/// <summary>
	/// A module for IPC Message Queue TCP providing the relay and the connector
	/// </summary>
	public class Module : IIPCModule
	{
		/// <summary>
		/// Each instance is created on first access and reused afterwards.
		/// </summary>
		private IIPCMessageConnector _connector;
		private IIPCMessageRelay _relay;

		public Module(){}

		public BraviVia.PMC.Base.IPC.IIPCMessageRelay Relay 
		{ 
			get 
			{ 
				if (_relay == null)
				{
					_relay = new Relay();
				}
				return _relay;
			}
		}

		public BraviVia.PMC.Base.IPC.IIPCMessageConnector Connector 
		{ 
			get 
			{ 
				if (_connector == null)
				{
					_connector = new Connector();
				}
				return _connector; 
			}
		}
	}
}

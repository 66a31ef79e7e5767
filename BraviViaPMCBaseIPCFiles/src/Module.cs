namespace BraviVia.PMC.Base.IPC.Files
{
	/// <summary>
	/// The default IPC module (IPC.ModuleName "Files"): messages pass as files in a folder, so
	/// no relay is needed.
	/// </summary>
	public class Module : IIPCModule
	{
		private IIPCMessageConnector _connector;

		public Module(){}

		public BraviVia.PMC.Base.IPC.IIPCMessageRelay Relay 
		{ 
			// This module has no relay, so this is always null.
			get {return null;}
		}

		public BraviVia.PMC.Base.IPC.IIPCMessageConnector Connector 
		{ 
			get 
			{ 
				// Created on first access, and that one instance is returned afterwards.
				if (_connector == null)
				{
					_connector = new Connector();
				}
				return _connector; 
			}
		}
	}
}

/*
 * Exposes this module's parts: one Connector, created on first read and reused afterwards, and no
 * relay.
 */
using BraviVia.QUASL;
using System.Reflection;
using System.Xml.Xsl;
using System.Messaging;
using System.Security.Principal;

namespace BraviVia.PMC.Base.IPC.MessageQueue
{
	public class Module : IIPCModule
	{
		public Module()
		{
		}

		private IIPCMessageConnector _connector;

		public IIPCMessageRelay Relay
		{
			get {return null;}
		}
		public IIPCMessageConnector Connector
		{
			get 
			{
				// Later reads return the same instance, so all callers share one receiver thread.
				if (_connector == null)
				{
					_connector = new Connector();
				}
				return _connector;
			}
		}
	}
}

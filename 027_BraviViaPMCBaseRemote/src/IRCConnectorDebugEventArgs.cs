/*
 * Carries the connector object that IRCConnector is about to run, for DebugConnector subscribers.
 */
using System;

namespace BraviVia.PMC.Base.Remote
{
	public class IRCConnectorDebugEventArgs:EventArgs
	{
		private object	_connector;

		public IRCConnectorDebugEventArgs( object connector ) {
			_connector	=	connector;
		}

		public object Connector {
			get { return _connector; }
		}
	}
}

using System;
using System.Collections;

using BraviVia.OOF;
using System.Collections.Generic;
using BraviVia.QUASL;

namespace BraviVia.PMC.Base.Remote
{
	/// <summary>
	/// Singleton that routes each remote message to the object bound to it, with system-wide
	/// bindings taking priority over the bindings of the active screen.
	/// </summary>
	public class IRCConnector
	{
		/// <summary>
		/// returns an instance of the IRC connector
		/// </summary>
		/// <returns></returns>
		/// 
		public static IRCConnector CreateIRCConnector() {

			// Lazy creation with no locking, so this is meant to be called from the UI thread
			// only.
			if ( _instance == null ) {
				_instance	=	new IRCConnector();
			}
			return _instance;
		}

		/// <summary>
		/// constructor marked as protected to avoid using it, the createIRCConnector always has to be used
		/// </summary>
		protected IRCConnector() {
            _processTableStack = new Stack();
			ProcessTable		= new Hashtable();
			SystemTable			= new Hashtable();
			// --- add handler ---
			IRCManager.CreateIRCManager().IRCKeyPressed	+=	new IRCEventHandler( IRCConnector_IRCKeyPressed );
		}

		/// <summary>
		/// event is raised everytime an IR Key is pressed
		/// </summary>
		/// <param name="sender">the registered IR</param>
		/// <param name="args">IR key which is pressed</param>
		/// 
		private void IRCConnector_IRCKeyPressed( object sender, IRCEventArgs args ) {
			// --- retrieve connected object ---
			object _connector	=	GetConnector( args.Message );
			// A message with no binding in either table is dropped silently.
			if ( _connector == null )
				return;

			// --- connector has to be an IAction ---
			if ( _connector is IActionModel ) {
				// Action models take precedence, and only one kind of connector is executed per
				// key press.
				RaiseDebugConnectorEvent( _connector );
				( _connector as IActionModel ).Execute();
				return;
			}

			// --- connector can also be the new delegate ---
			if ( _connector is IRCConnectorDelegate ) {
				// Exceptions thrown by the delegate are swallowed so that a failing handler cannot
				// break key dispatch.
				try {
					RaiseDebugConnectorEvent( _connector );
					( _connector as IRCConnectorDelegate ).Invoke( this, args );
				}
				catch ( Exception ) {}
			}
		}

        private static IRCConnector _instance = null;

		protected Hashtable SystemTable {
			get { return _systemTable; }
			set { _systemTable = value; }
		}
		private Hashtable _systemTable;

		/// <summary>
		/// The process table is kept as the top of a stack, but the setter replaces the top entry
		/// instead of pushing a new one, so the stack never holds more than one table.
		/// </summary>
		protected Hashtable ProcessTable {
			get {
                // Returns null before any table has been set, which GetConnector allows for.
                if (_processTableStack.Count > 0)
                    return _processTableStack.Peek() as Hashtable;
                return null;
            }
			set {
                if (_processTableStack.Count > 0)
                    _processTableStack.Pop();
                _processTableStack.Push(value);
			}
		}
        private Stack       _processTableStack;

        public void ResetSystemConnectors() {
			SystemTable	=	new Hashtable();
		}
		/// <summary>
		/// resets IR connectors for the active process
		/// </summary>
		public void ResetProcessConnectors() {
			ProcessTable	=	new Hashtable();
		}

		/// <summary>
		/// set an IR connector for the specified IRC connector type
		/// </summary>
		/// <param name="message"></param>
		/// <param name="connector"></param>
		/// 
		public void SetSystemConnector( IRCMessage message, object connector ) {
			// --- update IRC ---
			if ( SystemTable.ContainsKey( message ) )
				SystemTable[ message ]	=	connector;
			else
				SystemTable.Add( message, connector );
		}

		/// <summary>
		/// sets an IR connector for the process' IRC connector
		/// </summary>
		/// <param name="message"></param>
		/// <param name="connector"></param>
		/// 
		public void SetProcessConnector( IRCMessage message, object connector ) {
			// This relies on ProcessTable being non-null, which the constructor guarantees by
			// setting an empty table.
			if ( ProcessTable.ContainsKey( message ) )
				ProcessTable[ message ]	    =	connector;
			else
				ProcessTable.Add( message, connector );
		}

		/// <summary>
		/// returns the connector for a specific IRC message
		/// </summary>
		/// <param name="message"></param>
		/// <returns></returns>
		/// 
		public object GetConnector( IRCMessage message ) {
			// --- try to return the connector associated with the specific IRC connector ---
			if ( SystemTable != null && SystemTable.ContainsKey( message ) )
				return SystemTable[ message ];
			// --- or the one defined by the process ---
			if ( ProcessTable != null && ProcessTable.ContainsKey( message ) )
				return ProcessTable[ message ];

			// Null means "unbound", and the key handler ignores it.
			return null;
		}

		// --- debugging connectors ---

		public event EventHandler DebugConnector;

		private void RaiseDebugConnectorEvent( object connector ) {
			// The catch also covers the case where nobody has subscribed, because raising an event
			// with no handlers throws NullReferenceException.
			try {
				IRCConnectorDebugEventArgs args	=	new IRCConnectorDebugEventArgs( connector );
				DebugConnector( this, args );
			}
			catch ( Exception ) {}
		}
	}
}

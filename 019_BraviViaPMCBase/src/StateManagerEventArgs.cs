/*
 * Event data carrying the IState a state-manager event refers to, along with the matching handler
 * delegate.
 */
using System;

namespace BraviVia.PMC.Base
{
	public class StateManagerEventArgs : EventArgs
	{
		private IState _state;

		public StateManagerEventArgs(IState state)
		{
			_state = state;
		}

		public IState State
		{
			get { return _state; }
		}
	}

	public delegate void StateManagerEventHandler(object sender, StateManagerEventArgs args);
}

using System;
using System.Collections;

namespace BraviVia.PMC.Base
{
	/// <summary>
	/// The states published by running work (a guide sync, a recording) while it runs; each
	/// addition and removal is told through StateAdded and StateRemoved.
	/// Written here for its callers (020 EPGSyncProcess, 026 RecorderState, 062); its place is
	/// pmc.base (019), beside IState and StateManagerEventArgs.
	/// </summary>
	public class StateManager
	{
		private static StateManager _instance = null;
		private ArrayList _states = new ArrayList();

		public static StateManager Instance
		{
			get
			{
				if (_instance == null)
					_instance = new StateManager();
				return _instance;
			}
		}

		public event StateManagerEventHandler StateAdded;
		public event StateManagerEventHandler StateRemoved;

		public IState[] States
		{
			get { lock (_states) return (IState[])_states.ToArray(typeof(IState)); }
		}

		public void AddState(IState state)
		{
			lock (_states)
			{
				if (_states.Contains(state))
					return;
				_states.Add(state);
			}
			if (StateAdded != null)
				StateAdded(this, new StateManagerEventArgs(state));
		}

		public void RemoveState(IState state)
		{
			lock (_states)
			{
				if (!_states.Contains(state))
					return;
				_states.Remove(state);
			}
			if (StateRemoved != null)
				StateRemoved(this, new StateManagerEventArgs(state));
		}
	}
}

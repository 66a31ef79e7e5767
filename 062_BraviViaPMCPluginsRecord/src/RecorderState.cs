/*
 * Holds a state object for recorders: adding and removing StateChanged handlers is serialized, and
 * derived classes raise the event through a helper.
 */
using System;

using BraviVia.PMC.Base.Player;
using BraviVia.PMC.Base.MediaItems;

namespace BraviVia.PMC.Plugins.Record
{
	/// <summary>
	/// Summary description for RecorderState.
	/// </summary>
	public class RecorderState : BraviVia.PMC.Base.IState
	{
		public RecorderState()
		{
		}

		private EventHandler _stateChangedEvent;
		public event EventHandler StateChanged
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				_stateChangedEvent += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				_stateChangedEvent -= value;
			}
		}

		/// <summary>
		/// Handler exceptions are swallowed, so one failing handler silently stops the handlers
		/// after it.
		/// </summary>
		protected void RaiseStateChangedEvent()
		{
			try
			{
				if (_stateChangedEvent != null)
				{
					_stateChangedEvent(this, EventArgs.Empty);
				}
			}
			catch (Exception) {}
		}
	}
}

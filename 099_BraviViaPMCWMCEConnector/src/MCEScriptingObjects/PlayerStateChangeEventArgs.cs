using System;

namespace BraviVia.PMC.WMCEConnector.MCEScriptingObjects
{
	/// <summary>
	/// Extends the EventArgs class containing the current and last player state.
	/// </summary>
	public class PlayerStateChangeEventArgs: System.EventArgs
	{
		/// <summary>
		/// Raw player state code, passed through without checking or mapping.
		/// </summary>
		private	int			state;

		/// <summary>
		/// Construct the event args with the passed state.
		/// </summary>
		/// <param name="state"></param>
		public PlayerStateChangeEventArgs(int state)
		{
			this.state			= state;
		}
		
		/// <summary>
		/// Return the current state.
		/// </summary>
		public int State
		{
			get
			{
				return state;
			}
		}
	}
}

/*
 * Event data for ProcessStackChanged, carrying only whether the process stack changed because a
 * process started or stopped.
 */
using System;



namespace BraviVia.OOF
{	
	#region Delegaten fuer ApplicationProcessStackChangedEventArgs
	/// <summary>
	/// Handler signature for AbstractBusinessApplication.ProcessStackChanged.
	/// </summary>
	public delegate void ApplicationProcessStackChangedEventHandler (Object sender, ApplicationProcessStackChangedEventArgs args);
	#endregion

	/// <summary>
	/// Zusammenfassung für ApplicationProcessStackChangedEventArgs.
	/// </summary>
	public class ApplicationProcessStackChangedEventArgs : EventArgs
	{
		ApplicationProcessStackChangedReason _reason;

		public ApplicationProcessStackChangedEventArgs(ApplicationProcessStackChangedReason reason)
		{
			_reason = reason;
		}

		public ApplicationProcessStackChangedReason Reason
		{
			get
			{
				return _reason;
			}
		}
	}
}

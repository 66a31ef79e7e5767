/*
 * A named, executable action tied to a process; Visible and Enabled each have a change event.
 */
using System;

namespace BraviVia.OOF
{
	public interface IActionModel
	{
		string Name { get; }
		IBusinessProcess Process { get; }
		bool Visible { get; set; }
		bool Enabled { get; set; }
		event EventHandler VisibilityChanged;
		event EventHandler EnabledChanged;

		bool AcceptProcess (IBusinessProcess process);
		void Execute ();
	}
}

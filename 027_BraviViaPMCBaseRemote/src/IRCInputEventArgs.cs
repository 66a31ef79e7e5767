/*
 * Carries the text entered so far, as passed with IRCInput's events.
 */
using System;

namespace BraviVia.PMC.Base.Remote 
{
	public class IRCInputEventArgs:EventArgs
	{
		public IRCInputEventArgs( string value ) {
			_value		=	value;
		}

		public string Value {
			get { return _value; }
		}

		// --- local ---
		private string	_value;
	}
}

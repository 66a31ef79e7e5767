/*
 * Holds a shared Browser reference for derived scripting objects and tells subscribers through
 * BrowserChanged when it is replaced.
 */
using System;

namespace BraviVia.PMC.WMCEConnector
{
	/// <summary>
	/// Summary description for ScriptingObject.
	/// </summary>
	public abstract class AbstractScriptingObject
	{
		private	Browser		_browser		= null;

		protected AbstractScriptingObject()
		{
		}

		protected AbstractScriptingObject(Browser browser) 
		{
			_browser = browser;
		}

		public Browser Browser 
		{
			get 
			{
				return _browser;
			}
			set 
			{
				// Reassigning the same browser raises no event, and the constructor sets the field
				// directly, so it never fires the event.
				if (_browser != value) 
				{
					_browser = value;
					if (BrowserChanged != null) 
					{
						BrowserChanged(this, EventArgs.Empty);
					}
				}
			}
		}

		public event EventHandler BrowserChanged;
	}
}

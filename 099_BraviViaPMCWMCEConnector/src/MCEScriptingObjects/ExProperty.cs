using System;
using System.Windows.Forms;

namespace BraviVia.PMC.WMCEConnector.MCEScriptingObjects
{
	/// <summary>
	/// Implementation of the PlaylistItemExProperties interface.
	/// This interface is returned by the ExtProperty interface and piggy backs along with the SourceChange() and ScriptingStateChange() 
	/// calls giving some level of media information.
	/// Some things like the Title are assumed by the calling plugin, however other information can be determined
	/// from the properties like aspect ratio.
	/// </summary>
	public class ExProperty : AbstractScriptingObject, IExProperty
	{
		/// <summary>
		/// Exactly one of these two value sources is set, depending on which constructor is used.
		/// </summary>
		private ExPropertyValue		_delegate	= null;
		private string				_name		= null;
		private string				_value		= null;

		/// <summary>
		/// Create an ex prop with a static name and static value
		/// </summary>
		/// <param name="name"></param>
		/// <param name="val"></param>
		public ExProperty(string name, string val) 
		{
			_name		= name;
			_value		= val;
		}


		/// <summary>
		/// Create an ex prop with a static name and a variable value
		/// </summary>
		/// <param name="name"></param>
		/// <param name="del"></param>
		public ExProperty(string name, ExPropertyValue del) 
		{
			_name		= name;
			// The value is worked out anew by the delegate on every read, not stored.
			_delegate	= del;
		}

		#region IExProperty Members

		/// <summary>
		/// Name of the ex property
		/// </summary>
		public string Name
		{
			get
			{
				Console.WriteLine("ExProperty.Name.Get");
				return _name;
			}
		}


		/// <summary>
		/// Value of the ex property
		/// </summary>
		public string Value
		{
			get
			{
				Console.WriteLine("ExProperty.Value.Get");
				if (_delegate != null) 
				{
					// The property's own name is passed, so one delegate can serve several
					// properties; its result wins over any fixed value.
					return _delegate(_name);
				}
				return _value;
			}
		}

		#endregion
	}
}

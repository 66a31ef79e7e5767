/*
 * Implements IProperty for a named file import option. Category and Description are the name with
 * a suffix, the value type is fixed to string, and Value always reads null and ignores writes.
 * Only Enabled and FileName hold state, and each raises ValueChanged only when it is set to a
 * different value.
 */
using System;

namespace BraviVia.PMC.Base
{
	public class FileImportProperty : IProperty
	{
		public FileImportProperty(){}

		public FileImportProperty(string name)
		{
			_name = name;
		}

		#region IProperty Members

		public string	Name{get{return _name;}}
		/// <summary>
		/// Example: the name Import gives Import.Category here and Import.Description below.
		/// </summary>
		public string	Category { get { return _name + ".Category"; } }
		public string	Description { get { return _name + ".Description"; } }
		public Type	ValueType { get { return typeof(string); } }
		public object	Value 
		{ 
			get
			{
				return null;
			 } 
			set 
			{
			}
		}

		public bool		Available  { get { return false; } }
		public object	Default{ get { return "1"; } }
		public object[]	PossibleValues{ get { return null; } }
		public object	ValueStepping{ get { return 0; } }
		public bool		ReadOnly{ get { return false; } }

		public bool Enabled
		{ 
			get { return _enabled; }
			set 
			{ 
				if (_enabled != value)
				{
					_enabled = value;
					RaiseValueChangedEvent();
				}
			}
		}

		public string FileName
		{
			get { return _filename; }
			set 
			{
				if (_filename != value)
				{
					_filename = value;
					RaiseValueChangedEvent();
				}
			}
		}
		#endregion

		/// <summary>
		/// Event on value changing.
		/// </summary>
		public event EventHandler ValueChanged;

		/// <summary>Fire a <see cref="ValueChanged"/> event.</summary>
		private void RaiseValueChangedEvent()
		{
			// Exceptions from handlers are swallowed, so a failing subscriber does not break the
			// setter that raised the event.
			if(ValueChanged != null)
			{
				try
				{
					ValueChanged(this, System.EventArgs.Empty);
				}
				catch(Exception)
				{
				}
			}	
		}

		private string	_name;
		private bool	_enabled = false;
		private string	_filename = null;
	}
}

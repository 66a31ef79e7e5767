using System;



namespace BraviVia.OOF
{
	#region Delegates
	/// <summary>
	/// Parameterless callback run by DefaultActionModel when an enabled action executes.
	/// </summary>
	public delegate void ActionModelExecuteMethod();
	#endregion

	/// <summary>
	/// Summary description for IActionModel.
	/// </summary>
	public interface IActionModel
	{
		/// <summary>
		/// Get the action's name.
		/// </summary>
		string Name{get;}

		/// <summary>
		/// Get or set the reference to the business process.
		/// </summary>
		IBusinessProcess Process{get;set;}

		/// <summary>
		/// Get or set the visibility.
		/// </summary>
		bool Visible { get; set; }

		/// <summary>
		/// Get or set the enabled flag.
		/// </summary>
		bool Enabled { get; set; }

		/// <summary>
		/// Event which will be raised when ever the action's visibility changes.
		/// </summary>
		event System.EventHandler VisibilityChanged;

		/// <summary>
		/// Event which will be raised when ever the action's enabled-state changes.
		/// </summary>
		event System.EventHandler EnabledChanged;
	}
}

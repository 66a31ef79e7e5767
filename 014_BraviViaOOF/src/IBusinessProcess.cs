using System;
using System.Collections;

namespace BraviVia.OOF
{
	/// <summary>
	/// interface of a business process
	/// </summary>
	///<remark>
	/// that's the main framework class
	/// all data/application storage and data handling
	/// happens in processes
	/// see function details for some specifics
	///</remark>
	public interface IBusinessProcess
	{
		///<summary>
		///standard lifecycle method
		///</summary>
		/// usually called once per instance
		void Initialize();

		///<summary>
		///standard lifecycle method
		///</summary>
		/// can be called again
		/// after stop, usually after new settings are set
		void Start();

		///<summary>
		///standard lifecycle method
		///</summary>
		/// should clear everything (toolbar, menu...)
		/// but does not have to be completely reversable
		void Stop();

		///<summary>
		///standard lifecycle method
		///</summary>
		/// called after a process has Showned it's UI gain
		/// e.g. has gaind focus or overlayed another application/process
		void Activate ();

		///<summary>
		///standard lifecycle method
		///</summary>
		/// called after a process will shown another UI 
		/// think: display)/toolbar; will be replaced by another process
		/// but not terminated
		void Deactivate ();

		/// tell if Process.Start() was called without Process.Stop()
		bool IsRunning();

		/// <summary>
		/// Null for a top-level process.
		/// </summary>
		IBusinessProcess ParentProcess { get; }		
		/// <summary>
		/// Every element is an IActionModel, so callers must cast.
		/// </summary>
		ICollection      Actions       { get; } // IActionModel
		/// <summary>
		/// Looks an action up by its Name.
		/// </summary>
		IActionModel     GetAction     (string name);

		/// <summary>
		/// The starting and ending events bracket the Start and Stop lifecycle calls.
		/// ProcessStateChanged reports transitions such as Activate and Deactivate.
		/// </summary>
		event EventHandler ProcessStarting;
		event EventHandler ProcessStateChanged;
		event EventHandler ProcessEnding;
		event EventHandler ActionsChanged;
		string             Name { get; }			
	}


	#region public delegates
	#endregion public delegates

}

/*
 * A named action tied to a business process, with visibility and enabled flags that raise change
 * events when they change. Enabled reads as false whenever Visible is false. Execute calls the
 * subclass's ExecuteImplementation only when Enabled holds, and VerifyStates folds the visibility
 * into the stored enabled flag and notifies listeners.
 */
using System;


namespace BraviVia.OOF
{
	/// <summary>
	/// Summary description for AbstractActionModel.
	/// </summary>
	public abstract class AbstractActionModel : System.ComponentModel.Component, IActionModel
	{
		private string _name = null;
		private IBusinessProcess _process = null;
		private bool _visible = true;
		private bool _enabled = true;

		public AbstractActionModel(string name, IBusinessProcess process)
		{
			_name = name;
			
			_process = process;
		}

		public event System.EventHandler VisibilityChanged;

		
		public event System.EventHandler EnabledChanged;

		public string Name
		{
			get
			{
				return _name;
			}
		}
		
		public IBusinessProcess Process
		{
			get
			{
				return _process;
			}
			set
			{
				// The constructor stores its process directly, so only later assignments go
				// through AcceptProcess; the base version accepts any process, including null.
				if (AcceptProcess(value))
				{
					_process = value;
				}
			}
		}
		
		public virtual bool Visible
		{
			get
			{
				IBusinessProcess process = Process;

				return _visible;
			}
			set
			{
				if (_visible != value)
				{
					_visible = value;

					// With no subscriber the event field is null and the call throws; the empty
					// catch absorbs that and any handler exception, and the flag keeps its new
					// value.
					try
					{
						EventArgs args = new EventArgs();
						this.VisibilityChanged(this, args);
					}
					catch (Exception)
					{
					}
				}
			}
		}

		public virtual bool Enabled
		{
			set
			{
				if (_enabled != value)
				{
					_enabled = value;

					try
					{
						this.EnabledChanged.Invoke(this, EventArgs.Empty);
					}
					catch (Exception)
					{
					}
				}
			}
			get
			{
				if(! Visible) 
				{
					return false;
				}
				return _enabled;
			}
		}
		
		/// <summary>
		/// Example: with _enabled true and Visible set to false, Enabled returns false, so _enabled
		/// becomes false and EnabledChanged fires; setting Visible back to true then leaves Enabled
		/// false until it is set again.
		/// </summary>
		public virtual void VerifyStates()
		{
			bool enabled = Enabled;
			if(enabled != _enabled) 
			{
				_enabled = enabled;
				try
				{
					EventArgs args = new EventArgs();
					this.EnabledChanged.Invoke(this, args); 
				}
				catch (Exception)
				{
				}
			}
		}

		public virtual bool AcceptProcess(IBusinessProcess process)
		{
			return true;
		}

		public virtual void Execute()
		{
			if (Enabled)
			{
				ExecuteImplementation();
			}
		}

		protected virtual void ExecuteImplementation()
		{
		}
	}
}

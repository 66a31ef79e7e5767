/*
 * Records the outcome of a record task run: a success flag, error text, a result path and a
 * reference to a produced persistent object. ResultID and Result read and write the same complex
 * attribute, so setting either one changes the other. Setters fire property changes, and a
 * matching GUID object-ID type registers with ObjectIDManager on first construction.
 */
using BraviVia.OOF;

using QUASL = BraviVia.QUASL;
using PTrace = BraviVia.QUASL.PTrace;

namespace BraviVia.PMC.Base.Schedule
{
	public class SchedulerRecordTaskResult : AbstractSchedulerTaskResult
	{
		#region "Class variables"
		private bool						_succeeded;
		private string						_error;
		private string						_resultPath;
		private BaseComplexAttribute		_resultCAT;
		#endregion

		#region "Constructors and destructor"
		public SchedulerRecordTaskResult() : base()
		{
			// Created here, so ResultID and Result never need a null check, unlike the lazily
			// created attributes of SchedulerRecordTask.
			_resultCAT						= new BaseComplexAttribute();
		}
		#endregion

		#region "Public properties"
		[PersistentAttributeWinReg, PersistentAttributeADO]
		public bool Succeeded
		{
			get
			{
				return _succeeded;
			}
			set
			{
				if (value != _succeeded)
				{
					bool old = _succeeded;
					_succeeded = value;
					FirePropertyChange("Succeeded", old, value);
				}
			}
		}

		[PersistentAttributeADO, PersistentAttributeWinReg]
		public string ResultPath
		{
			get
			{
				return _resultPath;
			}
			set
			{
				if (value != _resultPath)
				{
					string old = _resultPath;
					_resultPath = value;
					FirePropertyChange("ResultPath", old, value);
				}
			}
		}

		[PersistentAttributeADO, PersistentAttributeWinReg]
		public IObjectID ResultID
		{
			get
			{
				return _resultCAT.ChildObjectID;
			}
			set
			{
				// != on IObjectID compares references, so a new ID object that is equal in value
				// still fires the change.
				IObjectID old = _resultCAT.ChildObjectID;
				if (value != old)
				{
					_resultCAT.ChildObjectID = value;
					FirePropertyChange("Result", old, value);
				}
			}
		}

		public IPersistentObject Result
		{
			get
			{
				return _resultCAT.ChildObject;
			}
			set
			{
				IObjectID old = _resultCAT.ChildObjectID;
				if (value != old)
				{
					_resultCAT.ChildObject = value;
					FirePropertyChange("Task", old, _resultCAT.ChildObjectID);
				}
			}
		}

		[PersistentAttributeADO, PersistentAttributeWinReg]
		public string Error
		{
			get
			{
				return _error;
			}
			set
			{
				if (value != _error)
				{
					string old = _error;
					_error = value;
					FirePropertyChange("Error", old, value);
				}
			}
		}
		#endregion
	}

	public class SchedulerRecordTaskResultObjectID : GuidObjectID
	{
		#region "Class variables"
		/// <summary>
		/// Static per-class flag, so AddType runs only for the first instance.
		/// </summary>
		private static bool					_registered							= false;
		#endregion

		#region "Constructors and destructor"
		public SchedulerRecordTaskResultObjectID() : base()
		{
			if (!_registered)
			{
				_registered							= true;
				ObjectIDManager.Instance.AddType(this.GetType());
			}
		}
		#endregion
	}
}

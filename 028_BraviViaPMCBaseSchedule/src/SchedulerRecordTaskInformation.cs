/*
 * Holds one named string entry of recording information: a persistent object whose Name and Data
 * raise property changes only when the value differs. A GUID object-ID type registers itself with
 * ObjectIDManager the first time an instance is built.
 */
using BraviVia.OOF;

using QUASL = BraviVia.QUASL;
using PTrace = BraviVia.QUASL.PTrace;

namespace BraviVia.PMC.Base.Schedule
{
    public class SchedulerRecordTaskInformation : AbstractPersistentObject
	{
		#region "Class variables"
		private string						_name;
		private string						_data;
		#endregion

		#region "Constructor(s) and destructor"
		public SchedulerRecordTaskInformation() : base()
		{
		}
		#endregion

		#region "Public properties"
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				if (_name != value)
				{
					string old = _name;
					_name = value;
					FirePropertyChange("Name", old, value);
				}
			}
		}

		public string Data
		{
			get
			{
				return _data;
			}
			set
			{
				if (_data != value)
				{
					string old = _data;
					_data = value;
					FirePropertyChange("Data", old, value);
				}
			}
		}
		#endregion
	}

	public class SchedulerRecordTaskInformationObjectID : GuidObjectID
	{
		#region "Class variables"
		/// <summary>
		/// Static per-class flag, so AddType is called only for the first instance of this ID type.
		/// </summary>
		private static bool					_registered						= false;
		#endregion

		#region "Constructors and destructor"
		public SchedulerRecordTaskInformationObjectID() : base()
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

/*
 * GUID-based object ID for record tasks; the first instance constructed registers the type with
 * ObjectIDManager, and a static flag skips registration afterwards.
 */
using BraviVia.OOF;

using QUASL = BraviVia.QUASL;
using PTrace = BraviVia.QUASL.PTrace;

namespace BraviVia.PMC.Base.Schedule
{
	public class SchedulerRecordTaskObjectID : GuidObjectID
	{
		#region "Class variables"
		private static bool					_registered						= false;
		#endregion

		#region "Constructors and destructor"
		public SchedulerRecordTaskObjectID() : base()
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

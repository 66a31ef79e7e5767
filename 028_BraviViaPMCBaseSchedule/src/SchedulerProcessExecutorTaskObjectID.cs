/*
 * Registers this GUID-based object ID type with ObjectIDManager the first time an instance is
 * constructed.
 */
using BraviVia.OOF;

namespace BraviVia.PMC.Base.Schedule
{
	public class SchedulerProcessExecutorTaskObjectID : GuidObjectID
	{
		public SchedulerProcessExecutorTaskObjectID()
		{
			if( !_registered )
			{
				_registered = true;

				ObjectIDManager.Instance.AddType( this.GetType() );
			}
		}
		/// <summary>
		/// Static, so it is shared by every instance; once set, later constructions skip the
		/// registration.
		/// </summary>
		static bool _registered = false;
	}
}

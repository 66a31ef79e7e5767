using BraviVia.PMC.Base.Schedule; // was BraviVia.PMC.Base.Scheduler, declared nowhere
using BraviVia.PMC.Base.Teletext;
using BraviVia.PMC.Plugins.Record;


namespace LORRETOR.PVR.Facade
{
	/// <summary>
	/// Callback that carries a single numeric value.
	/// </summary>
	// another version of LORRETOR.Typedefs.DoubleHandler (089), whose two-argument form the facade raises:
	//public delegate void DoubleHandler( double aValue );

	public	enum	ScheduledRecordingType
	{
		RunOnce,
		RunImmediately,
		Hourly,
		Daily,
		Weekly,
		WeekDays,
		Monthly
	}

	/// <summary>
	/// Explicit values fix each quality's number, so reordering members keeps stored or passed
	/// integers stable.
	/// </summary>
	public enum PMCRecordingQuality
	{
		Auto=0,
		DVD=1,
		DVDLong=2,
		SVCD=3,
		VCD=4
	}

	public enum PMCRecordingTaskStatus : int { None=0, Pending=1, Preparing=2, Waiting=3, Running=4, Paused=5, Missed=6 };
}

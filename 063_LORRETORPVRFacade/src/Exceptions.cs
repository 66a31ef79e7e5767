/*
 * Defines three exceptions that take no arguments, each passing a fixed message to its base
 * constructor.
 */
using System;
using BraviVia.PMC.Base.Schedule; // was BraviVia.PMC.Base.Scheduler, declared nowhere

namespace LORRETOR.PVR.Facade
{
	public class PersistenceManagerNotFoundException : PvrException
	{
		public PersistenceManagerNotFoundException() 
			: base( "Persistence manager for SchedulerRecordTask not found." )
		{
		}
	}

	public	class	InvalidInternalTaskException : PvrException
	{
		public InvalidInternalTaskException()
			: base( "PMCRecordingTask has an invalid internal task." )
		{
		}
	}

	/// <summary>
	/// Derives directly from Exception, so a handler that catches only PvrException will not catch
	/// this one.
	/// </summary>
	public	class	InvalidChannelException : Exception
	{
		public InvalidChannelException()
			: base( "Channel cannot be recorded." )
		{
		}
	}
}

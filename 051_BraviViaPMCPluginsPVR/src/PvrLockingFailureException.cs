/*
 * Exception whose parameterless constructor sets a fixed message saying PVR locking failed.
 */
using System;

namespace BraviVia.PMC.Plugins.PVR
{
	public class PvrLockingFailureException : System.Exception
	{
		public PvrLockingFailureException() : base("PVR locking failed! probably the instance is already locked"){}
	}
}

/*
 * Exception whose fixed message says shutdown is denied for pending plugins.
 */
using System;

namespace BraviVia.PMC.Service.Base
{	
	public class ShutdownDeniedException : Exception  
	{
		public ShutdownDeniedException()
			: base("Shutdown denied because plugins need to be executed")
		{
		}
	}
}

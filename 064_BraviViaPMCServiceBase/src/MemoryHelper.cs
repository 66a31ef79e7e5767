/*
 * Forces an immediate garbage collection of all generations when called.
 */
using System;

namespace BraviVia.PMC.Service.Base
{
	public class MemoryHelper
	{
		public static void CollectMemory()
		{
			GC.Collect();
		}
	}
}

using System;
using System.Collections;
using System.IO;

namespace CPUCounter
{
	/// <summary>
	/// What CPUCount found out about hyper-threading; the name is also the key of its text.
	/// </summary>
	public enum CPUCountStatus
	{
		HT_NOT_CAPABLE,
		HT_ENABLED,
		STATUS_ERROR
	}

	/// <summary>
	/// Counts the logical processors and the physical packages they sit on.
	/// </summary>
	public class CPUCount
	{
		public static CPUCountStatus GetCPUCount(ref int logicalNum, ref int physicalNum)
		{
			logicalNum = Environment.ProcessorCount;
			physicalNum = logicalNum;
			// The kernel lists each logical processor with the id of its package.
			if (File.Exists("/proc/cpuinfo"))
			{
				Hashtable packages = new Hashtable();
				foreach (string line in File.ReadAllLines("/proc/cpuinfo"))
					if (line.StartsWith("physical id"))
						packages[line.Substring(line.IndexOf(':') + 1).Trim()] = true;
				if (packages.Count > 0)
					physicalNum = packages.Count;
			}
			return logicalNum > physicalNum ? CPUCountStatus.HT_ENABLED : CPUCountStatus.HT_NOT_CAPABLE;
		}
	}
}

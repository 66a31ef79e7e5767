/*
 * Enumerations for how a component gets instantiated, how its priority ranks, and which relations
 * a group helper query should cover.
 */
using System;

namespace BraviVia.PMC.Base
{
	public enum ComponentInstanciationAutomation
	{
		None, OnIdle, BackgroundThread
	}

	public enum ComponentPriority
	{
		Fallback = 0,
		Low = 1,
		Normal = 2,
		High = 3,
		Highest = 4
	}


	/// <summary>
	/// Each query option is its own bit, so options combine with bitwise OR; Default (0) sets none
	/// of them.
	/// </summary>
	[Flags]
	public enum ComponentGroupHelperQueryFlags
	{
		Default = 0x00, IncludeRootLevel = 0x01, ExcludeRequestingObject = 0x02,
		Connections = 0x04, Composites = 0x08, Descend = 0x10, Embedded = 0x20
	}
}

/*
 * Bit flags for ADO base wrappers; Default (zero) sets no flag.
 */
using System;

namespace BraviVia.OOF
{
	#region public enumerations
	[Flags]
		public enum BaseWrapperADOFlags
	{
			Default = 0,
			CurrentUser = 1,
	}
	#endregion public enumerations
}

using System;

namespace BraviVia.BaseControls
{
	/// <summary>
	/// The delegate for the GetGroupObject event
	/// </summary>
	public delegate object GetGroupObjectEventHandler(object sender, int Index);
}

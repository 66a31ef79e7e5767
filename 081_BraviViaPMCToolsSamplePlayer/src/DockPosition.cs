using System;

namespace BraviVia.PMC.Tools.SamplePlayer
{
	/// <summary>
	/// Edge of a window or of the desktop that a form is docked to.
	/// </summary>
	public enum DockPosition
	{
		Top,
		Bottom,
		Left,
		Right
	}

	/// <summary>
	/// How an attached toolbox follows its parent (see CustomizableToolbox.AttachToWindow).
	/// </summary>
	[Flags]
	public enum DockFlags
	{
		None = 0,
		LinkedVisibilty = 1,
		MakeSmaller = 2,
		SameWidth = 4,
		SameHeight = 8
	}

	/// <summary>
	/// Edge of a DockbarForm that a Dockbar slides out from.
	/// </summary>
	public enum DockbarPosition
	{
		Top,
		Bottom,
		Left,
		Right
	}
}

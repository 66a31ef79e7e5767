using System;

namespace BraviVia.BaseControls
{
	/// <summary>
	/// Delegate for the ScrollPositionChanged event.
	/// </summary>
	public delegate void ScrollPositionChangedEventHandler(object sender, ScrollPositionChangedEventArgs e);
}

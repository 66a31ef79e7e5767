using System;

namespace BraviVia.BaseControls
{
	/// <summary>
	/// Delegate for the ScrollPositionChanged event.
	/// </summary>
	public delegate void ScrollPositionChangedEventHandler(object sender, ScrollPositionChangedEventArgs e);
}

namespace BraviVia.BaseControls
{
	/// <summary>
	/// The scroll position before and after a change.
	/// </summary>
	public class ScrollPositionChangedEventArgs : EventArgs
	{
		private System.Drawing.Point m_OldPosition;
		private System.Drawing.Point m_NewPosition;

		public ScrollPositionChangedEventArgs(System.Drawing.Point oldPosition, System.Drawing.Point newPosition)
		{
			m_OldPosition = oldPosition;
			m_NewPosition = newPosition;
		}

		public System.Drawing.Point OldPosition
		{
			get { return m_OldPosition; }
		}

		public System.Drawing.Point NewPosition
		{
			get { return m_NewPosition; }
		}
	}
}

using System.Drawing;
using System.Windows.Forms;

namespace LORRETOR.UI.Docking
{
	/// <summary>
	/// First locations of windows on the primary screen's working area.
	/// </summary>
	public class BoundsInitializer
	{
		/// <summary>
		/// The location that centers a window of the given size.
		/// </summary>
		public static Point GetCenteredScreenLocation(Size aSize)
		{
			Rectangle area = Screen.PrimaryScreen.WorkingArea;
			return new Point(area.Left + (area.Width - aSize.Width) / 2, area.Top + (area.Height - aSize.Height) / 2);
		}

		/// <summary>
		/// The locations that center two windows side by side (the first on the left).
		/// </summary>
		public static Point[] GetCenteredSideBySideLocation(Size aFirstSize, Size aSecondSize)
		{
			Size both = new Size(aFirstSize.Width + aSecondSize.Width, System.Math.Max(aFirstSize.Height, aSecondSize.Height));
			Point location = GetCenteredScreenLocation(both);
			return new Point[] {
				new Point(location.X, location.Y + (both.Height - aFirstSize.Height) / 2),
				new Point(location.X + aFirstSize.Width, location.Y + (both.Height - aSecondSize.Height) / 2) };
		}
	}
}

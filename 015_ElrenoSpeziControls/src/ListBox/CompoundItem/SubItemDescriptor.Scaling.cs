using System.Drawing;

namespace Elreno.Spezi.Controls.ListBox.CompoundItem
{
	public abstract partial class SubItemDescriptor
	{
		/// <summary>
		/// Scales the original bounds by the scaling factor: position and size alike, e.g.
		/// (10, 4, 100, 12) with (2, 0.5) gives (20, 2, 200, 6).
		/// </summary>
		private void ApplyScalingFactor()
		{
			scaledBounds = new RectangleF(
				origBounds.X * scalingFactor.Width,
				origBounds.Y * scalingFactor.Height,
				origBounds.Width * scalingFactor.Width,
				origBounds.Height * scalingFactor.Height);
		}
	}
}

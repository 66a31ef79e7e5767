using System;
using System.Threading;
using System.Windows.Forms;

namespace LORRETOR.UI.FX
{
	/// <summary>
	/// Opens or shuts a drawer: the container's client height goes step by step between the fixed
	/// height and the fixed plus the animated height, the panel's height with it.
	/// </summary>
	public class DrawerFX : IDisposable
	{
		// Pause between two steps, in milliseconds.
		private const int STEP_DELAY = 15;

		private Control container;
		private Control panel;
		private bool isClosing;
		private int fixedHeight;
		private int animatedHeight;

		public DrawerFX(Control aContainer, Control aPanel, bool isClosedMode)
		{
			container = aContainer;
			panel = aPanel;
			isClosing = isClosedMode;
		}

		public void Setup(int aFixedHeight, int anAnimatedHeight)
		{
			fixedHeight = aFixedHeight;
			animatedHeight = anAnimatedHeight;
		}

		/// <summary>
		/// Runs the whole effect before it returns.
		/// </summary>
		public void PerformEffect(int steps)
		{
			for (int step = 1; step <= steps; step++)
			{
				int opened = animatedHeight * step / steps;
				int height = fixedHeight + (isClosing ? animatedHeight - opened : opened);

				container.ClientSize = new System.Drawing.Size(container.ClientSize.Width, height);
				panel.Height = height;
				container.Update();

				Thread.Sleep(STEP_DELAY);
			}
		}

		public void Dispose()
		{
			container = null;
			panel = null;
		}
	}
}

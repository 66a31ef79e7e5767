/*
 * Holds a palette panel in a black borderless window owned by the main form, placed by its caller
 * since the start position is manual. Hiding through IsVisible either hides at once or, with
 * fading enabled, lets a timer lower the opacity step by step and then hide. MinWidthChanged is
 * raised only when MinWidth really changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using LORRETOR.UI.Palettes;

namespace LORRETOR.UI.Forms
{
	/// <summary>
	/// Borderless window that holds the panel of a palette (upper or player palette) beside the
	/// main form; hiding it with fading enabled fades it out first.
	/// </summary>
	public class PaletteContainerWindow : Form, IPaletteContainer
	{
		private bool purgeOn = true;
		private bool fadingEnabled;
		private int minWidth;
		private Timer fadingTimer;

		public event EventHandler MinWidthChanged;

		public PaletteContainerWindow()
		{
			this.FormBorderStyle = FormBorderStyle.None;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.Manual;
			this.BackColor = Color.Black;
			this.KeyPreview = true;
			// An owned window stays above its owner and is minimized and closed together with it.
			this.Owner = PmcForm.MainForm as Form;

			fadingTimer = new Timer();
			fadingTimer.Interval = 40;
			fadingTimer.Tick += new EventHandler(OnFadingTick);
		}

		public Control GetContainer()
		{
			return this;
		}

		/// <summary>
		/// Takes the palette panel out of the window.
		/// </summary>
		public void RemovePalette()
		{
			while (Controls.Count > 0)
			{
				// Setting Parent to null removes the control from Controls, so index 0 always
				// names the next one.
				Controls[0].Parent = null;
			}
		}

		public bool IsVisible
		{
			get { return Visible; }
			set
			{
				// Stopping first lets a show cancel a fade under way; showing also restores full
				// opacity.
				fadingTimer.Stop();
				if (value)
				{
					Opacity = 1;
					if (!Visible)
					{
						Show();
					}
				}
				else if (Visible)
				{
					if (fadingEnabled)
					{
						fadingTimer.Start();
					}
					else
					{
						Hide();
					}
				}
			}
		}

		public bool PurgeOn
		{
			get { return purgeOn; }
			set { purgeOn = value; }
		}

		public bool FadingEnabled
		{
			get { return fadingEnabled; }
			set { fadingEnabled = value; }
		}

		public int MinWidth
		{
			get { return minWidth; }
			set
			{
				if (minWidth == value)
				{
					return;
				}

				minWidth = value;
				if (MinWidthChanged != null)
				{
					MinWidthChanged(this, EventArgs.Empty);
				}
			}
		}

		private void OnFadingTick(object sender, EventArgs e)
		{
			if (Opacity > 0.2)
			{
				// Each 40 ms tick lowers opacity by 0.2; once it is 0.2 or less the window hides
				// and is reset to opaque for its next show.
				Opacity -= 0.2;
				return;
			}

			fadingTimer.Stop();
			Hide();
			Opacity = 1;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				fadingTimer.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}

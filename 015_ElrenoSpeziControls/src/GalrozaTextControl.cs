/*
 * Draws a caption through a TextManager, which handles stretching, alignment, anti-aliasing,
 * trimming, scaling and offset. Most properties pass straight through to that manager and
 * invalidate the control. OnPaint draws the background, applies text alpha to the brush and lets
 * the manager draw the text, between PrePaint and PostPaint calls.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Elreno.Spezi.Controls.Text;


namespace Elreno.Spezi.Controls
{
	public class GalrozaTextControl: GalrozaControlBase
	{
		private double textTransparency = 1.0;
		private bool hotKeyUnderLine = true;

		private TextManager textManager;

		[Browsable(true), Category("Elreno")]
		public int MaxVisibleLines
		{
			get
			{
				return textManager.MaxVisibleLines;
			}
			set
			{
				textManager.MaxVisibleLines = value;
				Invalidate();
			}
		}


		public override bool OsdVisible
		{
			set
			{
				// Hiding the control makes its text fully transparent.
				TextTransparency = value ? 1 : 0;
				base.OsdVisible = value;
				if (value == false)
				{
					// The refresh runs before skipPainting is set, so one repaint still happens
					// and clears the control. After that, painting stops.
					Refresh();
				}
				skipPainting = !value;
			}
		}


		[Browsable(true), Category("Elreno")]
		public override string Text
		{
			set
			{
				base.Text = value;
				// Refresh repaints at once, unlike the Invalidate used by the other setters.
				Refresh();
			}
			get
			{
				return base.Text;
			}
		}


		[Category("Elreno")]
		public GalrozaTextStretchModes StretchMode
		{
			get
			{
				return textManager.CaptionStretchMode;
			}
			set
			{
				textManager.CaptionStretchMode = value;
				Invalidate();
			}
		}


		#region alignments


		[Category("Elreno")]
		public StringAlignment HorizontalAlign
		{
			get
			{
				return textManager.CaptionHorizontalAlign;
			}
			set
			{
				textManager.CaptionHorizontalAlign = value;
				Invalidate();
			}
		}



		[Category("Elreno")]
		public StringAlignment VerticalAlign
		{
			get
			{
				return textManager.CaptionVerticalAlign;
			}
			set
			{
				textManager.CaptionVerticalAlign = value;
				Invalidate();
			}
		}


		[Category("Elreno")]
		public GalrozaTextAntiAlias AntiAlias
		{
			get
			{
				return textManager.CaptionAntiAlias;
			}
			set
			{
				textManager.CaptionAntiAlias = value;
				Invalidate();
			}
		}

		#endregion


		#region transparency

		[Category("Elreno")]
		public double TextTransparency
		{
			get
			{
				return textTransparency;
			}
			set
			{
				textTransparency = value;
				Invalidate();
			}
		}
		#endregion


		[DefaultValue(true), Category("Elreno")]
		public bool HotkeyUnderline
		{
			get
			{
				return hotKeyUnderLine;
			}
			set
			{
				hotKeyUnderLine = value;
				Invalidate();
			}
		}


		[DefaultValue(StringTrimming.None), Category("Elreno")]
		public StringTrimming Trimming
		{
			get
			{
				return textManager.Trimming;
			}
			set
			{
				textManager.Trimming = value;
				Invalidate();
			}
		}


		[DefaultValue(0.3), Category("Elreno")]
		public double MinWidthShrink
		{
			get
			{
				return textManager.MinWidthShrink;
			}
			set
			{
				textManager.MinWidthShrink = value;
				Invalidate();
			}
		}


		#region Font

		[Category("Elreno")]
		public Point Offset
		{
			get
			{
				return textManager.Offset;
			}
			set
			{
				textManager.Offset = value;
				Invalidate();
			}
		}

		#endregion

		#region caption size (override)

		[Category("Elreno")]
		public Size CaptionScale
		{
			get
			{
				return textManager.CaptionScale;
			}
			set
			{
				textManager.CaptionScale = value;
				Invalidate();
			}
		}

		#endregion


		#region constructor / destructor

		/// <summary>
		/// Initializes a new instance of the GalrozaTextControl class.
		/// </summary>
		public GalrozaTextControl()
		{
			textManager = new TextManager();
			textManager.CaptionStretchMode = GalrozaTextStretchModes.Normal;
			Transparency = 1.0;
			textManager.CaptionHorizontalAlign = StringAlignment.Center;
			textManager.CaptionVerticalAlign = StringAlignment.Center;
			TextTransparency = 1.0;
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.DoubleBuffer, true);
			// Not selectable, so the control never takes focus.
			SetStyle(ControlStyles.Selectable, false);
		}

		#endregion

		protected override void OnPaint(PaintEventArgs e)
		{
			// Set while the on-screen display is hidden. Nothing is drawn.
			if (skipPainting)
			{
				return;
			}

			e = PrePaint(e);

			// PrePaint may return null to cancel this paint.
			if (e == null)
			{
				return;
			}

			DrawBackground(e);

			Color TextForeColor = ForeColor;
			if (TextTransparency != 1.0)
			{
				// TextTransparency is expected to be between 0 and 1. For example, 0.5 gives an
				// alpha of 127. Values outside that range give an alpha outside 0 to 255, which
				// Color.FromArgb rejects with an exception.
				int c = (int)(TextTransparency * 255);
				TextForeColor = Color.FromArgb(c, ForeColor);
			}

			Brush stringBrush = new SolidBrush(TextForeColor);
			// The manager lays out and draws the text within the whole client rectangle, including
			// the hotkey underline when it is enabled.
			textManager.DoPaint(e.Graphics, stringBrush, Text, Font, ClientRectangle, hotKeyUnderLine);
			stringBrush.Dispose();

			PostPaint(e);
		}

	}
}

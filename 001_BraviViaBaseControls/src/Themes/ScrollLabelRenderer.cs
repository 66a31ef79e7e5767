/*
 * Draws a label whose text can scroll horizontally. A caller holds the text and a pixel position
 * between calls. UpdateContent builds the text from a list of strings. UpdateValues advances the
 * position for the current ScrollMode. Draw paints the background, then the text shifted by that
 * position. In HScrollLeftRight mode the position goes negative to mean moving back, and Draw
 * takes its absolute value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

using BraviVia.BaseControls.Themes;
using BraviVia.Misc.Drawing;

namespace BraviVia.BaseControls.Themes
{
	/// <summary>
	/// Summary description for ScrollLabelRenderer.
	/// </summary>
	[ThemeType(typeof(IScrollLabelRenderer))]
	public class ScrollLabelRenderer : TextRenderer, IScrollLabelRenderer
	{
		private ScrollLabelScrollMode m_ScrollMode = ScrollLabelScrollMode.None;
		private ScrollLabelDisplayMode m_DisplayMode = ScrollLabelDisplayMode.Normal;
		private int m_nScrollInterval = 40;
		private int m_nSwitchInterval = 0;
		private string m_strSeparator = "     ";
		private int m_nScrollPixelsPerStep = 1;

		private ImageRenderer m_BackgroundRenderer = new ImageRenderer();

		public ScrollLabelRenderer()
		{
			// Matches the default ScrollMode None, for which the ScrollMode setter also turns
			// MultiLine on.
			MultiLine = true;
			m_BackgroundRenderer.Style = AreaRendererStyle.SolidColor;
			m_BackgroundRenderer.SetColor(ControlState.Normal, Color.Transparent);
			Align = ContentAlignment.MiddleLeft;
		}

		#region Public methods

		public void Draw(PaintEventArgs e, Rectangle rcDest, ControlState state, double opacity, string text, int nPos)
		{
			m_BackgroundRenderer.Draw(e, rcDest, state, opacity);

			if (text == null || text == string.Empty) return;
			// Negative positions come from HScrollLeftRight's return pass, so the absolute value
			// gives the actual offset.
			nPos = Math.Abs(nPos);

			switch (m_ScrollMode)
			{
				// None and HScrollLeftRight share the non-forced path, where DrawHScroll draws
				// text that fits without scrolling.
				case ScrollLabelScrollMode.None:
				case ScrollLabelScrollMode.HScroll:
				case ScrollLabelScrollMode.HScrollLeftRight:
					DrawHScroll(e, rcDest, state, opacity, text, nPos, false);
					break;

				case ScrollLabelScrollMode.HScrollAlways:
					DrawHScroll(e, rcDest, state, opacity, text, nPos, true);
					break;
			}
		}
		public virtual ScrollLabelScrollMode ScrollMode
		{
			get { return m_ScrollMode; }
			set
			{
				m_ScrollMode = value;
				// Only the None mode wraps lines; every scrolling mode draws one line.
				MultiLine = (m_ScrollMode == ScrollLabelScrollMode.None);
			}
		}
		public virtual ScrollLabelDisplayMode DisplayMode { get { return m_DisplayMode; } set { m_DisplayMode = value; } }
		public virtual int ScrollInterval { get { return m_nScrollInterval; } set { m_nScrollInterval = value; } }
		public virtual int SwitchInterval { get { return m_nSwitchInterval; } set { m_nSwitchInterval = value; } }
		public virtual void UpdateContent(Graphics gr, Rectangle rc, IList texts, int nIndex, out string text)
		{
			string separator = Separator;
			// In MultiLine display the separator is followed by a line break, so each joined
			// string starts on its own line.
			if (IsMode(ScrollLabelDisplayMode.MultiLine)) separator += "\n";

			if (!IsMode(ScrollLabelDisplayMode.Concatenate) && !IsMode(ScrollLabelDisplayMode.MultiLine))
			{
				// An empty list produces an empty string here, so nothing is shown.
				text = (texts.Count > 0) ? texts[nIndex] as string : string.Empty;
			}
			else
			{
				text = string.Empty;
				bool bFirst = true;
				// Joins all strings with the separator between them. Example: "a", "b" with
				// separator "-" give "a-b".
				foreach (string s in texts)
				{
					if (bFirst)
					{
						bFirst = false;
					}
					else
					{
						text += separator;
					}
					text += s;
				}
			}
			if (text == string.Empty) return;

			int nTextWidth = GetTextSize(gr, text).Width;
			// A trailing separator is added for HScroll text that is wider than the area, and
			// always for HScrollAlways. This keeps a gap between the end of the text and its
			// repeated start.
			if (((nTextWidth > rc.Width) && (m_ScrollMode == ScrollLabelScrollMode.HScroll)) || (m_ScrollMode == ScrollLabelScrollMode.HScrollAlways))
			{
				text = text + separator;
			}
		}
		public virtual void UpdateValues(Graphics gr, Rectangle rc, string text, ref int nPos, out int nTextWidth)
		{
			nTextWidth = GetTextSize(gr, text).Width;
			if (text == null || text == string.Empty) return;

			if (m_ScrollMode == ScrollLabelScrollMode.HScrollAlways)
			{
				// Moves one pixel per call, regardless of ScrollPixelsPerStep, and wraps at the
				// text width.
				nPos = (nPos+1) % nTextWidth;
			}
			else if (m_ScrollMode == ScrollLabelScrollMode.HScroll)
			{
				// Example: width 300, nPos 299, step 1 gives (299+300+1)%300 = 0, so the text
				// wraps back. Text narrower than the area stays at 0.
				nPos = (nTextWidth >= rc.Width) ? (nPos+nTextWidth+m_nScrollPixelsPerStep) % nTextWidth : 0;
			}
			else if (m_ScrollMode == ScrollLabelScrollMode.HScrollLeftRight)
			{
				// d is how far the text overflows the area. Example with d 10 and step 1: nPos
				// goes 1 through 9. The next step reaches 10 and flips nPos to -9, then it counts
				// -8 up to 0 and forward again. Draw shows offsets 9 down to 0, so the text sweeps
				// back.
				int d = nTextWidth - rc.Width;
				if (d >= 0)
				{
					nPos += m_nScrollPixelsPerStep;
					if (nPos >= 0 && nPos >= d)
					{
						nPos = -nPos+1;
					}
				}
				else
				{
					nPos = 0;
				}
			}
		}
		public int ScrollPixelsPerStep { get { return m_nScrollPixelsPerStep; } set { m_nScrollPixelsPerStep = value; } }
		public string Separator { get { return m_strSeparator; } set { m_strSeparator = value; } }
		public ImageRenderer Background { get { return m_BackgroundRenderer; } }
		#endregion

		#region Helper methods

		protected virtual void DrawHScroll(PaintEventArgs e, Rectangle rcDest, ControlState state, double opacity, string text, int nTicks, bool bAlways)
		{
			Size szText = GetTextSize(e.Graphics, text);
			int nTextWidth = szText.Width;

			// Text in multi-line mode, or text that fits when not forced, is drawn once with
			// normal alignment.
			if (MultiLine || (!bAlways && nTextWidth <= rcDest.Width))
			{
				Draw(e, rcDest, state, opacity, text);
				return;
			}
			// Opacity becomes alpha: 0.5 gives 127.
			Color c = Color.FromArgb((int)(opacity * 255), GetTextColor(state));

			StringFormat fmt = (StringFormat)Format.Clone();

			// Draws copies of the text end to end, starting nTicks pixels left of the area, until
			// the right edge is passed. Example: text width 300, area 200, nTicks 250 draws at x
			// -250 and at x 50.
			for (int x = -nTicks; x < rcDest.Width; x += nTextWidth)
			{
				Rectangle rc = new Rectangle(x, rcDest.Top, nTextWidth, rcDest.Height);
				e.Graphics.DrawString(text, this.Font, new SolidBrush(c), rc, fmt);
				if (!bAlways && nTextWidth < rcDest.Width) return;
			}
		}
		/// <summary>
		/// True only when every bit of m is set in DisplayMode.
		/// </summary>
		private bool IsMode(ScrollLabelDisplayMode m) { return (DisplayMode & m) == m; }
		#endregion
	}
}

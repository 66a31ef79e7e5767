/*
 * Holds caption layout settings and draws text into a rectangle with them. DoPaint turns the
 * thousandth-based scale rectangle into a target area inside the given rectangle and measures the
 * text. For the stretch modes it then scales the Graphics so the measured text fills that area,
 * and it divides the layout rectangle by the same rates so it maps back onto the screen area. The
 * Graphics state is saved first and restored after drawing.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using Elreno.Spezi.Controls;

namespace Elreno.Spezi.Controls.Text
{
	public class TextManager : ITextConfig
	{
		private StringAlignment hAlign;
		private StringAlignment vAlign;
		// The whole rectangle (thousandths) and one line unless set: DoPaint's stretch modes divide by both.
		private Rectangle scaleRectangle = new Rectangle(0, 0, 1000, 1000);
		private GalrozaTextStretchModes stretchMode;
		private GalrozaTextAntiAlias antialias;
		private StringTrimming trimming;
		private double minWidthShrink;
		private int maxVisibleLines = 1;

		public int MaxVisibleLines
		{
			set
			{
				// Values below 1 become 1, since DoPaint divides by this count.
				if (value < 1) value = 1;
				maxVisibleLines = value;
			}

			get { return maxVisibleLines; }
		}

		public GalrozaTextStretchModes CaptionStretchMode
		{
			set { stretchMode = value; }
			get { return stretchMode; }
		}

		public StringAlignment CaptionHorizontalAlign
		{
			set { hAlign = value; }
			get { return hAlign; }
		}

		public StringAlignment CaptionVerticalAlign
		{
			set { vAlign = value; }
			get { return vAlign; }
		}

		public GalrozaTextAntiAlias CaptionAntiAlias
		{
			set { antialias = value; }
			get { return antialias; }
		}

		public Size CaptionScale
		{
			set { scaleRectangle.Size = value; }
			get { return scaleRectangle.Size; }
		}

		public Point Offset
		{
			set { scaleRectangle.Location = value; }
			get { return scaleRectangle.Location; }
		}

		public StringTrimming Trimming
		{
			set { trimming = value; }
			get { return trimming; }
		}

		public double MinWidthShrink
		{
			set { minWidthShrink = value; }
			get { return minWidthShrink; }
		}


		public void DoPaint(Graphics gfx, Brush brush, string text, Font font, Rectangle rect, Boolean hotkeyunderline)
		{
			// A zero-sized rectangle or an empty text shows nothing, and returning here avoids a
			// division by zero (an empty text measures 0 wide) in the scale rates below.
			if (rect.Width == 0 || rect.Height == 0 || String.IsNullOrEmpty(text)) return; // no visible rect or text

			// Saving first lets the Restore at the end undo the ScaleTransform and rendering hint
			// set below.
			GraphicsState originalState = gfx.Save();

			StringFormat format = new StringFormat();
			
			if (stretchMode == GalrozaTextStretchModes.ShrinkToFit)
				format.Trimming = StringTrimming.None;
			else
				format.Trimming = trimming;

			format.FormatFlags |= StringFormatFlags.NoClip;
			format.FormatFlags |= StringFormatFlags.FitBlackBox;
			format.FormatFlags |= StringFormatFlags.LineLimit;

			format.HotkeyPrefix = hotkeyunderline ? HotkeyPrefix.Show : HotkeyPrefix.None;

			RectangleF textRect = new RectangleF();
			textRect.Location = rect.Location;
			textRect.Size = rect.Size;

			// Offset is in thousandths of the rectangle, using integer division. A 200 by 100
			// rectangle with Offset (100, 50) moves the text 20 right and 5 down, and the
			// intersection then cuts off whatever was pushed outside.
			textRect.Offset((rect.Width * scaleRectangle.Left) / 1000, (rect.Height * scaleRectangle.Top) / 1000);
			textRect.Intersect(rect);

			// Size is also in thousandths: CaptionScale (500, 1000) on a 200 by 100 rectangle
			// gives a 100 by 100 target.
			SizeF textsize = new SizeF(((float)rect.Width * (float)scaleRectangle.Width) / 1000, ((float)rect.Height * (float)scaleRectangle.Height) / 1000);

			if (textRect.Width == 0 || textRect.Height == 0) return;
	
			SizeF original = gfx.MeasureString(text, font);

			switch (antialias)
			{
				case GalrozaTextAntiAlias.None:
					gfx.TextRenderingHint = TextRenderingHint.SystemDefault;
					break;
				case GalrozaTextAntiAlias.Video:
					gfx.TextRenderingHint = TextRenderingHint.SystemDefault;
					break;
				default:
					gfx.TextRenderingHint = TextRenderingHint.SystemDefault;
					break;
			}

			if (stretchMode == GalrozaTextStretchModes.StretchToFit || stretchMode == GalrozaTextStretchModes.FitHeightToRect || stretchMode == GalrozaTextStretchModes.ShrinkToFit)
			{
				float wrate = textsize.Width / original.Width;
				// hrate fits maxVisibleLines lines of the measured height into the target height.
				float hrate = textsize.Height / (original.Height * maxVisibleLines);

				// FitHeightToRect scales both axes by hrate. ShrinkToFit does so only when text
				// scaled by hrate still fits the target width; otherwise each axis keeps its own
				// rate.
				bool hratepreferred = stretchMode == GalrozaTextStretchModes.FitHeightToRect;
				if (stretchMode == GalrozaTextStretchModes.ShrinkToFit)
					hratepreferred = ((original.Width * hrate) <= textsize.Width);

				if (hratepreferred)
					wrate = hrate;
				else
				{         
					// minWidthShrink limits how far the width may shrink relative to the height.
					// Example: hrate 2, wrate 0.5 and minWidthShrink 0.5 give a ratio of 0.25, so
					// wrate becomes 1. Text that then overflows is cut with an ellipsis if no
					// trimming was set.
					if (wrate / hrate < minWidthShrink)
					{
						wrate = (float)minWidthShrink * hrate;

						if (trimming == StringTrimming.None) format.Trimming = StringTrimming.EllipsisCharacter;
						else format.Trimming = trimming;
					}
				}

				gfx.ScaleTransform(wrate, hrate);
                      
				// Dividing by the rates cancels the transform, so the layout rectangle still
				// covers the same pixels once scaled.
				textRect.X = textRect.X / wrate;
				textRect.Y = textRect.Y / hrate;
				textRect.Width = textRect.Width / wrate;
				textRect.Height = textRect.Height / hrate;

				// For a single line, wrapping is turned off when wrate times the target width does
				// not exceed the measured width, or when trimming will shorten the text instead.
				if (maxVisibleLines == 1)
				{
					if (Math.Floor(wrate * textsize.Width) <= Math.Floor(original.Width)) 
						format.FormatFlags |= StringFormatFlags.NoWrap;

					if (format.Trimming != StringTrimming.None) // we print trimmed text, also no need for wrap
						format.FormatFlags |= StringFormatFlags.NoWrap;
				}
			}
									
			format.Alignment = hAlign;
			format.LineAlignment = vAlign;
			gfx.DrawString(text, font, brush, textRect, format);

			format.Dispose();
			gfx.Restore(originalState);
			return;

		}


	}
}

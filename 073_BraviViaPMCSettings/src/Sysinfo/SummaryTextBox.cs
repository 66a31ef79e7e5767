using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace BraviVia.PMC.Settings.Sysinfo
{
	/// <summary>
	/// The colours the about and system info summaries write with; SetupGrey is the settings
	/// pages' background.
	/// </summary>
	public enum RtfColor
	{
		Black,
		White,
		Blue,
		SetupGrey
	}

	/// <summary>
	/// Rich text box the about and system info pages fill with their summary: each call appends
	/// text in a font and colours, or an image, at the end.
	/// </summary>
	public class SummaryTextBox : RichTextBox
	{
		private RtfColor _textColor = RtfColor.Black;
		private RtfColor _highlightColor = RtfColor.White;

		public RtfColor TextColor
		{
			get { return _textColor; }
			set { _textColor = value; }
		}

		public RtfColor HiglightColor
		{
			get { return _highlightColor; }
			set { _highlightColor = value; }
		}

		public static Color ToColor(RtfColor color)
		{
			switch (color)
			{
				case RtfColor.White: return Color.White;
				case RtfColor.Blue: return Color.Blue;
				case RtfColor.SetupGrey: return Color.FromArgb(202, 202, 204);
				default: return Color.Black;
			}
		}

		public void InsertTextAsRtf(string text, Font font, RtfColor textColor, RtfColor backColor)
		{
			Select(TextLength, 0);
			SelectionFont = font;
			SelectionColor = ToColor(textColor);
			SelectionBackColor = ToColor(backColor);
			SelectedText = text;
		}

		/// <summary>
		/// Appends the image as an RTF picture (PNG data).
		/// </summary>
		public void InsertImage(Image image)
		{
			if (image == null)
				return;
			MemoryStream ms = new MemoryStream();
			image.Save(ms, ImageFormat.Png);
			StringBuilder rtf = new StringBuilder();
			rtf.Append(@"{\rtf1{\pict\pngblip\picw").Append(image.Width).Append(@"\pich").Append(image.Height).Append(" ");
			foreach (byte b in ms.ToArray())
				rtf.Append(b.ToString("x2"));
			rtf.Append("}}");
			Select(TextLength, 0);
			SelectedRtf = rtf.ToString();
		}
	}
}

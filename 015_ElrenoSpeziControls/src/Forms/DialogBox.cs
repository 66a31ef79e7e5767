using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

using Elreno.Spezi.Controls.WinAPI;

namespace Elreno.Spezi.Controls.Forms
{
	/// <summary>
	/// Galroza base class for dialog boxes.
	/// </summary>
	public class DialogBox : Form
	{
		private string imageFileName;
		private bool rescaleContents;
		private string lookupFolder;
		/// <summary>
		/// Corner cut in pixels; the form must be at least twice this in each direction or the
		/// edges run backwards.
		/// </summary>
		private int bezierOffset = 100;

		/// <summary>
		/// Base constructor.
		/// </summary>
		public DialogBox()
		{
			FormBorderStyle = FormBorderStyle.None;
		}

		public string LookupFolder
		{
			get { return lookupFolder; }
			set {   lookupFolder = value; }
		}

		/// <summary>
		/// Sets whether the dialog box should rescale its contents when resized.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool RescaleContents
		{
			get { return rescaleContents; }
			set { rescaleContents = value; }
		}

		/// <summary>
		/// Sets the file that contains the image for this dialog box.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public string ImageFileName
		{
			set {   imageFileName = value; }
		}

		/// <summary>
		/// Gets or sets the bezier offset of the corners -
		/// chopping these off reveals a border for resizing.
		/// </summary>
		[System.ComponentModel.CategoryAttribute("Skyward")]
		[System.ComponentModel.DefaultValue(100)]
		public int BezierOffset {
			get { return bezierOffset; }
			set { bezierOffset = value; }
		}

		/// <summary>
		/// Called when the dialog box is resized.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnResize (EventArgs e) {
			base.OnResize (e);
			AdjustRegion ();
		}

		/// <summary>
		/// Adjusts the region forming the corners.
		/// </summary>
		void AdjustRegion () {
			GraphicsPath regionPath = new GraphicsPath ();

			// The path runs clockwise from (offset, 0); each corner is a Bezier whose two control
			// points sit at the form's actual corner, rounding it.
			Point p0 = new Point(0), p1 = new Point (Width - bezierOffset, 0);
			p0.Offset(bezierOffset, 0); // Cut top-left corner
			regionPath.AddLine (p0, p1);

			p0 = p1; // Cut top-right corner
			p1.Offset (bezierOffset, bezierOffset);
			Point mp = new Point (Width, 0);
			regionPath.AddBezier (p0, mp, mp, p1);

			p0 = p1;
			p1.Offset (0, Height - 2 * bezierOffset); // Right edge
			regionPath.AddLine (p0, p1);

			// mp tracks the current corner: top-right, then bottom-right, then bottom-left, then
			// back to the origin.
			mp.Offset (0, Height);
			p0 = p1;
			p1.Offset (-bezierOffset, bezierOffset); // Cut bottom-right corner
			regionPath.AddBezier (p0, mp, mp, p1);

			p0 = p1;
			p1.Offset (2 * bezierOffset - Width, 0); // Cut bottom-left corner
			regionPath.AddLine (p0, p1);

			p0 = p1;
			p1.Offset (-bezierOffset, -bezierOffset);
			mp.Offset (-Width, 0);
			regionPath.AddBezier (p0, mp, mp, p1);

			p0 = p1;
			p1.Offset(0, 2 * bezierOffset - Height);
			regionPath.AddLine (p0, p1);

			p0 = p1;
			p1.Offset (bezierOffset, -bezierOffset);
			mp = new Point(0);
			regionPath.AddBezier (p0, mp, mp, p1);

			// Rebuilt on every resize, so the region always matches the current size.
			Region = new Region (regionPath);
		}
	}
}

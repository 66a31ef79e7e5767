using System.Windows.Forms;
using System.Drawing;

namespace LORRETOR.UI.Forms
{
	/// <summary>
	/// Tab page that draws its background itself, borrowing the WinTabControl default image when it
	/// has none of its own.
	/// </summary>
	public class WinTabPage : TabPage
	{
		#region Private members
		Color backColor = SystemColors.Control;
		Brush backBrush = new SolidBrush(SystemColors.Control);
		#endregion Private members
		
		/// <summary>
		/// This constructor skips the SetStyle calls made by the parameterless one.
		/// </summary>
		public WinTabPage(string text): base(text)
		{
		}

		/// <summary>
		/// Constructor to set parameters.
		/// </summary>
		public WinTabPage()
		{
			// This turns double buffering on - stops things going mad. Doesn't stop the flashing!
			SetStyle(ControlStyles.DoubleBuffer, true);
			// Seems to need these lines to get the ClientRectangle to be correctly drawn
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.ResizeRedraw, true);
		}
		
		/// <summary>
		/// Define a backColor property for the control.
		/// </summary>
		public override Color BackColor
		{
			get{ return backColor; }
			set
			{
				// The old brush is disposed before it is replaced.
				backBrush.Dispose();
				backBrush = new SolidBrush(value);
				backColor = value;

				Invalidate();
			}
		}
	
		/// <summary>
		/// Tidy up!
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (backBrush != null)
				{
					backBrush.Dispose();
					backBrush = null;
				}
			}				
			base.Dispose (disposing);
		}

		/// <summary>
		/// Override to see if can inherit the backgroundImage from the parent - which
		/// if is a WinTabControl - is responsible for creating a "default" background
		/// for the tabPage.
		/// This is a very ad hoc, and like a lot of the code in the WinControls, 
		/// and will only work for WinTabControl, but seems much in keeping with
		/// the Win* idea of things.
		/// </summary>
		public override Image BackgroundImage
		{
			get
			{
				if (base.BackgroundImage != null)
					return base.BackgroundImage;
				else
				{
					// Only a WinTabControl parent supplies a fallback image; otherwise the base
					// value is returned.
					if (Parent is WinTabControl == true)
						return (Parent as WinTabControl).DefaultTabBackgroundImage;
					else
						return base.BackgroundImage;
				}
			}
			set { base.BackgroundImage = value; }
		}

		#region OnEvents

		protected override void OnPaintBackground (PaintEventArgs e)
		{
			Rectangle rect = e.ClipRectangle;
			
			// The image is stretched over the page's client area, with the clip rectangle mapped
			// into it.
			if(this.BackgroundImage == null)
				e.Graphics.FillRectangle(backBrush, e.ClipRectangle);
			else
			e.Graphics.DrawImage(this.BackgroundImage, e.ClipRectangle,
				Helper.SourceSubRect(this.BackgroundImage.Size, 
				ClientSize, rect), GraphicsUnit.Pixel);
		}
		
		/// <summary>
		/// Left empty so nothing is painted over the background.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
		}
		#endregion OnEvents
	}
}

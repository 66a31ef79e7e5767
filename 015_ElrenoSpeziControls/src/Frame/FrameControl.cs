/*
 * Custom-painted, focusable control that shows one background image while it has focus and another
 * otherwise. Both images are kept in fields; the two setters and the focus handlers copy whichever
 * image matches the current focus into the base BackgroundImage and repaint.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Elreno.Spezi.Controls.Frame
{
	public class FrameControl : GalrozaControlBase
	{
		public FrameControl():base()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.Selectable | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
		}


		private Image backgroundImageFocus;
		private Image backgroundImage;

		public override Image BackgroundImage
		{
			// The getter returns the image shown now, so while the control has focus it returns
			// the focus image, not the last value set here.
			get{return base.BackgroundImage;}
			set
			{ 
				backgroundImage = value;
				if(!Focused)
					base.BackgroundImage = value;
				Invalidate();
			}
		}

		public Image BackgroundImageFocus
		{
			get{return backgroundImageFocus;}
			set
			{ 
				backgroundImageFocus = value;
				if(Focused)
					base.BackgroundImage = value;
				Invalidate();
			}
		}


		protected override void OnGotFocus(System.EventArgs e)
		{
			base.OnGotFocus (e);
			base.BackgroundImage = backgroundImageFocus;
			this.Invalidate();
		}

		protected override void OnLostFocus(System.EventArgs e)
		{
			base.OnLostFocus (e);
			base.BackgroundImage = backgroundImage;
		
			this.Invalidate();
		}

	}
}

using System;
using System.Drawing;
using System.Windows.Forms;
using Elreno.Spezi.Controls.Text;

namespace Elreno.Spezi.Controls
{
	public abstract partial class GalrozaButtonBase
	{
		/// <summary>
		/// Constructor: one state context per look, the defaults the properties declare, the
		/// animator, and the mouse, key and focus handlers that Dispose detaches again.
		/// </summary>
		public GalrozaButtonBase () {
			// The contexts and the text manager come first: the layout below already resizes the
			// control, which recomputes the caption from them.
			normal = new StateContext (null, ForeColor, Point.Empty, ControlState.Normal);
			down = new StateContext (null, Color.Black, Point.Empty, ControlState.Down);
			over = new StateContext (null, Color.Black, Point.Empty, ControlState.Over);
			disabled = new StateContext (null, Color.Black, Point.Empty, ControlState.Disabled);
			textManager = new TextManager ();
			textManager.CaptionHorizontalAlign = StringAlignment.Center;
			textManager.CaptionVerticalAlign = StringAlignment.Center;
			textManager.MinWidthShrink = 0.3d;
			captionScale = new Size (MAX_SCALE, MAX_SCALE);
			displayMode = DisplayMode.TenFoot;
			buttonTransparency = 1.0f;
			hotkeyUnderline = true;
			ignoreSpaceKey = true;
			selectViaEnter = true;
			tileEdgeSize = 14;

			InitializeComponent ();

			this.MouseUp			+= new MouseEventHandler (OnMouseUp);
			this.MouseMove			+= new MouseEventHandler (OnMouseMove);
			this.MouseDown			+= new MouseEventHandler (OnMouseDown);
			this.MouseEnter			+= new EventHandler (OnMouseEnter);
			this.MouseLeave			+= new EventHandler (OnMouseLeave);
			this.KeyDown			+= new KeyEventHandler (OnKeyDown);
			this.KeyUp				+= new KeyEventHandler (OnKeyUp);
			this.GotFocus			+= new EventHandler  (OnButtonGotFocus);
			this.LostFocus			+= new EventHandler  (OnButtonLostFocus);

			animator = GetNewAnimator ();
		}
	}
}

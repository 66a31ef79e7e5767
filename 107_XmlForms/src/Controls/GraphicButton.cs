using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.ComponentModel;

namespace XmlForms.Controls
{
	/// <summary>
	/// Summary description for GraphicButton.
	/// </summary>
	[DefaultEvent("Click")]
	public class GraphicButton : CheckBox
	{
		/// <summary>
		/// Delegate method to tell anyone who is interested that our state changed
		/// </summary>
		private GraphicButtonStateChangedHandler GraphicButtonStateChangedHandlerMethod;	


		#region Member Variables
		/// <summary>
		/// GraphicsPath representing clickable area of button
		/// </summary>
		private GraphicsPath pathData;

		/// <summary>
		/// System interface for chceking if a point is within the path
		/// </summary>
		private Graphics graphics;

		/// <summary>
		/// Flag to indicate whether custom click region has been set up.
		/// </summary>
		private bool clickRegionEnabled;

		/// <summary>
		/// A flag that denotes if the cursor is within the button client area.
		/// </summary>
		private bool m_bMouseOver;
		/// <summary>
		/// A flag that denotes if the mouse button is pushed while the cursor
		/// is within the client area.
		/// </summary>
		private bool m_bMouseDown;

		/// <summary>
		/// The image to display when the mouse is NOT over the button (the "normal" state).
		/// </summary>
		private Image	m_NormalImage;
		/// <summary>
		/// The image to display when the mouse IS over the button.
		/// </summary>
		private Image	m_OverImage;
		/// <summary>
		/// The image to display when the mouse button is deppressed over the button.
		/// </summary>
		private Image	m_PushedImage;
		/// <summary>
		/// The image to display when the button is disabled.
		/// </summary>
		private Image	m_DisabledImage;
		
		// Check box images
		private Image	m_CheckedImage;
		private Image	m_CheckedOverImage;
		private Image	m_CheckedDisabledImage;
		private Image	m_CheckedPushedImage;
		
		/// <summary>
		/// A flag that denotes whether to display a dotted rectangle when the
		/// button has focus.
		/// </summary>
		private bool	m_bDrawFocusRect;    
		/// <summary>
		/// At the time of compose, stores what the font color will be in the disabled state.
		/// </summary>
		private Color	m_clrDisabledText;
		#endregion

		#region Construction and Destruction
		/// <summary>
		/// Default constructor.
		/// </summary>
		public GraphicButton() : base()
		{
			// With AutoCheck off, clicking never toggles Checked, so the checked images show only
			// when code sets Checked.
			clickRegionEnabled = false;
			AutoCheck = false;

			// Bugfix: padding on flat style checkbox can cause image to be cropped
			FlatStyle = FlatStyle.Flat;

			TextAlign = ContentAlignment.MiddleCenter;

			// The field still holds its default Color.Empty here, so this branch always runs and
			// the disabled text starts as GrayText.
			if (m_clrDisabledText == Color.Empty)
			{
				m_clrDisabledText = SystemColors.GrayText;
			}

			// event for display sensitivity
			MouseLeave += new EventHandler(OnMouseLeave);
			MouseDown += new MouseEventHandler(OnMouseDown);
			MouseUp += new MouseEventHandler(OnMouseUp);
			MouseEnter += new EventHandler(OnMouseEnter);
			MouseMove += new MouseEventHandler(OnMouseMove);
			EnabledChanged += new EventHandler(OnEnabledChanged);

			// With UserPaint set, OnPaint below draws the whole button (image, text and focus box)
			// in place of the CheckBox look.
			SetStyle(ControlStyles.UserPaint, true);
		}

		#endregion

		#region Properties


		#region Overrides to hide from designer
		/// <summary>
		/// Default background image is not supported, therefore we need to hide it
		/// from the designer.  This property overrides the base class implementation
		/// in order to change the Browsable and Serialization DesignerProperty attributes.
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		new public Image Image
		{
			get { return base.Image; }
			set { base.Image = value; }
		}
		/// <summary>
		/// Flat style is not supported, therefore we need to hide it
		/// from the designer.  This property overrides the base class implementation
		/// in order to change the Browsable and Serialization DesignerProperty attributes.
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		new public System.Windows.Forms.FlatStyle FlatStyle
		{
			get { return base.FlatStyle; }
			set { base.FlatStyle = value; }
		}
		#endregion

		#region New hide from designer.

		/// <summary>
		/// Image lists are not supported, therfore we need to hide it from the
		/// designer.  This property overrides the base class implementation in 
		/// order to change the Browsable and Serialization properties.
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		new public ImageList ImageList
		{
			get { return base.ImageList; }
			set { base.ImageList = value; }
		}

		/// <summary>
		/// Image lists are not supported, therfore we need to hide it from the
		/// designer.  This property overrides the base class implementation in 
		/// order to change the Browsable and Serialization properties.
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		new public int ImageIndex
		{
			get { return base.ImageIndex; }
			set { base.ImageIndex = value; }
		}

		/// <summary>
		/// Background images cannot be using with this control, therefore we need
		/// to hide it from the designer.  This property overrides the base class 
		/// implementation in order to change the Browsable and Serialization
		/// properties.
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		new public Image BackgroundImage
		{
			get { return base.BackgroundImage; }
			set { base.BackgroundImage = value; }
		}
		#endregion

		#region New Properties
		/// <summary>
		/// Whether the clickable region will enabled.
		/// Change this to true by calling setClickRegion instead.
		/// </summary>
    	[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ClickRegionEnabled 
		{
			get {return clickRegionEnabled;} 
			set 
			{
				// Only false is accepted here, because a region needs a shape and only the
				// SetClickRegion overloads supply one. Setting false releases the path and the
				// Graphics.
				if (value)
				{
					throw (new InvalidOperationException ("ClickRegionEnabled can only be set to true by calling setClickRegion"));
				}
				else 
				{
					// The path and Graphics exist only while the flag is set, so they are disposed
					// only in that case.
					if (clickRegionEnabled)
					{
						DestroyClickRegion();
					}
					clickRegionEnabled = false;
				}
			}
		}




		/// <summary>
		/// Image displayed when the button is enabled or other images are not set
		/// </summary>
		[Category("Appearance"), Description("Image displayed when the button is enabled or other images are not set")]
		public Image NormalImage
		{
			get { return m_NormalImage; }
			set { m_NormalImage = value; }
		}

		/// <summary>
		/// Image displayed when the user places the mouse over the button.
		/// </summary>
		[DefaultValue(null), Category("Appearance"), Description("Image displayed when the user places the mouse over the button.")]
		public Image OverImage
		{
			get { return m_OverImage; }
			set { m_OverImage = value; }
		}

		/// <summary>
		/// Image displayed when the the button is checked.
		/// </summary>
		[DefaultValue(null), Category("Appearance"), Description("Image displayed when the the button is checked.")]
		public Image CheckedImage
		{
			get { return m_CheckedImage; }
			set { m_CheckedImage = value; }
		}

		/// <summary>
		/// Image displayed when the the button is checked and disabled.
		/// </summary>
		[DefaultValue(null), Category("Appearance"), Description("Image displayed when the the button is checked and the user places the mouse over the button.")]
		public Image CheckedDisabledImage
		{
			get { return m_CheckedDisabledImage; }
			set { m_CheckedDisabledImage = value; }
		}

		/// <summary>
		/// Image displayed when the the button is checked and pushed.
		/// </summary>
		[DefaultValue(null), Category("Appearance"), Description("Image displayed when the the button is checked and pushed.")]
		public Image CheckedPushedImage
		{
			get { return m_CheckedPushedImage; }
			set { m_CheckedPushedImage = value; }
		}

		/// <summary>
		/// Image displayed when the button is checked and the user places the mouse over the button
		/// </summary>
		[DefaultValue(null), Category("Appearance"), Description("Image displayed when the button is checked and the user places the mouse over the button")]
		public Image CheckedOverImage
		{
			get { return m_CheckedOverImage; }
			set { m_CheckedOverImage = value; }
		}

		/// <summary>
		/// Image displayed when the button is disabled
		/// </summary>
		[DefaultValue(null), Category("Appearance"), Description("Image displayed when the button is disabled")]
		public Image DisabledImage
		{
			get { return m_DisabledImage; }
			set { m_DisabledImage = value; }
		}

		/// <summary>
		/// Image displayed when the user presses the button
		/// </summary>
		[DefaultValue(null), Category("Appearance"), Description("Image displayed when the user presses the button")]
		public Image PushedImage
		{
			get { return m_PushedImage; }
			set { m_PushedImage = value; }
		}

		/// <summary>
		/// Determines if a dotted rectangle is drawn around control when it has the focus.
		/// </summary>
		[DefaultValue(false), Category("Appearance"), Description("Determines if a dotted rectangle is drawn around control when it has the focus.")]
		public bool DrawFocusRect
		{
			get { return m_bDrawFocusRect; }
			set { m_bDrawFocusRect = value; }
		}

		/// <summary>
		/// The color of the text in a disabled button.
		/// </summary>
		[Category("Appearance"), Description("The color of the text in a disabled button.")]
		public Color DisabledTextColor
		{
			get { return m_clrDisabledText; }
			set { m_clrDisabledText = value; }
		}

		#endregion
		#endregion

		#region Virtual Message Handlers
		#region Echo

		#region EXTERNAL SIGNALS

		/// <summary>
		/// This event is fired when the button in the GUI switches states, either
		/// from the normal, disabled, pushed, or over states.  Other buttons can
		/// subscribe to it, for instance through EnableEchoButtonPair.
		/// </summary>
		[ Category("Echo") ]
		[ Description( "Notifies subscribers that a state change in the button has occurred, typically another GraphicButton" ) ]
		public event GraphicButtonStateChangedHandler GraphicButtonStateEcho
		{
			// Synchronized locks on this button, so handlers added and removed from several
			// threads are not lost.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { GraphicButtonStateChangedHandlerMethod += value; }

			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { GraphicButtonStateChangedHandlerMethod -= value; }
		}

		#endregion

		#region INTERNAL SIGNALS

		/// <summary>
		/// Whenver the button receives a signal that actually makes it change what
		/// it is displaying, it will call this function and the button will then
		/// check to see what that button is doing and echo the same state change the
		/// first button did.
		/// </summary>
		/// <param name="newButtonState"></param>
		public virtual void EchoButtonState(eButtonState newButtonState)
		{
			// Override to copy the reported state. The base reaction is a repaint only.
			this.Invalidate();
		}

		/// <summary>
		/// This method is used as an accessor method by subclasses of the GraphicButton.
		/// </summary>
		/// <param name="newButtonState"></param>
		protected void NotifyButtonStateEcho(object sender, eButtonState buttonStateEcho)
		{
			// If no one is listening, don't fire the event

			if (GraphicButtonStateChangedHandlerMethod != null)
			{
				// The raising button is the event sender. The sender argument travels separately
				// as ButtonItem, so handlers can tell where the change began.
				GraphicButtonStateChangedHandlerMethod(this, new GraphicButtonStateEventArgs(
					sender, buttonStateEcho, EventArgs.Empty));
			}
		}
		#endregion

		#endregion
		#endregion

		#region Methods


		#region Private methods for setting custom click region.
		private void CreateClickRegion()
		{
			// Winding fill keeps self-crossing polygons solid, where Alternate mode would leave
			// holes in the overlaps.
			pathData = new GraphicsPath(FillMode.Winding); 
			// Reading Handle creates the window handle if it does not exist yet. IsVisible uses
			// this Graphics for hit-testing.
			graphics = Graphics.FromHwnd(Handle);
		}

		private void DestroyClickRegion()
		{
			// Valid only while clickRegionEnabled is true, and callers check the flag first.
			pathData.Dispose();
			graphics.Dispose();
		}
		#endregion

		#region Public methods for setting custom clicking region
		/// <summary>
		/// Sets custom clickable region using an ellipse.
		/// </summary>
		public void SetClickRegion(Point center, int radius )
		{
			SetClickRegion( center.X, center.Y, radius );
		}

		/// <summary>
		/// Sets custom clickable region using rectangle.
		/// </summary>
		public void SetClickRegion(int x, int y, int width, int height)
		{
			SetClickRegion(new Rectangle(x, y, width, height));
		}


		/// <summary>
		/// Sets custom clickable region using an ellipse.
		/// </summary>
		public void SetClickRegion(int x, int y, int radius)
		{
			CreateClickRegion();
			// Centre (20, 20) with radius 10 gives the bounding box (10, 10, 20, 20). Coordinates
			// are client pixels, the same space IsPointInClickRegion receives.
			pathData.AddEllipse(x - radius, y - radius, radius * 2, radius * 2);
			pathData.CloseFigure();
			clickRegionEnabled = true;
		}

		/// <summary>
		/// Sets custom clickable region using a rectangle.
		/// </summary>
		public void SetClickRegion(Rectangle rectangle)
		{
			CreateClickRegion();
			pathData.AddRectangle(rectangle);
			pathData.CloseFigure();
			clickRegionEnabled = true;
		}


		/// <summary>
		/// Sets custom clickable region using a polygon.
		/// </summary>
		public void SetClickRegion(Point[] points)
		{
			CreateClickRegion();
			pathData.AddPolygon(points); 
			// Joins the last point back to the first to close the shape.
			pathData.CloseFigure();
			clickRegionEnabled = true;
		}

		#endregion

		#region Echoing between buttons
		/// <summary>
		/// Call this function with two buttons and each button will
		/// be responsive to the other button's state changes.
		/// </summary>
		/// <param name="buttonA"></param>
		/// <param name="buttonB"></param>
		public static void EnableEchoButtonPair(GraphicButton buttonA, GraphicButton buttonB)
		{
			// subscribe to event
			buttonA.GraphicButtonStateEcho += 
				new GraphicButtonStateChangedHandler(buttonB.OnGraphicButtonStateEchoHandler);

			// subscribe to event
			buttonB.GraphicButtonStateEcho += 
				new GraphicButtonStateChangedHandler(buttonA.OnGraphicButtonStateEchoHandler);

			// subscribe to enabled event
			buttonA.EnabledChanged += 
				new EventHandler(buttonB.OnGraphicButtonEnabledChangedEchoHandler);

			// subscribe to enabled event
			buttonB.EnabledChanged += 
				new EventHandler(buttonA.OnGraphicButtonEnabledChangedEchoHandler);
		}

		/// <summary>
		/// Removes the four handlers EnableEchoButtonPair adds. A delegate to the same method on
		/// the same button matches, so one call undoes one pairing, and pairing twice needs two
		/// calls.
		/// </summary>
		public static void DisableEchoButtonPair(GraphicButton buttonA, GraphicButton buttonB)
		{
			// unsubscribe from event
			buttonA.GraphicButtonStateEcho -= 
				new GraphicButtonStateChangedHandler(buttonB.OnGraphicButtonStateEchoHandler);

			// unsubscribe from event
			buttonB.GraphicButtonStateEcho -= 
				new GraphicButtonStateChangedHandler(buttonA.OnGraphicButtonStateEchoHandler);

			// unsubscribe from enabled event
			buttonA.EnabledChanged -= 
				new EventHandler(buttonB.OnGraphicButtonEnabledChangedEchoHandler);

			// unsubscribe from enabled event
			buttonB.EnabledChanged -= 
				new EventHandler(buttonA.OnGraphicButtonEnabledChangedEchoHandler);
		}
		#endregion


		#region Event Handlers


		/// <summary>
		/// Ignores clicks outside the custom click region.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnClick(EventArgs e)
		{
			// The cursor position at the time of the click is tested, whatever raised the click.
			// With a region set, a click counts only while the pointer is over the shape.
			if ( this.ClickRegionEnabled && ! this.IsPointInClickRegion ( this.PointToClient( Cursor.Position ) ) )
			{
				return;
			}

			base.OnClick (e);
		}


		/// <summary>
		/// Handles the mouse button being pressed over the button.
		/// </summary>
		/// <param name="args"></param>
		protected virtual void OnMouseDown(object sender, MouseEventArgs e)
		{
			// e.X and e.Y are client coordinates, the same space the click path is defined in.
			if ( IsPointInClickRegion(new Point(e.X, e.Y)) )
			{
				m_bMouseDown = true;
			}
			else
			{
				m_bMouseDown = false;
				this.Cursor = Cursors.Default;
			}
			Invalidate();
		}

		/// <summary>
		/// Handles the mouse button being released.
		/// </summary>
		/// <param name="args"></param>
		protected virtual void OnMouseUp(object sender, MouseEventArgs e)
		{
			// Cleared wherever the button is released, even outside the region, so the pushed look
			// never sticks.
			m_bMouseDown = false;
			Invalidate();
		}

		/// <summary>
		/// Handles the mouse entering the button's client area.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected virtual void OnMouseEnter(object sender, System.EventArgs e)
		{
			// MouseEnter fires at the control's rectangle, so with a custom region the hover state
			// still depends on the shape.
			if (IsPointInClickRegion(PointToClient(Cursor.Position)))
			{
				m_bMouseOver = true;
				this.Cursor = Cursors.Hand;
			}
			else
			{
				m_bMouseOver = false;
				this.Cursor = Cursors.Default;
			}

			Invalidate();
		}

		/// <summary>
		/// Handles the mouse leaving the button's client area.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected virtual void OnMouseLeave(object sender, System.EventArgs e)
		{
			m_bMouseOver = false;
			Invalidate();
		}

		/// <summary>
		/// For a disable button need to re-paint.
		/// </summary>
		protected virtual void OnEnabledChanged(object sender, EventArgs e)
		{
			Invalidate();
		}

		/// <summary>
		/// Returns whether a given point lies in the clickable region of the 
		/// button.  If no custom clickable regions are enabled, then we will always
		/// return true;
		/// </summary>
		/// <param name="point">Point in the button's client coordinates to check.</param>
		/// <returns></returns>
		protected bool IsPointInClickRegion(Point point)
		{
			// With no custom region, the whole client rectangle is clickable.
			if (!clickRegionEnabled)
			{
				return true;
			}

			return (pathData.IsVisible(point, graphics));
		}

		#region Draw The Control
		//
		// We replace the mundane CheckBox drawing routines with our
		// own button drawing routines.
		//
		protected override void OnPaint(PaintEventArgs e)
		{
			// 0 is ButtonState.Normal. Checked, Pushed and Inactive are OR'ed in, and the result
			// is only used by DrawButton when no image is found.
			ButtonState state = 0;
			// default accept our normal image
			Image image = null;

			// Image fallback order. Enabled and checked: CheckedPushed or CheckedOver, then
			// Checked, then Normal. Enabled and unchecked: Pushed or Over, then Normal. Disabled
			// and checked: CheckedDisabled, Checked, Disabled, then Normal. Disabled and
			// unchecked: Disabled, then Normal.
			if ( Enabled )
			{
				if ( Checked )
				{
					// Selected states.
					if (m_bMouseDown)
					{
						image = m_CheckedPushedImage;
					}
					else if (m_bMouseOver)
					{
						image = m_CheckedOverImage;
					}
					// If either image was not found then use CheckedImage
					if ( image == null )
					{
						image = m_CheckedImage;
					}

					state |= ButtonState.Checked;
				}
				// in-active states
				else if (m_bMouseDown)
				{
					image = m_PushedImage;
					state |= ButtonState.Pushed;
				}
				// mouse hover states
				else if (m_bMouseOver)
				{
					image = m_OverImage;
				}
			}
			else
			{
				if ( Checked )
				{
					image = m_CheckedDisabledImage;
					// If the checked-disabled image was not found, then use Checked image
					if ( image == null )
					{
						image = m_CheckedImage;
					}
					// if neither checked image was found
					if ( image == null )
					{
						// Use standard disabled image if one exists.
						image = m_DisabledImage; 
					}
					state |= ButtonState.Checked;
				}
				else
				{
					image = m_DisabledImage;
				}

				state |= ButtonState.Inactive;
			}

			// Default to normal image but override this if above we found a valid image.
			if ( image == null )
			{
				image = m_NormalImage;
			}


			// if we found at least one valid image draw it
			// otherwise use default Windows look of a regual button.
			if ( image != null )
			{
				// The image is stretched to the full client rectangle, whatever its own size.
				e.Graphics.DrawImage(image, ClientRectangle);
			}
			else
			{
				ControlPaint.DrawButton(e.Graphics, ClientRectangle, state);
			}

			// draw the button's text on the button.
			if ( this.Text != String.Empty )
			{
				StringFormat format = new StringFormat();
				// TextAlign maps to both string alignments, so the default MiddleCenter centres
				// text both ways.
				format.Alignment = Util.AlignConverter.GetHorizontalStringAlignment( this.TextAlign );
				format.LineAlignment = Util.AlignConverter.GetVerticalStringAlignment( this.TextAlign );

				e.Graphics.DrawString(this.Text, this.Font, 
					new SolidBrush( Enabled ? this.ForeColor : this.DisabledTextColor ), 
					ClientRectangle, format );
			}


			// Draw the focus rectangle if this control has the focus.
			if (DrawFocusRect && Focused && !ClickRegionEnabled)
			{
				// Inset by 4 pixels on every side. A 100 x 40 button gets the box (4, 4, 92, 32).
				// It is not drawn while a click region is set.
				ControlPaint.DrawFocusRectangle(e.Graphics, new Rectangle(4, 4, Size.Width - 8, Size.Height - 8));
			}
		}
		#endregion

		/// <summary>
		/// Change graphics state if graphic button state echo.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		protected void OnGraphicButtonStateEchoHandler(object sender, 
			GraphicButtonStateEventArgs e)
		{
			GraphicButton graphicButon = (GraphicButton)e.ButtonItem;

			// now lets handle the echo
			EchoButtonState(e.ButtonState);
		}

		/// <summary>
		/// Mirrors the enabled state of the paired button.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		protected void OnGraphicButtonEnabledChangedEchoHandler(object sender, EventArgs e)
		{
			GraphicButton graphicButon = (GraphicButton)sender;
			// this functional keeps us from re-entering into a loop
			if ( this.Enabled != graphicButon.Enabled )
			{
				// Setting Enabled raises EnabledChanged on this button, which calls back into the
				// partner. The inequality test above stops that back-and-forth after one round.
				this.Enabled = graphicButon.Enabled;
			}

		}
		#endregion


		#region Mouse Message Handlers
		/// <summary>
		/// This method acts as a virtual override for the mouse moving across the
		/// control.
		/// </summary>
		/// <param name="args"></param>
		protected virtual void OnMouseMove(object sender, MouseEventArgs e)
		{
			// Hover is recomputed on every move so it follows the shape, and each call repaints.
			// While disabled, the flags are left as they are.
			if ( Enabled )
			{
				if (IsPointInClickRegion(new Point(e.X, e.Y)))
				{
					OnMouseEnter(sender, e);
				}
				else
				{
					OnMouseLeave(sender, e);
				}
			}
		}

		#endregion
		#endregion

		/// <summary>
		/// This  method overrides the base class dispose so that we can dispose
		/// of the images.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose( bool disposing )
		{
			// The button owns all eight images and disposes them here. An Image must not stay in
			// use elsewhere once the button is disposed.
			if( disposing )
			{
				if (m_NormalImage!=null)
					m_NormalImage.Dispose();
				if (m_PushedImage!=null)
					m_PushedImage.Dispose();
				if (m_DisabledImage!=null)
					m_DisabledImage.Dispose();
				if (m_OverImage!=null)
					m_OverImage.Dispose();
				if (m_CheckedImage!=null)
					m_CheckedImage.Dispose();

				if ( m_CheckedOverImage != null )
					m_CheckedOverImage.Dispose();
				if ( m_CheckedDisabledImage != null )
					m_CheckedDisabledImage.Dispose();
				if ( m_CheckedPushedImage != null )
					m_CheckedPushedImage.Dispose();

				if (clickRegionEnabled)
				{
					DestroyClickRegion();
				}
			}

			base.Dispose( disposing );
		}
	}
}

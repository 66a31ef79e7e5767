using System;
using System.Drawing;
using System.Drawing.Imaging;
using Elreno.Spezi.Controls.Text;
using System.ComponentModel;
using System.Windows.Forms;

namespace Elreno.Spezi.Controls
{

	/// <summary>
	/// Defines the color states of the button.
	/// </summary>
	public enum GalrozaButtonColorStates
	{
		Disabled,
		Down,
		MouseOver,
		Normal
	}


	/// <summary>
	/// Base class for all buttons.
	/// </summary>
	public abstract partial class GalrozaButtonBase : GalrozaControlBase, I4StateControl, IAnimatedControl
	{
		#region Internal variables
		/// <summary>
		/// Animator class
		/// </summary>
		protected Animator animator;

		///<summary>
		/// If using the DisplayMode.TenFoot enum, the max scale for the size and location the text.
		///</summary>
		public const int MAX_SCALE = 1000;


		/// <summary>
		/// These down offsets are not read anywhere in this file; caption offsets come from the
		/// state contexts instead.
		/// </summary>
		private const int DEFAULT_X_DOWN_10FOOT = 0;
		private const int DEFAULT_Y_DOWN_10FOOT = 0;
		private const int DEFAULT_X_DOWN_2FOOT = 0;
		private const int DEFAULT_Y_DOWN_2FOOT = 0;

		/// <summary>
		/// Top-left of the state image in client pixels, used only when ImageStretch is false, both
		/// for drawing and for the mouse hit region.
		/// </summary>
		private Point imageLocation;
		/// <summary>
		/// isDown and isOver feed GetState; disabled wins over down, down over over, so set both
		/// flags freely and let GetState pick.
		/// </summary>
		private bool isDown;
		private bool isOver;

		private float buttonTransparency;
		private bool imageStretch;

		/// <summary>
		/// Caption rectangle, rebuilt by UpdateCaptionSizeAndLocation before each caption paint and
		/// used by the hit test, so it can be stale until the first paint or resize.
		/// </summary>
		private Rectangle textRect;
		private System.ComponentModel.Container components;

		private bool ignoreArrows;
		private TextManager textManager;

		private bool hotkeyUnderline;

		/// <summary>
		/// Set to MAX_SCALE x MAX_SCALE (the whole control) by the constructor and read-only
		/// after that.
		/// </summary>
		private Size captionScale;

		// These variables are used to check whether
		// the control is using the default images.
		// If these variables are true, the override close event
		// will attempt a dispose on the image.
		protected bool defaultNormalImage;
		protected bool defaultDisabledImage;
		protected bool defaultDownImage;
		protected bool defaultOverImage;

		internal StateContext normal;
		internal StateContext disabled;
		internal StateContext down;
		internal StateContext over;

		private  DisplayMode displayMode;
		private bool ignoreSpaceKey;
		private bool selectViaEnter;
		private int tileEdgeSize;
		private string gotFocusSound;
		private string lostFocusSound;
		private string clickSound;

		#endregion
		
		/// <summary>
		/// Constructor.
		/// </summary>
		public GalrozaButtonBase (System.ComponentModel.IContainer container) : this () {
			container.Add (this);
		}

		/// <summary>
		/// Gets the sound played when the button gets focus.
		/// We recommend WAV sound files.
		/// </summary>
		[Category ("Skyward")]
		public string GotFocusSound {
			get { return gotFocusSound; }
			set { gotFocusSound = value; }
		}

		/// <summary>
		/// Gets the sound played when the button loses focus.
		/// We recommend WAV sound files.
		/// </summary>
		[Category ("Skyward")]
		public string LostFocusSound {
			get { return lostFocusSound; }
			set { lostFocusSound = value; }
		}

		/// <summary>
		/// Gets the sound played when the button is clicked.
		/// We recommend WAV sound files.
		/// </summary>
		[Category ("Skyward")]
		public string ClickSound {
			get { return clickSound; }
			set { clickSound = value; }
		}

		/// <summary>
		/// Gets or sets the mode used for displaying the graphics.  Use TwoFoot for
		/// graphics that look good in a small size without filtering.  Also use TwoFoot if the
		/// graphics need to be stretched to fill the control.
		/// </summary>
		[Category ("Skyward")]
		[DefaultValue (DisplayMode.TenFoot)]
		public virtual DisplayMode DisplayMode {
			get { return displayMode;}
			set {
				displayMode = value;

				// Only writes OffsetDown when it is already (0, 0), so an existing down offset is
				// never changed here.
				if ((OffsetDown == new Point (0, 0)) && (value == Elreno.Spezi.Controls.DisplayMode.TwoFoot)) {
					OffsetDown = new Point (0, 0);
				}

				// Ten-foot offsets are scaled by the control size and two-foot ones are pixels, so
				// the caption must be recomputed whenever the mode flips.
				UpdateCaptionSizeAndLocation ();
				Invalidate ();
			}
		}

		/// <summary>
		/// Gets or sets the location of the upper-left corner of the image normal, relative to
		/// the upper-left
		/// corner of the control.
		/// </summary>
		[Category ("Skyward")]
		[DefaultValue (typeof (Point), "0,0")]
		public Point ImageLocation {
			get { return imageLocation;}
			set {
				imageLocation = value;
				Invalidate ();
			}
		}

		/// <summary>Gets or sets the image that is displayed on a button in its normal state</summary>
		/// <value>The image normal</value>
		[Category ("Skyward")]
		public Image ImageNormal {
			get { return normal.Image;}
			set {
				// Disposes the old image only when its default flag says it was a loaded default,
				// and resets that flag through the ref, so an image the caller passed in is left
				// alone.
				ControlsHelper.DisposeImage (normal.Image, ref defaultNormalImage);
				normal.Image = value;
				Invalidate ();
			}
		}

		/// <summary>Gets or sets the image that is displayed on a button when it is down</summary>
		/// <value>The image down</value>
		[Category ("Skyward")]
		public Image ImageDown {
			get { return down.Image;}
			set {
				ControlsHelper.DisposeImage (down.Image, ref defaultDownImage);
				down.Image = value;
				Invalidate ();
			}
		}

		/// <summary>
		/// The image to display when the mouse is over the button.
		/// </summary>
		[Category ("Skyward")]
		public Image ImageMouseOver {
			get { return over.Image; }
			set {
				ControlsHelper.DisposeImage (over.Image, ref defaultOverImage);
				over.Image = value;
				Invalidate ();
			}
		}

		/// <summary>
		/// The image to be dispayed when the button is disabled.
		/// </summary>
		[Category ("Skyward")]
		public Image ImageDisabled {
			get { return disabled.Image; }
			set {
				ControlsHelper.DisposeImage (disabled.Image, ref defaultDisabledImage);
				disabled.Image = value;
				Invalidate ();
			}
		}

		/// <summary>Gets or sets the value associated with the text.</summary>
		/// <value>The text</value>
		[System.ComponentModel.Browsable (true)]
		public override string Text {
			get { return base.Text; }
			set {
				base.Text = value;
				// Refresh rather than Invalidate, so the new caption is painted at once instead of
				// on the next paint message.
				this.Refresh ();
			}
		}

		/// <summary>
		/// The value of the actual transparency.
		/// </summary>
		[Category ("Skyward")]
		[DefaultValue (1.0f)]
		public float ButtonTransparency {
			get { return buttonTransparency; }
			set { buttonTransparency = value;
				Invalidate ();
			}
		}

		/// <summary>Gets or sets a value indicating whether the image should be stretched to be the same size than the button</summary>
		/// <value>true or false</value>
		[Category ("Skyward")]
		[DefaultValue (false)]
		public bool ImageStretch {
				get { return imageStretch; }
				set { imageStretch = value;
					Invalidate ();
				}
		}

		/// <summary>Gets or sets the color of the text displayed when the button is disabled</summary>
		/// <value>The color of the fore</value>
		[Category ("Skyward")]
		[DefaultValue (typeof (Color), "Black")]
		public Color ForeColorDisabled {
			get { return disabled.TextColor;}
			set {
				disabled.TextColor = value;
				this.Invalidate ();
			}
		}

		/// <summary>
		/// Gets or sets the text color to use when the viewer
		/// selects the control.
		/// </summary>
		[Category ("Skyward")]
		[DefaultValue (typeof (Color), "Black")]
		public Color ForeColorDown {
			get { return down.TextColor;}
			set {
				down.TextColor = value;
				this.Invalidate ();
			}
		}

		/// <summary>
		/// Gets or sets the text color to use when the user places the mouse
		/// cursor over the control.
		/// </summary>
		[Category ("Skyward")]
		[DefaultValue (typeof (Color), "Black")]
		public Color ForeColorMouseOver {
			get { return over.TextColor;}
			set {
				over.TextColor = value;
				this.Invalidate ();
			}
		}

		/// <summary>
		/// Gets or sets the location of the upper-left corner of the control's caption relative
		/// to the upper-left
		/// corner of the control when the control is not in any active state.
		/// </summary>
		[Category ("Skyward")]
		[DefaultValue (typeof (Point), "0,0")]
		public Point Offset {
			get { return normal.Offset;}
			set {
				normal.Offset = value;
				this.UpdateCaptionSizeAndLocation ();
				Invalidate ();
			}
		}

		/// <summary>
		/// Gets or sets the location of the upper-left corner of the control's caption relative
		/// to the upper-left
		/// corner of the control when the control is in the down state.
		/// </summary>
		[Category ("Skyward")]
		[DefaultValue (typeof (Point), "0,0")]
		public Point OffsetDown {
			get { return down.Offset;}
			set {
				down.Offset = value;
				UpdateCaptionSizeAndLocation ();
				Invalidate ();
			}
		}

		/// <summary>
		/// Gets or sets the location of the upper-left corner of the control's caption relative
		/// to the upper-left
		/// corner of the control when the control is in the disabled state.
		/// </summary>
		[Category ("Skyward")]
		[DefaultValue (typeof (Point), "0,0")]
		public Point OffsetDisabled {
			get { return disabled.Offset;}
			set {
				disabled.Offset = value;
				UpdateCaptionSizeAndLocation ();
				Invalidate ();
			}
		}

		/// <summary>
		/// Gets or sets the location of the upper-left corner of the control's caption relative
		/// to the upper-left
		/// corner of the control when the mouse is over the control.
		/// </summary>
		[Category ("Skyward")]
		[DefaultValue (typeof (Point), "0,0")]
		public Point OffsetOver {
			get { return over.Offset;}
			set {
				over.Offset = value;
				UpdateCaptionSizeAndLocation ();
				Invalidate ();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this Button should exclude arrow keys
		/// as input keys so that they can be used by the user
		/// interface.
		/// </summary>
		[Category ("Skyward")]
		[DefaultValue (false)]
		public bool IgnoreArrowKeys {
			get { return ignoreArrows; }
			set {
				ignoreArrows = value;
				Invalidate ();
			}
		}

		/// <summary>Gets or sets whether the mnemonic should be underlined, for use with the HotKey</summary>
		/// <value>Whether the mnemonic should be underlined</value>
		[Category ("Skyward")]
		[DefaultValue (true)]
		public bool HotkeyUnderline {
			get { return hotkeyUnderline; }
			set { hotkeyUnderline = value;
				Invalidate (); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the Space key is ignored
		/// as an input key capable of "pressing" the button.
		/// </summary>
		[Category ("Skyward")]
		[DefaultValue (true)]
		public bool IgnoreSpaceKey {
			get { return ignoreSpaceKey;}
			set { ignoreSpaceKey = value;}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the Enter key is considered
		/// an input key, capable of "pressing" the button.
		/// </summary>
		[Category ("Skyward")]
		[DefaultValue (true)]
		public bool SelectViaEnter {
			get { return selectViaEnter; }
			set { selectViaEnter = value;}
		}

		/// <summary>
		/// Gets or sets the width of the button's tile image in DisplayMode.TwoFoot mode
		/// </summary>
		[Category ("Skyward")]
		[DefaultValue (14)]
		public int TileEdgeSize {
			get {return tileEdgeSize; }
			set {
				tileEdgeSize = value;
				Invalidate ();
			}
		}

		/// <summary>
		/// Gets the maximum dimensions of the caption, relative to MAX_SCALE.
		/// </summary>
		[Category ("Skyward")]
		[DefaultValue (typeof (Size), "1000, 1000")]
		public Size CaptionScale {
			get { return captionScale; }
			set { captionScale = value; }
		}

		/// <summary>
		/// Gets or sets whether the text in the Text property should scale to fit within the maximum dimensions provided.
		/// </summary>
		[Category ("Skyward")]
		[DefaultValue (GalrozaTextStretchModes.Normal)]
		public GalrozaTextStretchModes CaptionStretchMode {
			// The caption options live in textManager, so it must exist before the designer or a
			// constructor sets these.
			get { return textManager.CaptionStretchMode; }
			set { textManager.CaptionStretchMode = value;
				Invalidate ();
			}
		}

		/// <summary>
		/// Gets or sets horizontal alignment of the caption.
		/// </summary>
		[Category ("Skyward")]
		[DefaultValue (StringAlignment.Center)]
		public StringAlignment CaptionHorizontalAlign{
			get { return textManager.CaptionHorizontalAlign; }
			set { textManager.CaptionHorizontalAlign = value;
				Invalidate ();
			}
		}

		/// <summary>
		/// Gets or sets vertical align of the caption.
		/// </summary>
		[Category ("Skyward")]
		[DefaultValue (StringAlignment.Center)]
		public StringAlignment CaptionVerticalAlign {
			get { return textManager.CaptionVerticalAlign; }
			set { textManager.CaptionVerticalAlign = value;
				Invalidate ();
			}
		}

		/// <summary>
		/// Gets or sets the anti aliasing mode of the text.
		/// None: drawn with system default. Medium: Anti-Alias.
		/// High: ClearType Anti-Alias.
		/// </summary>
		[Category ("Skyward")]
		[DefaultValue (GalrozaTextAntiAlias.None)]
		public GalrozaTextAntiAlias CaptionAntiAlias {
			get { return textManager.CaptionAntiAlias; }
			set { textManager.CaptionAntiAlias = value;
				Invalidate ();
			}
		}

		/// <summary>
		/// Portion of the text is necessary to shrink the width
		/// to fit the container or maximum rectangle.
		/// </summary>
		[Category ("Skyward")]
		[DefaultValue (0.3d)]
		public virtual double MinWidthShrink {
			get { return textManager.MinWidthShrink; }
			set { textManager.MinWidthShrink = value; }
		}

		// Fetches instance of the animator.
		///<summary>
		/// Reference to the object that controls the control's animation.
		///</summary>
		public Animator Animator
		{
			get { return animator; }
		}

		/// <summary>
		/// Resets the image property to use the default image for that property.
		/// </summary>
		public void ResetImageNormal () {
			// Sets the image to null without disposing it or touching the default flag; a null
			// state image is drawn as background only.
			normal.Image = null;
		}

		/// <summary>
		/// Resets the image property to use the default image for that property.
		/// </summary>
		public void ResetImageDown () {
			down.Image = null;
		}

		/// <summary>
		/// Resets the image property to use the default image for that property.
		/// </summary>
		public void ResetImageMouseOver () {
			over.Image = null;
		}

		/// <summary>
		/// Resets the image property to use the default image for that property.
		/// </summary>
		public void ResetImageDisabled () {
			disabled.Image = null;
		}

		/// <summary>
		/// Gets whether control is being pushed down by the user.
		/// </summary>
		protected bool IsDown {
			get { return isDown; }
		}

		/// <summary>
		/// Gets whether the user's mouse is over the control.
		/// </summary>
		protected bool IsOver {
			get { return isOver;}
		}

		/// <summary>
		/// Suppresses the default background painting.
		/// </summary>
		/// <param name="pevent">Provides the Graphics to draw on and information about rendering area.</param>
		protected override void OnPaintBackground(PaintEventArgs pevent) {
		}

		/// <summary>
		/// Performs the painting of the label on the control.
		/// </summary>
		/// <param name="e">The graphics and rendering information.</param>
		protected override void OnPaint(PaintEventArgs e) {
			e = PrePaint (e);

			// A null result from PrePaint skips this paint entirely, including PostPaint.
			if (e == null) return;

			// Painting straight onto a GalrozaOSDPanel parent skips the offscreen bitmap; every
			// other parent gets a fresh bitmap of Width x Height on each paint.
			bool use_double_buffer = (this.Parent is GalrozaOSDPanel ? false : true);

			DrawControl (e.Graphics, e.ClipRectangle, use_double_buffer);

			PostPaint(e);
		}

		/// <summary>
		/// Returns the state context of the control's current state.
		/// </summary>
		/// <returns>Current state context</returns>
		protected virtual StateContext GetState () {
			// Order is disabled, down, over, normal; a pressed button shows the down look even
			// while the mouse is over it.
			if (!Enabled) return disabled;
			else if (isDown) return down;
			else if (isOver) return over;
			return normal;
		}

		/// <summary>
		/// The mouse up event handler for the control.
		/// </summary>
		/// <param name="sender">The related object.</param>
		/// <param name="e">The corresponding System.Windows.Forms.MouseEventArgs that contains information about the event.</param>
		protected virtual void OnMouseUp (object
				   sender, MouseEventArgs e) {
			isDown = false;
			Invalidate ();
		}

		/// <summary>
		/// The key up event handler for the control.
		/// </summary>
		/// <param name="sender">Related object.</param>
		/// <param name="e">The corresponding System.Windows.Forms.KeyEventArgs that contains information about the event.</param>
		protected virtual void OnKeyUp (object sender, KeyEventArgs e) {
			// Space and Enter act on KeyUp, so the click fires on release after OnKeyDown has
			// shown the down look; KeyData compare means any modifier, such as Shift+Enter, is not
			// a press.
			if (((e.KeyData == Keys.Space) && !ignoreSpaceKey)
			    || ((e.KeyData == Keys.Enter) && selectViaEnter)) {
				isDown = false;
				OnClick (e);
				Invalidate ();
			}
		}

		/// <summary>
		/// Disposed the items in this class.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose (bool disposing)
		{
			if (disposing) {
				// Clean up unmanaged resources.
				if (components != null) {
					components.Dispose ();
				}

				// The constructor creates animator through GetNewAnimator.
				animator.Dispose();

				// Events
				this.MouseUp			-= new MouseEventHandler (OnMouseUp);
				this.MouseMove			-= new MouseEventHandler (OnMouseMove);
				this.MouseDown			-= new MouseEventHandler (OnMouseDown);
				this.MouseEnter			-= new EventHandler (OnMouseEnter);
				this.MouseLeave			-= new EventHandler (OnMouseLeave);
				this.KeyDown			-= new KeyEventHandler (OnKeyDown);
				this.KeyUp				-= new KeyEventHandler (OnKeyUp);

				this.GotFocus			-= new EventHandler  (OnButtonGotFocus);
				this.LostFocus			-= new EventHandler  (OnButtonLostFocus);

				// As the buttons use, by the default, a reference to a static image,
				// it is necessary to check if the image is the default and dispose it
				// accordingly.
				ControlsHelper.DisposeImage (normal.Image, ref defaultNormalImage);
				ControlsHelper.DisposeImage (disabled.Image, ref defaultDisabledImage);
				ControlsHelper.DisposeImage (down.Image, ref defaultDownImage);
				ControlsHelper.DisposeImage (over.Image, ref defaultOverImage);

				// Disposing Events drops every handler still attached, including ones added by
				// users of the control.
				this.Events.Dispose ();
			}
			base.Dispose (disposing);
		}

		/// <summary>
		/// Defines a hit region in the control where
		/// the user's cursor would be considered over it.
		/// </summary>
		/// <returns>Whether or not the user's mouse might be over the control.</returns>
		protected virtual bool IsMouseOverHitRegion () {
			Point mouse_point = MousePosition;
			Point cursor_point = this.PointToClient (mouse_point);

			// With stretching the whole client area is hot; otherwise only the normal image and
			// the caption rectangle count, using the normal image size whatever state is shown.
			if (imageStretch) {
				Rectangle full_bounds = new Rectangle(0, 0, Width, Height);
				return (full_bounds.Contains (cursor_point));
			}
			else {
				// Requires ImageNormal to be set; a null normal image throws here on every mouse
				// move.
				Rectangle image_bounds = new Rectangle (ImageLocation, ImageNormal.Size);
				if (textRect.Contains (cursor_point)) return true;
				if (image_bounds.Contains (cursor_point)) return true;
			}
			return false;
		}

		/// <summary>
		/// Sets the action to take when focus is gained.
		/// </summary>
		/// <param name="sender">The object that sent the event.</param>
		/// <param name="e">The event arguments.</param>
		protected virtual void OnButtonGotFocus (object sender, EventArgs e) {
			isOver = true;
			Invalidate ();
			PlaySound (gotFocusSound);
		}

		/// <summary>
		/// Updates the caption size and location on a resize.
		/// </summary>
		/// <param name="e">The resize event.</param>
		protected override void OnResize(EventArgs e) {
			base.OnResize (e);
			UpdateCaptionSizeAndLocation ();
		}

		/// <summary>
		/// Defines whether or not a certain key is considered an input key, capable
		/// of pressing the button.
		/// </summary>
		/// <param name="keyData">The key code.</param>
		/// <returns>Whether or not the key is an input key.</returns>
		protected override bool IsInputKey (System.Windows.Forms.Keys keyData) {
			switch (keyData){
			case Keys.Left:
			case Keys.Right:
			case Keys.Up:
			case Keys.Down:
				// Returns ignoreArrows directly: true makes arrows input keys handled by the
				// button, false leaves them to focus navigation.
				return ignoreArrows;
			}
			return base.IsInputKey (keyData);
		}

		/// <summary>
		/// Updates the size and location of the caption.
		/// </summary>
		protected void UpdateCaptionSizeAndLocation () {
			StateContext state = GetState ();
			// The state offset is added on top of the normal offset, so a down offset of (5, 50)
			// with normal (70, 0) gives (75, 50).
			Point inner_offset = normal.Offset;

			if (state != normal) {
				inner_offset.Offset (state.Offset.X, state.Offset.Y);
			}

			if (displayMode == DisplayMode.TenFoot) {
				// Ten-foot offsets are in thousandths of the control size: X 500 on a
				// 200-pixel-wide button gives 100 pixels.
				textRect.Location = new Point (
												inner_offset.X * Width / MAX_SCALE,
												inner_offset.Y * Height / MAX_SCALE);
			}
			if (displayMode == DisplayMode.TwoFoot) {
				textRect.Location = inner_offset;
			}

			// Caption size always scales from MAX_SCALE, in either mode: 1000 x 1000 fills the
			// control, 500 x 1000 on a 112 x 32 button gives 56 x 32.
			textRect.Size = new Size (captionScale.Width * Width / MAX_SCALE,
			                          captionScale.Height * Height / MAX_SCALE);
		}

		/// <summary>
		/// Set the foreground color for all states.
		/// </summary>
		/// <param name="e">EventArgs</param>
		protected override void OnForeColorChanged (EventArgs e) {
			base.OnForeColorChanged (e);
			// Only the normal colour follows ForeColor; the disabled, down and over colours keep
			// their own values.
			normal.TextColor = ForeColor;
		}

		/// <summary>
		/// Called when the button is clicked.
		/// </summary>
		/// <param name="e">Event args for the event.</param>
		protected override void OnClick (EventArgs e) {
			base.OnClick (e);
			PlaySound(clickSound);
		}

		/// <summary>
		/// Creates and returns an Animator class
		/// that has the default available animations
		/// in this button class.
		/// </summary>
		/// <returns></returns>
		protected virtual Animator GetNewAnimator ()
		{
			return new Animator (this);
		}

		// the mouse down event
		private void OnMouseDown (object sender, MouseEventArgs e) {
			if (IsMouseOverHitRegion ()) {
				isDown = true;
				Invalidate ();
			}
		}

		// the mouse move event
		private void OnMouseMove (object sender, MouseEventArgs e) {
			if (IsMouseOverHitRegion()) {
				if (!isOver){
					isOver = true;
					Invalidate ();
				}
			} else {
				if (isOver) {
					isOver = false;
					Invalidate ();
				}
				if (isDown) {
					isDown = false;
					Invalidate ();
				}
			}
		}

		// the mouse enter event
		private void OnMouseEnter (object sender, EventArgs e) {
			if (IsMouseOverHitRegion ()) {
				isOver = true;
				Invalidate ();
			}
		}

		// the mouse leave event
		private void OnMouseLeave (object sender, EventArgs e) {
			if (isOver) {
				isOver = false;
				Invalidate ();
			}
		}

		// the key down event.
		private void OnKeyDown (object sender, KeyEventArgs e) {
			if (((e.KeyData == Keys.Space) && !ignoreSpaceKey)
			      || ((e.KeyData == Keys.Enter) && selectViaEnter)){
				isDown = true;
				Invalidate ();
			}
		}

		// the on lost focus event.
		private void OnButtonLostFocus (object sender, EventArgs e) {
			isOver = false;
			Refresh ();
			PlaySound (lostFocusSound);
		}

		/// <summary>
		/// Used to draw the control when DisplayMode is set to TwoFoot.
		/// </summary>
		/// <param name="gfx"></param>
		/// <param name="clip_rect"></param>
		private void DrawTwoFootGraphics (Graphics gfx, Rectangle clip_rect) {
			StateContext state = GetState ();
			if (state.Image == null || state.Image.Width <= 0 || state.Image.Height <= 0)
				return;

			// Only the ratio of the two scales is used, to pick vertical or horizontal tiling: a
			// control taller relative to its image than it is wide tiles vertically.
			double scaleX = ((double)ClientRectangle.Width / (double)ImageNormal.Width);
			double scaleY = ((double)ClientRectangle.Height / (double)ImageNormal.Height);

			PaintEventArgs pea = new PaintEventArgs (gfx, clip_rect);
			DrawBackground(pea);

			// this handles the texture scaling
			ImageAttributes attr = ControlsHelper.GetAttrForAlpha ((float)Transparency);
			// Both branches draw a fixed edge, a tiled middle repeated to fill, and the far edge;
			// tileEdgeSize must not exceed half the image length or the middle is skipped.
			int scanX, scanY, width, height, edge;
			Rectangle drawRect;

			if (scaleY > scaleX) {
				// vertical orientatin
				scanX = 0; scanY = 0; width = state.Image.Width; edge = tileEdgeSize;
				height = ClientRectangle.Height - edge;
				drawRect = new Rectangle (0, 0, width, edge);

				gfx.DrawImage (state.Image, drawRect, scanX, scanY, width, edge, GraphicsUnit.Pixel, attr);

				// The middle strip is the image minus both edges; with a 40-pixel image and edge
				// 14 it is 12 pixels, repeated until the bottom edge start.
				int total_to_fill = state.Image.Height - edge * 2;
				if (total_to_fill > 0) {
					scanY = edge;

					drawRect.Offset (0, edge);
					drawRect.Height = total_to_fill;

					while (drawRect.Top < height) {
						// Clips the last tile so it ends exactly where the closing edge begins.
						if (drawRect.Bottom > height) {
							total_to_fill = height - drawRect.Top;
							drawRect.Height = total_to_fill;
						}

						gfx.DrawImage (state.Image, drawRect, scanX, scanY, width,
						               total_to_fill, GraphicsUnit.Pixel, attr);
						drawRect.Offset (0, total_to_fill);
					}
				}

				scanY = state.Image.Height - edge;
				drawRect.Location = new Point (0, height);
				drawRect.Height = edge;

				gfx.DrawImage (state.Image, drawRect, scanX, scanY, width, edge, GraphicsUnit.Pixel, attr);
			}
			else {
				// horizontal orientation
				scanX = 0; scanY = 0; edge = tileEdgeSize;
				height = state.Image.Height; width = ClientRectangle.Width - edge;
				drawRect = new Rectangle (0, 0, edge, height);

				gfx.DrawImage (state.Image, drawRect, scanX, scanY, edge, height, GraphicsUnit.Pixel, attr);

				int total_to_fill = state.Image.Width - edge * 2;
				if (total_to_fill > 0) {
					scanX = edge;

					drawRect.Offset (edge, 0);
					drawRect.Width = total_to_fill;

					while (drawRect.Left < width) {
						if (drawRect.Right > width) {
							total_to_fill = width - drawRect.Left;
							drawRect.Width = total_to_fill;
						}

						gfx.DrawImage (state.Image, drawRect, scanX, scanY,
						               total_to_fill, height, GraphicsUnit.Pixel, attr);
						drawRect.Offset (total_to_fill, 0);
					}
				}

				scanX = state.Image.Width - edge;
				drawRect.Location = new Point (width, 0);
				drawRect.Width = edge;

				gfx.DrawImage (state.Image, drawRect, scanX, scanY, edge, height, GraphicsUnit.Pixel, attr);

			}

			// The caption is painted after either tiling branch.
			UpdateCaptionSizeAndLocation ();
			// Caption alpha comes from ButtonTransparency: 0.5 gives floor(127.5) = 127.
			int alpha = (int)Math.Floor (buttonTransparency * 255);
			Brush brush = new SolidBrush (Color.FromArgb (alpha, state.TextColor));

			textManager.DoPaint (gfx, brush, Text, Font, textRect, HotkeyUnderline);
			brush.Dispose ();

			attr.Dispose ();
		}

		private void DrawTenFootGraphics (Graphics gfx, Rectangle clip_rect) {
			PaintEventArgs pea = new PaintEventArgs (gfx, clip_rect);
			DrawBackground(pea);

			// this handles the regular drawing
			StateContext state = GetState();
			if (state.Image != null) {
				Rectangle rect =
					imageStretch ? ClientRectangle : new Rectangle (imageLocation, state.Image.Size);

				// Full opacity skips the ImageAttributes path; the image and caption are only
				// drawn when the current state has an image.
				if (Transparency != 1.0) {
					ImageAttributes attr = ControlsHelper.GetAttrForAlpha((float)Transparency);
					gfx.DrawImage(state.Image, rect, 0,0, state.Image.Width, state.Image.Height,
									GraphicsUnit.Pixel, attr);
					attr.Dispose();
				}
				else {
					gfx.DrawImage(state.Image, rect);
				}

				UpdateCaptionSizeAndLocation ();
				int alpha = (int)Math.Floor (buttonTransparency * 255);
				Brush brush = new SolidBrush (Color.FromArgb (alpha, state.TextColor));

				textManager.DoPaint (gfx, brush, Text, Font, textRect, HotkeyUnderline);
				brush.Dispose ();
			}
		}


		/// <summary>
		/// This is used by OnPaint and is not designed to be
		/// used publically
		/// </summary>
		/// <param name="gfx"></param>
		/// <param name="clip_rect"></param>
		/// <param name="double_buffer"></param>
		private void DrawControl(Graphics gfx, Rectangle clip_rect, bool double_buffer) {
			Bitmap bmp = null;
			Graphics actualGFX = gfx;

			if (double_buffer) {
				// double buffering
				bmp = new Bitmap(Width, Height);
				actualGFX = Graphics.FromImage(bmp);
			}

			// check
			if (displayMode == Elreno.Spezi.Controls.DisplayMode.TwoFoot && imageStretch)
				DrawTwoFootGraphics (actualGFX, clip_rect);
			else
				DrawTenFootGraphics (actualGFX, clip_rect);

			if (double_buffer && bmp != null) {
				// The offscreen bitmap is copied at the control origin, so clip_rect only limits
				// what each draw routine passes on.
				gfx.DrawImageUnscaled (bmp, 0, 0);

				actualGFX.Dispose();
				bmp.Dispose();
			}
		}

	    /// <summary>
	    /// Draws a a current state context of a button.
	    /// </summary>
	    /// <param name="gfx">The Graphics object in which to draw the control.</param>
		public override void DrawControl(Graphics gfx) {
		    bool draw_parent = DrawParentBackground;
		    // The parent background is turned off while drawing into an outside Graphics and
		    // restored afterwards.
		    DrawParentBackground=false;
			Rectangle ActualSize = new Rectangle (Point.Empty, Size);
			DrawControl (gfx, ActualSize, false);
			DrawParentBackground=draw_parent;
		}

		/// <summary>
		/// Designer layout of the button.
		/// </summary>
		private void InitializeComponent() {
			this.SuspendLayout();
			// 
			// GalrozaButton
			// 
			this.Name = "GalrozaButton";
			this.Size = new System.Drawing.Size(112, 32);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Flags on like we are using the deafult images.
		/// </summary>
		public virtual void SetDefaultImagesFlags () {
			// Marks all four current images as loaded defaults, so the next setter or Dispose
			// disposes them; call only after assigning images this control owns.
			defaultNormalImage = true;
			defaultDisabledImage = true;
			defaultDownImage = true;
			defaultOverImage = true;
		}
	}

	/// <summary>
	/// A simple button.
	/// </summary>
	public class GalrozaButton : GalrozaButtonBase
	{
		/// <summary>
		/// A simple constructor that takes an IContainer, like a Form.
		/// </summary>
		/// <param name="container">The container housing the button.</param>
		public GalrozaButton (System.ComponentModel.IContainer container)
			: this () {
			container.Add (this);
		}

		/// <summary>
		/// Simple constructor for a button.
		/// </summary>
		public GalrozaButton () {
			// Each setter disposes the previous image only if flagged default; in the base
			// constructor none are flagged yet.
			ImageDisabled = ControlsHelper.LoadBitmap ("buttonDisabled.png");
			ImageNormal = ControlsHelper.LoadBitmap ("buttonNormal.png");
			ImageMouseOver = ControlsHelper.LoadBitmap ("buttonMouseOver.png");
			ImageDown = ControlsHelper.LoadBitmap ("buttonDown.png");

			// Sizes the control to the normal image before stretching is turned on.
			Size = ImageNormal.Size;
			ImageStretch = true;
			SetDefaultImagesFlags ();
		}

		/// <summary>
		/// Gets whether pressing the mnemonic should click the button.
		/// </summary>
		/// <param name="charCode">The char typed</param>
		/// <returns>Whether pressing the char code should click the button.</returns>
		protected override bool ProcessMnemonic (char charCode) {
			if (!Enabled) {
				return false;
			}
			if (System.Windows.Forms.Control.IsMnemonic (charCode, Text)) {
				OnClick (EventArgs.Empty);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Override for the mouse down event.
		/// </summary>
		/// <param name="e">The mouse event arguments.</param>
		protected override void OnMouseDown (MouseEventArgs e) {
			base.OnMouseDown (e);
			// Takes focus on mouse down, which also plays the got-focus sound and shows the over
			// look.
			Focus ();
		}
	}
}

/*
 * Extends the list box with a pair of image buttons that scroll TopIndex: a click moves one item,
 * a double-click moves a page of MaxItems items, both clamped to the model's range. The buttons
 * sit either on the right edge, each anchored to the top or bottom, or side by side in a strip
 * below the list when ButtonsToBottom is set, and EffectiveHeight and EffectiveWidth shrink to
 * leave room for them. scrollMgr holds the ButtonsToBottom flag and applies anchors and images,
 * after which SetButtonPositions lays the buttons out again. OnPaint hides both buttons when the
 * items fit, and UpdateButtonState refreshes their enabled state after each TopIndex change, model
 * change and resize. Most properties dereference upButton, downButton or scrollMgr, so the buttons
 * and the manager must exist before those properties are used.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Elreno.Spezi.Controls.ListBox;
using Elreno.Spezi.Controls.ListBox.MiniScroll;
using Elreno.Spezi.Controls.Helpers;

namespace Elreno.Spezi.Controls
{
	public partial class GalrozaMiniScrollListBox : GalrozaListBox, IComposite
	{
		// Fields
		private GalrozaButton upButton;
		private GalrozaButton downButton;
		private Elreno.Spezi.Controls.ListBox.MiniScroll.Manager scrollMgr;
		/// <summary>
		/// When X is zero, OnResize leaves the button sizes alone; otherwise X becomes the ratio of
		/// the current width to referenceWidth.
		/// </summary>
		private System.Drawing.PointF scalingFactor;
		private int referenceWidth;
		private string scrollUpSound;
		private string scrollDownSound;

		// Methods	
		public GalrozaMiniScrollListBox(IContainer container) : this()
		{
			// Registers the control with the designer's container so it is disposed along with it.
			container.Add(this);
		}

		protected override void Dispose(bool disposing)
		{
			// Handlers are detached before the buttons are removed and disposed, and the fields
			// are nulled so a repeated Dispose skips them.
			if (disposing)
			{
				if (downButton != null)
				{
					downButton.Click -= new EventHandler(this.OnClickDown);
					downButton.DoubleClick -= new EventHandler(this.OnDoubleClickDown);
					base.Controls.Remove(downButton);
					downButton.Dispose();
					downButton = null;
				}
				if (upButton != null)
				{
					upButton.Click -= new EventHandler(this.OnClickUp);
					upButton.DoubleClick -= new EventHandler(this.OnDoubleClickUp);
					base.Controls.Remove(upButton);
					upButton.Dispose();
					upButton = null;
				}
			}
			base.Dispose(disposing);
		}

		// Properties
		[System.ComponentModel.Category("Elreno")]
		public string ScrollUpSound
		{
			get
			{
				return this.scrollUpSound;
			}
			set
			{
				this.scrollUpSound = value;
				// The button is updated at once; InitButtons also copies this field when it builds
				// the buttons.
				this.upButton.ClickSound = value;
			}
		}
		[System.ComponentModel.Category("Elreno")]
		public string ScrollDownSound
		{
			get
			{
				return this.scrollDownSound;
			}
			set
			{
				this.scrollDownSound = value;
				this.downButton.ClickSound = value;
			}
		}
		[System.ComponentModel.Category("Elreno")]
		public override int EffectiveHeight
		{
			get
			{
				// In bottom mode the list area loses one strip of downButton height, e.g. Height
				// 100 and a 20-pixel button give 80; the setter adds the strip back.
				if (this.scrollMgr.ButtonsToBottom)
				{
					return (base.Height - this.downButton.Height);
				}
				return base.EffectiveHeight;
			}
			set
			{
				if (this.scrollMgr.ButtonsToBottom)
				{
					base.EffectiveHeight = value + this.downButton.Height;
					return;
				}
				base.EffectiveHeight = value;
			}
		}
		[System.ComponentModel.Category("Elreno")]
		public override int EffectiveWidth
		{
			get
			{
				// Buttons in the bottom strip take no width, while side buttons take one button
				// width only while they are visible.
				if (this.scrollMgr.ButtonsToBottom)
				{
					return base.Width;
				}
				if ((this.upButton != null) && this.upButton.Visible)
				{
					return (base.Width - this.downButton.Width);
				}
				return base.Width;
			}
			set
			{
				if (this.scrollMgr.ButtonsToBottom)
				{
					base.Width = value;
					return;
				}
				// In side mode the button width is always added, whether or not the buttons are
				// shown.
				base.Width = value + this.downButton.Width;
			}
		}

		[System.ComponentModel.DefaultValueAttribute(typeof(System.Drawing.Point), "0,0")]
		[System.ComponentModel.Category("Elreno")]
		public bool ButtonUpAtTop
		{
			get
			{
				// Derived from the anchor that scrollMgr sets, so it reads true only when the Top
				// flag is present.
				return ((this.upButton.Anchor & AnchorStyles.Top) == AnchorStyles.Top);
			}
			set
			{
				this.scrollMgr.SetButtonAtTop(this.upButton, value);
				this.SetButtonPositions();
				base.Invalidate();
			}
		}
		[System.ComponentModel.Category("Elreno")]
		public System.Drawing.Image ButtonUpImage
		{
			get
			{
				return this.upButton.ImageNormal;
			}
			set
			{
				// Changing the image can change the button's size, so positions are recomputed
				// afterwards.
				this.scrollMgr.SetButtonImage(this.upButton, value);
				this.SetButtonPositions();
				base.Invalidate();

			}
		}
		[System.ComponentModel.Category("Elreno")]
		public System.Drawing.Image ButtonUpImageDisabled
		{
			get
			{
				return this.upButton.ImageDisabled;
			}
			set
			{
				// Only the normal image goes through scrollMgr; the disabled, over and down images
				// are stored directly and reject null.
				if (value == null)
				{
					throw new ArgumentException("Null image not allowed");
				}
				this.upButton.ImageDisabled = value;
				base.Invalidate();
			}
		}
		[System.ComponentModel.Category("Elreno")]
		public System.Drawing.Image ButtonUpImageOver
		{
			get
			{
				return this.upButton.ImageMouseOver;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentException("Null image not allowed");
				}
				this.upButton.ImageMouseOver = value;
				base.Invalidate();
			}
		}
		[System.ComponentModel.Category("Elreno")]
		public System.Drawing.Image ButtonUpImageDown
		{
			get
			{
				return this.upButton.ImageDown;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentException("Null image not allowed");
				}
				this.upButton.ImageDown = value;
				base.Invalidate();
			}
		}
		[System.ComponentModel.Category("Elreno")]
		[System.ComponentModel.DefaultValueAttribute(typeof(System.Drawing.Point), "0,0")]
		public bool ButtonDownAtTop
		{
			get
			{
				return ((this.downButton.Anchor & AnchorStyles.Top) == AnchorStyles.Top);
			}
			set
			{
				this.scrollMgr.SetButtonAtTop(this.downButton, value);
				this.SetButtonPositions();
				base.Invalidate();
			}
		}
		[System.ComponentModel.Category("Elreno")]
		public System.Drawing.Image ButtonDownImage
		{
			get
			{
				return this.downButton.ImageNormal;
			}
			set
			{
				this.scrollMgr.SetButtonImage(this.downButton, value);
				this.SetButtonPositions();
				base.Invalidate();
			}
		}
		[System.ComponentModel.Category("Elreno")]
		public System.Drawing.Image ButtonDownImageDisabled
		{
			get
			{
				return this.downButton.ImageDisabled;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentException("Null image not allowed");
				}
				this.downButton.ImageDisabled = value;
				base.Invalidate();
			}
		}
		[System.ComponentModel.Category("Elreno")]
		public System.Drawing.Image ButtonDownImageDown
		{
			get
			{
				return this.downButton.ImageDown;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentException("Null image not allowed");
				}
				this.downButton.ImageDown = value;
				base.Invalidate();
			}
		}
		[System.ComponentModel.Category("Elreno")]
		public System.Drawing.Image ButtonDownImageOver
		{
			get
			{
				return this.downButton.ImageMouseOver;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentException("Null image not allowed");
				}
				this.downButton.ImageMouseOver = value;
				base.Invalidate();
			}
		}
		[System.ComponentModel.DefaultValueAttribute(false)]
		[System.ComponentModel.Category("Elreno")]
		public bool ButtonsToBottom
		{
			get
			{
				return this.scrollMgr.ButtonsToBottom;
			}
			set
			{
				this.scrollMgr.ButtonsToBottom = value;
				// Taking into account that if we are at the bottom,
				// up button has to be up and down button has to be down.
				this.scrollMgr.SetButtonAtTop(this.upButton, !value);
				this.scrollMgr.SetButtonAtTop(this.downButton, !value);
				this.SetButtonPositions();
				base.Invalidate();
			}
		}
		[System.ComponentModel.Category("Elreno")]
		[System.ComponentModel.DefaultValueAttribute(0)]
		public override int TopIndex
		{
			get
			{
				return base.TopIndex;
			}
			set
			{
				// Every scroll handler below goes through this setter, so the buttons' enabled
				// state follows each scroll.
				base.TopIndex = value;
				this.UpdateButtonState();
			}
		}
		[System.ComponentModel.Browsable(false)]
		public override Elreno.Spezi.Controls.ListBox.IListItemRenderer ListItemRenderer
		{
			get
			{
				return base.ListItemRenderer;
			}
		}
		// Event handling 
		protected override void OnPaint(PaintEventArgs e)
		{
			// Mini Scroll listBox can work without buttons if items are short enough
			if(!base.DesignMode)
			{
				// The average of the first two item heights estimates the row height, e.g.
				// EffectiveHeight 80 with heights 20 and 20 fits 4 rows, so 5 items show the
				// buttons and 4 hide them.
				int heightI0 = ListItemRenderer.GetItemSize(this,new Elreno.Spezi.Controls.ListBox.ItemSizeArgs(0)).Height;
				int heightI1 = ListItemRenderer.GetItemSize(this,new Elreno.Spezi.Controls.ListBox.ItemSizeArgs(1)).Height;

				// Floating-point division keeps fractional rows from truncating to a smaller
				// count.
				bool buttonsNeeded = ((this.EffectiveHeight * 2.0f) / (heightI1 + heightI0)) < this.ItemCount;
				if (this.upButton != null)
				{
					this.upButton.Visible = buttonsNeeded;
				}
				if (this.downButton != null)
				{
					this.downButton.Visible = buttonsNeeded;
				}
			}
            base.OnPaint(e);
		}
        protected override void OnModelChanged(object sender, Elreno.Spezi.Controls.ListBox.ModelChangedArgs args)
        {
            base.OnModelChanged(sender, args);
            // Adding or removing items changes how far down the list can scroll, so the down
            // button is re-evaluated.
            UpdateButtonState();
        }
		private void UpdateButtonState()
		{
			this.upButton.Enabled = this.TopIndex != 0;
			// With 10 items and MaxItems 4, down stays enabled for TopIndex 0 to 5 and is disabled
			// at 6, the last full page.
			this.downButton.Enabled = this.TopIndex < Math.Abs(Model.Count - MaxItems);
		}
		// Event handling 
		protected override void OnResize(EventArgs e)
		{
			if (this.scalingFactor.X != 0.0f)
			{
				this.scalingFactor.X = ((float) base.Width) / ((float) this.referenceWidth);
				float scalingFactorWidth = this.scalingFactor.X;
				// Both dimensions use the width ratio, so the image's aspect is kept; width 480
				// against referenceWidth 240 turns a 16x16 image into a 32x32 button.
				this.downButton.Height = (int) Math.Round((double) (scalingFactorWidth * this.downButton.ImageNormal.Height));
				this.downButton.Width = (int) Math.Round((double) (scalingFactorWidth * this.downButton.ImageNormal.Width));
				this.upButton.Height = (int) Math.Round((double) (scalingFactorWidth * this.upButton.ImageNormal.Height));
				this.upButton.Width = (int) Math.Round((double) (scalingFactorWidth * this.upButton.ImageNormal.Width));
			}
			// SetButtonPositions reads scrollMgr, so layout waits until the manager exists.
			if (this.scrollMgr != null)
			{
				this.SetButtonPositions();
				this.UpdateButtonState();
			}
			base.OnResize(e);
		}

		private void SetButtonPositions()
		{
			if (this.scrollMgr.ButtonsToBottom)
			{
				this.SetButtonsToBottom();
			}
			else
			{
				this.SetButtonsToRightHandSide();
			}
		}

		private void SetButtonsToRightHandSide()
		{
			// Check if buttons are in the same side
			int spacing = this.ButtonDownAtTop.Equals(this.ButtonUpAtTop)?1:0;
			if (this.ButtonUpAtTop)
			{
				this.upButton.Location = new System.Drawing.Point(base.Width - this.upButton.Width, 0);
			}
			else
			{
				// With both at the bottom, up sits directly above down: y = Height - up height -
				// down height.
				this.upButton.Location = new System.Drawing.Point(base.Width - this.upButton.Width, base.Height - this.upButton.Height - spacing*this.downButton.Height);
			}
			if (this.ButtonDownAtTop)
			{
				this.downButton.Location = new System.Drawing.Point(base.Width - this.downButton.Width, spacing*this.upButton.Height);
			}
			else
			{
				this.downButton.Location = new System.Drawing.Point(base.Width - this.downButton.Width, base.Height - this.downButton.Height);
			}
		}

		private void SetButtonsToBottom()
		{
			int newX = base.Width - this.downButton.Width;
			// EffectiveHeight here equals Height minus the down button's height, so the row fills
			// the strip below the list, with down at the right edge and up immediately to its
			// left.
			int newY = this.EffectiveHeight;
			this.downButton.Location = new System.Drawing.Point(newX, newY);
			this.upButton.Location = new System.Drawing.Point(newX - this.upButton.Width, newY);
		}

		private void InitButtons()
		{
			this.upButton = new GalrozaButton();
			this.downButton = new GalrozaButton();
			// Allowing us to capture input and not to get confused with focus
			this.upButton.Selectable = false;
			this.downButton.Selectable = false;
			// Set sounds
			this.downButton.ClickSound = this.scrollDownSound;
			this.upButton.ClickSound = this.scrollUpSound;

			// Building DOWN button
			this.downButton.ImageDisabled = ControlsHelper.LoadBitmap("thumbnailListDownDisabled.png");
			this.downButton.ImageDown = ControlsHelper.LoadBitmap("thumbnailListDownDown.png");
			this.downButton.ImageMouseOver = ControlsHelper.LoadBitmap("thumbnailListDownOver.png");
			this.downButton.ImageNormal = ControlsHelper.LoadBitmap("thumbnailListDown.png");
			this.downButton.SetDefaultImagesFlags();
			this.downButton.ImageStretch = true;
			this.downButton.BackgroundImage = null;
			this.downButton.Size = this.downButton.ImageNormal.Size;
			// Both buttons start anchored Right|Bottom, so ButtonUpAtTop and ButtonDownAtTop begin
			// false.
			this.downButton.Anchor = (AnchorStyles.Right | AnchorStyles.Bottom);
			this.downButton.TabStop = false;

			this.downButton.Click += new EventHandler(this.OnClickDown);
			this.downButton.DoubleClick += new EventHandler(this.OnDoubleClickDown);

			// Building UP button
			this.upButton.ImageDisabled = ControlsHelper.LoadBitmap("thumbnailListUpDisabled.png");
			this.upButton.ImageDown = ControlsHelper.LoadBitmap("thumbnailListUpDown.png");
			this.upButton.ImageMouseOver = ControlsHelper.LoadBitmap("thumbnailListUpOver.png");
			this.upButton.ImageNormal = ControlsHelper.LoadBitmap("thumbnailListUp.png");
			this.upButton.SetDefaultImagesFlags();
			this.upButton.ImageStretch = true;
			this.upButton.BackgroundImage = null;
			this.upButton.Size = this.upButton.ImageNormal.Size;
			this.upButton.Anchor = (AnchorStyles.Right | AnchorStyles.Bottom);
			this.upButton.TabStop = false;

			this.upButton.Click += new EventHandler(this.OnClickUp);
			this.upButton.DoubleClick += new EventHandler(this.OnDoubleClickUp);

			// The buttons become child controls, which Dispose later removes.
			base.Controls.Add(this.upButton);
			base.Controls.Add(this.downButton);
		}
		
		private void OnClickDown(Object sender,EventArgs e)
		{
            // Clicking a button moves focus to the list so keyboard input goes there.
            if(!this.Focused)
                Focus();
			int finalIndex = this.TopIndex + this.MaxItems;
			// Scrolls only while the page reaches past the end: TopIndex 6, MaxItems 4 and 10
			// items give 10, which is not below 10, so nothing moves.
			if (finalIndex < this.Model.Count)
			{
				this.TopIndex++;
			}
		}

		private void OnDoubleClickDown(object sender, EventArgs e)
		{
            if(!this.Focused)
                Focus();
			int finalIndex = this.TopIndex + 2 * this.MaxItems;
			// If another full page would run past the end, the view snaps to the last page, e.g.
			// TopIndex 3, MaxItems 4, 10 items gives 11, so TopIndex becomes 6; Math.Max keeps
			// short lists at 0.
			if (finalIndex >= this.Model.Count)
			{
				this.TopIndex = Math.Max(0,this.Model.Count-this.MaxItems);
				return;
			}
			this.TopIndex += this.MaxItems;
		}

		private void OnClickUp(object sender, EventArgs e)
		{
            if(!this.Focused)
                Focus();
			// Moves up one item and never below zero.
			if (this.TopIndex > 0)
			{
				this.TopIndex--;
			}
		}

		private void OnDoubleClickUp(object sender, EventArgs e)
		{
            if(!this.Focused)
                Focus();
			// A page jump that would go negative snaps to the first item instead.
			if ((this.TopIndex - this.MaxItems) < 0)
			{
				this.TopIndex = 0;
				return;
			}
			this.TopIndex -= this.MaxItems;
		}

	}
}

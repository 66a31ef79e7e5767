using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Elreno.Spezi.Controls;
using Elreno.Spezi.Controls.ListBox;
using Elreno.Spezi.Controls.Text;

namespace Elreno.Elrivia.Controls
{
	/// <summary>
	/// Handler for <see cref="GalrozaNavigator.Navigate">GalrozaNavigator.Navigate</see> event.
	/// </summary>
	/// <param name="sender">Navigator object incited the event</param>
	/// <param name="current">Current object in navigator's model</param>
	public delegate void NavigateHandler(object sender, object current);

	/// <summary>
	/// Custom control encapsulates two buttons and image/text box allowing to navigate
	/// through list of arbitrary objects.
	/// </summary>
	[DefaultEvent("Navigate")]
	[Serializable]
	public partial class GalrozaNavigator : GalrozaControlBase, IComposite
	{
		#region events

		public event NavigateHandler Navigate;
		public event EventHandler ClickPrevious;
		public event EventHandler ClickNext;
		public event EventHandler EnterNavigableState;
		public event EventHandler ExitNavigableState;

		#endregion

		bool ignoreArrows = false;

		IListModel model;

		int currentIndex;
		RectangleF itemArea, prevArea, nextArea;
		Rectangle itemBounds, prevBounds, nextBounds;

		GalrozaButton nextButton, prevButton;

		TextManager tm;
		SolidBrush textBrush, backBrush;

		Keys[] nextKeys, prevKeys;

		[NonSerialized]
		DataSupplier getData;

		Image bgImageNormal;
		Image bgImageFocused;
		Image bgImageOver;
		Image bgImageDisabled;

		bool mouseIsOver = false;
		bool canDisableButtons;
		bool navigable;

		bool imageNormalIsDisposable;
		bool imageFocusedIsDisposable;
		bool imageOverIsDisposable;
		bool imageDisabledIsDisposable;

		NavigableSwitchMode navigableSwitchMode;

		bool circularNavigation;

		object displayObject;

		bool modelIsClearable;

		/// <summary>
		/// Init instance
		/// </summary>
		public GalrozaNavigator()
			: base()
		{
			//Set styles
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.Selectable, true);
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

			//Load images
			this.bgImageNormal = ControlsHelper.LoadBitmap("nav.bg.normal.png");
			this.bgImageOver = ControlsHelper.LoadBitmap("nav.bg.over.png");
			this.bgImageFocused = ControlsHelper.LoadBitmap("nav.bg.focused.png");
			this.bgImageDisabled = ControlsHelper.LoadBitmap("nav.bg.disabled.png");

			this.Model = new DefaultListModel();
			this.modelIsClearable = true;

			this.getData = new DataSupplier(this.DefaultDataSupplier);

			this.Font = new Font("Verdana", 18, FontStyle.Bold);
			this.ForeColor = Color.White;
			this.BackColor = Color.Transparent;

			this.tm = new TextManager();
			this.tm.CaptionVerticalAlign = StringAlignment.Center;
			this.tm.CaptionHorizontalAlign = StringAlignment.Center;
			this.tm.CaptionStretchMode = GalrozaTextStretchModes.ShrinkToFit;
			this.tm.CaptionAntiAlias = GalrozaTextAntiAlias.Video;
			this.tm.Trimming = StringTrimming.EllipsisCharacter;

			this.textBrush = new SolidBrush(this.ForeColor);
			this.backBrush = new SolidBrush(this.BackColor);

			this.circularNavigation = false;
			canDisableButtons = true;

			//Set default rect
			this.currentIndex = -1;
			this.SetDefaultLayout();
			//Init buttons
			this.InitButtons();

			// Needs the buttons from InitButtons, since it assigns their Bounds.
			this.CalculateAbsoulteBounds();
			this.SetBgImage();

			this.MouseEnter += new EventHandler(OnMouseEnter);
			this.MouseLeave += new EventHandler(OnMouseLeave);

			//Init all event handlers
			this.EnterNavigableState += this.NullEventHandler;
			this.ExitNavigableState += this.NullEventHandler;
			this.ClickPrevious += this.NullEventHandler;
			this.ClickNext += this.NullEventHandler;

			// This runs after InitButtons and the model assignment because the setter calls
			// UpdateButtonsState, which reads both buttons and model.Count.
			Navigable = true;

			NavigableSwitchMode = NavigableSwitchMode.Automatic;

			this.NextKeys = new Keys[] { Keys.Down, Keys.Right };
			this.PrevKeys = new Keys[] { Keys.Up, Keys.Left };

			this.imageNormalIsDisposable = true;
			this.imageFocusedIsDisposable = true;
			this.imageOverIsDisposable = true;
			this.imageDisabledIsDisposable = true;
		}

		private void DisposeBrush(ref SolidBrush brush)
		{
			if (brush == null)
				return;

			brush.Dispose();
			brush = null;
		}

		private void DisposeButton(ref GalrozaButton b)
		{
			if (b == null)
				return;

			this.Controls.Remove(b);
			b.Dispose();
			b = null;
		}

		/// <summary>
		/// Allows to substitute registry reading method that <see
		/// cref="GalrozaNavigator"/> uses to makeget to string preresentation
		/// of registry value before displaying (say, IP-addresses or checkboxes
		/// don't have sutable string presentation). First argument (<code>fromObj</code>) is item
		/// got from current position of <see cref="GalrozaNavigator.Model"/>
		/// collection. By default, if you dont use GalrozaRegistryXXX controls, <see
		/// cref="GalrozaNavigator"/> simply invokes <see
		/// cref="object.ToString"/> on registry value.
		/// </summary>
		/// <param name="aDataSupplier">substituting method or null to restore defalt behavior</param>
		public void SetDataSupplier(DataSupplier aDataSupplier)
		{
			// Null restores ToString-based display. Only a repaint follows, so the shown object is
			// not recomputed until the next move.
			if (aDataSupplier == null)
				this.getData = new DataSupplier(this.DefaultDataSupplier);
			else
				this.getData = aDataSupplier;
			this.Invalidate();
		}

		#region Properties

		/// <summary>
		/// Gets/sets list of objects we scroll through
		/// </summary>
		[Category("Custom Controls")]
		public IListModel Model
		{
			get { return this.model; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("Model");
				if (this.model != null)
				{
					this.model.ModelChanged -= this.OnModelChanged;
					if (this.modelIsClearable)
					{
						this.model.Clear();
						this.modelIsClearable = false;
					}
				}
				this.model = value;
				this.model.ModelChanged += this.OnModelChanged;
			}
		}

		/// <summary>
		/// Gets/Sets index of current object inside <see
		/// cref="GalrozaNavigator.Model"/>. Returns -1 - no current element
		/// set
		/// </summary>
		[Category("Custom Controls")]
		public int SelectedIndex
		{
			get { return this.currentIndex; }
			set
			{
				if (value == -1)
				{
					// -1 only resets the index and repaints. Navigate is not raised.
					this.currentIndex = value;
					this.Invalidate();
					return;
				}

				if (value < 0 || value >= this.Model.Count)
				{
					throw new ArgumentOutOfRangeException("SelectedIndex", value.ToString());
				}
				// The value is already checked to be in range, so Skip lands exactly on it and the
				// wrap branch cannot fire. This raises Navigate like any other move.
				Skip(value - this.currentIndex);
			}
		}

		/// <summary>
		/// Gets/Sets whether navigator can disable buttons which do not make sense while
		/// navigating between first and last items.
		/// </summary>
		[DefaultValue(true)]
		[Category("Custom Controls")]
		public bool CanDisableButtons
		{
			get { return canDisableButtons; }
			set
			{
				canDisableButtons = value;
				UpdateButtonsState();
			}
		}

		/// <summary>
		/// Gets/Sets shows whether control is in navigable or view mode
		/// </summary>
		[DefaultValue(true)]
		[Category("Custom Controls")]
		public bool Navigable
		{
			get { return this.navigable; }
			set
			{
				if (this.NavigableSwitchMode == NavigableSwitchMode.Never)
					return;
				this.navigable = value;
				if (this.navigable)
					EnterNavigableState(this, null);
				else
					ExitNavigableState(this, null);
				UpdateButtonsState();
			}
		}

		/// <summary>
		/// Gets/Sets mode for switching into navigable state
		/// </summary>
		[DefaultValue(NavigableSwitchMode.Automatic)]
		[Category("Custom Controls")]
		public NavigableSwitchMode NavigableSwitchMode
		{
			get { return this.navigableSwitchMode; }
			set
			{
				this.navigableSwitchMode = value;
			}
		}

		/// <summary>
		/// Gets/sets flag shows whether navigation is circular. If yes -- <see
		/// cref="GalrozaNavigator.ItemArea"/> actually becomes scrollable
		/// wheel-like bounds with bounds-objects switching
		/// </summary>
		[DefaultValue(false)]
		[Category("Custom Controls")]
		public bool CircularNavigation
		{
			get { return this.circularNavigation; }
			set
			{
				this.circularNavigation = value;
				UpdateButtonsState();
			}
		}

		/// <summary>
		/// Gets/Sets flag that controls what to do with arrow keys. If set to true arrows keys
		/// are ignored so all controls will by-pass them. Default is false.
		/// </summary>
		[DefaultValue(false)]
		[Category("Custom Controls")]
		public bool IgnoreArrowKeys
		{
			get { return ignoreArrows; }
			set
			{
				ignoreArrows = value;
			}
		}

		/// <summary>
		/// Gets/sets area/boundaries setting location and size for image/text box. This is a
		/// scalable rect. Resulting item bounds are calculated using
		/// following formula:
		/// 
		/// Announce <see cref="System.Drawing.RectangleF"/> <code>scales</code> to hold value
		/// of this property and <see cref="System.Drawing.Rectangle"/> <code>relativeTo</code> to
		/// hold value of <see cref="Control.ClientRectangle"/>.
		/// Scalable item area bounds <code>itemScales</code> is calculated by the folowing
		/// formulae:
		/// 
		/// itemScales = new RectangleF(scales.X*relativeTo.Width,
		/// scales.Y*relativeTo.Height, scales.Width*relativeTo.Width,
		/// scales.Height*relativeTo.Height);
		/// 
		/// Since item bounds are in terms of integers, resulting item
		/// bounds are derived by truncation from <code>itemScales</code>.
		/// 
		/// By default this rect is set to (0.2, 0, 0.6, 1), and resulting bounds are 20% (from
		/// the left) of the total control width of the rect and the same 20% (from the right) of
		/// total control width is rect containing text designated for user assistance. Normally
		/// you'd always call SetLayout instead of setting this property.
		/// </summary>
		[Category("Custom Controls")]
		[TypeConverter(typeof(RectangleFConvert))]
		public RectangleF ItemArea
		{
			get { return this.itemArea; }
			set
			{
				this.itemArea = value;
				this.CalculateAbsoulteBounds();
			}
		}

		/// <summary>
		/// Gets/sets area/boundaries setting location and size for Prev (&lt;&lt; or Left) button.
		/// This is a scalable rect. Resulting button bounds are calculated using following formula:
		/// 
		/// Announce <see cref="System.Drawing.RectangleF"/> <code>scales</code> to hold value
		/// of this property and <see cref="System.Drawing.Rectangle"/> <code>relativeTo</code> to
		/// hold value of parent <code>relativeTo = <see
		/// cref="Control.ClientRectangle"/>;</code>.  Scalable item
		/// area bounds <code>itemScales</code> is calculated by the folowing formulae:
		/// 
		/// itemScales = new RectangleF(scales.X*relativeTo.Width,
		/// scales.Y*relativeTo.Height, scales.Width*relativeTo.Width,
		/// scales.Height*relativeTo.Height);
		/// 
		/// Since button bounds are in terms of integers, resulting item bounds are
		/// derived by truncation from itemScales.
		/// 
		/// By default this rect is set to (0, 0, 0.1875, 1), and resulting bounds are 80% (from
		/// the left) of the total control width of the rect of the left button.
		/// </summary>
		[TypeConverter(typeof(RectangleFConvert))]
		[Category("Custom Controls")]
		public RectangleF PrevArea
		{
			get { return this.prevArea; }
			set
			{
				this.prevArea = value;
				this.CalculateAbsoulteBounds();
			}
		}

		/// <summary>
		/// Gets/sets area/boundaries setting location and size for Next (&gt;&gt; or Right) button. This
		/// is a scalable rect. Resulting button bounds are calculated using following formula:
		/// 
		/// Announce <see cref="System.Drawing.RectangleF"/> <code>scales</code> to hold value
		/// of this property and <see cref="System.Drawing.Rectangle"/> <code>relativeTo</code> to
		/// hold value of parent <code>relativeTo = <see
		/// cref="Control.ClientRectangle"/>;</code>.  Scalable item
		/// area bounds <code>itemScales</code> is calculated by the folowing formulae:
		/// 
		/// itemScales = new RectangleF(scales.X*relativeTo.Width,
		/// scales.Y*relativeTo.Height, scales.Width*relativeTo.Width,
		/// scales.Height*relativeTo.Height);
		/// 
		/// Since button bounds are in terms of integers, resulting item bounds are derived by truncation from <code>itemScales</code>.
		/// 
		/// By default this rect is set to (0.8125, 0, 0.1875, 1), and resulting bounds are 80% (from the left) of the total control width of the rect of the left button.
		/// </summary>
		[TypeConverter(typeof(RectangleFConvert))]
		[Category("Custom Controls")]
		public RectangleF NextArea
		{
			get { return this.nextArea; }
			set
			{
				this.nextArea = value;
				this.CalculateAbsoulteBounds();
			}
		}

		/// <summary>
		/// Gets/sets array of keys which can tend to next item
		/// </summary>
		[Category("Custom Controls")]
		public Keys[] NextKeys
		{
			get { return this.nextKeys; }
			set
			{
				// A null value is ignored, so the key arrays are never null for Array.IndexOf.
				if (value == null)
					return;
				this.nextKeys = value;
			}
		}

		/// <summary>
		/// Gets/sets array of keys which can tend to previous item
		/// </summary>
		[Category("Custom Controls")]
		public Keys[] PrevKeys
		{
			get { return this.prevKeys; }
			set
			{
				if (value == null)
					return;
				this.prevKeys = value;
			}
		}

		/// <summary>
		/// Gets/Sets image for button which transits navigator to previous item
		/// </summary>
		[Category("Custom Controls")]
		public Image ButtonPrevImage
		{
			get { return this.prevButton.ImageNormal; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("ButtonPrevImage");
				this.prevButton.ImageNormal = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Gets/Sets image for button which transits navigator to previous item, button is disabled
		/// </summary>
		[Category("Custom Controls")]
		public Image ButtonPrevImageDisabled
		{
			get { return this.prevButton.ImageDisabled; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("ButtonPrevImageDisabled");
				this.prevButton.ImageDisabled = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Gets/Sets image for button which transits navigator to previous item, mouse cursor
		/// is over button
		/// </summary>
		[Category("Custom Controls")]
		public Image ButtonPrevImageOver
		{
			get { return this.prevButton.ImageMouseOver; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("ButtonPrevImageOver");
				this.prevButton.ImageMouseOver = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Gets/Sets image for button which transits navigator to previous item, button is down
		/// </summary>
		[DefaultValue(null)]
		[Category("Custom Controls")]
		public Image ButtonPrevImageDown
		{
			get { return this.prevButton.ImageDown; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("ButtonPrevImageDown");
				this.prevButton.ImageDown = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Gets/Sets image for button which transits navigator to next item
		/// </summary>
		[DefaultValue(null)]
		[Category("Custom Controls")]
		public Image ButtonNextImage
		{
			get { return this.nextButton.ImageNormal; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("ButtonNextImage");
				this.nextButton.ImageNormal = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Gets/Sets image for button which transits navigator to next item, button is disabled
		/// </summary>
		[DefaultValue(null)]
		[Category("Custom Controls")]
		public Image ButtonNextImageDisabled
		{
			get { return this.nextButton.ImageDisabled; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("ButtonNextImageDisabled");
				this.nextButton.ImageDisabled = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Gets/Sets image for button which transits navigator to next item, button is down
		/// </summary>
		[DefaultValue(null)]
		[Category("Custom Controls")]
		public Image ButtonNextImageDown
		{
			get { return this.nextButton.ImageDown; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("ButtonNextImageDown");
				this.nextButton.ImageDown = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Gets/Sets image for button which transits navigator to next item, mouse cursor is over button
		/// </summary>
		[DefaultValue(null)]
		[Category("Custom Controls")]
		public Image ButtonNextImageOver
		{
			get { return this.nextButton.ImageMouseOver; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("ButtonNextImageOver");
				this.nextButton.ImageMouseOver = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Gets/sets background image when mouse cursor is over navigator item
		/// </summary>
		[Category("Custom Controls")]
		[DefaultValue(null)]
		public Image BgImageMouseOver
		{
			get { return this.bgImageOver; }
			set
			{
				// The old image is disposed according to its flag, and those flags start true for
				// the bitmaps loaded in the constructor. A repaint happens only if this state is
				// currently shown.
				if (value == null)
					throw new ArgumentNullException("BgImageMouseOver");

				ControlsHelper.DisposeImage(this.bgImageOver,
																		ref this.imageOverIsDisposable);
				this.bgImageOver = value;
				SetBgImage();
				if (mouseIsOver)
					this.Invalidate();
			}
		}

		/// <summary>
		/// Gets/sets background image when navigor item is focused
		/// </summary>
		[DefaultValue(null)]
		[Category("Custom Controls")]
		public Image BgImageFocused
		{
			get { return this.bgImageFocused; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("BgImageFocused");
				ControlsHelper.DisposeImage(this.bgImageFocused,
																		ref this.imageFocusedIsDisposable);
				this.bgImageFocused = value;
				SetBgImage();
				if (this.ContainsFocus)
					this.Invalidate();
			}
		}

		/// <summary>
		/// Gets/sets background image when mouse cursor is not over navigator item and navigator has no focus
		/// </summary>
		[Category("Custom Controls")]
		[DefaultValue(null)]
		public Image BgImageNormal
		{
			get { return this.bgImageNormal; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("BgImageNormal");
				ControlsHelper.DisposeImage(this.bgImageNormal,
																		ref this.imageNormalIsDisposable);
				this.bgImageNormal = value;
				SetBgImage();
				this.Invalidate();
			}
		}

		/// <summary>
		/// Gets/sets background image when navigor item is disabled
		/// </summary>
		[DefaultValue(null)]
		[Category("Custom Controls")]
		public Image BgImageDisabled
		{
			get { return this.bgImageDisabled; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("BgImageDisabled");
				ControlsHelper.DisposeImage(this.bgImageDisabled,
																		ref this.imageDisabledIsDisposable);
				this.bgImageDisabled = value;
				SetBgImage();
				this.Invalidate();
			}
		}

		/// <summary>
		/// Gets reference to <see cref="TextManager"/> object.
		/// </summary>
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(null)]
		public TextManager TextManager
		{
			get { return this.tm; }
		}

		#endregion

		/// <summary>
		/// The default size of 240x40 yields whole-pixel bounds for the default areas.
		/// </summary>
		protected override Size DefaultSize
		{
			get
			{
				return new Size(240, 40);
			}
		}

		public override Color ForeColor
		{
			get
			{
				return base.ForeColor;
			}
			// Recreates the brush so OnPaint always draws with the current color.
			set
			{
				base.ForeColor = value;
				DisposeBrush(ref textBrush);
				textBrush = new SolidBrush(this.ForeColor);
			}
		}

		public override Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
				DisposeBrush(ref backBrush);
				backBrush = new SolidBrush(this.BackColor);
			}
		}

		public override string Text
		{
			// For an Image display object this returns the object's ToString result.
			get
			{
				if (this.displayObject != null)
					return this.displayObject.ToString();
				return String.Empty;
			}
			set
			{
				// Setting Text displays the string directly and raises Navigate, but leaves
				// SelectedIndex unchanged.
				this.displayObject = value;
				this.DisplayObjectChanged();
				//it is abit unusual to do here this way, but seems it fixes #3676
				base.Text = value;
			}
		}


		#region Event handlers
		protected override void OnGotFocus(EventArgs e)
		{
			this.SetBgImage();
			base.OnGotFocus(e);
		}

		protected override void OnLostFocus(EventArgs e)
		{
			this.SetBgImage();
			base.OnLostFocus(e);
		}

		protected override void Dispose(bool disposing)
		{
			// Detaches the handlers, releases the images, brushes and child buttons, and clears
			// the model only if the constructor created it.
			if (disposing)
			{
				this.MouseEnter -= new EventHandler(OnMouseEnter);
				this.MouseLeave -= new EventHandler(OnMouseLeave);
				this.EnterNavigableState -= this.NullEventHandler;
				this.ExitNavigableState -= this.NullEventHandler;
				this.ClickPrevious -= this.NullEventHandler;
				this.ClickNext -= this.NullEventHandler;
				this.nextButton.Click -= new EventHandler(this.OnNext);
				this.nextButton.KeyDown -= OnButtonKeyDown;
				this.nextButton.MouseEnter -= OnMouseEnter;
				this.nextButton.MouseLeave -= OnMouseLeave;
				this.prevButton.Click -= new EventHandler(this.OnPrev);
				this.prevButton.KeyDown -= OnButtonKeyDown;
				this.prevButton.MouseEnter -= OnMouseEnter;
				this.prevButton.MouseLeave -= OnMouseLeave;
				ControlsHelper.DisposeImage(bgImageOver, ref imageOverIsDisposable);
				ControlsHelper.DisposeImage(bgImageFocused, ref imageFocusedIsDisposable);
				ControlsHelper.DisposeImage(bgImageNormal, ref imageNormalIsDisposable);
				ControlsHelper.DisposeImage(bgImageDisabled, ref imageDisabledIsDisposable);

				DisposeBrush(ref textBrush);
				DisposeBrush(ref backBrush);

				DisposeButton(ref prevButton);
				DisposeButton(ref nextButton);
				if (model != null)
				{
					model.ModelChanged -= this.OnModelChanged;
					if (this.modelIsClearable)
					{
						this.model.Clear();
						this.modelIsClearable = false;
					}
					this.model = null;
				}
			}
			base.Dispose(disposing);
			if (disposing)
				this.Events.Dispose();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			e.Graphics.FillRectangle(this.backBrush, this.Bounds);
			//Design-time painting
			if (this.DesignMode)
			{
				e.Graphics.DrawRectangle(Pens.Red, this.itemBounds);
				e.Graphics.DrawRectangle(Pens.Green, this.prevBounds);
				e.Graphics.DrawRectangle(Pens.Blue, this.nextBounds);
				return;
			}

			// Only Image and string display objects are painted. Anything else a custom data
			// supplier returns leaves the item area empty.
			if (this.displayObject != null)
			{
				//Paint bitmap
				if (this.displayObject is Image)
				{
					// Scales the image to fit itemBounds, keeping its aspect, and centers it.
					// Example: with bounds 144x40 and an image 100x50, restrict = min(1.44, 0.8) =
					// 0.8. That gives 80x40, shifted by (32, 0).
					Image im = this.displayObject as Image;
					RectangleF r = this.itemBounds;
					float restrict = Math.Min(r.Width / im.Width, r.Height / im.Height);
					r.Size = new SizeF(restrict * im.Width, restrict * im.Height);
					r.Offset((this.itemBounds.Width - r.Width) / 2, (this.itemBounds.Height - r.Height) / 2);

					e.Graphics.DrawImage(im, r);

				}
				//Paint string
				else if (this.displayObject is string)
				{
					string text = this.displayObject as string;
					tm.DoPaint(e.Graphics, textBrush, text, this.Font, this.itemBounds, false);
				}
			}
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			this.CalculateAbsoulteBounds();
		}

		/// <summary>
		/// When navigable, the configured keys are claimed as input keys so they reach OnKeyDown
		/// instead of dialog navigation. keyData includes modifiers, so Shift+Up does not match
		/// Keys.Up here. When not navigable, arrows are claimed only if IgnoreArrowKeys is true.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			if (this.Navigable)
			{
				bool result =
					Array.IndexOf(prevKeys, keyData) != -1 ||
					Array.IndexOf(nextKeys, keyData) != -1;
				if (result)
					return true;
			}
			else
			{
				if (keyData == Keys.Up ||
						keyData == Keys.Down ||
						keyData == Keys.Left ||
						keyData == Keys.Right)
				{
					return ignoreArrows;
				}
			}
			return base.IsInputKey(keyData);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			HandleKeyDown(e);
			// Navigation keys that were handled are not passed to base, so KeyDown subscribers
			// never see them.
			if (e.Handled)
				return;
			base.OnKeyDown(e);
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			this.SetBgImage();
			base.OnEnabledChanged(e);
		}

		/// <summary>
		/// Toggles the mode first, then takes focus if the control doesn't have it.
		/// </summary>
		protected override void OnDoubleClick(EventArgs e)
		{
			this.ToggleNavigable();
			if (!this.Focused)
				this.Focus();
			base.OnDoubleClick(e);
		}

		/// <summary>
		/// A positive delta (wheel turned away from the user) goes to the previous item. Each event
		/// moves exactly one item, whatever the delta's size.
		/// </summary>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			if (this.Navigable)
			{
				if (e.Delta > 0)
					this.GoToPrev();
				else
					this.GoToNext();
			}
			base.OnMouseWheel(e);
		}

		private void NullEventHandler(object sender, EventArgs e) { }

		/// <summary>
		/// Model changes are ignored at design time. The current index is not adjusted here.
		/// </summary>
		void OnModelChanged(object sender, ModelChangedArgs args)
		{
			if (this.DesignMode)
				return;
			UpdateButtonsState();
			this.Invalidate();
		}

		/// <summary>
		/// Focuses first so the focused background applies before the item changes.
		/// </summary>
		private void OnNext(object sender, EventArgs args)
		{
			if (!this.Focused)
				this.Focus();
			this.GoToNext();
		}

		private void OnPrev(object sender, EventArgs args)
		{
			if (!this.Focused)
				this.Focus();
			this.GoToPrev();
		}

		private void OnButtonKeyDown(object sender, KeyEventArgs e)
		{
			this.HandleKeyDown(e);
		}

		private void OnMouseEnter(object sender, EventArgs e)
		{
			this.mouseIsOver = true;
			SetBgImage();
		}

		private void OnMouseLeave(object sender, EventArgs e)
		{
			this.mouseIsOver = false;
			SetBgImage();
		}

		#endregion

		#region Utilty functions
		/// <summary>
		/// Priority order: disabled, then focused, then mouse over, then normal. ContainsFocus is
		/// also true while a child button holds focus.
		/// </summary>
		private void SetBgImage()
		{
			if (this.Enabled == false)
			{
				this.BackgroundImage = this.bgImageDisabled;
				return;
			}

			if (this.ContainsFocus)
			{
				this.BackgroundImage = this.bgImageFocused;
				return;
			}

			if (this.mouseIsOver)
			{
				this.BackgroundImage = this.bgImageOver;
				return;
			}

			this.BackgroundImage = this.BgImageNormal;
		}

		/// <summary>
		/// Moves by delta and shows the new item. Wrap-around only catches results of exactly -1 or
		/// Count, so it wraps single steps only. Example with Count = 5: index 4 + 1 = 5 becomes 0,
		/// and index 0 - 1 = -1 becomes 4. Any other out-of-range result, such as -2 from the
		/// initial index -1, is dropped with no change. An empty model is never touched.
		/// </summary>
		private void Skip(int delta)
		{
			//Early return
			if (this.Model.Count == 0)
				return;

			//Set newCurrentIndex to a default
			int newCurrentIndex = this.currentIndex + delta;
			if (this.circularNavigation)
			{
				if (newCurrentIndex == -1)
					newCurrentIndex = this.Model.Count - 1;
				else if (newCurrentIndex == this.Model.Count)
					newCurrentIndex = 0;
			}
			if (newCurrentIndex >= 0 && newCurrentIndex < this.model.Count)
			{
				this.currentIndex = newCurrentIndex;
				this.displayObject = this.getData(this.model[this.currentIndex]);
				this.DisplayObjectChanged();
			}
		}

		/// <summary>
		/// Navigate is raised before the buttons are updated, so handlers see the previous button
		/// state.
		/// </summary>
		private void DisplayObjectChanged()
		{
			this.SetBgImage();
			this.FireNavigate();
			this.UpdateButtonsState();
			this.Invalidate();
		}

		private void FireNavigate()
		{
			if (this.Navigate == null)
				return;
			this.Navigate(this, this.displayObject);
		}

		private void CalculateAbsoulteBounds()
		{
			//Absolute bounds are calculated relative to Client Rectangle
			this.itemBounds = Rectangle.Truncate(GetAbsoluteRect(this.itemArea, this.ClientRectangle));
			this.prevBounds = Rectangle.Truncate(GetAbsoluteRect(this.prevArea, this.ClientRectangle));
			this.nextBounds = Rectangle.Truncate(GetAbsoluteRect(this.nextArea, this.ClientRectangle));

			this.prevButton.Bounds = this.prevBounds;
			this.nextButton.Bounds = this.nextBounds;

			this.Invalidate(true);
		}

		/// <summary>
		/// Scales the fractional rect by the reference size. Example with the default 240x40 size
		/// and item area (0.2, 0, 0.6, 1): the result is (48, 0, 144, 40). Prev (0, 0, 0.1875, 1)
		/// gives a width of 45. Next starts at 0.8125 * 240 = 195.
		/// </summary>
		private RectangleF GetAbsoluteRect(RectangleF scalesRect, Rectangle refRect)
		{
			return new RectangleF(
				scalesRect.X * refRect.Width,
				scalesRect.Y * refRect.Height,
				scalesRect.Width * refRect.Width,
				scalesRect.Height * refRect.Height);
		}

		private void InitButtons()
		{
			this.prevButton = new GalrozaButton();
			this.nextButton = new GalrozaButton();
			// The buttons never take focus themselves, so the control keeps keyboard input.
			this.prevButton.Selectable = false;
			this.nextButton.Selectable = false;
			#region Next button images
			this.nextButton.ImageDisabled = ControlsHelper.LoadBitmap("nav.next.disabled.png");
			this.nextButton.ImageDown = ControlsHelper.LoadBitmap("nav.next.down.png");
			this.nextButton.ImageMouseOver = ControlsHelper.LoadBitmap("nav.next.over.png");
			this.nextButton.ImageNormal = ControlsHelper.LoadBitmap("nav.next.png");
			this.nextButton.SetDefaultImagesFlags();
			this.nextButton.ImageStretch = true;
			#endregion
			this.nextButton.TabStop = false;

			//Assign events to next button
			this.nextButton.Click += new EventHandler(this.OnNext);
			// Keys pressed while a button has focus still navigate.
			this.nextButton.KeyDown += OnButtonKeyDown;
			// Buttons forward hover to the control, so moving from the control onto a button keeps
			// the mouse-over background.
			this.nextButton.MouseEnter += OnMouseEnter;
			this.nextButton.MouseLeave += OnMouseLeave;

			#region Prev button images
			this.prevButton.ImageDisabled = ControlsHelper.LoadBitmap("nav.prev.disabled.png");
			this.prevButton.ImageDown = ControlsHelper.LoadBitmap("nav.prev.down.png");
			this.prevButton.ImageMouseOver = ControlsHelper.LoadBitmap("nav.prev.over.png");
			this.prevButton.ImageNormal = ControlsHelper.LoadBitmap("nav.prev.png");
			this.prevButton.SetDefaultImagesFlags();
			this.prevButton.ImageStretch = true;
			#endregion
			this.prevButton.TabStop = false;

			//Assign events to prev button
			this.prevButton.Click += new EventHandler(this.OnPrev);
			this.prevButton.KeyDown += OnButtonKeyDown;
			this.prevButton.MouseEnter += OnMouseEnter;
			this.prevButton.MouseLeave += OnMouseLeave;

			//Add button in this.Controls
			this.Controls.Add(this.prevButton);
			this.Controls.Add(this.nextButton);

		}

		/// <summary>
		/// Circular mode always enables both buttons. Otherwise CanDisableButtons decides. Example
		/// with Count = 3: index 2 enables prev and disables next, and index -1 disables both. Both
		/// buttons are hidden whenever the control is not navigable.
		/// </summary>
		private void UpdateButtonsState()
		{
			// Together these two lines yield !circularNavigation && canDisableButtons.
			bool useCanDisableButtons = !circularNavigation;
			if (!circularNavigation)
				useCanDisableButtons = canDisableButtons;
			if (useCanDisableButtons)
			{
				this.prevButton.Enabled = this.currentIndex > 0;
				this.nextButton.Enabled = this.currentIndex >= 0 && this.currentIndex < this.model.Count - 1;
			}
			else
			{
				this.prevButton.Enabled = true;
				this.nextButton.Enabled = true;
			}
			this.prevButton.Visible = this.Navigable;
			this.nextButton.Visible = this.Navigable;
		}

		/// <summary>
		/// ClickNext is raised before the move, so handlers still see the old index. It is raised
		/// even when Skip changes nothing, for example at the last item without wrap or on an empty
		/// model.
		/// </summary>
		private void GoToNext()
		{
			this.ClickNext(this, null);
			this.Skip(1);
		}

		private void GoToPrev()
		{
			this.ClickPrevious(this, null);
			this.Skip(-1);
		}

		/// <summary>
		/// Enter toggles the mode whether or not the control is navigable. Matching uses KeyCode,
		/// so modifiers are ignored here. A key listed in both arrays counts as "previous", because
		/// that array is checked first.
		/// </summary>
		private void HandleKeyDown(KeyEventArgs e)
		{
			//Switch edit mode
			if (e.KeyCode.Equals(Keys.Enter))
			{
				this.ToggleNavigable();
				return;
			}

			if (!this.Navigable)
				return;

			//Handle prev key
			if (Array.IndexOf(this.prevKeys, e.KeyCode) != -1)
			{
				this.GoToPrev();
				e.Handled = true;
				return;
			}

			//Handle next key
			if (Array.IndexOf(this.nextKeys, e.KeyCode) != -1)
			{
				this.GoToNext();
				e.Handled = true;
			}
		}

		private void ToggleNavigable()
		{
			//If control has switching to Navigable mode
			if (this.NavigableSwitchMode == NavigableSwitchMode.Automatic)
				this.Navigable = !this.Navigable;
		}

		/// <summary>
		/// Null items become an empty string, so the default Navigate argument is always a string.
		/// </summary>
		private object DefaultDataSupplier(object fromObj)
		{
			if (fromObj == null)
				return String.Empty;
			return fromObj.ToString();
		}
		#endregion
		#region IComposite Members
		#endregion
	}
}

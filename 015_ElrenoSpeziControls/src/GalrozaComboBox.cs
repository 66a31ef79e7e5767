/*
 * A drop-down list control that keeps almost none of its own state: nearly every property reads
 * and writes through to an internal scrollable list box, and caption text settings go to a text
 * manager that the list box also uses. A style object draws the closed control; it is applied on
 * every paint and gets the selected item's text whenever the list's selection changes. Selection
 * changes in the list box are passed on to this control's subscribers with the combo box as
 * sender. A popup helper is created in the constructor, and only its close time is recorded here.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.ComponentModel.Design;
using System.Runtime.CompilerServices;
using Elreno.Spezi.Controls;
using Elreno.Spezi.Controls.Popup;
using Elreno.Spezi.Controls.ComboBox;
using Elreno.Spezi.Controls.ListBox;
using Elreno.Spezi.Controls.Text;

namespace Elreno.Spezi.Controls
{
	/// <summary>
	/// The public surface is mostly forwarding properties, so a value read back comes from the list
	/// box or text manager, not from a field on this class.
	/// </summary>
	public class GalrozaComboBox : GalrozaControlBase, ITextConfig, ISelectableList, I8StateControl, I4StateControl, IGalrozaControl, IComposite
	{
		public GalrozaComboBox() : base()
		{
			// Subscribing here means each popup close updates lastTimeClosed for as long as the
			// helper lives.
			this.popupHelper = new PopupWindowHelper();
			this.popupHelper.PopupClosed += OnPopupClosed;
			
			// The list box must exist before the Image* assignments below, because those setters
			// write straight into it and would throw on a null listBox.
			listBox = new GalrozaScrollableListBox();
			listBox.BackgroundMode = BackgroundMode.NinePieces;
			this.ImageChecked					= ControlsHelper.LoadBitmap("comboBoxListboxChecked.png");
			this.ImageCheckedDisabled			= ControlsHelper.LoadBitmap("comboBoxListboxCheckedDisabled.png");
			this.ImageCheckedDown				= ControlsHelper.LoadBitmap("comboBoxListboxCheckedDown.png");
			this.ImageCheckedMouseOver			= ControlsHelper.LoadBitmap("comboBoxListboxCheckedMouseOver.png");
			this.ImageDisabled					= ControlsHelper.LoadBitmap("comboBoxListboxDisabled.png");
			this.ImageDown						= ControlsHelper.LoadBitmap("comboBoxListboxDown.png");
			this.ImageMouseOver					= ControlsHelper.LoadBitmap("comboBoxListboxMouseOver.png");
			this.ImageNormal					= ControlsHelper.LoadBitmap("comboBoxListboxNormal.png");
			
			this.BackColor = Color.Transparent;
			// The same TextManager instance is given to the list box, so Trimming, CaptionScale
			// and alignment set on this control also change how the list draws its text.
			this.textManager = new TextManager();
			listBox.TextManager = this.textManager;
			// Routes the list's selection changes through OnSelectedIndexChanged, which updates
			// the style text before raising this control's own event.
			listBox.SelectedIndexChanged += OnSelectedIndexChanged;
			// Style is assigned before Font because OnFontChanged writes to this.style.Font; if
			// setting Font raises that handler, a null style would throw.
			this.Style = new ListStyle(this);			
			
			// SET DEFAULT FONT
			Font = new Font("Arial", 9.75f);
			// Set directly as well, so the list gets the font whether or not OnFontChanged runs
			// for this assignment.
			listBox.Font = this.Font;
			// All eight state offsets start at zero, so item content is drawn unshifted in every
			// normal, over, down, disabled and checked state until a caller changes them.
			listBox.Offset = new Point(0, 0);
			listBox.OffsetChecked = new Point(0, 0);
			listBox.OffsetDisabled = new Point(0, 0);
			listBox.OffsetDisabledChecked = new Point(0, 0);
			listBox.OffsetDown = new Point(0, 0);
			listBox.OffsetDownChecked = new Point(0, 0);
			listBox.OffsetOver = new Point(0, 0);
			listBox.OffsetOverChecked = new Point(0, 0);
			
			// These setters forward to textManager, so they have to come after it is created.
			CaptionHorizontalAlign = StringAlignment.Near;
			CaptionVerticalAlign = StringAlignment.Near;
			// Forwards to listBox.MaxItems, so the starting limit of 5 is stored on the list box.
			MaxItems = 5;
		}
		
		/// <summary>
		/// Backing delegate for the SelectedIndexChanged event; it is null while nobody is
		/// subscribed, which is why the raise site checks it.
		/// </summary>
		private ListBox.SelectedIndexChangedHandler selectedIndexChanged;
		/// <summary>
		/// Owns nearly all visual and model state of the control; most properties below only
		/// forward to it.
		/// </summary>
		internal GalrozaScrollableListBox listBox;
		internal PopupWindowHelper popupHelper;
		/// <summary>
		/// Set to DateTime.Now by OnPopupClosed each time the popup helper reports a close.
		/// </summary>
		internal DateTime lastTimeClosed;
		internal static readonly TimeSpan MIN_REOPEN;
		private TextManager textManager;
		private IComboStyle style;

		#region PUBLIC PROPERTIES
		/// <summary>
		/// Gets or sets the list background image.
		/// </summary>
		[Category("Brightline")]
		public Image ListBackgroundImage 
		{
			get { return listBox.ListBackgroundImage; }
			set { listBox.ListBackgroundImage = value; }
		}		

		/// <summary>
		/// Gets or sets the width of the listBox.
		/// </summary>
		[System.ComponentModel.Browsable(true)]
		[Category("Brightline")]
		public int DropDownWidth 
		{
			// DropDownWidth and PopupSize both act on the list box's size, so setting
			// DropDownWidth to 200 also changes PopupSize.Width to 200.
			get { return listBox.Width; }
			set { this.listBox.Width = value; }
		}

		/// <summary>
		/// Gets or sets the background image.
		/// </summary>
		[DefaultValue(null), System.ComponentModel.Browsable(true)]		
		[Category("Brightline")]
		public override Image BackgroundImage 
		{
			get { return base.BackgroundImage; }
			set { base.BackgroundImage = value; Invalidate(); }
		}

		/// <summary>
		/// Gets or sets the popup size.
		/// </summary>
		[Category("Brightline")]
		public Size PopupSize
		{
			get { return listBox.Size; }
			set { listBox.Size = value; }
		}

		/// <summary>
		/// Gets or sets the list size.
		/// </summary>
		[Category("Brightline")]
		public Size ListSize
		{
			// ListSize is a separate list box setting from its Size, so it can differ from
			// PopupSize.
			get { return listBox.ListSize; }
			set { listBox.ListSize = value; }
		}
		
		[Category("Brightline"), DefaultValue(typeof(Point), "0,0")]
		public Point ListLocation
		{
			get { return listBox.ListLocation; }
			set { listBox.ListLocation = value; }
		}
		
		/// <summary>
		/// Gets or sets how the selected item is diplayed, if the item is outside of the List view.
		/// </summary>
		[Category("Brightline"), DefaultValue(SelectedItemDisplay.KeepVisible)]
		public SelectedItemDisplay SelectedItemDisplay
		{
			get { return listBox.SelectedItemDisplay; }
			set { listBox.SelectedItemDisplay = value; }
		}

		/// <summary>
		/// Gets or sets the top index.
		/// </summary>
		[DefaultValue(0), Category("Brightline")]
		public int TopIndex
		{
			get { return listBox.TopIndex; }
			set { listBox.TopIndex = value; }
		}
		
		/// <summary>
		/// Gets or sets the max items.
		/// </summary>
		[Category("Brightline"), System.ComponentModel.Browsable(true)]
		public int MaxItems
		{
			get { return listBox.MaxItems; }
			set { listBox.MaxItems = value; }
		}

		public IComboStyle Style 
		{
			get { return style; }
			// The previous style is detached with Remove before the new one is stored, then the
			// new one is applied at once; on the first assignment there is no previous style, so
			// Remove is skipped.
			set { if (style != null) style.Remove(); style = value; style.Apply(); }
		}

		/// <summary>
		/// Gets or sets the trimming.
		/// </summary>
		[DefaultValue(StringTrimming.None), Category("Brightline")]
		public StringTrimming Trimming
		{
			get { return this.textManager.Trimming; }
			set { this.textManager.Trimming = value; }
		}

		/// <summary>
		/// Gets or sets the caption stretch mode.
		/// </summary>
		[DefaultValue((GalrozaTextStretchModes.Normal)), Category("Brightline")]
		public GalrozaTextStretchModes CaptionStretchMode 
		{
			get { return this.textManager.CaptionStretchMode; }
			set { this.textManager.CaptionStretchMode = value; }
		}
		
		/// <summary>
		/// Gets or sets the size of the caption scale.
		/// </summary>
		/// <value>The size of the caption scale.</value>
		[Category("Brightline"), DefaultValue(typeof(Size), "1000, 1000")]
		public Size CaptionScale 
		{
			get { return this.textManager.CaptionScale; }
			set { this.textManager.CaptionScale = value; }
		}
		
		/// <summary>
		/// Gets or sets the caption text horizontal alignment.
		/// </summary>
		[Category("Brightline"), DefaultValue(StringAlignment.Near)]
		public StringAlignment CaptionHorizontalAlign
		{
			get { return this.textManager.CaptionHorizontalAlign; }
			set { this.textManager.CaptionHorizontalAlign = value; }
		}
		
		/// <summary>
		/// Gets or sets the caption text vertical alignment.
		/// </summary>
		[DefaultValue(StringAlignment.Near), Category("Brightline")]
		public StringAlignment CaptionVerticalAlign
		{
			get { return this.textManager.CaptionVerticalAlign; }
			set { this.textManager.CaptionVerticalAlign = value; }
		}
		
		/// <summary>
		/// Gets or sets the caption anti alias.
		/// </summary>
		[Category("Brightline"), DefaultValue(GalrozaTextAntiAlias.None)]
		public GalrozaTextAntiAlias CaptionAntiAlias 
		{
			get { return textManager.CaptionAntiAlias; }
			set { this.textManager.CaptionAntiAlias = value; }
		}

		/// <summary>
		/// Occurs when selected index changed.
		/// </summary>
		public event SelectedIndexChangedHandler SelectedIndexChanged
		{
			// Synchronized locks on the instance, so concurrent add and remove calls run one at a
			// time instead of losing a handler in the delegate combine.
			[MethodImpl(MethodImplOptions.Synchronized)] 
			add { selectedIndexChanged += value; }
			[MethodImpl(MethodImplOptions.Synchronized)] 
			remove { selectedIndexChanged -= value; }
		}
		#endregion
		
		#region MODEL PROPERTIES
		/// <summary>
		/// Content serialization makes the designer write out the model's contents rather than
		/// assign a new model object.
		/// </summary>
		[Category("Brightline")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor("System.Windows.Forms.Design.StringCollectionEditor, System.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")]
		public IListModel Model
		{
			get { return listBox.Model; }
			set { listBox.Model = value; }
		}

		[Category("Brightline"), DefaultValue(-1)]
		public int SelectedIndex 
		{
			get { return listBox.SelectedIndex; }
			set { listBox.SelectedIndex = value; }
		}
				
		public Object SelectedItem
		{
			// Read-only here; change the selection through SelectedIndex or the model.
			get { return listBox.SelectedItem; }
		}
		#endregion
		#region 8STATE PROPERTIES
		[DefaultValue(null), Category("Brightline")]
		public Image ImageChecked 
		{
			// The eight Image* properties are the list box's per-state item images; the
			// constructor fills them from bitmaps loaded by ControlsHelper.LoadBitmap.
			get { return listBox.ImageChecked; }
			set { listBox.ImageChecked = value; }
		}
		
		[Category("Brightline"), DefaultValue(null)]
		public Image ImageCheckedDisabled 
		{
			get { return listBox.ImageCheckedDisabled; }
			set { listBox.ImageCheckedDisabled = value; }
		}
		
		[DefaultValue(null), Category("Brightline")]
		public Image ImageCheckedMouseOver 
		{
			get { return listBox.ImageCheckedMouseOver; }
			set { listBox.ImageCheckedMouseOver = value; }
		}
		
		[DefaultValue(null), Category("Brightline")]
		public Image ImageCheckedDown 
		{
			get { return listBox.ImageCheckedDown; }
			set { listBox.ImageCheckedDown = value; }
		}
		
		[Category("Brightline"), DefaultValue(null)]
		public Image ImageMouseOver 
		{
			get { return listBox.ImageMouseOver; }
			set { listBox.ImageMouseOver = value; }
		}
		
		[Category("Brightline"), DefaultValue(null)]
		public Image ImageDown 
		{
			get { return listBox.ImageDown; }
			set { listBox.ImageDown = value; }
		}
		
		[Category("Brightline"), DefaultValue(null)]
		public Image ImageNormal 
		{
			get { return listBox.ImageNormal; }
			set { listBox.ImageNormal = value; }
		}
		
		[DefaultValue(null), Category("Brightline")]
		public Image ImageDisabled 
		{
			get { return listBox.ImageDisabled; }
			set { listBox.ImageDisabled = value; }
		}
		#endregion
		#region 4STATE PROPERTIES
		[Category("Brightline"), DefaultValue(typeof(Color), "Black")]
		public Color ForeColorDisabled 
		{
			get { return listBox.ForeColorDisabled; }
			set { listBox.ForeColorDisabled = value; }
		}
		
		[Category("Brightline"), DefaultValue(typeof(Color), "Black")]
		public Color ForeColorDown 
		{
			get { return listBox.ForeColorDown; }
			set { listBox.ForeColorDown = value; }
		}
		
		[Category("Brightline"), DefaultValue(typeof(Color), "Black")]
		public Color ForeColorMouseOver 
		{
			get { return listBox.ForeColorMouseOver; }
			set { listBox.ForeColorMouseOver = value; }
		}
		#endregion
		#region 8S FORECOLOR
		[Category("Brightline"), DefaultValue(typeof(Color), "Black")]
		public Color ForeColorChecked 
		{
			get { return listBox.ForeColorChecked; }
			set { listBox.ForeColorChecked = value; }
		}
		
		[Category("Brightline"), DefaultValue(typeof(Color), "Black")]
		public Color ForeColorDisabledChecked 
		{
			get { return listBox.ForeColorDisabledChecked; }
			set { listBox.ForeColorDisabledChecked = value; }
		}
		
		[Category("Brightline"), DefaultValue(typeof(Color), "Black")]
		public Color ForeColorDownChecked 
		{
			get { return listBox.ForeColorDownChecked; }
			set { listBox.ForeColorDownChecked = value; }
		}
		
		[DefaultValue(typeof(Color), "Black"), Category("Brightline")]
		public Color ForeColorMouseOverChecked 
		{
			get { return listBox.ForeColorMouseOverChecked; }
			set { listBox.ForeColorMouseOverChecked = value; }
		}
		
		[DefaultValue(1f), Category("Brightline")]
		public override double Transparency 
		{
			get { return base.Transparency; }
			set { 
				// One value is pushed to four places: the base control, the list box, the list
				// area (cast to float) and the style; this relies on style already being set,
				// which the constructor guarantees.
				base.Transparency = value; 
				listBox.Transparency = value; 
				this.listBox.ListTransparency = (float)value;
				this.style.Transparency = value;
			}
		}

		[Category("Brightline"), DefaultValue(1d)]
		public float ForegroundTransparency
		{
			get { return this.listBox.ForegroundTransparency; }
			// Also forwarded to the style so the closed control's text fades along with the list's
			// items.
			set { this.listBox.ForegroundTransparency = value; this.style.ForegroundTransparency = value; }
		}
		
		#endregion
		#region 8S Offsets
		[Category("Brightline")]
		public Point Offset 
		{
			get { return this.listBox.Offset; }
			set { this.listBox.Offset = value; }
		}
		
		[Category("Brightline")]
		public Point OffsetDown 
		{
			get { return this.listBox.OffsetDown; }
			set { this.listBox.OffsetDown = value; }
		}
		
		[Category("Brightline")]
		public Point OffsetDisabled 
		{
			get { return this.listBox.OffsetDisabled; }
			set { this.listBox.OffsetDisabled = value; }
		}
		
		[Category("Brightline")]
		public Point OffsetOver 
		{
			get { return this.listBox.OffsetOver; }
			set { this.listBox.OffsetOver = value; }
		}
		
		[Category("Brightline")]
		public Point OffsetChecked 
		{
			get { return this.listBox.OffsetChecked; }
			set { this.listBox.OffsetChecked = value; }
		}
		
		[Category("Brightline")]
		public Point OffsetDownChecked 
		{
			get { return this.listBox.OffsetDownChecked; }
			set { this.listBox.OffsetDownChecked = value; }
		}
		
		[Category("Brightline")]
		public Point OffsetDisabledChecked 
		{
			get { return this.listBox.OffsetDisabledChecked; }
			set { this.listBox.OffsetDisabledChecked = value; }
		}
		
		[Category("Brightline")]
		public Point OffsetOverChecked 
		{
			get { return this.listBox.OffsetOverChecked; }
			set { this.listBox.OffsetOverChecked = value; }
		}
		#endregion
		public IListItemRenderer Renderer
		{
			get { return listBox.ListItemRenderer; }
			set { this.listBox.ListItemRenderer = value; }
		}
		
		protected override void OnPaint(PaintEventArgs e)
		{
			// The style is re-applied before each base paint, so changes made directly on the
			// style object show at the next repaint.
			this.Style.Apply();
			base.OnPaint(e);
		}
		
		#region PROTECTED OVERRIDES
		protected override void OnKeyDown(KeyEventArgs e)
		{ base.OnKeyDown(e); }
		protected override void OnGotFocus(EventArgs e)
		{ base.OnGotFocus(e); this.style.Focus(); }
		protected override void OnFontChanged(EventArgs e)
		{ base.OnFontChanged(e); this.style.Font = this.Font; this.listBox.Font = this.Font;}
		#endregion
		
		#region EVENT Delegates
		
		private void OnSelectedIndexChanged(object sender, EventArgs args)
		{
			// The closed control is invalidated so its caption is repainted with the new selection
			// text.
			this.Invalidate();
			// SelectedIndex -1 means no selection, and the caption becomes an empty string; for
			// index 2 in a list of "a", "b", "c", the caption becomes "c" through
			// SelectedItem.ToString().
			if (listBox.SelectedIndex != -1)
				this.style.SelectedText = listBox.SelectedItem.ToString();
			else
				this.style.SelectedText = string.Empty;
            // Subscribers get this combo box as sender rather than the inner list box, together
            // with the list's original event args.
            if (selectedIndexChanged != null)
				selectedIndexChanged(this, args);
		}
		
		private void OnPopupClosed(object sender, PopupClosedEventArgs e)
		{ this.lastTimeClosed = DateTime.Now; }
		#endregion
	}
}

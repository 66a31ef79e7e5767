using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using Elreno.Spezi.Controls.Text;
using Elreno.Spezi.Controls.ListBox;
using Elreno.Spezi.Controls.Core;
using System.Windows.Forms;
using Elreno.Spezi.Controls.ScrollBar;
using SelectionMode = Elreno.Spezi.Controls.ListBox.SelectionMode;



namespace Elreno.Spezi.Controls {
  /// <summary>
  /// Summary description for GalrozaScrollableListBox.
  /// </summary>
  public partial class GalrozaScrollableListBox : GalrozaControlBase, IGalrozaListBox {

    /// <summary>
    /// Initializes a new instance of the <see cref="GalrozaScrollableListBox"/> class.
    /// </summary>
    public GalrozaScrollableListBox() {

      // The list is hosted inside the scroll panel rather than added directly, so scrolling is
      // handled by the panel.
      theList = new GalrozaListBox();
      theScrollPanel = new GalrozaScrollPanel();
      Controls.Add(theScrollPanel);
      theScrollPanel.Control = theList;

      SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.DoubleBuffer, true);
      // The pieces are loaded one by one through the checking setters. Each one is compared only
      // with the neighbours already loaded, so the first has nothing to match. A bundled image
      // with a mismatched edge makes the constructor throw.
      BckgImage1 = ControlsHelper.LoadBitmap("scrllableListBox1.png");
      BckgImage2 = ControlsHelper.LoadBitmap("scrllableListBox2.png");
      BckgImage3 = ControlsHelper.LoadBitmap("scrllableListBox3.png");
      BckgImage4 = ControlsHelper.LoadBitmap("scrllableListBox4.png");
      BckgImage5 = ControlsHelper.LoadBitmap("scrllableListBox5.png");
      BckgImage6 = ControlsHelper.LoadBitmap("scrllableListBox6.png");
      BckgImage7 = ControlsHelper.LoadBitmap("scrllableListBox7.png");
      BckgImage8 = ControlsHelper.LoadBitmap("scrllableListBox8.png");
      BckgImage9 = ControlsHelper.LoadBitmap("scrllableListBox9.png");

      // Inner list events are re-raised from this control, so the host form subscribes here and
      // never to the inner list.
      theList.SelectedIndexChanged += new SelectedIndexChangedHandler(OnInnerListSelectedIndexChanged);
      theList.Click += new EventHandler(OnInnerListClick);
      theList.KeyDown += new KeyEventHandler(OnInnerListKeyDown);
      // The panel and the control both start 150 wide, so the list fills the control until
      // ListSize or ListLocation changes it.
      theScrollPanel.Width = 150;
      Width = 150;
    }

    protected override void Dispose(bool disposing) {
      if (disposing) {
        theList.Click -= new EventHandler(OnInnerListClick);
        theList.KeyDown -= new KeyEventHandler(OnInnerListKeyDown);
      }
      base.Dispose(disposing);
      if (disposing) {
        Events.Dispose();
      }
    }

    #region IGalrozaListBox Members

    /// <summary>
    /// Gets or sets the min width shrink.
    /// </summary>
    /// <value>The min width shrink.</value>
    [Category("Elreno")]
    [DefaultValue(0.30)]
    public virtual double MinWidthShrink {
      // This is stored on the inner list's TextManager. Replacing TextManager therefore also
      // replaces this value.
      get { return theList.TextManager.MinWidthShrink; }
      set { theList.TextManager.MinWidthShrink = value; }
    }

    /// <summary>
    /// Gets the effective height of the GalrozaScrollableListBox.
    /// </summary>
    /// <value>The effective height.</value>
    public int EffectiveHeight {
      // This is the scroll panel's size, including the scroll bar, and not the control's own size.
      get { return ListSize.Height; }
    }

    /// <summary>
    /// Gets the effective width of the GalrozaScrollableListBox.
    /// </summary>
    /// <value>The effective width.</value>
    public int EffectiveWidth {
      get { return ListSize.Width; }
    }

    /// <summary>
    /// Gets the background scale mode.
    /// </summary>
    /// <value>The background scale mode.</value>
    [Category("Elreno")]
    [DefaultValue(BackgroundMode.NinePieces)]
    public BackgroundMode BackgroundMode {
      get { return backgroundMode; }
      set {
        backgroundMode = value;
        Invalidate();
      }
    }

    /// <summary>
    /// Gets or sets the bckg image1.
    /// </summary>
    /// <value>The bckg image1.</value>
    [Category("Elreno")]
    public Image BckgImage1 {
      get { return bckgImage1; }
      // Row neighbours are 2 and 3 (height); column neighbours are 4 and 7 (width).
      set { CheckImageSize(BckgImage2, BckgImage3, BckgImage4, BckgImage7, value, ref bckgImage1); }
    }

    /// <summary>
    /// Gets or sets the bckg image2.
    /// </summary>
    /// <value>The bckg image2.</value>
    [Category("Elreno")]
    public Image BckgImage2 {
      get { return bckgImage2; }
      set { CheckImageSize(BckgImage1, BckgImage3, BckgImage5, BckgImage8, value, ref bckgImage2); }
    }

    /// <summary>
    /// Gets or sets the bckg image3.
    /// </summary>
    /// <value>The bckg image3.</value>
    [Category("Elreno")]
    public Image BckgImage3 {
      get { return bckgImage3; }
      set { CheckImageSize(BckgImage1, BckgImage2, BckgImage6, BckgImage9, value, ref bckgImage3); }
    }

    /// <summary>
    /// Gets or sets the bckg image4.
    /// </summary>
    /// <value>The bckg image4.</value>
    [Category("Elreno")]
    public Image BckgImage4 {
      get { return bckgImage4; }
      // Row neighbours are 5 and 6 (height); column neighbours are 1 and 7 (width).
      set { CheckImageSize(BckgImage5, BckgImage6, BckgImage1, BckgImage7, value, ref bckgImage4); }
    }

    /// <summary>
    /// Gets or sets the bckg image5.
    /// </summary>
    /// <value>The bckg image5.</value>
    [Category("Elreno")]
    public Image BckgImage5 {
      get { return bckgImage5; }
      // Piece 5 is the centre. Its row is 4 and 6, and its column is 2 and 8.
      set { CheckImageSize(BckgImage4, BckgImage6, BckgImage2, BckgImage8, value, ref bckgImage5); }
    }

    /// <summary>
    /// Gets or sets the bckg image6.
    /// </summary>
    /// <value>The bckg image6.</value>
    [Category("Elreno")]
    public Image BckgImage6 {
      get { return bckgImage6; }
      set { CheckImageSize(BckgImage4, BckgImage5, BckgImage3, BckgImage9, value, ref bckgImage6); }
    }

    /// <summary>
    /// Gets or sets the bckg image7.
    /// </summary>
    /// <value>The bckg image7.</value>
    [Category("Elreno")]
    public Image BckgImage7 {
      get { return bckgImage7; }
      set { CheckImageSize(BckgImage8, BckgImage9, BckgImage1, BckgImage4, value, ref bckgImage7); }
    }

    /// <summary>
    /// Gets or sets the bckg image8.
    /// </summary>
    /// <value>The bckg image8.</value>
    [Category("Elreno")]
    public Image BckgImage8 {
      get { return bckgImage8; }
      set { CheckImageSize(BckgImage7, BckgImage9, BckgImage2, BckgImage5, value, ref bckgImage8); }
    }

    /// <summary>
    /// Gets or sets the bckg image9.
    /// </summary>
    /// <value>The bckg image9.</value>
    [Category("Elreno")]
    public Image BckgImage9 {
      get { return bckgImage9; }
      // Row neighbours are 7 and 8 (height); column neighbours are 3 and 6 (width).
      set { CheckImageSize(BckgImage7, BckgImage8, BckgImage3, BckgImage6, value, ref bckgImage9); }
    }

    /// <summary>
    /// Gets or sets the image checked.
    /// </summary>
    /// <value>The image checked.</value>
    [Category("Elreno")]
    [DefaultValue(null)]
    public Image ImageChecked {
      get { return theList.ImageChecked; }
      set { theList.ImageChecked = value; }
    }

    /// <summary>
    /// Gets or sets the image checked disabled.
    /// </summary>
    /// <value>The image checked disabled.</value>
    [Category("Elreno")]
    [DefaultValue(null)]
    public Image ImageCheckedDisabled {
      get { return theList.ImageCheckedDisabled; }
      set { theList.ImageCheckedDisabled = value; }
    }

    /// <summary>
    /// Gets or sets the image checked mouse over.
    /// </summary>
    /// <value>The image checked mouse over.</value>
    [Category("Elreno")]
    [DefaultValue(null)]
    public Image ImageCheckedMouseOver {
      get { return theList.ImageCheckedMouseOver; }
      set { theList.ImageCheckedMouseOver = value; }
    }

    /// <summary>
    /// Gets or sets the image checked down.
    /// </summary>
    /// <value>The image checked down.</value>
    [Category("Elreno")]
    [DefaultValue(null)]
    public Image ImageCheckedDown {
      get { return theList.ImageCheckedDown; }
      set { theList.ImageCheckedDown = value; }
    }

    /// <summary>
    /// Gets or sets the image mouse over.
    /// </summary>
    /// <value>The image mouse over.</value>
    [Category("Elreno")]
    [DefaultValue(null)]
    public Image ImageMouseOver {
      get { return theList.ImageMouseOver; }
      set { theList.ImageMouseOver = value; }
    }

    /// <summary>
    /// Gets or sets the image down.
    /// </summary>
    /// <value>The image down.</value>
    [Category("Elreno")]
    [DefaultValue(null)]
    public Image ImageDown {
      get { return theList.ImageDown; }
      set { theList.ImageDown = value; }
    }

    /// <summary>
    /// Gets or sets the image normal.
    /// </summary>
    /// <value>The image normal.</value>
    [Category("Elreno")]
    [DefaultValue(null)]
    public Image ImageNormal {
      get { return theList.ImageNormal; }
      set { theList.ImageNormal = value; }
    }

    /// <summary>
    /// Gets or sets the image disabled.
    /// </summary>
    /// <value>The image disabled.</value>
    [Category("Elreno")]
    [DefaultValue(null)]
    public Image ImageDisabled {
      get { return theList.ImageDisabled; }
      set { theList.ImageDisabled = value; }
    }

    /// <summary>
    /// Gets or sets the color of the fore.
    /// </summary>
    /// <value>The color of the fore.</value>
    [Category("Elreno")]
    [DefaultValue(typeof(Color), "Black")]
    public Color ForeColorDisabled {
      get { return theList.ForeColorDisabled; }
      set { theList.ForeColorDisabled = value; }
    }

    /// <summary>
    /// Gets or sets the text color down.
    /// </summary>
    /// <value>The text color down.</value>
    [Category("Elreno")]
    [DefaultValue(typeof(Color), "Black")]
    public Color ForeColorDown {
      get { return theList.ForeColorDown; }
      set { theList.ForeColorDown = value; }
    }

    /// <summary>
    /// Gets or sets the text color of the Control when Mouse is Over.
    /// </summary>
    /// <value>Color structure</value>
    /// <returns>A Color structure that represents the text color of the Control.</returns>
    /// <remarks>Color structure.
    ///</remarks>
    [Category("Elreno")]
    [DefaultValue(typeof(Color), "Black")]
    public Color ForeColorMouseOver {
      get { return theList.ForeColorMouseOver; }
      set { theList.ForeColorMouseOver = value; }
    }

    /// <summary>
    /// Gets or sets the color of the fore.
    /// </summary>
    /// <value>The color of the fore.</value>
    [Category("Elreno")]
    [DefaultValue(typeof(Color), "Black")]
    public Color ForeColorChecked {
      get { return theList.ForeColorChecked; }
      set { theList.ForeColorChecked = value; }
    }

    /// <summary>
    /// Gets or sets the color of the fore.
    /// </summary>
    /// <value>The color of the fore.</value>
    [Category("Elreno")]
    [DefaultValue(typeof(Color), "Black")]
    public Color ForeColorDisabledChecked {
      get { return theList.ForeColorDisabledChecked; }
      set { theList.ForeColorDisabledChecked = value; }
    }

    /// <summary>
    /// Gets or sets the color of the fore.
    /// </summary>
    /// <value>The color of the fore.</value>
    [Category("Elreno")]
    [DefaultValue(typeof(Color), "Black")]
    public Color ForeColorDownChecked {
      get { return theList.ForeColorDownChecked; }
      set { theList.ForeColorDownChecked = value; }
    }

    /// <summary>
    /// Gets or sets the text color of checked items when Mouse is Over.
    /// </summary>
    /// <value>Color structure</value>
    /// <returns>A Color structure that represents the text color of the Control.</returns>
    /// <remarks>Default is Black.
    ///</remarks>
    [Category("Elreno")]
    [DefaultValue(typeof(Color), "Black")]
    public Color ForeColorMouseOverChecked {
      get { return theList.ForeColorMouseOverChecked; }
      set { theList.ForeColorMouseOverChecked = value; }
    }

    /// <summary>
    /// Gets or sets the offset.
    /// </summary>
    /// <value>The offset.</value>
    public Point Offset {
      get { return theList.Offset; }
      set { theList.Offset = value; }
    }

    /// <summary>
    /// Gets or sets the offset down.
    /// </summary>
    /// <value>The offset down.</value>
    public Point OffsetDown {
      get { return theList.OffsetDown; }
      set { theList.OffsetDown = value; }
    }

    /// <summary>
    /// Gets or sets the offset disabled.
    /// </summary>
    /// <value>The offset disabled.</value>
    public Point OffsetDisabled {
      get { return theList.OffsetDisabled; }
      set { theList.OffsetDisabled = value; }
    }

    /// <summary>
    /// Gets or sets the offset over.
    /// </summary>
    /// <value>The offset over.</value>
    public Point OffsetOver {
      get { return theList.OffsetOver; }
      set { theList.OffsetOver = value; }
    }

    /// <summary>
    /// Gets or sets the offset checked.
    /// </summary>
    /// <value>The offset checked.</value>
    public Point OffsetChecked {
      get { return theList.OffsetChecked; }
      set { theList.OffsetChecked = value; }
    }

    /// <summary>
    /// Gets or sets the offset down checked.
    /// </summary>
    /// <value>The offset down checked.</value>
    public Point OffsetDownChecked {
      get { return theList.OffsetDownChecked; }
      set { theList.OffsetDownChecked = value; }
    }

    /// <summary>
    /// Gets or sets the offset disabled checked.
    /// </summary>
    /// <value>The offset disabled checked.</value>
    public Point OffsetDisabledChecked {
      get { return theList.OffsetDisabledChecked; }
      set { theList.OffsetDisabledChecked = value; }
    }

    /// <summary>
    /// Gets or sets the offset over checked.
    /// </summary>
    /// <value>The offset over checked.</value>
    public Point OffsetOverChecked {
      get { return theList.OffsetOverChecked; }
      set { theList.OffsetOverChecked = value; }
    }

    /// <summary>
    /// Gets or sets the Trimming from the underneath label.
    /// </summary>
    /// <value>StringTrimming</value>
    /// <returns>A StringTrimming.</returns>
    [Category("Elreno")]
    [DefaultValue(StringTrimming.None)]
    public StringTrimming Trimming {
      get { return theList.Trimming; }
      set { theList.Trimming = value; }
    }

    /// <summary>
    /// Gets or sets the caption stretch mode.
    /// </summary>
    /// <value>The caption stretch mode.</value>
    [Category("Elreno")]
    [DefaultValue(GalrozaTextStretchModes.Normal)]
    public GalrozaTextStretchModes CaptionStretchMode {
      get { return theList.CaptionStretchMode; }
      set { theList.CaptionStretchMode = value; }
    }

    /// <summary>
    /// Gets or sets the Horizontal Align from the underneath label.
    /// </summary>
    /// <value>Aligment Mode</value>
    /// <returns>A Aligment Mode.</returns>
    [Category("Elreno")]
    [DefaultValue(StringAlignment.Center)]
    public StringAlignment CaptionHorizontalAlign {
      get { return theList.CaptionHorizontalAlign; }
      set { theList.CaptionHorizontalAlign = value; }
    }

    /// <summary>
    /// Gets or sets the Vertical Align from the underneath label.
    /// </summary>
    /// <value>Aligment mode</value>
    /// <returns>A Aligment mode.</returns>
    [Category("Elreno")]
    [DefaultValue(StringAlignment.Center)]
    public StringAlignment CaptionVerticalAlign {
      get { return theList.CaptionVerticalAlign; }
      set { theList.CaptionVerticalAlign = value; }
    }

    /// <summary>
    /// Gets or sets the label AntiAlias.
    /// </summary>
    /// <value>Antialias mode</value>
    /// <returns>A Antialias mode.</returns>
    [Category("Elreno")]
    [DefaultValue(GalrozaTextAntiAlias.None)]
    public GalrozaTextAntiAlias CaptionAntiAlias {
      get { return theList.CaptionAntiAlias; }
      set { theList.CaptionAntiAlias = value; }
    }

    /// <summary>
    /// Gets or sets the size of the label.
    /// </summary>
    /// <value>The label size.</value>
    [Category("Elreno")]
    [DefaultValue(typeof(Size), "1000, 1000")]
    public Size CaptionScale {
      get { return theList.CaptionScale; }
      set { theList.CaptionScale = value; }
    }

    /// <summary>
    /// Gets or sets the model.
    /// </summary>
    /// <value>The model.</value>
    [Category("Elreno"), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    [EditorAttribute("System.Windows.Forms.Design.StringCollectionEditor, System.Design", 
    "System.Drawing.Design.UITypeEditor, System.Drawing")]
    public IListModel Model {
      get { return theList.Model; }
      set { theList.Model = value; }
    }

    /// <summary>
    /// Gets or sets the index of the selected.
    /// </summary>
    /// <value>The index of the selected.</value>
    [Category("Elreno")]
    [DefaultValue(-1)]
    public int SelectedIndex {
      get { return theList.SelectedIndex; }
      set { theList.SelectedIndex = value; }
    }

    /// <summary>
    /// Gets the selected item.
    /// </summary>
    /// <value>The selected item.</value>
    public object SelectedItem {
      get { return theList.SelectedItem; }
    }

    /// <summary>
    /// Selected Index Changed event handler.
    /// </summary>
    /// <remarks>
    /// Occurs when Selected Index Changed property
    /// is changed.
    /// </remarks>
    public event SelectedIndexChangedHandler SelectedIndexChanged {
      // The add and remove accessors lock on the instance, so subscribing from several threads
      // does not lose handlers.
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      add { selectedIndexChangedHandler += value; }
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      remove { selectedIndexChangedHandler -= value; }
    }

    /// <summary>
    /// Gets or sets the foreground transparency.
    /// </summary>
    /// <value>The foreground transparency.</value>
    [Category("Elreno")]
    [DefaultValue(1f)]
    [Browsable(true)]
    public float ForegroundTransparency {
      get { return theList.ForegroundTransparency; }
      set { theList.ForegroundTransparency = value; }
    }
    #endregion

    #region I8StateControl Members


    /// <summary>
    /// Gets or sets the Transparency.
    /// </summary>
    /// <value>The Transparency.</value>
    /// <returns>A float Transparency.</returns>
    [Category("Elreno")]
    [Browsable(true)]
    [DefaultValue(1f)]
    public override double Transparency {
      get { return base.Transparency; }
      set {
        // Transparency is baked into the composed background, so changing it rebuilds that image
        // rather than only repainting.
        base.Transparency = value;
        ComposeBackgroundImage();
      }
    }
    #endregion

    #region ISelectableList members

    /// <summary>
    /// Gets or sets the selection mode.
    /// </summary>
    /// <value>The selection mode.</value>
    [Category("Elreno")]
    [DefaultValue(SelectionMode.SingleSelection)]
    public SelectionMode SelectionMode {
      get { return theList.SelectionMode; }
      set { theList.SelectionMode = value; }
    }

    /// <summary>
    /// Gets or sets the list item renderer.
    /// </summary>
    /// <value>The list item renderer.</value>
    [Browsable(false)]
    public IListItemRenderer ListItemRenderer {
      get { return theList.ListItemRenderer; }
      set { theList.ListItemRenderer = value; }
    }

    /// <summary>
    /// Gets or sets the selected item display.
    /// </summary>
    /// <value>The selected item display.</value>
    [Category("Elreno")]
    [DefaultValue(SelectedItemDisplay.KeepVisible)]
    public SelectedItemDisplay SelectedItemDisplay {
      get { return theList.SelectedItemDisplay; }
      set { theList.SelectedItemDisplay = value; }
    }
    #endregion

    #region ListTextComponent members

    /// <summary>
    /// Gets or sets the text manager.
    /// </summary>
    /// <value>The text manager.</value>
    [Browsable(false)]
    public TextManager TextManager {
      get { return theList.TextManager; }
      set { theList.TextManager = value; }
    }

    /// <summary>
    /// Gets the selected items.
    /// </summary>
    /// <value>The selected items.</value>
    [Browsable(false)]
    public object[] SelectedItems {
      get { return theList.SelectedItems; }
    }
    #endregion

    #region MultiSelectableList Members

    /// <summary>
    /// Gets the top index.
    /// </summary>
    /// <value>The index of the top.</value>
    [Category("Elreno")]
    [DefaultValue(0)]
    public int TopIndex {
      get { return theList.TopIndex; }
      set { theList.TopIndex = value; }
    }
    #endregion

    #region Max Items Property
    /// <summary>
    /// Gets or sets the maximum number of items displayed in the list box.
    /// </summary>
    /// <value>The max items.</value>
    /// <remarks>
    /// If negative, the ListBox will calculate the number of items it can display based
    /// on fontsize and height of the ListBox.
    /// </remarks>
    /// <returns>> The number of max items displayed in the list box.</returns>
    [Category("Elreno")]
    [Browsable(true)]
    public virtual int MaxItems {
      get { return theList.MaxItems; }
      set {
        // The inner list works out its own height from MaxItems. This control's height is then set
        // to match, so the outer frame follows the list.
        theList.MaxItems = value;
        base.Height = theList.Height;
      }
    }
    #endregion

    /// <summary>
    /// Gets or sets the size of the list.
    /// </summary>
    /// <value>The size of the list.</value>
    [Category("Elreno")]
    public Size ListSize {
      get { return theScrollPanel.Size; }
      set {
        // The nine-piece frame is composed around the list area, so resizing the list rebuilds it.
        theScrollPanel.Size = value;
        ComposeBackgroundImage();
        Invalidate();
      }
    }

    /// <summary>
    /// Gets or sets the list location.
    /// </summary>
    /// <value>The list location.</value>
    /// <remarks>
    /// Use this property to add a margins to control distanese from it to sources
    /// .
    /// </remarks>
    /// <returns>A Point.</returns>
    /// <remarks>Default is Point(0,0).
    ///</remarks>
    [DefaultValue(typeof(Point), "0,0")]
    [Category("Elreno")]
    public Point ListLocation {
      get { return theScrollPanel.Location; }
      set {
        // Moving the list only repaints; the composed background is not rebuilt here.
        theScrollPanel.Location = value;
        Invalidate();
      }
    }

    /// <summary>
    /// Gets or sets the width of the scroll bar.
    /// </summary>
    /// <value>The width of the scroll bar.</value>
    [Category("Elreno")]
    [DefaultValue(15)]
    public int ScrollBarWidth {
      get { return theScrollPanel.ScrollBarWidth; }
      set {
        theScrollPanel.ScrollBarWidth = value;
        Invalidate();
      }
    }

    /// <summary>
    /// Gets or sets the list background image.
    /// </summary>
    /// <value>The list background image.</value>
    /// <returns>A System.Drawing.Image that represents the ControlComponent image.</returns>
    [Category("Elreno")]
    public Image ListBackgroundImage {
      get { return theList.BackgroundImage; }
      set { theList.BackgroundImage = value; }
    }

    /// <summary>
    /// Gets or sets the list transparency.
    /// </summary>
    /// <value>The list transparency.</value>
    [Category("Elreno")]
    [DefaultValue(1f)]
    public float ListTransparency {
      // The inner list stores a double; the value is narrowed to float here.
      get { return (float)theList.Transparency; }
      set {
        // Both the list and its scroll panel get the same value, so the scrollbar fades together
        // with the items.
        theList.Transparency = value;
        theScrollPanel.Transparency = value;
      }
    }

    /// <summary>
    /// Clears the selected.
    /// </summary>
    /// <remarks>
    /// Use this method to remove all selected 
    /// items in the list, if List supports more then one selected item.      
    /// </remarks>
    public void ClearSelected() {
      theList.ClearSelected();
    }

    #region Protected members

    /// <summary>
    /// Specifies whether keyboard input is determined in the manner required by the control
    /// (the control wants the input) or by default handling by Windows
    /// (Windows handles the input, such as moving the focus to the next control in the tab order).
    /// </summary>
    /// <param name="keyData">Key press code.</param>
    /// <returns>true if it is an input key; otherwise, false.</returns>
    protected override bool IsInputKey(Keys keyData) {
      // Without this, the arrow keys would move focus to the next control instead of reaching the
      // list.
      switch (keyData) {
        case System.Windows.Forms.Keys.Left:
        case System.Windows.Forms.Keys.Up:
        case System.Windows.Forms.Keys.Right:
        case System.Windows.Forms.Keys.Down:
          return true;
        default:
          return base.IsInputKey(keyData);
      }
    }

    /// <summary>
    /// Moves the focus to the inner list.
    /// </summary>
    /// <param name="e">An <see cref="T:System.EventArgs"/> that contains the event data.</param>
    protected override void OnGotFocus(EventArgs e) {
      // Focus goes on to the inner list, so its KeyDown fires and is forwarded through
      // OnInnerListKeyDown.
      theList.Focus();
      Invalidate();
    }

    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.Control.Resize"/> event.
    /// </summary>
    /// <param name="e">A <see cref="T:System.EventArgs"/> that contains the event data.</param>
    protected override void OnResize(EventArgs e) {
      // The composed background depends on the control's size, so it is rebuilt after every
      // resize.
      base.OnResize(e);
      ComposeBackgroundImage();
    }

    /// <summary>
    /// Raises the SelectedIndexChanged event.
    /// </summary>
    /// <param name="args">Event arguments, currently not in use.</param>
    protected virtual void OnSelectedIndexChanged(EventArgs args) {
      // With no subscribers nothing is raised. The sender is this control, not the inner list.
      if (selectedIndexChangedHandler != null) {
        selectedIndexChangedHandler(this, args);
      }
    }
    #endregion
    #region Event Handlers
    #region Overridden Event Handlers
    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.Control.PaintBackground"/> event.
    /// </summary>
    /// <param name="pevent">A <see cref="T:System.Windows.Forms.PaintEventArgs"/> that contains the event data.</param>
    protected override void OnPaintBackground(PaintEventArgs pevent) {
    }

    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.Control.Paint"/> event.
    /// </summary>
    /// <param name="pevent">A <see cref="T:System.Windows.Forms.PaintEventArgs"/> that contains the event data.</param>
    protected override void OnPaint(PaintEventArgs pevent) {
      // The composed background is built lazily on the first paint if no earlier resize, parent
      // change or transparency change produced it.
      if (BackgroundImage == null)
        ComposeBackgroundImage();

      // All painting happens here, because OnPaintBackground is left empty.
      DrawBackground(pevent);
    }

    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.Control.ParentChanged"/> event.
    /// </summary>
    /// <param name="e">An <see cref="T:System.EventArgs"></see> that contains the event data.</param>
    protected override void OnParentChanged(EventArgs e) {
      base.OnParentChanged(e);
      // It is rebuilt when the parent changes, because the new parent can affect how it looks.
      ComposeBackgroundImage();
    }
    #endregion
    #endregion
    #region Private members

    /// <summary>
    /// Fills the rectangle by tiling the image. A TextureBrush tiles from the graphics origin, so
    /// the origin is first moved to the rectangle's corner. That makes every tile start at the
    /// corner: a rectangle at (10,5) is drawn at (0,0) under a (10,5) translation.
    /// </summary>
    private void TileImage(Image img, Rectangle rectangle, Graphics gfx) {
      // The saved state is restored after filling, so the translation never reaches later drawing
      // on the same Graphics.
      GraphicsState state = gfx.Save();
      if ((rectangle.Y != 0) | (rectangle.X != 0)) {
        gfx.TranslateTransform(rectangle.X, rectangle.Y);
        rectangle.Y = rectangle.X = 0;
      }

      // The brush is disposed only after the fill and the restore.
      TextureBrush brush = new TextureBrush(img);
      gfx.FillRectangle(brush, rectangle);
      gfx.Restore(state);
      brush.Dispose();
    }

    /// <summary>
    /// Stores val in img only if it fits the nine-piece grid, laid out as 1 2 3 / 4 5 6 / 7 8 9.
    /// img1 and img2 are pieces in the same row, so they must share val's height. img3 and img4 are
    /// in the same column, so they must share val's width. A neighbour that is null is skipped. For
    /// example, if the row neighbour is 20 pixels high, val must be 20 high or an ArgumentException
    /// is thrown. A null val is ignored and the old image is kept, so a piece cannot be cleared
    /// through its property.
    /// </summary>
    private void CheckImageSize(Image img1, Image img2, Image img3, Image img4, Image val, ref Image img) {
      if (null != val) {
        // The first non-null row neighbour decides the height. -1 means there is nothing to
        // compare against.
        int height = (null != img1) ? img1.Height : (null != img2) ? img2.Height : -1;
        if ((height != -1) && (height != val.Height)) {
          throw new System.ArgumentException();
        }
        // The first non-null column neighbour decides the width.
        int width = (null != img3) ? img3.Width : (null != img4) ? img4.Width : -1;
        if ((width != -1) && (width != val.Width)) {
          throw new System.ArgumentException();
        }
        img = val;
      }
    }

    private void OnInnerListSelectedIndexChanged(object sender, EventArgs args) {
      OnSelectedIndexChanged(args);
    }

    private void OnInnerListClick(object sender, EventArgs e) {
      OnClick(e);
    }

    private void OnInnerListKeyDown(object sender, KeyEventArgs e) {
      OnKeyDown(e);
    }
    #endregion

    #region Private Data
    private GalrozaListBox theList = null;
    private GalrozaScrollPanel theScrollPanel;

    private Image bckgImage1 = null;
    private Image bckgImage2 = null;
    private Image bckgImage3 = null;
    private Image bckgImage4 = null;
    private Image bckgImage5 = null;
    private Image bckgImage6 = null;
    private Image bckgImage7 = null;
    private Image bckgImage8 = null;
    private Image bckgImage9 = null;

    private BackgroundMode backgroundMode = BackgroundMode.NinePieces;
    private Size oldSize = Size.Empty;

    private SelectedIndexChangedHandler selectedIndexChangedHandler = null;

    #endregion
  }
}

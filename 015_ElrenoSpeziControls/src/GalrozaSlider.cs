namespace Elreno.Spezi.Controls
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
    using System.Drawing.Imaging;
    using System.ComponentModel;
    using Elreno.Spezi.Controls.Slider;

  /// <summary>
  /// A Slider to select a value by sliding a knob. It	looks like Windows Media Player slider.
  /// </summary>
  /// <example> 
  /// Horizontal sliders: white rectangles represent different areas of the slider 
  /// in the following figure. The inside of slider can be painted to represent selected 
  /// part.
  /// <code>
  ///		Minimum   ||||||||||||||||||||||||||||||||||||  Maximum
  ///	 <b>(1) (2)  (3) (4) (5)    (6)   (7)    (8)(9)  (10)  (11)(12)(13)(14)(15)</b>
  ///		Empty	Empty	 |	    |	    |	 |	   |	  |		|	  |  |  |  |  |	 Empty slider
  ///				   Solid		Solid	Gray	 |	  Empty  |	  |  |  |  |  + versions
  ///
  ///  (1) = Topology:Horizontal.PlacementX
  ///	(15) = Topology:Horizontal.WidthDefault (not used, width of slider is specified manually)
  ///  (2) = slider.BackgroundImageBounds.X
  /// (13) = slider.BackgroundImageBounds.Width
  /// 
  /// (3) = slider.BackgroundIntervalBounds.X
  /// (11) = slider.BackgroundIntervalSize.Width
  /// 
  /// (4) = slider.ActivatedBounds.X
  /// (9) = slider.ActivatedSize.Width
  ///	(12) = Topology:Horizontal.ActiveAreaRightShrink
  /// 
  /// (5) = slider.CursorBounds.X
  /// (6) = Topology:Horizontal.MouseAreaLeftStretch
  /// 
  /// (7) = slider.TickBounds.X
  /// (8) = Topology:Horizontal.TickLength
  /// (10)= slider.TickSize.Width
  /// 
  ///  \  1  2  3  4 ... .. .. .... .... .... .... ....	  |
  ///   +-----+------------------------------------	(A)   +--  
  ///   |        |	|            |		     |		|              \ 5
  ///	||		   +----+.... ....	   .... | 	   |	  10			  +--------
  ///  6|========+====+=====\.... .. ..[x]...:.... |	 _	   |	9	  /
  ///	  +----+----+----+| handle [x] . cursor |	 9	   |		 +--
  ///  (D)	   |	        .... ....	 .... |  		|	     .... ....	 8
  ///       |           |               |      |          .... .... ....	|
  ///       +-----+-----+---------------------+	 _		  |	.... ....	      |
  ///														 11		| 13    |   |
  ///      12        |     ACTIVE AREA     |                        |	   |   |
  ///	 |  Indents act.area from slider |			7   |	.... .... ....    |
  ///  (E)  |  boundaries. Increases +      |    _     |   |		   | Interval|
  ///    |  decreases big step values    |                        +--+    +-----+
  ///    +-------------------------------+                           .. 
  /// 
  /// (A) - Topology:Horizontal.WholePlacementY offset from up
  /// (D) - Topology:Horizontal.MouseAreaDownStretch
  /// (E) - Topology:Horizontal.ActiveAreaDownShrink
  /// </code>
  /// </example>
  public class GalrozaSlider : GalrozaVariableValueBase
  {
    #region Private fields

    /// <summary>
    /// Size of action that should occur when left or right key is
    /// pressed individually.
    /// </summary>
    private int smallStep = 1;

    /// <summary>
    /// Size of action that should occur when left or right key is
    /// pressed in combination with Ctrl key, when one click is performed
    /// And in down mode.
    /// </summary>
    private int largeStep = 5;

    /// <summary>
    /// Indicates whether left mouse button is held.
    /// </summary>
    private bool isDown = false;

    /// <summary>
    /// Image used so draw actual slider position.
    /// </summary>
    private Image cursor;
    private Image tickImage;
    private Image cursorFocused;

    /// <summary>
    /// Transparency which is used to draw the slider on. 
    /// </summary>
    private float sliderTransparency = 1f;

    /// <summary>
    /// Frequency insertTime ticks, so that ticks are drawn once every
    /// n-th time.
    /// </summary>
    private int tickFrequency = 1;

    /// <summary>
    /// Indicates whether mouse is currently over the slider.
    /// </summary>
    bool isMouseOver = false;

    /// <summary>
    /// Indicates last time when value changed, used to drop freqeunt calls.
    /// </summary>
    DateTime lastChange	= DateTime.MinValue;

    /// <summary>
    /// This is time which must pass until value will change by mouse movement.
    /// </summary>
    TimeSpan period	= TimeSpan.FromMilliseconds(50);

    #region Alternative rectangles

    /// <summary>
    /// Represents 'normal' bounds of the interval in which slider is drawn
    /// default value is equal to the topology	InnerBounds.
    /// </summary>
    private Rectangle intervalBounds = Rectangle.Empty;

    /// <summary>
    /// Represents normal bounds of cursor.
    /// </summary>
    private Rectangle cursorBounds = Rectangle.Empty;
    #endregion
    #endregion

    /// <summary>
    /// Indicates whether images should be rotated in	InverseOrientation mode.
    /// </summary>
    private bool rotateImages = true;

    /// <summary>
    /// Indicates whether drawing of ticks is skipped.
    /// </summary>
    private bool skipTickDrawing = true;

    /// <summary>
    /// Indicates whether drawing of cursor is skipped.
    /// </summary>
    private bool skipCursor = false;
  
    /// <summary>
    /// The image used to cover the slider after change of value.
    /// </summary>
    private Image imageActivated;
    /// <summary>
    /// These flags are true for images this control loaded itself. Each is passed by reference to
    /// ControlsHelper.DisposeImage when its image is replaced.
    /// </summary>
    private bool imageActivatedIsDisposable;
    private bool imageCursorIsDisposable;
    private bool imageCursorFocusedIsDisposable;
    private bool imageTickIsDisposable;
    private bool imageBackgroundIsDisposable;

    /// <summary>
    /// Topology (shape) of the knob. Specifies shape of the
    /// slider.
    /// </summary>
    private Topology topology;

    /// <summary>
    /// Empty constructor.
    /// </summary>
    public GalrozaSlider(IContainer container):this()
    {
      // Adding to the designer container lets the container dispose the slider with the form.
      container.Add(this);
    }
    public GalrozaSlider()
    {
      // Created first, because UpdateNewParams sets bounds whose setters call topology.Update and
      // topology.PrepareRectangle.
      topology			= new Horizontal(this);
      image				= ControlsHelper.LoadBitmap("slider.png");
      imageActivated		= ControlsHelper.LoadBitmap("sliderActivated.png");
      cursor				= ControlsHelper.LoadBitmap("sliderCursor.png");
      tickImage			= ControlsHelper.LoadBitmap("sliderTick.png");
      cursorFocused		= ControlsHelper.LoadBitmap("sliderCursorFocused.png");
      // Goes through the overridden setter, which calls DisposeImage on the old image while its
      // flag is still false. The flag is set afterwards for the loaded image.
      BackgroundImage		= ControlsHelper.LoadBitmap("sliderBackground.png");

      imageActivatedIsDisposable	= true;
      imageCursorIsDisposable		= true;
      imageCursorFocusedIsDisposable	= true;
      imageTickIsDisposable		= true;
      imageBackgroundIsDisposable	= true;

      // The slider subscribes to its own events instead of overriding them. Dispose removes each
      // handler again.
      Click += OnClick;
      MouseDown	+= OnMouseDown;
      MouseUp	+= OnMouseUp;
      MouseMove	+= OnMouseMove;
      KeyUp	+= OnKeyUp;
      GotFocus  += OnSliderGotFocus;
      LostFocus += OnSliderLostFocus;
      MouseEnter+= OnMouseEnter;
      MouseLeave+= OnMouseLeave;
      // Double buffering with all painting in WM_PAINT avoids flicker from the many Invalidate
      // calls.
      SetStyle(ControlStyles.UserPaint|ControlStyles.DoubleBuffer|
        ControlStyles.AllPaintingInWmPaint, true);
      Size		= new Size	(150, 30);
      // Needs image, BackgroundImage and ImageCursor already loaded, because it reads their sizes.
      UpdateNewParams();
    }

    /// <summary>
    /// Calls to parent.
    /// </summary>
    /// <param name="disposing"></param>
    protected override void Dispose(bool disposing)
    {
      if(disposing)
      {
        Click	-= OnClick;
        MouseDown -= OnMouseDown;
        MouseUp -= OnMouseUp;
        MouseMove -= OnMouseMove;
        KeyUp -= OnKeyUp;
        GotFocus-= OnSliderGotFocus;
        LostFocus-= OnSliderLostFocus;
        MouseEnter-= OnMouseEnter;
        MouseLeave-= OnMouseLeave;

        if(topology!=null)
        {
          topology.Dispose();
          topology = null;
        }
      }
      base.Dispose (disposing);
      // Disposes the control's EventHandlerList after base disposal has raised Disposed.
      if(disposing)
        Events.Dispose();
    }

    /// <summary>
    /// Gets or sets whether calls to Control.paint method should skip drawing cursor.
    /// </summary>
    public bool SkipCursor
    {
		get{ return  skipCursor; }
		set{  skipCursor = value; }
    }

    /// <summary>
    /// Gets or sets whether calls to Control.paint method should skip drawing ticks.
    /// </summary>
    [Browsable(true)]
    [Category("Corvalen")]
    [DefaultValue(true)]
    public bool SkipTickDrawing
    {
		get{ return  skipTickDrawing; }
		set{  skipTickDrawing = value; }
    }

    /// <summary>
    /// Gets or sets the background image of the slider.
    /// </summary>
    public override Image BackgroundImage
    {
      get{return base.BackgroundImage;}
      set
      {
        // Reads the current image before the base assignment replaces it.
        ControlsHelper.DisposeImage(BackgroundImage, ref imageBackgroundIsDisposable);
        base.BackgroundImage=	value;
      }
    }

    /// <summary>
    /// Gets or sets activated image of the slider.
    /// </summary>
    [DefaultValue(null)]
    [Browsable(true)]
    [Category("Corvalen")]
    public Image ImageActivated
    {
		get{ return  imageActivated; }
		set
    {
      ControlsHelper.DisposeImage(imageActivated, ref imageActivatedIsDisposable);
      imageActivated =  value; 
    }
    }

    /// <summary>
    /// Gets or sets the topology.
    /// </summary>
    [Browsable(false)]
    public Topology Topology
    {
		get{ return  topology; }
		set
			{ 
        // The old topology is disposed before the new one is taken. The value must not be null,
        // because Update is called on it.
        if (topology!=null)
        {
          topology.Dispose();
          topology = null;
        }
        topology =  value;
        topology.Update();
        Invalidate();
			}
	}

    /// <summary>
    /// Gets or sets the image which represents actual slider position.
    /// </summary>
    [DefaultValue(null)]
    [Browsable(true)]
    [Category("Corvalen")]
    public Image ImageCursor
    {
		get{ return  cursor; }
		set
    {
      ControlsHelper.DisposeImage(cursor, ref imageCursorIsDisposable);
      cursor =  value; 

    }
    }

    /// <summary>
    /// Gets or sets the image which represents actual slider position when the slider is focused.
    /// </summary>
    [DefaultValue(null)]
    [Browsable(true)]
    [Category("Corvalen")]
    public Image ImageCursorFocused
    {
		get{ return  cursorFocused; }
		set
    {
      ControlsHelper.DisposeImage(cursorFocused, ref imageCursorFocusedIsDisposable);
      cursorFocused =  value; 
    }
    }

    /// <summary>
    /// Gets or sets the image which represents tick on the backrgound
    /// of the slider.
    /// </summary>
    [DefaultValue(null)]
    [Browsable(true)]
    [Category("Corvalen")]
    public Image ImageTick
    {
		get{ return  tickImage; }
		set
    {
      ControlsHelper.DisposeImage(tickImage, ref imageTickIsDisposable);
      tickImage =  value; 
    }
    }

    /// <summary>
    /// Gets or sets the large step of the slider.
    /// </summary>
    [Browsable(true)]
    [Category("Corvalen")]
    [DefaultValue(5)]
    public int LargeStep
    {
		get{ return  largeStep; }
		set{  largeStep = value; }
    }

    /// <summary>
    /// Gets or sets the transparency of the slider.
    /// </summary>
    [Browsable(true)]
    [Category("Corvalen")]
    [DefaultValue(1f)]
    public float SliderTransparency
    {
		get{ return  sliderTransparency; }
		set
    { 
      sliderTransparency =  value; 
      Invalidate();
    }
	}

    /// <summary>
    /// Gets or sets the tick frequency of the slider.
    /// Tick frequency means after how many values of the slider one tick
    /// is drawn.
    /// </summary>
    [Browsable(true)]
    [Category("Corvalen")]
    [DefaultValue(1)]
    public int TickFrequency
    {
		get{ return  tickFrequency; }
		set
        {
          if(tickFrequency != value)
          {
            tickFrequency =  value;
            Invalidate();
          }
        }
	}

    /// <summary>
    /// Gets or sets the interval bounds.
    /// </summary>
    [Browsable(true)]
    [Category("Corvalen")]
    public Rectangle IntervalBounds
    {
      // The field holds the raw rectangle. The getter always passes it through the topology, so
      // reads may differ from what was set.
      get{ return topology.PrepareRectangle(intervalBounds); }
      set{ intervalBounds = value;topology.Update(); Invalidate(); }
    }

    /// <summary>
    /// Gets or sets the cursor bounds.
    /// </summary>
    [Browsable(true)]
    [Category("Corvalen")]
    public Rectangle CursorBounds
    {
      get{ return topology.PrepareRectangle(cursorBounds); }
      set{cursorBounds = value; topology.Update(); Invalidate();}
    }

    /// <summary>
    /// Gets or sets the rotate images.
    /// </summary>
    [Browsable(true)]
    [Category("Corvalen")]
    [DefaultValue("True")]
    public bool RotateImages
    {
		get{ return  rotateImages; }
		set{  rotateImages = value; }
    }

    /// <summary>
    /// Gets or sets the OSD visible.
    /// </summary>
    public override bool OsdVisible
    {
      set
        {
          // Hidden means zero slider transparency, shown means fully opaque.
          SliderTransparency  = value ? 1 : 0;
          base.OsdVisible = value;
          // Refresh runs while painting is still allowed. One last paint at zero transparency
          // replaces the visible slider before OnPaint starts returning early.
          if(!value)
            Refresh();
          skipPainting	= !value;
        }
    }

    #region Events Handling

    /// <summary>
    /// Paints slider's image into this.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnPaint(PaintEventArgs e)
    {
      if(skipPainting)
        return;
      e = PrePaint(e);
      if(e==null)
        return;
      DrawBackground(e);
      // Without the slider image only the background is drawn, and PostPaint is skipped.
      if(image == null)
        return;

      ImageAttributes attr	= ControlsHelper.GetAttrForAlpha(sliderTransparency);
      // Drawing order is slider, then ticks, then cursor, so the cursor stays on top.
      topology.DrawSlider(e, attr);
      if (!skipTickDrawing)
          topology.DrawTicks(e.Graphics, attr);
      if(!skipCursor)
        DrawCursor(e.Graphics, attr);
      attr.Dispose();
      PostPaint(e);
    }

    /// <summary>
    /// Overrides method and returns true for input keys.
    /// </summary>
    /// <param name="keyData"></param>
    /// <returns></returns>
    protected override bool IsInputKey(Keys keyData)
    {
      switch (keyData)
      {
        // Without this, Left and Right act as focus navigation keys and never reach OnKeyUp.
        case Keys.Left: case Keys.Right:
          return true;
      }
      return base.IsInputKey (keyData);
    }

    #region Event handlers

    /// <summary>
    /// Determines whether left mouse button is held and sets Value accordingly.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnMouseDown(object sender, MouseEventArgs e)
    {
      //find out if mous button was pressed within tick area
      isDown = topology.IsMouseOnCursor();
      // Focus lets the arrow keys and the focused cursor image apply after a click.
      Focus();
    }

    /// <summary>
    /// Indicates that mouse button was released.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnMouseUp(object sender, MouseEventArgs e)
    {
      if(isDown)
      {
        // A drag release applies the topology's delta as is, not as a large step.
        int delta = topology.ComputeDelta();
        UpdateAbsoluteValue(delta, false);
      }
      isDown = false;
      Invalidate();
    }

    /// <summary>
    /// Performs actions according to mouse movement. Takes account of 
    /// time passed since last event.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnMouseMove(object sender, MouseEventArgs e)
    {
      if(isDown)
      {
        DateTime now	= DateTime.Now;
        // Moves within 50 ms of the last change are dropped. Example: events at 0, 20, 40 and 60
        // ms change the value at 0 and 60 ms. The first event always passes because lastChange
        // starts at MinValue.
        if((now-lastChange)>period) //specified amount of time passed since last change
        {
          int delta = topology.ComputeDelta();
          UpdateAbsoluteValue(delta, false);
          Invalidate();
          lastChange	= now;
        }
      }
    }

    /// <summary>
    /// OnClick
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnClick(object sender, EventArgs e)
    {
      // Outside a cursor drag, a click moves exactly one large step toward the delta's sign.
      if(!isDown )
      {
        int delta = topology.ComputeDelta();
        UpdateAbsoluteValue(delta, true);
        Invalidate();
      }
    }

    /// <summary>
    /// This event handler is to mix all possible ways of interaction
    /// with slider and set Value property.
    /// </summary>
    /// <param name="delta">Amount of values by which we want to change current value.</param>
    /// <param name="useLargeStep"></param>
    private void UpdateAbsoluteValue(int delta, bool useLargeStep)
    {
      // A zero delta leaves Value unchanged. With useLargeStep only the sign counts. Example:
      // delta -17, large step 5 gives -5.
      if(delta != 0)
      {
        if(useLargeStep)
          Value = Value + (delta>0 ? largeStep : -largeStep);
        else
          Value+=delta;
      }
    }

    /// <summary>
    /// Figures out which key was pressed and performs required arithmetic operation
    /// to set Value property.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void OnKeyUp(object sender, KeyEventArgs e)
    {
      // The value changes on key release, one small step each time. Other keys are ignored.
      switch(e.KeyCode)
      {
        case Keys.Left:
          Value-=smallStep;
          break;
        case Keys.Right:
          Value+=smallStep;
          break;

      }

    }

    #endregion
    private void DrawCursor(Graphics gfx, ImageAttributes attr)
    {
      // The focused image shows while the control has focus or the mouse is over it. The focus and
      // hover handlers invalidate so the cursor switches.
      Image cursorImage = (Focused || isMouseOver) ? cursorFocused : cursor;
      Image cursorRotated = topology.PrepareImage(cursorImage);
      Size scaledSize	= topology.GetScaledSize(cursorRotated.Size);

      Rectangle cursorRect	= new Rectangle(topology.CursorLocation, scaledSize);

      //actual tick image has looongish width and its image actually starts close to its middle
      Point cursorDistance = topology.GetCursorDistance(scaledSize);
      cursorRect.X	-= cursorDistance.X;
      cursorRect.Y	-= cursorDistance.Y;

      gfx.DrawImage(cursorRotated , cursorRect,
        0, 0, cursorRotated.Width, cursorRotated.Height,
        GraphicsUnit.Pixel, attr);
    }

    private void OnSliderGotFocus(object sender, System.EventArgs e)
    {
      Invalidate();
    }

    private void OnSliderLostFocus(object sender, System.EventArgs e)
    {
      Invalidate();
    }

    private void OnMouseEnter(object sender, System.EventArgs e)
    {
      isMouseOver	= true;
      Invalidate();
    }

    private void OnMouseLeave(object sender, System.EventArgs e)
    {
      isMouseOver	= false;
      Invalidate();
    }
      

    #endregion
    #region	Private Methods
    private void UpdateNewParams()
    {
      // Centres the slider image in the background. Example: background 150x30, image 130x10 gives
      // origin (10,10).
      IntervalBounds	= new Rectangle	((BackgroundImage.Width-image.Width)/2, 
        (BackgroundImage.Height-image.Height)/2, 
        image.Width, image.Height);
      // The cursor starts at the same origin as the interval, but with the cursor image's size.
      CursorBounds	= new Rectangle	((BackgroundImage.Width-image.Width)/2, 
        (BackgroundImage.Height-image.Height)/2, 
        ImageCursor.Width, ImageCursor.Height);
      // Runs last, after both bounds are set.
      topology.UpdateSizeRatios();
    }
    #endregion
  }
}

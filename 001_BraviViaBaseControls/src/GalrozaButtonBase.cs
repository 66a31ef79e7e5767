/*
 * Provides a themed, owner-drawn button base whose whole look comes from renderer objects fetched
 * from the global Theme. Mouse and keyboard handlers keep two flags, pressed and hovered, which
 * the State property merges with the standard button state. OnPaint hands that state, the text,
 * the opacity and a foreground renderer to the button renderer. Renderers are looked up by
 * RendererType and ThemeItemID. When no renderer is found, the button falls back to a shared
 * "Default" renderer that is built once and registered in the theme. Theme change notifications
 * rebuild the renderers and, when AutoSize is on, resize the control to the renderer's original
 * size.
 */
namespace BraviVia.BaseControls
{
  #region Using declarations

  using System;
  using System.Drawing;
  using System.Drawing.Design;
  using System.Windows.Forms;
  using System.Drawing.Printing;
  using System.Drawing.Drawing2D;
  using System.Windows;
  using System.ComponentModel;
  using BraviVia.Misc.Windows;
  using BraviVia.BaseControls.Themes;
  using ButtonRenderer = BraviVia.BaseControls.Themes.ButtonRenderer;
  using BraviVia.BaseControls.Themes.DesignerSupport;

  #endregion

  [Designer(typeof(GalrozaDesigner))]
  public abstract class GalrozaButtonBase : ButtonBase, IPcleControl, IAutoSize, IRendererClient
  {
    #region Fields

    private IButtonRenderer m_Renderer = null;
    private IImageRenderer m_ForegroundRenderer = null;
    private string m_ForegroundThemeItemId =  null;
    private DefaultFgd m_DefaultFgd = new DefaultFgd();
    /// <summary>
    /// Pressed and hovered flags are written by both the mouse and the keyboard handlers; State
    /// reports pressed ahead of hovered.
    /// </summary>
    private bool m_bMouseDown = false;
    private bool m_bMouseOver = false;
    private bool ignoreArrows = false;
    /// <summary>
    /// Space does not press the button unless IgnoreSpaceKey is turned off, while Enter does by
    /// default.
    /// </summary>
    private bool ignoreSpaceKey = true;
    private bool selectViaEnter = true;
    private string m_ThemeItemId = "Default";
    bool m_bAutoSize = false;
    ControlsHelper m_ControlsHelper = null;

    #endregion

    #region Constructor

    public GalrozaButtonBase()
    {
      // UserPaint routes all drawing through OnPaint and the renderer, and the transparent style
      // is what allows BackColor to be set to Transparent below.
      base.SetStyle((ControlStyles.UserPaint | ControlStyles.DoubleBuffer |
        ControlStyles.AllPaintingInWmPaint |
        ControlStyles.SupportsTransparentBackColor), true);
      base.SetStyle(ControlStyles.Opaque, false);

      BackColor = Color.Transparent;
      Size = new Size(100, 30);
      base.FlatStyle = FlatStyle.Flat;

      m_ControlsHelper = new ControlsHelper(this);

      // Subscribes to a global event, so every button stays referenced by the theme until Dispose
      // removes the handler.
      Theme.GlobalInstance.ThemeChanged += new ThemeChangedHandler(this.OnThemeChanged);      
            
      // Runs during base construction, so the abstract RendererType override is called before any
      // derived constructor body has run.
      InitializeDefaultRenderer();
    }

    protected override void Dispose(bool disposing)
    {
      // The handler is removed with a fresh delegate; delegate equality compares target and
      // method, so this detaches the one added in the constructor.
      if(disposing)
        Theme.GlobalInstance.ThemeChanged -= new ThemeChangedHandler(this.OnThemeChanged);
      base.Dispose(disposing);
    }

    #endregion

    #region Properties

    [Category("Appearance")]
    [Description("The button's theme item.")]
    [Editor(typeof(ThemeItemIDEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [DefaultValue("Default")]
    public string ThemeItemID
    {
      get { return m_ThemeItemId; }
      set
      {
        m_ThemeItemId = value;
        ResetRenderer();
      }
    }

    [Category("Appearance")]
    [Description("The button's foreground image.")]
    [Editor(typeof(ThemeItemIDEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [DefaultValue(null)]
    public string ForegroundThemeItemID
    {
      get { return m_ForegroundThemeItemId; }
      set
      {
        m_ForegroundThemeItemId = value;
        ResetForegroundRenderer();
      }
    }

    /// <summary>
    /// Looks up the renderer registered for RendererType under ThemeItemID; if none exists,
    /// InitializeDefaultRenderer supplies the "Default" one, so an unknown ID quietly yields the
    /// shared default look. The size is then snapped to the renderer when AutoSize is on, and a
    /// repaint is queued.
    /// </summary>
    public virtual void ResetRenderer()
    {
      m_Renderer = (IButtonRenderer)Theme.GlobalInstance.GetObject(RendererType, ThemeItemID);      
      if(m_Renderer == null)
        InitializeDefaultRenderer();

      if(AutoSize)
        AutoSizeHelper.AdjustSize(this);

      Invalidate();
    }

    void ResetForegroundRenderer()
    {
      // A lookup that yields no IImageRenderer leaves m_ForegroundRenderer null, which makes
      // ForegroundRenderer fall back to the control's Image.
      m_ForegroundRenderer = Theme.GlobalInstance.GetObject(typeof(IImageRenderer), ForegroundThemeItemID) as IImageRenderer;
      Invalidate();
    }

    [DefaultValue(false)]    
    public bool AutoSize
    {
      // Reports false while no renderer is set, which keeps callers from reaching AutoSizeHelper,
      // since that dereferences m_Renderer.
      get { return m_bAutoSize && m_Renderer != null; }
      set
      {
        m_bAutoSize = value;
        ResetRenderer();
      }
    }

    public virtual ControlState State
    {
      get
      {
        // Chek the windows form button state
        ControlState ctrl = ControlsHelper.GetState( this );        

        // Pressed wins over hovered: a pressed button under the cursor reports ctrl | Down without
        // MouseOver.
        if(m_bMouseDown) return ctrl | ControlState.Down;
        if(m_bMouseOver) return ctrl | ControlState.MouseOver;
        return ctrl;
      }
    }

    public string ControlID
    {
      get { return m_ControlsHelper.ControlID; }
      set { m_ControlsHelper.ControlID = value; }
    }

    [DefaultValue(1d)]
    [Category("Vantora")]
    [TypeConverter(typeof(OpacityConverter))]
    public virtual double Opacity
    {
      get { return m_ControlsHelper.Opacity; }
      set { m_ControlsHelper.Opacity = value; }
    }

    [DefaultValue(1d)]
    [Category("Vantora")]
    [TypeConverter(typeof(OpacityConverter))]
    public double OpacityForeground
    {
      get { return m_ControlsHelper.OpacityForeground; }
      set { m_ControlsHelper.OpacityForeground = value; }
    }

    [Browsable(true)]
    public override string Text
    {
      get { return base.Text; }
      set 
      {
        base.Text = value;
        // Refresh repaints at once rather than queuing a paint, so the new text shows immediately.
        Refresh();
      }
    }    

    [Category("Vantora")]
    [DefaultValue(false)]
    public bool IgnoreArrowKeys
    {
      get{ return this.ignoreArrows; }
      set
      {
        this.ignoreArrows = value;
        base.Invalidate();
      }
    }

    [Category("Vantora")]
    [DefaultValue(true)]
    public bool IgnoreSpaceKey
    {
      get{ return this.ignoreSpaceKey; }
      set{ this.ignoreSpaceKey = value; }
    }

    [Category("Vantora")]
    [DefaultValue(true)]
    public bool SelectViaEnter
    {
      get{ return this.selectViaEnter; }
      set{ this.selectViaEnter = value; }
    }
        
    #endregion

    #region Helper methods    

    public abstract Type RendererType { get; }

    #endregion

    #region Virtual properties and methods

    public virtual AutoSizeHelper AutoSizeHelper
    {
      // Builds a new helper from the current renderer's OriginalSize on every access, so
      // m_Renderer must be non-null here.
      get { return new AutoSizeHelper(m_Renderer.OriginalSize, true, true); }      
    }

    protected virtual IButtonRenderer Renderer
    {
      get{ return m_Renderer; }
      set{ m_Renderer = value; }
    }

    protected virtual IImageRenderer ForegroundRenderer
    {
      get 
      {
        if(m_ForegroundRenderer != null)
          return m_ForegroundRenderer;

        // The single DefaultFgd instance is reused, with its Image refreshed from base.Image on
        // each read so later Image changes are picked up.
        m_DefaultFgd.Image = base.Image;
        return m_DefaultFgd;
      }
    }

    /// <summary>
    /// Adapts an AreaRenderer to IImageRenderer so a plain Image can act as the foreground; the
    /// state argument is ignored, so every state draws the same image.
    /// </summary>
    class DefaultFgd : AreaRenderer, IImageRenderer
    {
      public void Draw(  PaintEventArgs e, Rectangle rcDest, ControlState state, double opacity )
      {
        Draw( e, rcDest, opacity );
      }

      public Image GetImage( ControlState state )
      {
        return Image;
      }
    }

    #endregion

    #region Public properties

    protected bool IsDown
    {
      get { return m_bMouseDown; }
    }

    protected bool IsOver
    {
      get { return m_bMouseOver; }
    }

    #endregion

    #region Overrides

    protected override void OnPaint(PaintEventArgs e)
    {
      // Drawing goes through Renderer only, so Renderer must be set before the first paint.
      Renderer.Draw(e, ClientRectangle, State, Opacity, Text, ForegroundRenderer);
    }    

    protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
    {
      // Every bounds change, including layout and designer ones, is snapped through the helper
      // while AutoSize is on.
      if(AutoSize)
        AutoSizeHelper.AdjustSize(ref width, ref height);

      base.SetBoundsCore(x, y, width, height, specified);
    }

    protected override void OnKeyUp(KeyEventArgs e)
    {
      // Only a press already recorded by OnKeyDown or the mouse is released here. KeyData carries
      // modifiers, so Shift+Enter matches neither test. Enter raises OnClick from here, while
      // Space only clears the pressed look.
      if(m_bMouseDown)
      {
        if((e.KeyData == System.Windows.Forms.Keys.Space && !this.ignoreSpaceKey)||
          (e.KeyData == System.Windows.Forms.Keys.Enter && this.selectViaEnter))
        {          
          m_bMouseDown = false;
          if(e.KeyData != System.Windows.Forms.Keys.Space)
            OnClick( e );
          Invalidate();
        }
      }

      base.OnKeyUp(e);
    }

    protected virtual bool IsMouseOverHitRegion()
    {
      Point p = MousePosition;
      PointToClient( p );

      return ClientRectangle.Contains( PointToClient( MousePosition ) );
    }

    protected override void OnGotFocus(EventArgs e)
    {
      // If we haven' had a renderer for some reason, then jsut fake it that the mouse over is always one because the
      // user wouldn't be over us with focus otherwise
      if(m_Renderer == null)
        m_bMouseOver = true;

      Invalidate();
      base.OnGotFocus(e);
    }

    /// <summary>
    /// Returning true makes WinForms deliver arrow keys to this control instead of using them to
    /// move focus; with IgnoreArrowKeys false they navigate as usual.
    /// </summary>
    protected override bool IsInputKey(Keys keyData)
    {
      // Check whether arrow keys should be ignored
      switch(keyData)
      {
        case System.Windows.Forms.Keys.Left:
        case System.Windows.Forms.Keys.Right:
        case System.Windows.Forms.Keys.Up:
        case System.Windows.Forms.Keys.Down: return this.ignoreArrows;
      }

      return base.IsInputKey(keyData);
    }

    protected virtual IButtonRenderer OnCreateDefaultRenderer()
    {
      // Builds the fallback look from the named bitmaps for each state, with black text and a
      // dotted black focus rectangle inset within the button.
      ButtonRenderer renderer = new ButtonRenderer();

      renderer.Image = ControlsHelper.LoadBitmap("buttonNormal.png");
      renderer.ImageMouseOver = ControlsHelper.LoadBitmap("buttonMouseOver.png");
      renderer.ImageDown = ControlsHelper.LoadBitmap("buttonDown.png");
      renderer.ImageDisabled = ControlsHelper.LoadBitmap("buttonDisabled.png");
      renderer.ImageChecked = ControlsHelper.LoadBitmap("buttonChecked.png");
      renderer.ImageCheckedMouseOver = ControlsHelper.LoadBitmap("buttonCheckedOver.png");

      renderer.Text.Color = Color.Black;

      renderer.Margins = new Margins(14, 15, 8, 8);

      // Setup the inside focus rectangle
      AreaRenderer rclFoc = renderer.Focus;      
      rclFoc.Style = AreaRendererStyle.Rectangle;
      rclFoc.Color = Color.Empty;
      rclFoc.ShapeBorder.Color = Color.Black;
      rclFoc.ShapeBorder.DashStyle = DashStyle.Dot;      
      rclFoc.Margins = new Margins( 8, 10, 6, 8 );

      return renderer;
    }
    
    protected virtual void InitializeDefaultRenderer()
    {
      string THEME_ID = "Default";

      ITheme theme = Theme.GlobalInstance;

      Type rendererType = RendererType;

      // The default renderer is stored in the global theme under "Default" for each renderer type.
      // The first button of a type creates it, and every later one shares that same instance, so
      // changing its properties affects all of them.
      m_Renderer = (IButtonRenderer)theme.GetObject( rendererType, THEME_ID );

      // Check whether we didn't find a default light renderer
      if(m_Renderer == null)
      {
        m_Renderer = OnCreateDefaultRenderer();
        theme.SetObject( rendererType, THEME_ID, m_Renderer );
      }
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      // Only a left press inside the hit region shows the pressed look.
      if( (e.Button & MouseButtons.Left) != MouseButtons.None && IsMouseOverHitRegion() )
      {
        m_bMouseDown = true;
        Invalidate();
      }

      base.OnMouseDown (e);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      // Only releasing the left button clears the pressed flag; releasing other buttons leaves it
      // as is.
      if((e.Button & MouseButtons.Left) != MouseButtons.None)
        m_bMouseDown = false;

      base.OnMouseUp (e);

      ResetFlagsandPaint();      
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      bool bMouseOver = IsMouseOverHitRegion();
      
      // Mouse cursor over control
      if( bMouseOver )
      {
        if( !m_bMouseOver )
        {
          m_bMouseOver = true;
          Invalidate();
        }

        // If the mouse has been only moved while the button is pressed	keep the state of the control.
        if( !m_bMouseDown && Capture && (e.Button & MouseButtons.Left) != MouseButtons.None )
        {
          m_bMouseDown = true;
          Invalidate();
        }
      }
      // Mouse cursor not over control
      else
      {
        if( m_bMouseOver )
        {
          m_bMouseOver = false;
          Invalidate();
        }

        // Leaving the control while pressed shows it unpressed.
        if( m_bMouseDown )
        {
          m_bMouseDown = false;
          Invalidate();
        }
      }

      base.OnMouseMove (e);
    }    

    protected override void OnMouseEnter(EventArgs e)
    {
      // Hover is set only if the cursor lies within the hit region, which subclasses may narrow by
      // overriding IsMouseOverHitRegion.
      if(IsMouseOverHitRegion())
      {
        m_bMouseOver = true;
        Invalidate();
      }

      base.OnMouseEnter (e);
    }

    protected override void OnMouseLeave(EventArgs e)
    {
      if(m_bMouseOver)
      {
        m_bMouseOver = false;
        Invalidate();
      }
      base.OnMouseLeave (e);
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
      if((e.KeyData == System.Windows.Forms.Keys.Space && !this.ignoreSpaceKey)||
        (e.KeyData == System.Windows.Forms.Keys.Enter && this.selectViaEnter))
      {        
        m_bMouseDown = true;
        Invalidate();        
      }

      base.OnKeyDown(e);
    }    

    protected override void OnLostFocus(EventArgs e)
    {
      // Losing focus drops the hover look, and Refresh paints synchronously.
      m_bMouseOver = false;
      Refresh();
      base.OnLostFocus(e);
    } 

    #endregion

    #region Theme event handlers
    
    void OnThemeChanged(object sender, ThemeChangedEventArgs e)
    {
      // A null Type signals a change for all renderer types; otherwise only a change for this
      // control's RendererType triggers a reload.
      if(e.Type != null && e.Type != RendererType)
        return;

      ResetRenderer();
      ResetForegroundRenderer();
    }

    #endregion
  }
}

/*
 * Draws one overlay control that shows either an on-screen-display bitmap or a teletext page,
 * switching among Osd, TeletextOpac and TeletextTransparent modes. Mode-changing methods return a
 * TakeAction so the caller can start or stop teletext, and DisplayOsd and DisplayPage accept a
 * bitmap only in the matching mode. Every redraw goes through DrawBitmap, which composes the image
 * on black, replaces the control's background and sets its Region: the whole control in
 * TeletextOpac, derived with black as colour key otherwise. OnSizeChanged keeps teletextBounds,
 * the page rectangle passed with mouse events, at a fixed aspect ratio.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using LORRETOR.UI.FX;

namespace LORRETOR.UI.Forms
{
  public class TeletextOsd : Control
  {
    public delegate bool MouseMoveOnTextHandler( MouseEventArgs e, Rectangle ctrlBounds );
    public event MouseMoveOnTextHandler MouseMoveOnText;

    public delegate void MouseDownOnTextHandler( MouseEventArgs e, Rectangle ctrlBounds );
    public event MouseDownOnTextHandler MouseDownOnText;

    public delegate void NumberChangedHandler( int input );
    public event NumberChangedHandler NumberChanged;

    public delegate void UpdateNumericInputDisplayHandler( int aNumber );
    public event UpdateNumericInputDisplayHandler UpdateNumericInputDisplay;

    
    /// <summary>
    /// Cycles Osd -&gt; TeletextOpac -&gt; TeletextTransparent -&gt; Osd. Entering opaque mode
    /// clears the old OSD picture and asks for Start, and leaving transparent mode clears and asks
    /// for Stop. Any other mode, such as the transient Clear, is left unchanged and gets
    /// PreserveState.
    /// </summary>
    public TakeAction CycleTeletextMode()
    {
      switch( theOverlayOsdMode )
      {
        case OverlayOsdMode.Osd:
          theOverlayOsdMode = OverlayOsdMode.TeletextOpac;
          Clear();
          return TakeAction.Start;
        case OverlayOsdMode.TeletextOpac:
          theOverlayOsdMode = OverlayOsdMode.TeletextTransparent;
          // Redraw keeps the current page bitmap but recomputes the Region, which is now built
          // from the colour key instead of covering the whole control.
          DrawBitmap();
          return TakeAction.PreserveState;
        case OverlayOsdMode.TeletextTransparent:
          theOverlayOsdMode = OverlayOsdMode.Osd;
          Clear();
          return TakeAction.Stop;
      }
      return TakeAction.PreserveState;
    }

    /// <summary>
    /// Acts only from transparent mode; Clear drops the page bitmap, so the control shows black
    /// until the next DisplayPage.
    /// </summary>
    public void ReturnToTeletextOpacMode()
    {
      if( theOverlayOsdMode != OverlayOsdMode.TeletextTransparent )
      {
        return;
      }
      theOverlayOsdMode = OverlayOsdMode.TeletextOpac;
      Clear();
      DrawBitmap();
    }

    /// <summary>
    /// Always ends in Osd mode with no bitmap; Stop is returned only when leaving one of the two
    /// teletext modes.
    /// </summary>
    public TakeAction SwitchToOsdMode()
    {
      TakeAction takeAction = TakeAction.PreserveState;
      if( theOverlayOsdMode == OverlayOsdMode.TeletextOpac ||
        theOverlayOsdMode == OverlayOsdMode.TeletextTransparent )
      {
        takeAction = TakeAction.Stop;
      }
      theOverlayOsdMode = OverlayOsdMode.Osd;
      Clear();
      return takeAction;
    }
    
    public void DisplayOsd( Bitmap aBitmap )
    {
      if( OverlayOsdMode.Osd != theOverlayOsdMode )
      {
        return;
      }
      theBitmap = aBitmap;
      DrawBitmap();
    }

    /// <summary>
    /// Accepted in every mode except Osd, so page bitmaps arriving after a switch to OSD are
    /// ignored.
    /// </summary>
    public void DisplayPage( Bitmap aBitmap )
    {
      if( OverlayOsdMode.Osd == theOverlayOsdMode )
      {
        return;
      }
      theBitmap = aBitmap;
      DrawBitmap();
    }

    public void HandleKeyDown( KeyEventArgs e )
    {
      if( numericInput != null )
      {
        numericInput.HandleKeys( e );
      }
    }

    public OverlayOsdMode Mode
    {
      get{ return theOverlayOsdMode; }
    }

    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        MouseMove -= new MouseEventHandler(OnMouseMove);
        MouseDown -= new MouseEventHandler(OnMouseDown);
      
        DisposeRegion();
        DisposeBackground();
      }
      // Runs whether or not disposing is true, outside the managed-cleanup branch.
      UninitializeNumericInput();
      base.Dispose( disposing );
    }

    /// <summary>
    /// The page sits between 18-pixel bands at top and bottom and keeps width/height equal to
    /// teletextRatio. Example: a 528x344 client gives 528x308; since that is wider than tall, width
    /// becomes round(308*1.175)=362 and X=(528-362)/2=83, centring it. A taller area keeps its
    /// width and shortens its height instead.
    /// </summary>
    protected override void OnSizeChanged( EventArgs e )
    {
      teletextBounds.X = 0;
      teletextBounds.Y = 18;
      teletextBounds.Width = ClientSize.Width;
      teletextBounds.Height = ClientSize.Height - 2*18;

      if( teletextBounds.Width > teletextBounds.Height )
      {
        int newWidth = (int)Math.Round( teletextBounds.Height * teletextRatio );
        teletextBounds.X = ( teletextBounds.Width - newWidth ) / 2;
        teletextBounds.Width = newWidth;
      }
      else
      {
        teletextBounds.Height = (int)Math.Round( teletextBounds.Width/teletextRatio );
      }

      // Redraw so the current bitmap is scaled into the new bounds.
      DrawBitmap();
      base.OnSizeChanged( e );
    }

    private void OnMouseDown( object sender, MouseEventArgs e )
    {
      if( e.Button != MouseButtons.Left )
      {
        return;
      }

      if( MouseDownOnText != null )
      {
        MouseDownOnText( e, teletextBounds );
      }

      // Releasing capture and sending WM_NCLBUTTONDOWN with HTCAPTION to the main form lets a
      // left-button drag on the page move that window.
      User32.ReleaseCapture();
      User32.SendMessage( PmcForm.MainForm.Handle, User32.WM_NCLBUTTONDOWN, (IntPtr)User32.HTCAPTION, IntPtr.Zero );
    }

    
    private void OnMouseMove( object sender, MouseEventArgs e )
    {
      if( MouseMoveOnText == null )
      {
        return;
      }

      // With several handlers attached, only the last one's return value decides the cursor.
      bool isLink = MouseMoveOnText(e, teletextBounds);
      Cursor = isLink ? Cursors.Hand : Cursors.Default;
    }

    /// <summary>
    /// Builds a fresh control-sized bitmap on each call; it becomes the BackgroundImage, and the
    /// previous one is disposed, so the control owns it afterwards.
    /// </summary>
    private void DrawBitmap()
    { 
      // new Bitmap would throw on a zero dimension, for example before the control has been sized.
      if( Width == 0 || Height == 0 )
      {
        return;
      }
      
      Rectangle targetBounds = GetTargetRectangle();

      Bitmap targetBitmap = new Bitmap( Width, Height );
      Graphics targetGraphics = Graphics.FromImage( targetBitmap );

      targetGraphics.FillRectangle( Brushes.Black,
        new Rectangle( 0, 0, Width, Height ) );

      if( theBitmap != null )
      {
        targetGraphics.DrawImage( theBitmap,
        targetBounds );
      }
      
      if( debugOn )
      {
        if( OverlayOsdMode.TeletextOpac == theOverlayOsdMode ||
          OverlayOsdMode.TeletextTransparent == theOverlayOsdMode )
        {
          Pen redPen = Pens.Red;

          // Show teletext boundaires:
          targetGraphics.DrawRectangle( redPen, teletextBounds );

          // Show 40 columns:
          for( int column = 1; column < 40; ++column )
          {
            int x = teletextBounds.Left + column * teletextBounds.Width / 40;
            targetGraphics.DrawLine( redPen,
              x, teletextBounds.Top,
              x, teletextBounds.Top + teletextBounds.Height );
          }

          // Show 24 rows, plus header and footer:
          for( int row = 1; row < 24+2; ++row )
          {
            // Dividing by 26 gives bands for the 24 page rows plus header and footer.
            int y = teletextBounds.Top + row * teletextBounds.Height / 26;
            targetGraphics.DrawLine( redPen,
              teletextBounds.Left, y,
              teletextBounds.Left + teletextBounds.Width, y );
          }
        }
      }

      targetGraphics.Dispose();

      DisposeRegion();
      // Opaque teletext covers the whole control; every other mode derives the region from the
      // composed bitmap with black as the colour key.
      if( OverlayOsdMode.TeletextOpac != theOverlayOsdMode )
      {
        Color colorKey = Color.Black;
        Region = BitmapRegionFx.Convert( targetBitmap, colorKey, TransparencyMode.ColorKeyTransparent );
      }
      else
      {
        Region = new Region( new Rectangle( 0, 0, Width, Height ) );
      }

      DisposeBackground();
      BackgroundImage = targetBitmap;
    }

    /// <summary>
    /// Detaches the Region before disposing it so the control never refers to a disposed object.
    /// </summary>
    private void DisposeRegion()
    {
      if( Region != null )
      {
        Region currentRegion = Region;
        Region = null;
        currentRegion.Dispose();
      }
    }

    private void DisposeBackground()
    {
      if( BackgroundImage != null )
      {
        Image currentBackground = BackgroundImage;
        BackgroundImage = null;
        currentBackground.Dispose();
      }
    }

    /// <summary>
    /// Temporarily sets Clear mode so DrawBitmap targets the whole control and uses the
    /// colour-keyed region, then restores the caller's mode; theBitmap stays null afterwards.
    /// </summary>
    private void Clear()
    {
      OverlayOsdMode savedMode = theOverlayOsdMode;
      theOverlayOsdMode = OverlayOsdMode.Clear;
      theBitmap = null;
      DrawBitmap();
      theOverlayOsdMode = savedMode;
    }

    /// <summary>
    /// Teletext modes draw into the aspect-corrected page rectangle, every other mode stretches
    /// over the whole control.
    /// </summary>
    private Rectangle GetTargetRectangle()
    {
      switch( theOverlayOsdMode )
      {
        case OverlayOsdMode.TeletextOpac:
        case OverlayOsdMode.TeletextTransparent:
          return teletextBounds;
      }
      return new Rectangle( 0, 0, Width, Height );
    }

    //Numeric input related code
    private void InitializeNumericInput()
    {
      numericInput = new NumericInput();
      numericInput.NumberChanged += new EventHandler(OnNumericInputChanged);
      numericInput.Start();
    }

    private void UninitializeNumericInput()
    {
      if (numericInput == null)
      {
        return;
      }
      numericInput.Stop();
      numericInput.NumberChanged -= new EventHandler(OnNumericInputChanged);
      numericInput = null;
    }

    /// <summary>
    /// Every change updates the display; only a non-temporary number is raised through
    /// NumberChanged, after which input restarts for the next entry. With no NumberChanged
    /// subscriber it returns before restarting.
    /// </summary>
    private void OnNumericInputChanged(object sender, EventArgs e)
    {
      if ( UpdateNumericInputDisplay != null )
      {
        UpdateNumericInputDisplay( numericInput.Number );
      }

      if (numericInput.IsTempNumber) return;

      if ( NumberChanged == null )
      {
        return;
      }

      NumberChanged( numericInput.Number );
      numericInput.Start();
    }

    #region fields
    /// <summary>
    /// Width-to-height ratio applied to teletextBounds in OnSizeChanged.
    /// </summary>
    private const double teletextRatio = 1.175;
    private Rectangle teletextBounds;
    private Bitmap theBitmap;
    private OverlayOsdMode theOverlayOsdMode;
    #endregion

    #region Numeric input related fields
    private NumericInput numericInput;
    #endregion

    private bool debugOn;
  }
}

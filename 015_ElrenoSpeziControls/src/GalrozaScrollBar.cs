using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.ComponentModel;
using Elreno.Spezi.Controls.ScrollBar;

namespace Elreno.Spezi.Controls
{
  /// <summary>
  /// Custom implementation of a ScrollBar.
  /// </summary>
  public class GalrozaScrollBar : GalrozaVariableValueBase
  {
    /// <summary>
    /// Control whose scroll is observed.
    /// </summary>
    private IScrollable control;

    /// <summary>
    /// Image of up arrow.
    /// </summary>
    private Image imageArrowUp;

    /// <summary>
    /// Image of down arrow.
    /// </summary>
    private Image imageArrowDown;

    /// <summary>
    /// Image of up knob.
    /// </summary>
    private Image imageKnobUp;

    /// <summary>
    /// Image of down knob.
    /// </summary>
    private Image imageKnobDown;

    /// <summary>
    /// Knob image between up and down knobs.
    /// </summary>
    private Image imageKnobMiddle;

    /// <summary>
    /// Knob image between up and down knobs.
    /// </summary>
    private Image imageKnobTile;

    /// <summary>
    /// Indicates whether left mouse button is held.
    /// </summary>
    private bool isDown;

    /// <summary>
    /// Value used when large step is performed.
    /// </summary>
    private int largeStep;

    /// <summary>
    /// Value used when small step is performed.
    /// </summary>
    private int smallStep;

    /// <summary>
    /// Stores position of the mouse inside knob when left button is pressed down.
    /// </summary>
    private Point originalMousePos;

    /// <summary>
    /// Height of the knob. It is adjusted to fit scrolled control.
    /// </summary>
    private int knobHeight = 0;

    /// <summary>
    /// Calls to parent.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Unsubscribing drops the scrolled control's reference to this bar, so the control no longer
      // calls into a disposed bar.
      if(disposing && control!=null)
      {
        // Must run before control is cleared, while the reference to unsubscribe from is still
        // held.
        control.SynchronizeScroll -= SynchronizeScroll;
        control = null;
      }
      base.Dispose(disposing);
    }


    /* Properties */
    #region Properties

    /// <summary>
    /// Gets or sets the image containing up arrow.
    /// </summary>
    [Browsable(true)]
    [Category("Corvalen")]
    public Image ImageArrowUp
    {
      get { return  imageArrowUp; }
      set {  imageArrowUp = value; }
    }



    /// <summary>
    /// Gets or sets the image containing down arrow.
    /// </summary>
    [Category("Corvalen")]
    [Browsable(true)]
    public Image ImageArrowDown
    {
      get { return  imageArrowDown; }
      set {  imageArrowDown = value; }
    }

    /// <summary>
    /// Gets or sets the image containing up knob.
    /// </summary>
    [Browsable(true)]
    [Category("Corvalen")]
    public Image ImageKnobUp
    {
      get { return  imageKnobUp; }
      set {
        if(value==null)
          throw new ArgumentException("Knob image cannot be null");
        imageKnobUp = value; }
    }
    /// <summary>
    /// The designer calls this ResetXxx method to restore the default knob image.
    /// </summary>
    void ResetImageKnobUp(){
      imageKnobUp = ControlsHelper.LoadBitmap("scrollbarKnobUp.png");
    }

    /// <summary>
    /// Gets or sets the image containing down knob.
    /// </summary>
    [Browsable(true)]
    [Category("Corvalen")]
    public Image ImageKnobDown
    {
      get { return  imageKnobDown; }
      set {
        if(value==null)
          throw new ArgumentException("Knob image cannot be null");

        imageKnobDown = value; }
    }
    void ResetImageKnobDown(){
      imageKnobDown = ControlsHelper.LoadBitmap("scrollbarKnobDown.png");
    }

    /// <summary>
    /// Gets or sets the image containing knob loaded between two
    /// above ones. It is scaled to fit appropriate knob height.
    /// </summary>
    [Browsable(true)]
    [Category("Corvalen")]
    public Image ImageKnobMiddle
    {
      get { return  imageKnobMiddle; }
      set {
        if(value==null)
          throw new ArgumentException("Middle knob	image cannot be	null");

        imageKnobMiddle = value; }
    }
    void ResetImageKnobMiddle(){
      imageKnobMiddle = ControlsHelper.LoadBitmap("scrollbarKnobMiddle.png");
    }

    /// <summary>
    /// Gets or sets the image containing knob loaded between two
    /// above ones. Unlike knobMiddle is is loaded in tiled mode
    /// to the device given.
    /// </summary>
    [Category("Corvalen")]
    [Browsable(true)]
    public Image ImageKnobTile
    {
      get { return  imageKnobTile; }
      set {
        if(value==null)
          throw new ArgumentException("Tile knob image	cannot be null");

        imageKnobTile = value; }
    }
    void ResetImageKnobTile(){
      imageKnobTile = ControlsHelper.LoadBitmap("scrollbarKnobTile.png");
    }

    /// <summary>
    /// Gets or sets the scrolled control.
    /// </summary>
    [Browsable(false)]
    public IScrollable ScrolledControl
    {
      get { return control; }
      set {
        // The previous control is always unsubscribed first, so two controls never drive this bar
        // at once.
        if(control!=null)
          control.SynchronizeScroll -= SynchronizeScroll;

        // Only a non-null control is stored and subscribed.
        if(value!=null) {
          control = value;
          value.SynchronizeScroll += SynchronizeScroll;
          // Runs after control is stored, because it reads the visible fraction from
          // ScrolledControl.
          AdjustKnobHeight();
        };}
    }
    /// <summary>
    /// Keeps the designer from writing the scrolled control reference into generated code.
    /// </summary>
    bool ShouldSerializeScrolledControl(){return false;}

    /// <summary>
    /// Gets or sets the value of the large step of the scrollbar.
    /// </summary>
    [Category("Corvalen")]
    [DefaultValue(30)]
    public int LargeStep
    {
      get { return largeStep; }
      set { largeStep = value; }
    }

    /// <summary>
    /// Gets or sets the summarizing quantity of the small step.
    /// </summary>
    [Category("Corvalen")]
    [DefaultValue(5)]
    public int SmallStep
    {
      get { return smallStep; }
      set { smallStep = value; }
    }
    #endregion

    
    #region Events Handling

    /// <summary>
    /// Draws control.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnPaint(PaintEventArgs e)
    {
      e = PrePaint(e);
      if(e==null)
        return;
      ImageAttributes attr	= ControlsHelper.GetAttrForAlpha((float)Transparency);

      // The base image is stretched over the whole client area first. Arrows and knob are drawn
      // after it so they stay on top.
      e.Graphics.DrawImage(image, ClientRectangle,
        0, 0, image.Width, image.Height,
        GraphicsUnit.Pixel, attr);
      DrawBackground(e);
      DrawArrows(e.Graphics, attr);
      DrawKnob(e.Graphics, attr);
      // One attribute object serves all drawing calls, so it is disposed only after the knob is
      // drawn.
      attr.Dispose();

      PostPaint(e);
    }

    /// <summary>
    /// Calculates values of Value properties according to performed step.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);
      Point cursor	= PointToClient(MousePosition);
      // Both knob edges count as a hit. A press there starts a drag instead of a step.
      if(cursor.Y>= this.KnobY &&
        cursor.Y <= this.KnobY + KnobHeight)
        isDown	= true;
      else
        isDown	= false;

      if(!isDown)
      {
        int delta	= DetermineClickedDelta();
        Value += delta;
        Invalidate();
      }else
        originalMousePos = cursor;
    }

    /// <summary>
    /// Finishes knob moving.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);
      isDown	= false;
    }

    /// <summary>
    /// Performs knob moving.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);
      if(isDown)
      {
        Point currentPosition = PointToClient(MousePosition);
        // Only the lower edge is clamped. A drag above the control still gives a negative yDiff.
        if(currentPosition.Y>Height)
          currentPosition.Y	= Height;
        int yDiff	= currentPosition.Y - originalMousePos.Y;

        //one unit of coordinate represents this amount of value increase
        float oneDiffUnitRatio	= (Height - 2 * ArrowHeight) / (float)(Range);

        // Moves smaller than one unit are ignored until they add up. Example: yDiff 7 at ratio 2
        // gives floor(3.5) = 3.
        if(oneDiffUnitRatio <= Math.Abs(yDiff))
        {
          int scrollDiff	= (int)(Math.Floor(yDiff/oneDiffUnitRatio));
          int oldValue	= Value;
          Value += scrollDiff;
          // The anchor is moved by the pixels of the applied value change, not to the cursor. The leftover
          // part of a unit then carries into the next move.
          originalMousePos.Y += (int)((Value-oldValue)*oneDiffUnitRatio);
        }
      }
    }

    /// <summary>
    /// On value change.
    /// </summary>
    /// <param name="oldValue"></param>
    /// <param name="newValue"></param>
    protected override void OnValueChanged(int oldValue, int newValue)
    {
      base.OnValueChanged (oldValue, newValue);
      // The control receives the position as a fraction of Range. Example: Min 10, Range 100,
      // value 35 gives 0.25.
      if(control!=null)
        control.OnScroll((newValue - Min) / (float)Range);
    }
    #endregion

    #region Private Methods

    /// <summary>
    /// Gets the height the knob should have.
    /// </summary>
    private int KnobHeight{get{return knobHeight;}}

    /// <summary>
    /// Gets the height of the arrows; 0 while no up-arrow image is set, as then no arrows are drawn.
    /// </summary>
    private int ArrowHeight{get{return imageArrowUp==null ? 0 : imageArrowUp.Height;}}

    /// <summary>
    /// Determines Y-Coordinate of up knob rectangle.
    /// </summary>
    /// <returns></returns>
    private int KnobY
    {
      // Multiplying before dividing keeps integer precision. Example: Height 200, arrows 20, knob
      // 40, Value 50, Range 100 gives 120*50/100+20 = 80.
      get{return (Height-2 * ArrowHeight - KnobHeight)*(Value-Min)/Range + ArrowHeight;}
    }

    /// <summary>
    /// Draws knob.
    /// </summary>
    /// <param name="gfx"></param>
    /// <param name="attr"></param>
    private void DrawKnob(Graphics gfx, ImageAttributes attr)
    {
      //draw up part
      Rectangle upArea = new Rectangle(0, KnobY, Width, imageKnobUp.Height);
      gfx.DrawImage(imageKnobUp, upArea, 0, 0, imageKnobUp.Width, imageKnobUp.Height,
        GraphicsUnit.Pixel, attr);

      //draw down part
      Rectangle downArea = new Rectangle(0, KnobY + knobHeight - imageKnobDown.Height, Width, imageKnobDown.Height);
      gfx.DrawImage(imageKnobDown, downArea, 0, 0, imageKnobDown.Width, imageKnobDown.Height,
        GraphicsUnit.Pixel, attr);

      //draw middle part
      Image gapBitmap	= new Bitmap	(Width, 1);
      // The tile image is redrawn into a one-pixel-high strip at control width, so the texture
      // brush repeats it only vertically.
      if(Width != imageKnobTile.Width)
      {
        using (Graphics gapGfx = Graphics.FromImage(gapBitmap))
          gapGfx.DrawImage	(imageKnobTile, new Rectangle(new Point(0), gapBitmap.Size),
            0, 0, imageKnobTile.Width, imageKnobTile.Height,
            GraphicsUnit.Pixel);
      }else
        gapBitmap	= imageKnobTile;

      Brush brush	= new TextureBrush(gapBitmap);
      // Centres the middle image in the knob. Example: knob 60, caps 5 and 5, middle 10 gives gap
      // 20.
      int diff	= (int)Math.Floor((knobHeight - imageKnobUp.Height -
        imageKnobDown.Height - imageKnobMiddle.Height)/(double)2);

      //draw before knobMiddle
      Rectangle beforeArea = new Rectangle(0, KnobY + imageKnobUp.Height, Width, diff);
      if(diff > 0)
        gfx.FillRectangle(brush, beforeArea);

      //draw knobMiddle
      Rectangle middleArea = new Rectangle(0, KnobY + imageKnobUp.Height + diff,
        Width, imageKnobMiddle.Height);
      gfx.DrawImage(imageKnobMiddle, middleArea, 0, 0, imageKnobMiddle.Width, imageKnobMiddle.Height,
        GraphicsUnit.Pixel, attr);

      //draw after knobMiddle
      int afterHeight		= downArea.Y - middleArea.Y - middleArea.Height;
      if(afterHeight> 0)
      {
        Rectangle afterArea = new Rectangle(0, middleArea.Height + middleArea.Y,
          Width, afterHeight);
        gfx.FillRectangle(brush, afterArea);
      }
      brush.Dispose();
    }

    /// <summary>
    /// Draws arrows.
    /// </summary>
    /// <param name="gfx"></param>
    /// <param name="attr"></param>
    private void DrawArrows(Graphics gfx, ImageAttributes attr)
    {
      // Without an up-arrow image no arrows are drawn at all. The down arrow is read with the up
      // arrow's size.
      if(imageArrowUp==null)
        return;

      int attrHeight	= imageArrowUp.Height;
      int attrWidth	= imageArrowUp.Width;

      //draw up arrow
      Rectangle area	= new Rectangle(0,0, Width, attrHeight);
      gfx.DrawImage(imageArrowUp, area, 0, 0, attrWidth, attrHeight,
        GraphicsUnit.Pixel, attr);

      //draw down arrow
      area	= new Rectangle(0,Height-attrHeight, Width, attrHeight);
      gfx.DrawImage(imageArrowDown, area, 0, 0, attrWidth, attrHeight,
        GraphicsUnit.Pixel, attr);
    }

    private int DetermineClickedDelta()
    {
      Point relCoord	= PointToClient(MousePosition);

      // Zones from top: up arrow, track above knob, track below knob, down arrow. The bottom zone
      // uses the up arrow's height.
      if(relCoord.Y < ArrowHeight)//if up arrow was clicked
        return -smallStep;
      else if(relCoord.Y < KnobY)//if greater part of scrolling was clicked
        return -largeStep;
      else if(relCoord.Y < Height-ArrowHeight)
        return largeStep;
      else//if down arrow was clicked
        return smallStep;
    }

    /// <summary>
    /// Synchronizes up-down with scrolled control.
    /// </summary>
    private void SynchronizeScroll(object sender, ScrollArgs s)
    {
      Debug.WriteLine(this.Name+ " responding to control event");
      // Floors the shared fraction back into a value. Example: Min 0, Range 100, 0.257 gives 25.
      SetValueCore((int)Math.Floor(Range * s.Percentage)+Min);
      AdjustKnobHeight();
    }

    /// <summary>
    /// Adjusts knob height according to scrolled control
    /// </summary>
    private void AdjustKnobHeight()
    {
      // Knob size matches the visible share of the track. Example: fraction 0.25, Height 200,
      // arrows 20 gives 40.
      knobHeight	= (int)Math.Floor(ScrolledControl.GetVisibleFraction() * (Height - 2 * ArrowHeight));
      // Never smaller than the three knob images together, so caps and middle always fit.
      if(knobHeight<imageKnobUp.Height+imageKnobMiddle.Height+imageKnobDown.Height)
        knobHeight = imageKnobUp.Height+imageKnobMiddle.Height+imageKnobDown.Height;
    }
    #endregion
  }
}

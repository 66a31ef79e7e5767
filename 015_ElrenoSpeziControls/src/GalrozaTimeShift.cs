using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;
using Elreno.Spezi.Controls.Text;

namespace Elreno.Spezi.Controls
{
	/// <summary>
	/// A Time Shift control should be triggered by an RC like a skip function or by user dragging a cursor with a mouse.
	/// </summary>
	public partial class GalrozaTimeShift : GalrozaControlBase, IGalrozaControl
	{
		private DateTime startTime;
		private TimeSpan currentDuration;
		private TimeSpan maxDuration;
		private TimeSpan seekIntervalLength;
		private float heightRatio;
		private float widthRatio;
		private float cursorIncrementRatio;
		private float foregroundTransparency;
		private Image interval;
		private Image cursor;
		private Image tick;
		private Image state;
		private Image position;
		private Image progressBrush;
		private Elreno.Spezi.Controls.TimeShift.TickInterval tickInterval;
		private TextManager tm;
		private Color startTimeColor;
		private Color endTimeColor;
		private Color stateTextColor;
		private Color infoColor;
		private Color positionTextColor;
		private string info;
		private string stateText;
		private string timeFormat;
		private string currentPositionTimeFormat;
		private bool mouseDown;
		private double secondsPerInterval;
		private bool interactive;
		private bool infoVisible;
		private bool startTimeVisible;
		private bool endTimeVisible;
		private bool stateGoesWithCursor;
		private bool positionGoesWithCursor;
		private bool allowOverlapping;
		private Rectangle intervalBounds;
		private Rectangle intervalRect;
		private Rectangle infoRect;
		private Rectangle startTimeRect;
		private Rectangle endTimeRect;
		private Point positionLocation;
		private Point positionTextOffset;
		private Point stateLocation;
		private Point stateTextOffset;
		private Size positionTextSize;
		private Size stateTextSize;
		private int tickTop;
		private int progressTop;
		private int cursorTop;
		private int cursorX;
		private TimeSpan zeroDuration;
		private bool imageProgressBrushIsDisposable;
		private bool imageIntervalIsDisposable;
		private bool imageCursorIsDisposable;
		private bool imageTickIsDisposable;
		private bool imageStateIsDisposable;
		private bool imagePositionIsDisposable;
		private bool imageBackgroundIsDisposable;

		public GalrozaTimeShift(IContainer container) : this() => container.Add(this);

        protected override void Dispose(bool disposing)
        { // dispose of images
            if (disposing)
            {
                ControlsHelper.DisposeImage(progressBrush, ref imageProgressBrushIsDisposable);
                ControlsHelper.DisposeImage(interval, ref imageIntervalIsDisposable);
                ControlsHelper.DisposeImage(cursor, ref imageCursorIsDisposable);
                ControlsHelper.DisposeImage(tick, ref imageTickIsDisposable);
                ControlsHelper.DisposeImage(state, ref imageStateIsDisposable);
                ControlsHelper.DisposeImage(position, ref imagePositionIsDisposable);
                ControlsHelper.DisposeImage(BackgroundImage, ref imageBackgroundIsDisposable);
            }
            base.Dispose(disposing);
        }

        public override System.Drawing.Image BackgroundImage 
        {
            get { return base.BackgroundImage; }
            set 
            {
                // The old background is disposed only if the control owns it, which is tracked by
                // the flag.
                ControlsHelper.DisposeImage(this.BackgroundImage, ref imageBackgroundIsDisposable);
                base.BackgroundImage = value;
            }
        }

		/// <summary>
		/// If false overrides the Transparency property setting to 0.
		/// </summary>
		/// <value></value>
		[Browsable(true)]
		[Category("Skin Controls")]
		[DefaultValue(true)]
		public override bool OsdVisible
		{
			get
			{
				return base.OsdVisible;
			}
			set
			{
				// Hiding the control forces the text alpha to 0. Refresh repaints the control at
				// once, before skipPainting turns painting off, so the hidden state gets drawn
				// once.
				foregroundTransparency = value ? 1 : 0;
				base.OsdVisible = value;
				// repaint once when the skin is hidden
				if (!value) Refresh(); 
				skipPainting = !value;
			}
		}

		/// <summary>
		/// Raised when the user moves the position; passes the start time, the maximum duration and the new position.
		/// </summary>
		public event TimeShiftPositionChangedEventHandler PositionChanged;

		/// <summary>
		/// When true the position and state images may be drawn outside the interval bounds.
		/// </summary>
		public bool AllowOverlapping
		{
			get{return allowOverlapping;}
			set{ allowOverlapping = value;this.Invalidate();}
		}

		/// <summary>
		/// When true the user can set the position by clicking or dragging within the interval with the mouse.
		/// </summary>
		[DefaultValue(false)]
		[Category("Skin Controls")]
		public bool Interactive
		{
			get{return interactive;}
			set
			{
				if(interactive!=value)
				{
					interactive = value;
					// Changing the mode cancels any drag that was in progress, so a drag begun
					// before the change cannot go on moving the position.
					mouseDown=false;
				}
			}
		}

		/// <summary>
		/// Text used to describe the state of the video to be displayed at the begining of the Time Shift control.
		/// </summary>
		[DefaultValue("")]
		[Category("Skin Controls")]
		public string Channel
		{
			get{return info;}
			set{info=value;this.Invalidate();}
		}

		/// <summary>
		/// Like most osd components of a skin. It can be disabled.
		/// </summary>
		public bool InfoVisible
		{
			get{return infoVisible;}
			set{infoVisible=value;this.Invalidate();}
		}

		/// <summary>
		/// To move the location of the text
		/// set the Rect (1,1,120,40)
		/// </summary>
		public System.Drawing.Rectangle InfoBounds
		{
			get{return infoRect;}
			set{infoRect=value;this.Invalidate();}
		}

		/// <summary>
		/// Color used to represent the Channel text info property.
		/// </summary>
		[Category("Skin Controls")]
		[DefaultValue(typeof(System.Drawing.Color),"Black")]
		public System.Drawing.Color ChannelColor
		{
			get{return infoColor;}
			set{infoColor = value;this.Invalidate();}
		}

		/// <summary>
		/// Cursor position when the position is moved with a Remote Control
		/// </summary>
		[Category("Skin Controls")]
        public TimeSpan CurrentDuration
		{
			get { return this.currentDuration; }
			set 
			{
				// The value is clamped to the range zero to MaxDuration. The clamp is checked
				// against the maximum set at this moment, so MaxDuration should be set first.
				if ( value < zeroDuration)
				{
					value = zeroDuration;
				}
				else if (value > maxDuration)
				{
					value = maxDuration;
				}
				this.currentDuration = value;
				this.Invalidate();
			}
		}

		[Category("Skin Controls")]
		public DateTime StartTime
		{
			get{ return startTime; }
			set 
			{
				this.startTime = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// If true the maximum start time will show.
		/// </summary>
		public bool StartTimeVisible
		{
			get{return startTimeVisible;}
			set{startTimeVisible=value;this.Invalidate();}
		}

		public System.Drawing.Rectangle StartTimeBounds
		{
			get{return startTimeRect;}
			set{startTimeRect = value;this.Invalidate();}
		}

		[DefaultValue(typeof(System.Drawing.Color),"Black")]
		[Category("Skin Controls")]
		public System.Drawing.Color StartTimeColor
		{
			get{return startTimeColor;}
			set{startTimeColor=value;this.Invalidate();}
		}


		[Category("Skin Controls")]
        public TimeSpan MaxDuration
		{
			get { return maxDuration; }
			set 
			{
				if ( value < zeroDuration)
				{
					value = zeroDuration;
				}
				else if (value < currentDuration )
				{
					currentDuration = value;
				}
				maxDuration = value;
				// One interval always spans the whole maximum duration. The tick count and the
				// seconds-per-pixel both come from this value.
				secondsPerInterval = maxDuration.TotalSeconds;
				this.Invalidate();
			}
		}

		public bool EndTimeVisible
		{
			get{return endTimeVisible;}
			set{endTimeVisible=value;this.Invalidate();}
		}

		public System.Drawing.Rectangle EndTimeBounds
		{
			get{return endTimeRect;}
			set{endTimeRect = value;this.Invalidate();}
		}

		[DefaultValue(typeof(System.Drawing.Color),"Black")]
		[Category("Skin Controls")]
		public System.Drawing.Color EndTimeColor
		{
			get	{return endTimeColor;}
			set{endTimeColor=value; this.Invalidate();}
		}

		public int TickTop
		{
			get{return tickTop;}
			set{tickTop=value;this.Invalidate();}
		}
	
		public System.Drawing.Point PositionImageLocation
		{
			get{return positionLocation;}
			set{positionLocation=value;this.Invalidate();}
		}
		/// <summary>
		/// If cursor Position is direct location move with cursor.
		/// </summary>
		public bool PositionGoesWithCursor
		{
			get{return positionGoesWithCursor;}
			set{positionGoesWithCursor = value;this.Invalidate();}
		}

		public System.Drawing.Point PositionTextOffset
		{
			get{return this.positionTextOffset;}
			set{positionTextOffset=value;this.Invalidate();}
		}

		public System.Drawing.Color PositionTextColor
		{
			get{return this.positionTextColor;}
			set{positionTextColor=value;this.Invalidate();}
		}

		public System.Drawing.Size PositionTextSize
		{
			get{return this.positionTextSize;}
			set{this.positionTextSize=value;this.Invalidate();}
		}

		public int ProgressTop
		{
			get{ return progressTop; }
			set{ progressTop = value;this.Invalidate(); }
		}

		public System.Drawing.Image ProgressBrush
		{
			get{ return progressBrush; }
			set 
			{ 
				ControlsHelper.DisposeImage(progressBrush, ref imageProgressBrushIsDisposable);
				progressBrush=value;this.Invalidate();
			}
		}

		/// <summary>
		/// The visual interval that will represent the live or Timeshift portion of the video to position within.
		/// </summary>
		[Category("Skin Controls")]
		public System.Drawing.Image IntervalImage
		{
			get{ return interval; }
			set 
            {
                if (value == null) throw new System.ArgumentNullException();
                ControlsHelper.DisposeImage(interval, ref imageIntervalIsDisposable);
                interval = value;
                Invalidate();
            }
		}

		/// <summary>
		/// Represents the area of the IntervalImage that is aligned with the start stop times.
		/// </summary>
		public System.Drawing.Rectangle IntervalBounds
		{
			get{ return intervalBounds; }
			set 
			{
				this.intervalBounds = value; 
				// The ratios have to be updated first so that intervalRect is refreshed before the
				// next paint uses it.
				UpdateRatios();
				UpdateCursorIncrementRatio();
				this.Invalidate();
			}
		}

		/// <summary>
		/// Position cursor. Shows the current Position time relative to the interval width.
		/// </summary>
		[Category("Skin Controls")]
		public System.Drawing.Image CursorImage
		{
            get { return cursor; }
			set 
            {
                if (value == null) throw new System.ArgumentNullException();
                ControlsHelper.DisposeImage(cursor, ref imageCursorIsDisposable);
                cursor = value;
                UpdateCursorIncrementRatio();
                Invalidate();
            }
		}
		/// <summary>
		/// Top of the time in relation to the Interval Bounds.
		/// </summary>
		public int CursorTop
		{
			get{return cursorTop;}
			set{cursorTop=value;this.Invalidate();}
		}

		/// <summary>
		/// Visual used to represent the beginning time and stop time aligned with interval start and stop.
		/// </summary>
		[Category("Skin Controls")]
		public System.Drawing.Image TickImage
		{
			get{ return tick; }
			set 
            {
                if (value == null) throw new System.ArgumentNullException();
                ControlsHelper.DisposeImage(tick, ref imageTickIsDisposable);
                tick = value;
                Invalidate();
            }
		}
		
		[Category("Skin Controls")]
		[DefaultValue(1.0f)]
		public float ForegroundTransparency
		{
			get{ return foregroundTransparency; }
			set{ foregroundTransparency = value;this.Invalidate(); }
		}
		
		/// <summary>
		/// When the cursor is no longer at the beginning of the stream this indicator will appear adjacent 
		/// to the cursor.
		/// </summary>
		[Category("Skin Controls")]
		public System.Drawing.Image StateImage
		{
			get{ return state; }
			set
            {
                if (value == null) throw new System.ArgumentNullException();
                ControlsHelper.DisposeImage(state, ref imageStateIsDisposable);
                state = value;
                this.Invalidate();
            }
		}

		public System.Drawing.Point StateLocation
		{
			get{return stateLocation;}
			set{ stateLocation = value; this.Invalidate(); }
		}

		public bool StateGoesWithCursor
		{
			get{return stateGoesWithCursor;}
			set{stateGoesWithCursor = value;this.Invalidate();}
		}

		public System.Drawing.Point StateTextOffset
		{
			get{return this.stateTextOffset;}
			set{stateTextOffset=value;this.Invalidate();}
		}

		public System.Drawing.Color StateTextColor
		{
			get{return this.stateTextColor;}
			set{stateTextColor = value; this.Invalidate();}
		}

		public System.Drawing.Size StateTextSize
		{
			get{return this.stateTextSize;}
			set{stateTextSize=value;this.Invalidate();}
		}

		[Category("Skin Controls")]
		public System.Drawing.Image PositionImage
		{
			get{ return position; }
			set
            {
                if (value == null) throw new System.ArgumentNullException();
                ControlsHelper.DisposeImage(position, ref imagePositionIsDisposable);
                position = value;
                Invalidate();
            }
		}

		/// <summary>
		/// Determines which time periods the tick image should stamp itself.
		/// </summary>
		[Category("Skin Controls")]
		[DefaultValue(Elreno.Spezi.Controls.TimeShift.TickInterval.EveryHour)]
		public Elreno.Spezi.Controls.TimeShift.TickInterval TickInterval
		{
			get{ return tickInterval; }
			set{ tickInterval = value;this.Invalidate(); }
		}
		
		[Category("Skin Controls")]
		[DefaultValue(">>")]
		public string StateText
		{
			get{ return stateText; }
			set{ stateText = value;this.Invalidate();}
		}

		/// <summary>
		/// Indicates how long the user has seeked in TimeShiftInterval
		/// </summary>
		public System.TimeSpan SeekIntervalLength
		{
			get{return seekIntervalLength;}
			// The seek length is capped at MaxDuration. It is not recapped if MaxDuration later
			// shrinks.
			set{ if(value>maxDuration)value=maxDuration; seekIntervalLength=value;this.Invalidate(); }
		}
		/// <summary>
		/// StartTime + CurrentDuration
		/// </summary>
		public DateTime PositionTime
		{
			get
			{
				return StartTimeOffset(currentDuration);
			}
		}

		public DateTime EndTime
		{
			get
			{
				return StartTimeOffset(maxDuration);
			}
		}

		/// <summary>
		/// Format used to represent the StartTime and Endtime of the interval.
		/// </summary>
		public string TimeFormat
		{
			get{ return timeFormat; }
			set{ timeFormat = value;this.Invalidate(); }
		}

		/// <summary>
		/// Position time text.
		/// </summary>
		public string CurrentPositionTimeFormat
		{
			get{return currentPositionTimeFormat;}
			set{ currentPositionTimeFormat = value;this.Invalidate(); }
		}
		/// <summary>
		/// Sets the state image back
		/// </summary>
		void ResetStateImage() {
			state=ControlsHelper.LoadBitmap("timeShiftPlay.png");
			UpdateNewParams();
		}
		/// <summary>
		/// Sets the position image back
		/// </summary>
		void ResetPositionImage()
		{
			position=ControlsHelper.LoadBitmap("timeShiftCurrentTime.png");
			UpdateNewParams();
		}
		/// <summary>
		/// Sets the background image
		/// </summary>
		private void ResetBackgroundImage()
		{
			base.BackgroundImage = ControlsHelper.LoadBitmap("timeShiftBackground.png");
			UpdateNewParams();
		}
		/// <summary>
		/// Sets the interval image
		/// </summary>
		private void ResetIntervalImage()
		{
			interval = ControlsHelper.LoadBitmap("timeShiftInterval.png");
			UpdateNewParams();
		}
		/// <summary>
		/// Sets the cursor image
		/// </summary>
		private void ResetCursorImage()
		{
			cursor = ControlsHelper.LoadBitmap("timeShiftCursor.png");
			UpdateNewParams();
		}
		/// <summary>
		/// Sets the tick image
		/// </summary>
		private void ResetTickImage()
		{
			tick = ControlsHelper.LoadBitmap("timeShiftTick.png");
			UpdateNewParams();
		}

        /// <summary>
        /// The background is drawn in OnPaint
        /// </summary>
        /// <param name="pevent"></param>
		protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs pevent){} // no draw

        /// <summary>
        /// Draw
        /// </summary>
        /// <param name="e"></param>
		protected override void OnPaint(PaintEventArgs e)
		{
			if(skipPainting)return;
			// pre
			e=PrePaint(e);
			// PrePaint may return null to cancel the paint, in which case nothing is drawn.
			if(e==null)return;

			DrawBackground(e);
			
			// A single ImageAttributes object carries the control's alpha for every image drawn in
			// this paint pass, and it is disposed after the last draw.
			ImageAttributes attr = ControlsHelper.GetAttrForAlpha((float)this.Transparency);
			long duration = currentDuration.Ticks;
			long maxDuration = this.maxDuration.Ticks;
			if(duration < 0)duration=0;
			if(maxDuration <=0)maxDuration=1;
			// Cursor x = interval left + (current / max) × interval width × cursorIncrementRatio.
			// A max of zero or less becomes one tick so the division cannot fail. Example: current
			// 30 min, max 60 min, interval width 400 px, ratio 0.9 gives 400 × 0.5 × 0.9 = 180 px
			// from the interval left.
			cursorX = intervalRect.X+ (int)((duration * intervalRect.Width  / maxDuration) *cursorIncrementRatio);
			
			DrawInterval(e,attr);
			DrawProgress(e,attr);
			DrawInfo(e);
			DrawTicks(e,attr);
			DrawStartAndStop(e);
			DrawCursor(e,attr);
			DrawPosition(e,attr);
			DrawState(e,attr);
			attr.Dispose();
			PostPaint(e);
		}

		private void DrawInterval(PaintEventArgs e,ImageAttributes attr)
		{
			e.Graphics.DrawImage(interval,intervalRect,0,0,interval.Width,interval.Height,GraphicsUnit.Pixel,attr);
		}
		private void DrawInfo(PaintEventArgs e)
		{
			if(!infoVisible)return;
			tm.CaptionStretchMode = GalrozaTextStretchModes.FitHeightToRect;
			using (Brush custom=new SolidBrush(Color.FromArgb((int)Math.Round(255 *foregroundTransparency),infoColor)))
			{
                tm.DoPaint(e.Graphics, custom, info, this.Font, GetScaledRectangle(infoRect),false);
			}
		}
		private void DrawTicks(PaintEventArgs e , ImageAttributes attr)
		{
			int numDividers=0;
			if(tickInterval!=0)
			{
				// The tick count is the interval length divided by the tick period in minutes,
				// rounded up. Example: 150 minutes with hourly ticks gives ceil(9000 / 3600) = 3
				// dividers, so three ticks are spaced a third of the width apart and a fourth is
				// drawn at the end.
				numDividers=(int)Math.Ceiling(secondsPerInterval/((int)tickInterval*60f));
			}
			if(numDividers==0)return;
			Rectangle rect = new Rectangle(intervalRect.X,(int)(tickTop*heightRatio),(int)Math.Round(widthRatio *tick.Width) ,(int)Math.Round(heightRatio *tick.Height));

			double start=intervalRect.X;
			double div=(double)intervalRect.Width/(double)numDividers;
			e.Graphics.DrawImage(tick,rect,0,0,tick.Width,tick.Height,GraphicsUnit.Pixel,attr);
			for(int i=1;i<numDividers;++i)
			{
				start=start+div;
				rect.X=(int)start;
				e.Graphics.DrawImage(tick,rect,0,0,tick.Width,tick.Height,GraphicsUnit.Pixel,attr);
			}
			// The last tick is aligned so its right edge meets the interval's right edge, whatever
			// rounding the loop built up.
			rect.X=intervalRect.X+intervalRect.Width-rect.Width; // end
			e.Graphics.DrawImage(tick,rect,0,0,tick.Width,tick.Height,GraphicsUnit.Pixel,attr);
		}

		private void DrawProgress(PaintEventArgs e , ImageAttributes attr)
		{
			// With no progress image nothing is drawn, and a zero ratio would make the division
			// below fail.
			if(progressBrush==null || cursorIncrementRatio==0)return;
			int progressWidth;
			
			if(seekIntervalLength == TimeSpan.MinValue)
			{ 
				// Dividing by cursorIncrementRatio undoes the cursor scaling, so the progress bar
				// reaches the true time position and not the cursor's left edge. The early return
				// above keeps this division from ever using a ratio of zero.
				progressWidth=(int)(((cursorX-intervalRect.X)/cursorIncrementRatio));
			}
			else
			{
				// When a seek interval is set, the bar shows that length converted to pixels
				// rather than the cursor position.
				progressWidth=(int)(seekIntervalLength.TotalSeconds/secondsPerPixel);
			}
			Rectangle progressBrushRect = new Rectangle(intervalRect.X+1,(int)(progressTop*heightRatio),progressWidth,(int)(progressBrush.Height*heightRatio));
			Brush custom;
			// At full opacity the attributes are left out of the texture brush, since they would
			// change nothing.
			if(this.Transparency == 1.0)
			{
				custom=new TextureBrush(progressBrush);
			}
			else
			{
				custom=new TextureBrush(progressBrush,new Rectangle(new Point(0,0),progressBrush.Size),attr);
			}
			e.Graphics.FillRectangle(custom,progressBrushRect);
			custom.Dispose();
		}

		private System.Drawing.Rectangle GetScaledRectangle(System.Drawing.Rectangle anUnscaledRect)
		{
			return new Rectangle((int)(anUnscaledRect.X*widthRatio),(int)(anUnscaledRect.Y*heightRatio),(int)(anUnscaledRect.Width*widthRatio),(int)(anUnscaledRect.Height*heightRatio));
		}

		private void DrawTextInRectangle(System.Drawing.Graphics gfx,string aText, System.Drawing.Color aColor,System.Drawing.Rectangle anUnscaledRect)
		{
			tm.CaptionStretchMode = GalrozaTextStretchModes.StretchToFit;
			using (Brush custom=new SolidBrush(Color.FromArgb((int)Math.Round(255 *foregroundTransparency),aColor)))
			{
                tm.DoPaint(gfx, custom, aText, this.Font, GetScaledRectangle(anUnscaledRect),false);
			}
		}
	
		private void DrawStartAndStop(PaintEventArgs pe)
		{
			if(startTimeVisible)
			{
				DrawTextInRectangle(pe.Graphics,startTime.ToString(timeFormat),startTimeColor,startTimeRect);
			}

			if(endTimeVisible)
			{
				// The end time is StartTime plus MaxDuration, the same value the EndTime property
				// returns.
				DrawTextInRectangle(pe.Graphics,StartTimeOffset(maxDuration).ToString(timeFormat),endTimeColor,endTimeRect);
			}
		}

		private void DrawCursor(PaintEventArgs e, ImageAttributes attr)
		{
			int pWidth= (int)(Math.Round( ( this.cursor.Width * this.widthRatio)));
			int pHeight= (int)Math.Round(( this.cursor.Height * heightRatio)) ;
			Rectangle cursorRect = new Rectangle( cursorX,(int)(this.cursorTop *heightRatio),pWidth,pHeight);
			e.Graphics.DrawImage(cursor,cursorRect,0,0,cursor.Width,cursor.Height,GraphicsUnit.Pixel,attr);
		}
		private Rectangle GetPositionRect()
		{
			Rectangle bounds = GetScaledRectangle(new Rectangle(positionLocation,position.Size));
			// The image's skin location is taken relative to the cursor, so it moves as the cursor
			// moves.
			if(positionGoesWithCursor)
			{
				 // Shift to cursor position
				bounds.X+=cursorX;
				if(!allowOverlapping){
					if((bounds.X < this.intervalRect.X) || (bounds.Right > this.intervalRect.Right))
					{ // out of bounds horizontally while overlapping the interval vertically
						// set rectangle empty; nothing to draw;
						if(((intervalRect.Top < bounds.Bottom) && (bounds.Bottom < intervalRect.Bottom)) ||
							((intervalRect.Top < bounds.Top) && (bounds.Top < intervalRect.Bottom)) ||
							((intervalRect.Top <= bounds.Top) && (bounds.Bottom <= intervalRect.Bottom)) ||
							((bounds.Top < intervalRect.Top) && (intervalRect.Bottom < bounds.Bottom)))
								bounds.Width=0;
					}
				}
			}
			return bounds;
		}

		private void DrawPosition(PaintEventArgs e, ImageAttributes attr)
		{
			string theTime=this.StartTimeOffset(currentDuration).ToString(currentPositionTimeFormat);
			Rectangle rect = GetPositionRect();
			// A zero area means the image was hidden, so neither the image nor its time text is
			// drawn.
			if(rect.Width*rect.Height==0) return;

			using (Brush custom=new System.Drawing.SolidBrush(Color.FromArgb((int)Math.Round(255 *foregroundTransparency),positionTextColor)))
			{
				e.Graphics.DrawImage(position,rect,0,0,position.Width,position.Height,GraphicsUnit.Pixel,attr);
				// The text offset and size are in skin pixels and are scaled like the image,
				// relative to the image's scaled position.
				RectangleF fontBounds= new System.Drawing.RectangleF(rect.X + positionTextOffset.X*this.widthRatio,rect.Y + positionTextOffset.Y*this.heightRatio, positionTextSize.Width*this.widthRatio,positionTextSize.Height*this.heightRatio);
				tm.DoPaint(e.Graphics, custom, theTime, this.Font, Rectangle.Truncate(fontBounds), false);
			}
		}
		private Rectangle GetStateRect()
		{
			// This needs a state image to be set. The null check further down runs only after this
			// has already read the image's size.
			Rectangle bounds = GetScaledRectangle(new Rectangle(this.stateLocation,this.state.Size));
			if(this.stateGoesWithCursor)
			{
				bounds.X+=cursorX;
				// State is off of media or falls outside of control. Since the Controls are limited in size return an empty 
				// rectangle.
				if(!allowOverlapping)
				{
					if((bounds.X < this.intervalRect.X) || (bounds.Right > this.intervalRect.Right))
					{ // out of bounds horizontally while overlapping the interval vertically
						// set rectangle empty; nothing to draw;
						if(((intervalRect.Top < bounds.Bottom) && (bounds.Bottom < intervalRect.Bottom)) ||
							((intervalRect.Top < bounds.Top) && (bounds.Top < intervalRect.Bottom)) ||
							((intervalRect.Top <= bounds.Top) && (bounds.Bottom <= intervalRect.Bottom)) ||
							((bounds.Top < intervalRect.Top) && (intervalRect.Bottom < bounds.Bottom)))
							bounds.Width=0;
					}
				}
			}
			return bounds;
		}

		private void DrawState(PaintEventArgs e, ImageAttributes attr)
		{ 
			// state text could be empty; nothing to display
			if(this.stateText==string.Empty || this.stateText=="")return;
			
			// if state bounds goes out of range of control do not display.
			Rectangle rect=GetStateRect();
			if(rect.Width*rect.Height==0)return;

			// else draw;
			if(state!=null)e.Graphics.DrawImage(state,rect,0,0,state.Width,state.Height,GraphicsUnit.Pixel,attr);
			using(Brush custom =new System.Drawing.SolidBrush(Color.FromArgb((int)Math.Round(255 *foregroundTransparency),stateTextColor)))
			{	

				RectangleF textSize = new System.Drawing.RectangleF();
				textSize.X=(rect.X + stateTextOffset.X*widthRatio);
				textSize.Y=(rect.Y + stateTextOffset.Y*heightRatio);
				textSize.Width=(this.stateTextSize.Width*this.widthRatio);
				textSize.Height=(this.stateTextSize.Height*this.heightRatio);
                tm.DoPaint(e.Graphics, custom, this.stateText, this.Font, Rectangle.Truncate(textSize), false);
			}
		}
		
		/// <summary>
		/// Resize and recalculate rects and ratios when the background Image changes
		/// </summary>
		/// <param name="e"></param>
		protected override void OnBackgroundImageChanged(EventArgs e)
		{
			base.OnBackgroundImageChanged (e);
			// update scaled Rects
			this.UpdateRatios();
		}

		/// <summary>
		/// Recalculates the scaled rects and ratios and repaints.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			this.UpdateRatios();
			this.Invalidate();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if(!interactive)return;
			// A drag starts only with the left button pressed inside the scaled interval
			// rectangle, edges included. The later mouse moves rely on this flag.
			mouseDown = (e.Button == MouseButtons.Left) 
				&& ((e.X >= this.intervalRect.Left) && (e.X <= this.intervalRect.Right)) 
				&& ((e.Y >= this.intervalRect.Top) && !(e.Y > this.intervalRect.Bottom));
			if(mouseDown)SetPositionTimeFromPixels(e.X-intervalRect.Left);
			base.OnMouseDown (e);
		}
		protected override void OnMouseMove(MouseEventArgs e)
		{
			if(!interactive)return;
			if(mouseDown)SetPositionTimeFromPixels(e.X-intervalRect.Left);           
			base.OnMouseMove (e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if(!interactive)return;
			mouseDown=false;
			base.OnMouseUp (e);
		}

		private System.TimeSpan GetMaxPosition()
		{
			// The seek interval only limits the position while the control is interactive and the
			// seek interval is not TimeSpan.MinValue. Otherwise the full duration is the limit.
			if((this.seekIntervalLength == TimeSpan.MinValue)||(!interactive))return maxDuration;
			return seekIntervalLength;
		}

		private void SetPositionTimeFromPixels(int pixels)
		{
			// Positions left of the interval or past its right edge are rejected. Mouse moves
			// while dragging outside the interval therefore do nothing.
			if((pixels>=0)&&(pixels<=intervalRect.Width))
			{
				// Pixels are converted to whole seconds, and any fraction is dropped. Example: 120
				// s per pixel at 100 px gives 12000 s, which is 3 h 20 min.
				TimeSpan newSecs=new System.TimeSpan(0,0,0,(int)((pixels*secondsPerPixel)),0);
				// A position past the allowed maximum is ignored rather than clamped, so dragging
				// beyond the limit leaves the cursor where it last was and raises no event.
				if(newSecs<=GetMaxPosition())
				{
					this.CurrentDuration = newSecs;
					// Fire OnPoistionChange event so that preview can seek to the new position
					if(PositionChanged!=null)PositionChanged(this.StartTime,this.MaxDuration,CurrentDuration);
				}
			}
		}

		private void UpdateRatios()
		{
			if (this.BackgroundImage!=null)
			{
				// With a zero size the ratios would collapse to zero, so the previous ratios are
				// kept instead.
				if(	this.Height==0 ||this.Width==0)return;
				// All skin coordinates are given in background-image pixels and are scaled by
				// these ratios to the current control size.
				heightRatio = ((float)this.Height / (float)this.BackgroundImage.Height );
				widthRatio=((float)Width/(float)this.BackgroundImage.Width);
				// The interval rectangle is kept in control pixels. All mouse hit tests and cursor
				// math use this scaled copy, not IntervalBounds.
				intervalRect = GetScaledRectangle(this.intervalBounds);
			}
		}

		private void UpdateCursorIncrementRatio()
		{
			// With no cursor image or a zero-width interval the ratio falls back to 1, so the
			// cursor spans the full interval width.
			if ((cursor==null) || (intervalBounds.Width==0)){cursorIncrementRatio=1.0f;return;}
			// The cursor's left edge may only move across the interval width minus the cursor
			// width, so the whole cursor stays inside the interval. Example: an interval 400 px
			// wide and a cursor 40 px wide give (400 − 40) / 400 = 0.9.
			cursorIncrementRatio = ((float)intervalBounds.Width -cursor.Width)/intervalBounds.Width;
		}

		private double secondsPerPixel
		{
			get
			{	
				if(intervalRect.Width==0) return 0;
				return secondsPerInterval/intervalRect.Width;
			}
		}

		private DateTime StartTimeOffset(System.TimeSpan anOffset)
		{
			// The result is built from raw ticks, so the DateTimeKind of StartTime is not carried
			// over.
			return new DateTime(startTime.Ticks + anOffset.Ticks);
		}
	}
}

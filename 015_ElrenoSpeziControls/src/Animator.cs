/*
 * Plays a frame sequence on a WinForms control that implements IAnimatedControl by writing each
 * frame into one of its image properties and invalidating it. A Windows Forms timer drives
 * playback. Each tick stops the timer, shows the current frame and steps the index back and forth
 * across the set. It restarts the timer while the mouse is over the control or AlwaysOn is set.
 * Mouse enter, mouse leave and visibility changes start and stop playback, and Setup rewires those
 * handlers whenever Enabled or AlwaysOn changes. Animator4CheckableControls swaps in a second
 * frame set and image targets while the control is checked.
 */
using Elreno.Spezi.Controls;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Elreno.Spezi.Controls
{
	/// <summary>
	/// adds animation support for the control
	/// </summary>
	public class Animator
	{
        /// <summary>
        /// The argument must be both an IAnimatedControl and a Control, because handler wiring and
        /// Invalidate cast it to Control; a null or non-control argument throws.
        /// </summary>
        public Animator(IAnimatedControl aParentControl)
        {
            if ((aParentControl == null) || (!(aParentControl is System.Windows.Forms.Control)))
            {
                throw new Exception("Animator instance created with invalid data!");
            }
            else
            {
                parentControl = aParentControl;
            }

            // An empty array rather than null keeps every Length check and range test valid before
            // any frames are assigned.
            frames = new Image[0];
            currentAnimationFrames = frames;
            defaultFrameDuration = 50;
            animationTimer = new System.Windows.Forms.Timer();
            animationTimer.Interval = defaultFrameDuration;
            animationTimer.Tick += new EventHandler(OnAnimationTimer);
            alwaysOn = false;
            // enabled starts false, so this assignment passes the setter's equality check and runs
            // Setup, which attaches the mouse and visibility handlers; AlwaysOn is false here, so
            // no playback starts yet.
            Enabled = true;
        }

		public virtual void Dispose()
		{
            // Handlers are detached while parentControl is still set, since DettachHandlers needs
            // it to reach the control; clearing it before StopAnimation makes the final
            // ShowCurrentFrame return without touching the control.
            DettachHandlers();

            parentControl = null;

            if (animationTimer != null)
            {
                animationTimer.Tick -= new EventHandler(OnAnimationTimer);
                StopAnimation();

                animationTimer.Dispose();
                animationTimer = null;
            }
        }

        public System.Drawing.Image[] Frames
		{
			get { return frames; }
			set
			{
				// Null is stored as an empty array so playback code can read Length
				// unconditionally; UpdateAnimation then reloads the active set and restarts
				// playback if it is running.
				if (value == null)
				{
                    frames = new Image[0];
                }
				else
				{
					frames = value;
				}

                UpdateAnimation();
            }
		}

        public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                // An unchanged value returns early so Setup does not stop playback and rewire
                // handlers for nothing.
                if (enabled == value)
                { return; }

                enabled = value;
                Setup();
            }
        }

        public bool AlwaysOn
        {
            get
            {
                return alwaysOn;
            }
            set
            {
                if (alwaysOn == value)
                { return; }

                alwaysOn = value;
                Setup();
            }
        }

        [System.ComponentModel.DefaultValue(50)]
        public int DefaultFrameDuration
        {
            get
            {
                return defaultFrameDuration;
            }
            set
            {                
                // Zero or negative durations fall back to 50 ms, so setting -10 stores 50; the
                // value reaches the timer through StartAnimation, which UpdateAnimation calls when
                // hovering or always on.
                if (value <= 0)
                { value = 50; }

                defaultFrameDuration = value;
                UpdateAnimation();
            }
        }

        #region event handlers

        public void OnParentControlVisibleChanged(object sender, EventArgs e)
        {
            Control aControl = sender as Control;
            // On becoming visible, playback starts only if this control is the parent's child
            // under the cursor, with the cursor converted from screen to parent client
            // coordinates; hiding, or having no parent, stops playback and shows frame 0.
            if (aControl.Visible && aControl.Parent != null)
            {
                System.Drawing.Point aMousePoint = aControl.Parent.PointToClient(System.Windows.Forms.Cursor.Position);
                Control foundChild = aControl.Parent.GetChildAtPoint(aMousePoint);

                if (foundChild == aControl)
                { StartAnimation(); }
            }
            else
            {
                StopAnimation();
            }
        }

        public void OnParentControlMouseEnter(object sender, EventArgs e)
        {
            // The flag is set before starting because OnAnimationTimer restarts the timer only
            // while it, or AlwaysOn, is true.
            isMouseOver = true;
            StartAnimation();
        }

        public void OnParentControlMouseLeave(object sender, EventArgs e)
        {
            isMouseOver = false;
            StopAnimation();
        }

        #endregion //event handlers

        #region protected 

        protected virtual void ChangeCurrentFrame(Image currentFrame)
        {
            // Without AlwaysOn, or with AlwaysOn while hovering, the frame goes to ImageMouseOver;
            // with AlwaysOn and no hover it goes to ImageNormal, so the idle look animates too.
            if ((alwaysOn && isMouseOver) || (!alwaysOn))
            { parentControl.ImageMouseOver = currentFrame; }
            else
            { parentControl.ImageNormal = currentFrame; }
        }

        protected virtual void ChangeCurrentAnimationFrames()
        {
            currentAnimationFrames = frames;
        }

        /// <summary>
        /// Restarts playback from frame 0 when the frame set changes while hovering or always on, so the index
        /// never points past the end of a shorter set.
        /// </summary>
        protected void UpdateAnimation()
        {
            // restart animation playback with new frame set
            if (isMouseOver)
            { StopAnimation(); }

            // The set is swapped after stopping, so the stop shows frame 0 of the old set and
            // StartAnimation then restarts the new set at index 0.
            ChangeCurrentAnimationFrames();

            if (isMouseOver || alwaysOn)
            { StartAnimation(); }
        }

        protected bool IsMouseOver
        {
            get
            {
                return isMouseOver;
            }
        }

        #endregion protected

        #region private

        private void AttachHandlers()
        {
			Control aControl = (parentControl as Control);
            if (aControl == null)
            { return; }

            // Attach and detach build equal delegates to the same instance methods, so each -=
            // removes exactly what += added.
            aControl.MouseEnter += new EventHandler(OnParentControlMouseEnter);
            aControl.MouseLeave += new EventHandler(OnParentControlMouseLeave);
            aControl.VisibleChanged += new EventHandler(OnParentControlVisibleChanged);
        }

        private void DettachHandlers()
        {
            Control aControl = (parentControl as Control);
            if (aControl == null)
            { return; }

            aControl.MouseEnter -= new EventHandler(OnParentControlMouseEnter);
            aControl.MouseLeave -= new EventHandler(OnParentControlMouseLeave);
            aControl.VisibleChanged -= new EventHandler(OnParentControlVisibleChanged);
        }

        /// <summary>
        /// Stopping and detaching first lets Setup run repeatedly without stacking duplicate
        /// handlers. With AlwaysOn the timer runs continuously and no mouse handlers are attached;
        /// otherwise handlers are attached only when enabled, so disabling leaves the control
        /// static.
        /// </summary>
        private void Setup()
        {
            StopAnimation();
            DettachHandlers();

            if (alwaysOn)
            {
                StartAnimation();
            }
            else if (enabled)
            {
                AttachHandlers();
            }
        }

        private void StartAnimation()
        {
            if (!enabled)
            { return; }

            // Every start resets to frame 0 moving forward and reapplies the current
            // DefaultFrameDuration to the timer.
            currentFrame = 0;
            animationDirection = 1;
            animationTimer.Interval = defaultFrameDuration;
            animationTimer.Start();
        }

        private void StopAnimation()
        {
            // While enabled and AlwaysOn, stop requests are ignored, so mouse leave or a
            // visibility change cannot halt continuous playback; Setup's own stop is skipped in
            // that state too.
            if (enabled && alwaysOn)
            { return; }

            animationTimer.Stop();
            // Resetting to 0 and showing it leaves the control on the first frame of the current
            // set once playback ends.
            currentFrame = 0;
            ShowCurrentFrame();
        }

        private bool CurrentFrameIsInRange()
        {
            return ((this.currentFrame >= 0) && (this.currentFrame < currentAnimationFrames.Length));
        }

        private void ShowCurrentFrame()
        {
            // An empty set, an index outside it, or a parent cleared by Dispose leaves the control
            // unchanged.
            if (!CurrentFrameIsInRange() || (parentControl == null))
            { return; }

            ChangeCurrentFrame(currentAnimationFrames[currentFrame]);
            (parentControl as Control).Invalidate();
        }

        private void GoToNextFrame()
        {
            // Playback ping-pongs: stepping past either end flips direction and steps back in.
            // With 3 frames the index runs 0,1,2, then 3 is out of range and becomes 2 going back,
            // then 1,0, then -1 flips to 0; shown order is 0,1,2,2,1,0,0,1.
            currentFrame += animationDirection;

            if (!CurrentFrameIsInRange())
            {
                animationDirection *= -1;
                currentFrame += animationDirection;
            }
        }
        private void OnAnimationTimer(object sender, System.EventArgs e)
        {
            // Stopping first means the next interval counts from the end of this tick; the timer
            // restarts only while hovering or AlwaysOn, otherwise playback ends after this frame.
            animationTimer.Stop();

            // With no frames nothing is drawn and the index stays put, but the timer still
            // restarts under the same conditions.
            if (currentAnimationFrames.Length > 0)
            {
                ShowCurrentFrame();
                GoToNextFrame();
            }

            if (isMouseOver || alwaysOn)
            {
                animationTimer.Start();
            }
        }

        #endregion private

        /// <summary>
        /// The set actually played, chosen by ChangeCurrentAnimationFrames; in subclasses it can
        /// differ from frames.
        /// </summary>
        protected Image[] currentAnimationFrames;
        private Image[] frames;
        private System.Windows.Forms.Timer animationTimer;
        /// <summary>
        /// Index into currentAnimationFrames, moved by animationDirection, which is only ever +1 or
        /// -1.
        /// </summary>
        private int currentFrame;
        private int animationDirection;
        private IAnimatedControl parentControl;
        private int defaultFrameDuration;
        private bool enabled;
        private bool isMouseOver;
        private bool alwaysOn;
    }

    /// <summary>
    /// adds animation support for checkable controls (that have ImageChecked...)
    /// </summary>
    public class Animator4CheckableControls : Animator
    {
        #region constructor(s)

        /// <summary>
        /// The base constructor runs before theControl is assigned; its Setup call reaches
        /// ShowCurrentFrame with an empty frame set, so neither override below reads theControl
        /// before this point.
        /// </summary>
        public Animator4CheckableControls(ICheckableAnimatedControl aControl)
            : base(aControl)
        {
            framesChecked = new System.Drawing.Image[0];
            theControl = aControl;
            // Every checked-state change reloads the active frame set through UpdateAnimation.
            theControl.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.OnCheckedChanged);
        }

        #endregion constructor(s)

		#region dispose

		public override void Dispose()
		{
			// Unsubscribes from the control before the base releases the timer and handlers.
			if (theControl != null)
			{
				theControl.CheckedChanged -= new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.OnCheckedChanged);
			}

            base.Dispose();
        }

		#endregion dispose

		#region properties

		public System.Drawing.Image[] FramesChecked
        {
            get { return framesChecked; }
            set
            {
                // Frames used while checked; null becomes an empty array, and the active set is
                // reloaded.
                if (value == null)
                {
                    framesChecked = new Image[0];
                }
                else
                {
                    framesChecked = value;
                }

                UpdateAnimation();
            }
        }

        #endregion properties

        #region protected

        protected override void ChangeCurrentAnimationFrames()
        {
            // A checked control plays framesChecked; otherwise the normal frames apply.
            if (theControl.Checked)
            { currentAnimationFrames = framesChecked; }
            else
            { base.ChangeCurrentAnimationFrames(); }
        }

        protected override void ChangeCurrentFrame(Image currentFrame)
        {
            // Same slot choice as the base, but writes to the checked image properties while
            // checked.
            if (theControl.Checked)
            {
                if ((AlwaysOn && IsMouseOver) || (!AlwaysOn))
                { theControl.ImageCheckedMouseOver = currentFrame; }
                else
                { theControl.ImageChecked = currentFrame; }
            }
            else
            {
                base.ChangeCurrentFrame(currentFrame);
            }
        }

        #endregion protected

        #region event handling

        private void OnCheckedChanged(bool newValue)
        {
            UpdateAnimation();
        }

        #endregion event handling

        /// <summary>
        /// Being private, this overload cannot be called from outside, so external callers must
        /// supply an ICheckableAnimatedControl.
        /// </summary>
        private Animator4CheckableControls(IAnimatedControl aControl) :
            base(aControl) { }

        private ICheckableAnimatedControl theControl;
        private System.Drawing.Image[] framesChecked;
    }
}

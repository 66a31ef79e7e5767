/*
 * Docks one form against the edges of a target form. Move and resize events from both forms go to
 * CheckBounds, which reports overlap through OverlappingStateChanged. They also go to
 * PerformEffect, which snaps the window to a nearby side allowed by SupportedStyle or sets it
 * flush against the target. A change of docked side starts a 300 ms delay that blocks
 * repositioning, but only after Run has been called. A 500 ms timer, restarted by every window
 * move, restores the undocked size once moving stops.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;
using BraviVia.Misc.Windows;
using BraviVia.QUASL;

namespace LORRETOR.UI.FX
{
	/// <summary>
	/// Flags, so SupportedStyle can allow several sides. Each name is the window edge that meets
	/// the target: Top puts the window below the target, Bottom above it, Left to its right and
	/// Right to its left.
	/// </summary>
	[Flags()]
	public enum DockingStyle
	{
		None   = 0x00,
		Top    = 0x01,
		Bottom = 0x02,
		Left   = 0x04,
		Right  = 0x08
	}

	public delegate void OverlappingStateChangedHandler(bool isOverlapping);

	public class DockingFX : IDisposable
	{
		public event OverlappingStateChangedHandler OverlappingStateChanged;

		/// <summary>
		/// Distance in pixels that decides both which side is tested and whether a snap is
		/// accepted.
		/// </summary>
		private const int   MAX_SNAP_PROXIMITY = 30;
		private const int   DOCKING_DELAY      = 300;
		private const int   SET_UNDOCKED_SIZE_DELAY = 500;

		public DockingFX(Form aWindow)
		{
			theWindow = aWindow;
			UndockedSize = aWindow.Size;

			CaptureWindowEvents();
			InitializeTimer();
		}

		public void    Run()
		{
			// Until this is set the DelayOn setter does nothing, so no docking delay runs before
			// Run.
			isInitialzed = true;
			PerformEffect(true);
		}

		public void    PerformEffect(bool forceDocking)
		{
			if (!AreWindowsValid || !IsProcessingAllowed)
				return;

			if (!IsDockable())
				return;

			// The size and location changes below raise Move and Resize events; this flag makes
			// those handlers skip work instead of re-entering.
			inProgress = true;

			if (forceDocking)
				ForceDocking();

			if (!IsDocked && Snap())
			{
				// Snap changed CurrentState, which started the delay; cancelling it here lets the
				// docked bounds apply at once.
				DelayOn = false;
				Messages.ReleaseCapture();
			}

			if (IsDocked)
				SetDockedBounds();
			else
				theWindow.Size = UndockedSize;

			inProgress = false;
		}

		public void Dispose()
		{
			UninitializeTimer();
			ReleaseTargetEvents();
			ReleaseWindowEvents();

			theTarget = null;
			theWindow = null;
		}

		public bool    IsPermanent
		{
			get { return isPermanent; }
			set
			{
				isPermanent = value;
				// Permanent docking pins CurrentState to the supported sides, and IsDocked then
				// reports true whatever the state.
				if (IsPermanent)
					CurrentState = SupportedStyle;
			}
		}

		public bool    IsDocked
		{
			get { return IsPermanent || (CurrentState != DockingStyle.None); }
			set { CurrentState = (value ? SupportedStyle : DockingStyle.None); }
		}

		public bool    CanUndock
		{
			get { return !ApplicationIsMaximized(); }
		}

		public DockingStyle   SupportedStyle
		{
			get { return supportedStyle; }
			set
			{
				supportedStyle = value;
				if (IsPermanent)
					CurrentState = SupportedStyle;
			}
		}

		public Form    DockingTarget
		{
			get { return theTarget; }
			set
			{
				if (null == value)
					ReleaseTargetEvents();

				theTarget = value;
				if (theTarget != null)
				{
					IsOverlapping = ApplicationIsMaximized();
					CaptureTargetEvents();
				}
			}
		}

		public Size    UndockedSize
		{
			get
			{
				// A stored dimension of 0 means none was recorded, so the window's current
				// dimension is returned instead, or 0 with no window.
				Size size = new Size(
					(undockedWidth != 0)  ? undockedWidth  : ((theWindow == null) ? 0 : theWindow.Width),
					(undockedHeight != 0) ? undockedHeight : ((theWindow == null) ? 0 : theWindow.Height));
				return size;
			}
			set
			{
				undockedWidth  = value.Width;
				undockedHeight = value.Height;
			}
		}

		private bool    DelayOn
		{
            get 
            { 
                return delayOn; 
            }

            set
            {
                if (!isInitialzed)
                    return;
				
				delayOn = value;
                if (delayOn)
                {
                    ResetTimer();
                }
                else
                {
                    StopTimer();
                }
			}
		}

		private DockingStyle    CurrentState
		{
			get { return currentState; }
            set
            {
                // Any change of side starts or restarts the delay timer; assigning the same side
                // stops it.
                DelayOn = (currentState != value);
                currentState = value;
            }
		}

		private bool    IsOverlapping
		{
			set
			{
				if (value == isOverlapping)
					return;

				isOverlapping = value;
				if (OverlappingStateChanged == null)
					return;
				
				OverlappingStateChanged(isOverlapping);
			}
		}

		public void    OnWindowMoved(object sender, EventArgs e)
		{
			if (!AreWindowsValid)
				return;

			// Overlap is re-checked even while processing is blocked; only the repositioning is
			// skipped.
			CheckBounds();
			// Each move restarts the 500 ms timer, so the undocked size comes back only after the
			// window has been still that long.
			ResetMovementTimer();
			if (!IsProcessingAllowed)
				return;
			
			PerformEffect(false);
		}

		public void    OnWindowResize(object sender, EventArgs e)
		{
			if (!AreWindowsValid)
				return;
			
			CheckBounds();
			if (!IsProcessingAllowed)
				return;

			if (IsDocked)
				SetDockedBounds();
		}

		public void    OnTargetMoved(object sender, EventArgs e)
		{
			if (!AreWindowsValid)
				return;
			
			CheckBounds();
			if (!IsProcessingAllowed)
				return;

			if (IsDocked)
				SetDockedBounds();
		}

		public void    OnTargetResize(object sender, EventArgs e)
		{
			if (!AreWindowsValid)
				return;
			
			CheckBounds();
			if (!IsProcessingAllowed)
				return;

			// While maximized, the window is put back into its supported docking state.
			if (ApplicationIsMaximized())
				ForceDocking();

			if (IsDocked)
				SetDockedBounds();
		}

		private void    OnDelayTimerTick(object sender, EventArgs e)
		{
			try
			{
				// The delay has expired: processing is allowed again, and one more snap is tried
				// at the window's current position.
				DelayOn = false;
				if (!IsDocked && Snap())
				{
					Messages.ReleaseCapture();
				}
			}
			catch (Exception exc)
			{
				PTrace.WriteLine("Exception " + exc.GetType().ToString() + " in OnDelayTimerTick: " + exc.Message + exc.StackTrace, TraceLevel.Error);
			}
		}

		private void OnMovementTimerTick(object sender, EventArgs e)
		{
			try
			{
				StopMovementTimer();

				if (!IsProcessingAllowed)
					return;
			
				if (IsDocked)
					return;

				theWindow.Size = UndockedSize;
			}
			catch(Exception exc)
			{
				PTrace.WriteLine("Exception " + exc.GetType().ToString() + " in OnMovementTimerTick: " + exc.Message + exc.StackTrace, TraceLevel.Error);
			}
		}

		private bool IsProcessingAllowed
		{
			get { return !DelayOn && !inProgress; }
		}

		private bool AreWindowsValid
		{
			get { return theWindow != null && theTarget != null; }
		}

		private bool ApplicationIsMaximized()
		{
			// WindowStateFX decides this from the main form's size, so its Initialize must have
			// been called.
			return (WindowStateFX.GetInstance().State == FormWindowState.Maximized);
		}

		private bool CantFitToTop()
		{
			return (theTarget.Location.Y < theWindow.Height);
		}

		private bool CantFitToBottom()
		{			
			// Space below the target on the primary monitor: 1080 - 600 - 400 = 80 is too little
			// for a 150-high window.
			return ((SystemInformation.PrimaryMonitorSize.Height - theTarget.Location.Y - theTarget.Height) < theWindow.Height);
		}

		private void SetDockedBounds()
		{
			Size  windowSize = theWindow.Size;
			Point pt         = theTarget.Location;

			// Only single sides have cases; a combined value keeps the size but moves the window
			// onto the target's top-left corner.
			switch (CurrentState)
			{
				case DockingStyle.Bottom:
					windowSize.Width = theTarget.Width;
					// Bottom puts the window above the target, or 4 pixels inside its top when
					// maximized. A target at Y 50 with a 100-high window gives -50, so the window
					// goes to the target's top and overlap is reported.
					pt.Y -= windowSize.Height;
					if (ApplicationIsMaximized())
						pt.Y += (windowSize.Height + 4);
					else if (CantFitToTop())
					{
						pt.Y += windowSize.Height;
						IsOverlapping = true;
					}
					break;
				case DockingStyle.Top:
					windowSize.Width = theTarget.Width;
					// Top puts the window below the target, or inside its bottom edge when
					// maximized. If that runs off the primary monitor, it is pinned to the screen
					// bottom (1080 - 150 = 930) and overlap is reported.
					pt.Y += theTarget.Height;
					if (ApplicationIsMaximized())
						pt.Y -= windowSize.Height;
					else if (CantFitToBottom())
					{
						pt.Y = SystemInformation.PrimaryMonitorSize.Height - theWindow.Height;
						IsOverlapping = true;
					}
					break;
				case DockingStyle.Left:
					windowSize.Height = theTarget.Height;
					// Left puts the window at the target's right edge and Right against its left
					// edge; when maximized each moves inside the target. Neither side checks for
					// room.
					pt.X += theTarget.Width;
					if (ApplicationIsMaximized())
						pt.X -= windowSize.Width;
					break;
				case DockingStyle.Right:
					windowSize.Height = theTarget.Height;
					if (!ApplicationIsMaximized())
						pt.X -= windowSize.Width;
					break;
			}

			theWindow.Size  = windowSize;
			theWindow.Location = pt;
		}

		private bool IsDockable()
		{
			return (SupportedStyle != DockingStyle.None);
		}


		private void ForceDocking()
		{
			CurrentState = SupportedStyle;
		}

		private void CheckBounds()
		{
			// These are strict interval tests, so touching edges are not overlap; both axes must
			// intersect unless the application is maximized.
			bool xIntersects = ((theWindow.Left < theTarget.Left + theTarget.Width) && (theTarget.Left < theWindow.Left + theWindow.Width)) ||
							   ((theTarget.Left < theWindow.Left + theWindow.Width) && (theWindow.Left < theTarget.Left + theTarget.Width));

			bool yIntersects = ((theWindow.Top < theTarget.Top + theTarget.Height) && (theTarget.Top < theWindow.Top + theWindow.Height)) ||
							   ((theTarget.Top < theWindow.Top + theWindow.Height) && (theWindow.Top < theTarget.Top + theTarget.Height));

			IsOverlapping = ApplicationIsMaximized() || (xIntersects && yIntersects);
		}


		private bool Snap()
		{
			// Each flag means the window lies past that target edge by more than
			// MAX_SNAP_PROXIMITY. With target top 100 and height 400, a window top of 510 exceeds
			// 470 and sets topIsTooFar.
			bool topIsTooFar    = theWindow.Top > theTarget.Top + theTarget.Height - MAX_SNAP_PROXIMITY;
			bool bottomIsTooFar = theWindow.Top + theWindow.Height < theTarget.Top + MAX_SNAP_PROXIMITY;
			bool leftIsTooFar   = theWindow.Left > theTarget.Left + theTarget.Width - MAX_SNAP_PROXIMITY;
			bool rightIsTooFar  = theWindow.Left + theWindow.Width < theTarget.Left + MAX_SNAP_PROXIMITY;

			// A vertical snap is tried only while the horizontal spans overlap, and a horizontal
			// one only while the vertical spans do. The result of the first side that applies is
			// returned, testing top before bottom and left before right.
			if (!rightIsTooFar && !leftIsTooFar)
			{
				if (topIsTooFar)   // we're checking the windows one side at a time
					return SnapByTop(theTarget.DesktopBounds);
				if (bottomIsTooFar)
					return SnapByBottom(theTarget.DesktopBounds);
			}

			if (!bottomIsTooFar && !topIsTooFar)
			{
				if (leftIsTooFar)
					return SnapByLeft(theTarget.DesktopBounds);
				if (rightIsTooFar)
					return SnapByRight(theTarget.DesktopBounds);
			}
		
			return false;
		}

		private bool SnapByTop(Rectangle parentRect)
		{
			if ((SupportedStyle & DockingStyle.Top) == 0)
				return false;

			// Continuing the example: target bottom 500 and window top 510 differ by 10 and snap,
			// while a window top of 540 differs by 40 and does not.
			if (Math.Abs((parentRect.Top + parentRect.Height) - theWindow.Top) > MAX_SNAP_PROXIMITY) 
				return false;

			CurrentState = DockingStyle.Top;
			return true;
		}

		private bool SnapByBottom(Rectangle parentRect)
		{
			if ((SupportedStyle & DockingStyle.Bottom) == 0) 
				return false;

			if (Math.Abs((theWindow.Top + theWindow.Height) - parentRect.Top) > MAX_SNAP_PROXIMITY)
				return false;
		
			CurrentState = DockingStyle.Bottom;
			return true;
		}

		private bool SnapByLeft(Rectangle parentRect)
		{
			if ((SupportedStyle & DockingStyle.Left) == 0) 
				return false;
		
			if (Math.Abs((parentRect.Left + parentRect.Width) - theWindow.Left) > MAX_SNAP_PROXIMITY)
				return false;

			CurrentState = DockingStyle.Left;
			return true;
		}

		private bool SnapByRight(Rectangle parentRect)
		{
			if ((SupportedStyle & DockingStyle.Right) == 0)
				return false;
		
			if (Math.Abs((theWindow.Left + theWindow.Width) - parentRect.Left) > MAX_SNAP_PROXIMITY)
				return false;
			
			CurrentState = DockingStyle.Right;
			return true;
		}

		private void ResetTimer()
		{
			StopTimer();
			delayTimer.Start();
		}

		private void StopTimer()
		{
			if (delayTimer.Enabled)
				delayTimer.Stop();
		}

		private void ResetMovementTimer()
		{
			if (movementTimer == null)
			{
				movementTimer = new Timer();
				movementTimer.Interval = SET_UNDOCKED_SIZE_DELAY;
				movementTimer.Tick += new EventHandler(OnMovementTimerTick);
			}
			else
				StopMovementTimer();
			movementTimer.Start();
		}

		private void StopMovementTimer()
		{
			if (movementTimer.Enabled)
				movementTimer.Stop();
		}

		private void InitializeTimer()
		{
			delayTimer = new Timer();
			delayTimer.Interval = DOCKING_DELAY;
			delayTimer.Tick += new EventHandler(OnDelayTimerTick);
		}

		private void UninitializeTimer()
		{
			if (delayTimer.Enabled)
				delayTimer.Stop();
			delayTimer.Tick -= new EventHandler(this.OnDelayTimerTick);
			delayTimer.Dispose();
		}

		private void CaptureTargetEvents()
		{
			if (theTarget == null) return;
			theTarget.Resize         += new EventHandler(OnTargetResize);
			theTarget.LocationChanged += new EventHandler(OnTargetMoved);
		}

		private void ReleaseTargetEvents()
		{
			if (theTarget == null) return;
			theTarget.Resize         -= new EventHandler(OnTargetResize);
			theTarget.LocationChanged -= new EventHandler(OnTargetMoved);
		}

		private void CaptureWindowEvents()
		{
			if (theWindow == null) return;
			theWindow.LocationChanged += new EventHandler(OnWindowMoved);
			theWindow.Resize         += new EventHandler(OnWindowResize);
		}

		private void ReleaseWindowEvents()
		{
			if (theWindow == null) return;
			theWindow.LocationChanged -= new EventHandler(OnWindowMoved);
			theWindow.Resize         -= new EventHandler(OnWindowResize);
		}

		private DockingStyle   supportedStyle = DockingStyle.None;
		private DockingStyle   currentState   = DockingStyle.None;

		private bool    delayOn      = false;
		private bool    isPermanent  = false;
		private bool    inProgress   = false;
		private bool    isOverlapping = false;
		private int     undockedHeight = 0;
		private int     undockedWidth  = 0;

		private Form    theWindow = null;
		private Form    theTarget = null;
		private Timer   delayTimer = null;
		private Timer   movementTimer = null;
		private bool    isInitialzed = false;
	}
}

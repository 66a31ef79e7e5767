using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Runtime.CompilerServices;

using BraviVia.Misc.Windows;

using LORRETOR.Logging;
using LORRETOR.UI.Forms;
using LORRETOR.Typedefs;

namespace LORRETOR.UI.Main
{
	/// <summary>
	/// Watches every message in the application's queue for mouse activity. After a period without
	/// mouse use it hides the cursor and raises MouseIdle. Any registered semaphor can veto the
	/// hiding.
	/// </summary>
	internal class MouseMessageFilter : IMessageFilter
	{
		/// <summary>
		/// Inclusive upper bound of the mouse message range tested in PreFilterMessage.
		/// </summary>
		private const int WM_MOUSELAST = 0x020A;

		public event MouseActivityHandler MouseActivity;
		public event MouseActivityHandler MouseIdle;
		public event DisplayContextMenuHandler DisplayContextMenu; 
		/// <summary>
		/// Read only when Start creates the timer, so changing it later has no effect on a running
		/// timer.
		/// </summary>
		private int inactivityTimerInterval = 3000;	// 3 seconds
		private bool isCursorVisible;
		private Point currentPosition;
		private Timer mouseInactivityTimer;
		/// <summary>
		/// While nonzero, each tick returns before hiding anything or raising MouseIdle.
		/// </summary>
		private int suspendedInactivityTimer = 0;
		/// <summary>
		/// Any entry that refuses blocks hiding; an empty list always allows it.
		/// </summary>
		private ArrayList cursorVisibilitySemaphor;
		private ArrayList paletteVisibilitySemaphor;
		#region Constructor, start and destructor

		public MouseMessageFilter(bool hideMouseCursor)
		{
			// Set to true first so the setter sees a change and really calls Cursor.Hide;
			// otherwise it would return early.
			isCursorVisible = true;
			if(hideMouseCursor)
			{			
				this.CursorVisible = false;
			}
			cursorVisibilitySemaphor = new ArrayList();
			paletteVisibilitySemaphor = new ArrayList();
		}

		#endregion

		#region Public methods

		public void Start()
		{
			// The timer exists only after this call. Before it, restarts do nothing and no idle
			// handling happens.
			InitializeMouseInactivityTimer();
		}

		/// <summary>
		/// Reset the inactivity timer (without show cursor if hidden).
		/// </summary>
		public void ResetInactivityTimer() 
		{
			RestartMouseInactivityTimer();
		}

		/// <summary>
		/// Add a CursorVisibilitySemaphor object to the list of cursor visibility semaphors.
		/// </summary>
		/// <param name="cursorVisibilitySemaphor">The CursorVisibilitySemaphor object to add.</param>
		public void AddCursorVisibilitySemaphor(ICursorVisibilitySemaphor cursorVisibilitySemaphor)
		{
			if(cursorVisibilitySemaphor == null)
			{
				return;
			}
			this.cursorVisibilitySemaphor.Add(cursorVisibilitySemaphor);
		}

		/// <summary>
		/// Add a PaletteVisibilitySemaphor object to the list of palette visibility semaphors.
		/// </summary>
		/// <param name="paletteVisibilitySemaphor">The PaletteVisibilitySemaphor object to add.</param>
		public void AddPaletteVisibilitySemaphor(IPaletteVisibilitySemaphor paletteVisibilitySemaphor)
		{
			if(paletteVisibilitySemaphor == null)
			{
				return;
			}
			this.paletteVisibilitySemaphor.Add(paletteVisibilitySemaphor);
		}


		/// <summary>
		/// Remove a CursorVisibilitySemaphor object from the list of cursor visibility semaphors.
		/// </summary>
		/// <param name="cursorVisibilitySemaphor">The CursorVisibilitySemaphor object to remove.</param>
		public void RemoveCursorVisibilitySemaphor(ICursorVisibilitySemaphor cursorVisibilitySemaphor)
		{
			// Restarting gives a full interval after the veto is gone, instead of hiding on the
			// very next tick. An object not in the list is simply not removed.
			RestartMouseInactivityTimer();
			this.cursorVisibilitySemaphor.Remove(cursorVisibilitySemaphor);
		}

		/// <summary>
		/// Remove a PaletteVisibilitySemaphor object from the list of palette visibility semaphors.
		/// </summary>
		/// <param name="paletteVisibilitySemaphor">The PaletteVisibilitySemaphor object to remove.</param>
		public void RemovePaletteVisibilitySemaphor(IPaletteVisibilitySemaphor paletteVisibilitySemaphor)
		{
			RestartMouseInactivityTimer();
			this.paletteVisibilitySemaphor.Remove(paletteVisibilitySemaphor);
		}

		public bool CursorVisible
		{
			get
			{
				return isCursorVisible;
			}
			set
			{
				// Stored on every set, even without a change, so a later mouse-move at the same
				// spot is not taken as activity.
				StoreCursorProperties();
				if(value == isCursorVisible)
				{
					return;
				}
				isCursorVisible = value;
				if(isCursorVisible)
				{
					Cursor.Show();
				}
				else
				{
					Cursor.Hide();
				}
			}
		}


		#endregion

		#region Internal implementation


		/// <summary>
		/// Implements IMessageFilter.PreFilterMessage() 
		/// </summary>
		/// <param name="m">The windows message.</param>
		/// <returns>Always false.</returns>
		public bool PreFilterMessage(ref Message m) 
		{
			if(m.Msg >= Win32.WM_MOUSEFIRST && m.Msg <= WM_MOUSELAST)
			{
				// A move message counts only if the position differs from the stored one. Clicks,
				// wheel and other mouse messages always count.
				if((m.Msg == Win32.WM_MOUSEMOVE && CursorLocationChanged()) || m.Msg != Win32.WM_MOUSEMOVE)
				{
					this.CursorVisible = true;
					// MouseActivity is raised only while no palette semaphor refuses.
					if (this.MouseActivity != null && this.PaletteHideAllowed())
					{
						this.MouseActivity();
					}
				}
				// Any mouse message restarts the countdown, even a move with no change of
				// position.
				RestartMouseInactivityTimer();
				// context menu
				if(m.Msg == Win32.WM_RBUTTONUP && DisplayContextMenu != null)
				{
					DisplayContextMenu();
				}
			}
			else if (m.Msg == Win32.WM_KEYDOWN)
			{
				// Arrow keys hide the cursor at once, but only if both lists agree. Key presses do
				// not restart the timer.
				if(ArrowKeyPressed((int)m.WParam) && CursorHideAllowed() && PaletteHideAllowed())
					this.CursorVisible = false;
			}
			// Never consumes the message; it is always dispatched normally.
			return false;
		}

		/// <summary>
		/// Determines wether or not an arrow key was pressed.
		/// </summary>
		/// <param name="aKeyCode">The code of the key pressed.</param>
		/// <returns>True if left, right, up or down was pressed.</returns>
		private bool ArrowKeyPressed(int aKeyCode)
		{
			switch (aKeyCode)
			{
				case (int) Win32.VirtualKeys.VK_LEFT: 
				case (int) Win32.VirtualKeys.VK_RIGHT: 
				case (int) Win32.VirtualKeys.VK_UP: 
				case (int) Win32.VirtualKeys.VK_DOWN: 
					return true;
				default:
					return false;
			}
		}

		private bool CursorHideAllowed()
		{
			for(int _size = cursorVisibilitySemaphor.Count, _i = 0; _i < _size; _i++)
			{
				ICursorVisibilitySemaphor _cursorVisibilitySemaphor = (ICursorVisibilitySemaphor)cursorVisibilitySemaphor[_i];
				if(!_cursorVisibilitySemaphor.CanHideMouseCursor())
				{
					return false;
				}
			}
			return true;
		}

		private bool PaletteHideAllowed()
		{
			for(int _size = paletteVisibilitySemaphor.Count, _i = 0; _i < _size; _i++)
			{
				IPaletteVisibilitySemaphor _paletteVisibilitySemaphor = (IPaletteVisibilitySemaphor)paletteVisibilitySemaphor[_i];
				if(!_paletteVisibilitySemaphor.CanHidePalettes())
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Determine wether the current cursor position has changed since it was last stored.
		/// </summary>
		/// <returns>True, if the cursor has moved.</returns>
		private bool CursorLocationChanged()
		{
			return currentPosition != Cursor.Position;
		}

		/// <summary>
		/// Store cursor properties.
		/// </summary>
		private void StoreCursorProperties()
		{
			currentPosition = Cursor.Position;
		}

		#region Mouse inactivity timer

		/// <summary>
		/// Initialize the mouse inactivity timer.
		/// </summary>
		private void InitializeMouseInactivityTimer()
		{
			this.mouseInactivityTimer = new Timer();
			// add tick handler
			this.mouseInactivityTimer.Tick += new EventHandler(OnTickMouseInactivityTimer);
			// set inactivity interval
			this.mouseInactivityTimer.Interval = inactivityTimerInterval;
			// start timer
			this.mouseInactivityTimer.Start();
		}

		/// <summary>
		/// Restart the mouse inactivity timer.
		/// </summary>
		private void RestartMouseInactivityTimer() 
		{
			if(this.mouseInactivityTimer == null)
			{
				return;
			}
			this.mouseInactivityTimer.Stop();
			this.mouseInactivityTimer.Start();
		}

		/// <summary>
		/// Mouse inactivity has occured (inactivity interval is over).
		/// </summary>
		/// <param name="sender">The object that sent the event.</param>
		/// <param name="e">The events argument.</param>
		private void OnTickMouseInactivityTimer(object sender, EventArgs e)
		{
			// The timer is never stopped here, so while idle this runs every interval and
			// MouseIdle fires repeatedly. Exceptions are logged and swallowed so the tick never
			// throws.
			try
			{
				if (this.suspendedInactivityTimer != 0)
					return;

				// If palettes may not hide, the cursor stays visible and MouseIdle is not raised.
				if(this.PaletteHideAllowed())
				{
					if(this.CursorHideAllowed())
					{
						this.CursorVisible = false;
					}
					// trigger mouse idle event
					if (this.MouseIdle != null)
					{
						this.MouseIdle();
					}
				}

				// Runs whatever the semaphors say. Only a visible renderer window that has a
				// parent is hidden, and then the main form is reactivated.
				IntPtr _activeMovieWindow = User32.FindWindow( "VideoRenderer", "ActiveMovie Window");
				if (_activeMovieWindow != IntPtr.Zero && User32.GetParent(_activeMovieWindow) != IntPtr.Zero && User32.IsWindowVisible(_activeMovieWindow) != IntPtr.Zero)
				{
					Logger.GetLogger().Error("Hide ActiveMovie Window");
					User32.ShowWindow( _activeMovieWindow, Win32.SW_HIDE );

					LORRETOR.UI.Forms.PmcForm.MainForm.SetActivated();
				}
			}
			catch(Exception _e)
			{
				Logger.GetLogger().Error("Exception " + _e.GetType().ToString() + " in OnTickMouseInactivityTimer: " + _e.Message + _e.StackTrace);
			}
		}
		#endregion


		#endregion

	}//class MouseMessageFilter

}//namespace

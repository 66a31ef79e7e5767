/*
 * Draws a solid, bevelled frame in the non-client area of a form, coloured by the current
 * player-state bit mask. ProcessMessage handles two window messages: WM_NCCALCSIZE shrinks the
 * client area by the extra frame width, and WM_NCPAINT paints the frame ring. Changing the width,
 * the enabled flag, the state or a colour calls UpdateFrame, which sends both messages to the form
 * to force a recompute and repaint. Colours are looked up in a Hashtable keyed by the integer
 * state value.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using LORRETOR.UI.FX;

namespace LORRETOR.UI.Forms
{
	/// <summary>
	/// Summary description for PlayerFrameDrawer.
	/// </summary>
	public class PlayerFrameDrawer
	{
		private bool enabled;
		private Form form;
		private int frameWidth;
		private int playerState;
		private Hashtable playerStateColors;
		
		public PlayerFrameDrawer(Form aForm)
		{
			// Runs before form is set. The UpdateFrame calls triggered by SetPlayerStateColor then
			// fail on the null form and are swallowed by UpdateFrame's empty catch.
			InitPlayerStateColors();
			form = aForm;
			enabled = true;
			FrameWidth = 6;			
		}

		#region Public methods and properties

		public int FrameWidth
		{
			get
			{
				return frameWidth;
			}
			set
			{
				// Never thinner than the system frame border: with a border width of 4, setting 2
				// gives 4 and setting 6 keeps 6.
				frameWidth = Math.Max(SystemInformation.FrameBorderSize.Width, value);
				UpdateFrame();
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
				enabled = value;
				UpdateFrame();
			}
		}

		public void SetPlayerState(int aPlayerState)
		{
			// An unchanged state value causes no repaint.
			if (playerState == aPlayerState)
			{
				return;
			}

			// The check uses the new state before dropping the pause bits
			// from the new state.
			bool recording = IsInState(aPlayerState, PlayerState.Recording);
			bool isTimeshiftingPlay = IsInState(aPlayerState, PlayerState.TimeshiftingPlay);
			bool isTimeshiftingPause = IsInState(aPlayerState, PlayerState.TimeshiftingPause);
			// While recording with a timeshifting play or pause bit set, the TimeshiftingPause and
			// Paused bits are cleared from the stored state. The stored value then selects the
			// colour.
			if (recording)
			{
				if (isTimeshiftingPlay || isTimeshiftingPause)
				{
					// remove play & pause state, keep record only
					aPlayerState &= ~(int)PlayerState.TimeshiftingPause;
					aPlayerState &= ~(int)PlayerState.Paused;
				}
			}
			
			playerState = aPlayerState;
			UpdateFrame();
		}

		public void SetPlayerStateColor(int aPlayerState, Color aColor)
		{
			playerStateColors[aPlayerState] = aColor;
			UpdateFrame();
		}

		public Color GetPlayerStateColor(int aPlayerState)
		{
			// A state with no entry gives null, and the unboxing cast then throws.
			return (Color)playerStateColors[aPlayerState];
		}
		#endregion
		public void ProcessMessage(ref Message m)
		{
			if (!enabled)
			{
				return;
			}

			if (m.Msg == User32.WM_NCPAINT)
			{
				User32.RECT rect = new User32.RECT();
				User32.GetWindowRect(m.HWnd, ref rect);

				// Moved to the origin because the window DC drawn into below uses window-relative
				// coordinates. The inner rectangle is inset by frameWidth on every side, so the
				// clip is the frame ring only.
				Rectangle frame = new Rectangle(rect.left, rect.top, rect.Width, rect.Height);
				frame.Location = Point.Empty;
				Rectangle inner = Rectangle.Inflate(frame, -frameWidth, -frameWidth);

				IntPtr hRgn = m.WParam;
				// The update region from WParam is passed to GetDCEx to get a DC for the whole
				// window, including the non-client area.
				IntPtr hdc = User32.GetDCEx(m.HWnd, hRgn, (uint)(User32.DCX_USESTYLE | User32.DCX_WINDOW));
				using (Graphics g = Graphics.FromHdc(hdc))
				{
					Color color = GetCurrentColor();
					g.Clip = new Region(frame);
					g.ExcludeClip(inner);
					g.Clear(color);

					// draw player frame
					int zoom = frameWidth / 4;
					float lighterRate = 0.98f;
					float darkerRate = 0.5f;
					HLSColor hlsColor = new HLSColor(color);
					using (Brush brush = new SolidBrush(hlsColor.Lighter(darkerRate)))
					{
						g.FillRectangle(brush, frame.Left, frame.Top, zoom, frame.Height); 
						g.FillRectangle(brush, frame.Left, frame.Top, frame.Width, zoom);
					}

					using (Brush brush = new SolidBrush(hlsColor.Lighter(lighterRate)))
					{
						g.FillRectangle(brush, frame.Left + zoom, frame.Top + zoom, zoom, frame.Height - zoom); 
						g.FillRectangle(brush, frame.Left + zoom, frame.Top + zoom, frame.Width - 2 * zoom, zoom);
					}

					using (Brush brush = new SolidBrush(hlsColor.Darker(lighterRate)))
					{
						g.FillRectangle(brush, frame.Left, frame.Bottom - zoom, frame.Width - zoom, zoom); 
						g.FillRectangle(brush, frame.Right - zoom, frame.Top, zoom, frame.Height );
					}			

					using (Brush brush = new SolidBrush(hlsColor.Darker(1 / darkerRate)))
					{
						g.FillRectangle(brush, frame.Left + zoom, frame.Bottom - 2 * zoom, frame.Width - 2 * zoom, zoom);
						g.FillRectangle(brush, frame.Right - 2 * zoom, frame.Top + zoom, zoom, frame.Height - 2 * zoom);							
					}
				}
				
				User32.ReleaseDC(m.HWnd, hdc);
				m.Result = IntPtr.Zero;
				return;
			}
			
			if (m.Msg == User32.WM_NCCALCSIZE)
			{
				// we have to frame our window, we can draw in this area only
				int offset = Math.Abs(frameWidth - SystemInformation.FrameBorderSize.Width);

				// A WParam of 1 means LParam points to NCCALCSIZE_PARAMS, whose first rectangle is
				// the proposed client area. A WParam of 0 means LParam points to a single RECT.
				if(m.WParam == (IntPtr)1 && m.LParam != IntPtr.Zero)
				{
					User32.NCCALCSIZE_PARAMS p = (User32.NCCALCSIZE_PARAMS)Marshal.PtrToStructure(m.LParam, typeof(User32.NCCALCSIZE_PARAMS));
					p.rgrc0.right -= offset;
					p.rgrc0.left += offset;
					p.rgrc0.top += offset;
					p.rgrc0.bottom -= offset;
					Marshal.StructureToPtr(p, m.LParam, true);
				}
				else if (m.WParam == IntPtr.Zero && m.LParam != IntPtr.Zero)
				{
					User32.RECT p = (User32.RECT)Marshal.PtrToStructure(m.LParam, typeof(User32.RECT));
					p.right -= offset;
					p.left += offset;
					p.top += offset;
					p.bottom -= offset;
					Marshal.StructureToPtr(p, m.LParam, true);
				}

				m.Result = IntPtr.Zero;
				return;
			}
		}
		#region Private methods
		private Color GetCurrentColor()
		{
			return GetPlayerStateColor(playerState);
		}

		private void UpdateFrame()
		{
			try
			{
				// WM_NCCALCSIZE is sent before WM_NCPAINT so the client area is recomputed before
				// the frame is repainted.
				User32.SendMessage(form.Handle, User32.WM_NCCALCSIZE, IntPtr.Zero, IntPtr.Zero);
				User32.SendMessage(form.Handle, User32.WM_NCPAINT, (IntPtr)1, IntPtr.Zero);
			}
			catch {}
		}

		private bool IsInState(int aPlayerState, PlayerState aState)
		{
			// True only when every bit of aState is set. For example, a state holding Recording
			// and Paused matches Recording, but Recording alone does not match Recording plus
			// Paused.
			return ((aPlayerState & (int)aState) == (int)aState);
		}

		private void InitPlayerStateColors()
		{
			playerStateColors = new Hashtable();

			Color red = Color.Red;
			Color orange = Color.LightSteelBlue;
			Color green = Color.YellowGreen;
			SetPlayerStateColor((int)PlayerState.Ready, SystemColors.Control);
			SetPlayerStateColor((int)PlayerState.Playing, Color.Green);
			SetPlayerStateColor((int)PlayerState.Recording, red);
			SetPlayerStateColor((int)PlayerState.TimeshiftingRecord, orange);
			SetPlayerStateColor((int)PlayerState.TimeshiftingPlay, green);

			// Suspended, Paused and TimeshiftingPause get lighter variants of the Recording,
			// TimeshiftingRecord and TimeshiftingPlay colours.
			HLSColor color = new HLSColor(red);
			SetPlayerStateColor((int)PlayerState.Suspended, color.Lighter(0.9f));
			
			color = new HLSColor(orange);
			SetPlayerStateColor((int)PlayerState.Paused, color.Lighter(0.9f));
			
			color = new HLSColor(green);
			SetPlayerStateColor((int)PlayerState.TimeshiftingPause, color.Lighter(0.9f));
		}
		#endregion
	}
}

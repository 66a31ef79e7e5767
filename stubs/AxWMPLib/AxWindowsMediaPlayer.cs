// Stands in for the Windows Media Player ActiveX control (AxWMPLib.AxWindowsMediaPlayer, the
// aximp wrapper of wmp.dll) and the WMPLib interfaces the code calls. It renders nothing: setting
// URL opens the medium (its length read from the file through TagLibSharp; a stream has none),
// play/pause/stop move through WMP's play states (PlayStateChange: 1 stopped, 2 paused, 3 playing,
// 8 media ended, 9 transitioning), the position advances with the clock and at the end of the
// medium the player reports it ended and stops. Mouse and keyboard input on the control is
// raised as the control's OCX events.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace WMPLib
{
	public interface IWMPControls
	{
		double currentPosition { get; set; }
		void play();
		void pause();
		void stop();
		void next();
		void previous();
	}

	public interface IWMPMedia
	{
		double duration { get; }
		string sourceURL { get; }
	}

	public interface IWMPSettings
	{
		bool mute { get; set; }
		int volume { get; set; }
		bool autoStart { get; set; }
	}
}

namespace AxWMPLib
{
	public class _WMPOCXEvents_PlayStateChangeEvent { public int newState; public _WMPOCXEvents_PlayStateChangeEvent(int newState) { this.newState = newState; } }
	public class _WMPOCXEvents_EndOfStreamEvent { public int result; public _WMPOCXEvents_EndOfStreamEvent(int result) { this.result = result; } }
	public class _WMPOCXEvents_CurrentMediaItemAvailableEvent { public string bstrItemName; public _WMPOCXEvents_CurrentMediaItemAvailableEvent(string name) { bstrItemName = name; } }
	public class _WMPOCXEvents_BufferingEvent { public bool start; public _WMPOCXEvents_BufferingEvent(bool start) { this.start = start; } }
	public class _WMPOCXEvents_ClickEvent { public short nButton, nShiftState; public int fX, fY; public _WMPOCXEvents_ClickEvent(short b, short s, int x, int y) { nButton = b; nShiftState = s; fX = x; fY = y; } }
	public class _WMPOCXEvents_DoubleClickEvent { public short nButton, nShiftState; public int fX, fY; public _WMPOCXEvents_DoubleClickEvent(short b, short s, int x, int y) { nButton = b; nShiftState = s; fX = x; fY = y; } }
	public class _WMPOCXEvents_MouseMoveEvent { public short nButton, nShiftState; public int fX, fY; public _WMPOCXEvents_MouseMoveEvent(short b, short s, int x, int y) { nButton = b; nShiftState = s; fX = x; fY = y; } }
	public class _WMPOCXEvents_MouseDownEvent { public short nButton, nShiftState; public int fX, fY; public _WMPOCXEvents_MouseDownEvent(short b, short s, int x, int y) { nButton = b; nShiftState = s; fX = x; fY = y; } }
	public class _WMPOCXEvents_MouseUpEvent { public short nButton, nShiftState; public int fX, fY; public _WMPOCXEvents_MouseUpEvent(short b, short s, int x, int y) { nButton = b; nShiftState = s; fX = x; fY = y; } }
	public class _WMPOCXEvents_KeyDownEvent { public short nKeyCode, nShiftState; public _WMPOCXEvents_KeyDownEvent(short k, short s) { nKeyCode = k; nShiftState = s; } }
	public class _WMPOCXEvents_KeyUpEvent { public short nKeyCode, nShiftState; public _WMPOCXEvents_KeyUpEvent(short k, short s) { nKeyCode = k; nShiftState = s; } }
	public class _WMPOCXEvents_KeyPressEvent { public short nKeyAscii; public _WMPOCXEvents_KeyPressEvent(short k) { nKeyAscii = k; } }

	public delegate void _WMPOCXEvents_PlayStateChangeEventHandler(object sender, _WMPOCXEvents_PlayStateChangeEvent e);
	public delegate void _WMPOCXEvents_EndOfStreamEventHandler(object sender, _WMPOCXEvents_EndOfStreamEvent e);
	public delegate void _WMPOCXEvents_CurrentMediaItemAvailableEventHandler(object sender, _WMPOCXEvents_CurrentMediaItemAvailableEvent e);
	public delegate void _WMPOCXEvents_BufferingEventHandler(object sender, _WMPOCXEvents_BufferingEvent e);
	public delegate void _WMPOCXEvents_ClickEventHandler(object sender, _WMPOCXEvents_ClickEvent e);
	public delegate void _WMPOCXEvents_DoubleClickEventHandler(object sender, _WMPOCXEvents_DoubleClickEvent e);
	public delegate void _WMPOCXEvents_MouseMoveEventHandler(object sender, _WMPOCXEvents_MouseMoveEvent e);
	public delegate void _WMPOCXEvents_MouseDownEventHandler(object sender, _WMPOCXEvents_MouseDownEvent e);
	public delegate void _WMPOCXEvents_MouseUpEventHandler(object sender, _WMPOCXEvents_MouseUpEvent e);
	public delegate void _WMPOCXEvents_KeyDownEventHandler(object sender, _WMPOCXEvents_KeyDownEvent e);
	public delegate void _WMPOCXEvents_KeyUpEventHandler(object sender, _WMPOCXEvents_KeyUpEvent e);
	public delegate void _WMPOCXEvents_KeyPressEventHandler(object sender, _WMPOCXEvents_KeyPressEvent e);

	public class AxWindowsMediaPlayer : Control, ISupportInitialize, WMPLib.IWMPControls, WMPLib.IWMPMedia, WMPLib.IWMPSettings
	{
		public event _WMPOCXEvents_PlayStateChangeEventHandler PlayStateChange;
		public event _WMPOCXEvents_EndOfStreamEventHandler EndOfStream;
		public event _WMPOCXEvents_CurrentMediaItemAvailableEventHandler CurrentMediaItemAvailable;
		public event _WMPOCXEvents_BufferingEventHandler Buffering;
		public event _WMPOCXEvents_ClickEventHandler ClickEvent;
		public event _WMPOCXEvents_DoubleClickEventHandler DoubleClickEvent;
		public event _WMPOCXEvents_MouseMoveEventHandler MouseMoveEvent;
		public event _WMPOCXEvents_MouseDownEventHandler MouseDownEvent;
		public event _WMPOCXEvents_MouseUpEventHandler MouseUpEvent;
		public event _WMPOCXEvents_KeyDownEventHandler KeyDownEvent;
		public event _WMPOCXEvents_KeyUpEventHandler KeyUpEvent;
		public event _WMPOCXEvents_KeyPressEventHandler KeyPressEvent;

		private Timer clock = new Timer();
		private string url = string.Empty;
		private bool opened;
		private double length;
		private int state = 0;
		private double startPosition;
		private DateTime startTime;
		private int volume = 50;
		private bool mute;
		private bool autoStart = true;

		public AxWindowsMediaPlayer()
		{
			BackColor = System.Drawing.Color.Black;
			clock.Interval = 250;
			clock.Tick += new EventHandler(OnClock);
		}

		public AxHost.State OcxState { get; set; }
		/// <summary>
		/// Both are empty and OcxState is only stored. AxHost, by contrast, uses BeginInit, EndInit
		/// and OcxState to create the ActiveX control with its saved state, so here nothing depends
		/// on their order.
		/// </summary>
		public void BeginInit() { }
		public void EndInit() { }

		public WMPLib.IWMPControls Ctlcontrols { get { return this; } }
		public WMPLib.IWMPMedia currentMedia { get { return opened ? this : null; } }
		public WMPLib.IWMPSettings settings { get { return this; } }
		public int playState { get { return state; } }

		/// <summary>
		/// Opens the medium; with autoStart it plays at once. A file that cannot be read stops the
		/// player.
		/// </summary>
		public string URL
		{
			get { return url; }
			set
			{
				stop();
				url = value == null ? string.Empty : value;
				SetState(9);
				opened = false;
				length = 0;
				try
				{
					if (System.IO.File.Exists(url))
						using (TagLib.File f = TagLib.File.Create(url))
							length = f.Properties.Duration.TotalSeconds;
					else if (!Uri.IsWellFormedUriString(url, UriKind.Absolute))
						throw new System.IO.FileNotFoundException(url);
					opened = true;
				}
				catch (Exception)
				{
					SetState(1);
					return;
				}
				if (CurrentMediaItemAvailable != null)
					CurrentMediaItemAvailable(this, new _WMPOCXEvents_CurrentMediaItemAvailableEvent(System.IO.Path.GetFileNameWithoutExtension(url)));
				if (!autoStart)
				{
					SetState(10);
					return;
				}
				if (Buffering != null)
				{
					Buffering(this, new _WMPOCXEvents_BufferingEvent(true));
					Buffering(this, new _WMPOCXEvents_BufferingEvent(false));
				}
				play();
			}
		}

		#region IWMPControls
		public double currentPosition
		{
			get
			{
				double position = startPosition;
				if (state == 3)
					position += (DateTime.Now - startTime).TotalSeconds;
				return length > 0 ? Math.Min(position, length) : position;
			}
			set
			{
				startPosition = Math.Max(0, length > 0 ? Math.Min(value, length) : value);
				startTime = DateTime.Now;
			}
		}

		public void play()
		{
			if (!opened || state == 3)
				return;
			startTime = DateTime.Now;
			clock.Enabled = true;
			SetState(3);
		}

		public void pause()
		{
			if (state != 3)
				return;
			startPosition = currentPosition;
			clock.Enabled = false;
			SetState(2);
		}

		public void stop()
		{
			clock.Enabled = false;
			startPosition = 0;
			if (opened && state != 1)
				SetState(1);
		}

		/// <summary>
		/// The player's playlist holds the one medium of URL: there is no other item to go to.
		/// </summary>
		public void next() { }
		public void previous() { }
		#endregion

		double WMPLib.IWMPMedia.duration { get { return length; } }
		string WMPLib.IWMPMedia.sourceURL { get { return url; } }
		bool WMPLib.IWMPSettings.mute { get { return mute; } set { mute = value; } }
		int WMPLib.IWMPSettings.volume { get { return volume; } set { volume = Math.Max(0, Math.Min(100, value)); } }
		bool WMPLib.IWMPSettings.autoStart { get { return autoStart; } set { autoStart = value; } }

		private void SetState(int newState)
		{
			state = newState;
			if (PlayStateChange != null)
				PlayStateChange(this, new _WMPOCXEvents_PlayStateChangeEvent(newState));
		}

		/// <summary>
		/// At the end of a medium of known length: media ended, then stopped.
		/// </summary>
		private void OnClock(object sender, EventArgs e)
		{
			if (state != 3 || length <= 0 || currentPosition < length)
				return;
			clock.Enabled = false;
			SetState(8);
			startPosition = 0;
			SetState(1);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				clock.Dispose();
			base.Dispose(disposing);
		}

		#region input as OCX events
		private static short Button(MouseButtons b) { return (short)((b & MouseButtons.Left) != 0 ? 1 : (b & MouseButtons.Right) != 0 ? 2 : (b & MouseButtons.Middle) != 0 ? 4 : 0); }
		private static short Shift() { return (short)(((Control.ModifierKeys & Keys.Shift) != 0 ? 1 : 0) | ((Control.ModifierKeys & Keys.Control) != 0 ? 2 : 0) | ((Control.ModifierKeys & Keys.Alt) != 0 ? 4 : 0)); }

		protected override void OnMouseClick(MouseEventArgs e) { base.OnMouseClick(e); if (ClickEvent != null) ClickEvent(this, new _WMPOCXEvents_ClickEvent(Button(e.Button), Shift(), e.X, e.Y)); }
		protected override void OnMouseDoubleClick(MouseEventArgs e) { base.OnMouseDoubleClick(e); if (DoubleClickEvent != null) DoubleClickEvent(this, new _WMPOCXEvents_DoubleClickEvent(Button(e.Button), Shift(), e.X, e.Y)); }
		protected override void OnMouseMove(MouseEventArgs e) { base.OnMouseMove(e); if (MouseMoveEvent != null) MouseMoveEvent(this, new _WMPOCXEvents_MouseMoveEvent(Button(e.Button), Shift(), e.X, e.Y)); }
		protected override void OnMouseDown(MouseEventArgs e) { base.OnMouseDown(e); if (MouseDownEvent != null) MouseDownEvent(this, new _WMPOCXEvents_MouseDownEvent(Button(e.Button), Shift(), e.X, e.Y)); }
		protected override void OnMouseUp(MouseEventArgs e) { base.OnMouseUp(e); if (MouseUpEvent != null) MouseUpEvent(this, new _WMPOCXEvents_MouseUpEvent(Button(e.Button), Shift(), e.X, e.Y)); }
		protected override void OnKeyDown(KeyEventArgs e) { base.OnKeyDown(e); if (KeyDownEvent != null) KeyDownEvent(this, new _WMPOCXEvents_KeyDownEvent((short)e.KeyCode, Shift())); }
		protected override void OnKeyUp(KeyEventArgs e) { base.OnKeyUp(e); if (KeyUpEvent != null) KeyUpEvent(this, new _WMPOCXEvents_KeyUpEvent((short)e.KeyCode, Shift())); }
		protected override void OnKeyPress(KeyPressEventArgs e) { base.OnKeyPress(e); if (KeyPressEvent != null) KeyPressEvent(this, new _WMPOCXEvents_KeyPressEvent((short)e.KeyChar)); }
		#endregion
	}
}

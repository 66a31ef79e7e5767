/*
 * Hosts an embedded web browser that loads a plugin's page, exposes a script-callable external
 * object to it, and shows a loading overlay while navigations are pending. Browser subclasses the
 * ActiveX browser and becomes the document's host UI handler in ActivatePluginHost. That method
 * also attaches the navigation handlers, which drive OnLoadWindow's display count: BeforeNavigate2
 * raises it, and DocumentComplete and NavigateError lower or reset it. Setting Plugin navigates to
 * the plugin URL and registers Browser as an application message filter, so Backspace presses can
 * raise BeforeNavigateBack; clearing it navigates to about:blank and unregisters. Plugin parses a
 * description file whose content is wrapped in a synthetic root element, and resolves relative
 * paths against that file's directory.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using mshtml;
// using SHDocVw; (nothing of SHDocVw is used: the events come with AxSHDocVw)
using MsHtmHstInterop;
using BraviVia.QUASL;

namespace BraviVia.PMC.WMCEConnector
{
	#region WebBrowser

	/// <summary>
	/// Summary description for WebBrowser.
	/// </summary>
	public class Browser : AxSHDocVw.AxWebBrowser, MsHtmHstInterop.IDocHostUIHandler2, MsHtmHstInterop.IDocHostUIHandler, MsHtmHstInterop.IDocHostShowUI, IMessageFilter
	{

		// WinUser.h
		const int WM_KEYDOWN = 0x0100;
		const int WM_KEYUP = 0x0101;
		/// <summary>
		/// Sent to the browser window once the top-level start document has completed.
		/// </summary>
		const int WM_ACTIVATE = 0x0006;

		/// <summary>
		/// Used only by DocumentComplete to deliver WM_ACTIVATE to the browser window.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("user32.dll")]
		public static extern int SendMessage(IntPtr hWnd, int Msg, 
			int wParam, int lParam);

		/// <summary>
		/// First non-blank URL navigated to since Plugin was last set. PageBack closes instead of
		/// going back when the current location equals it.
		/// </summary>
		string _startURL = null;

		/// <summary>
		/// Handed to page script by GetExternal; it is created as a PluginHost, and every use
		/// checks its type first.
		/// </summary>
		object _external;
		Plugin _plugin = null;
		/// <summary>
		/// Set to this instance in InitializeComponent, so calls through it reach the base ActiveX
		/// control.
		/// </summary>
		AxSHDocVw.AxWebBrowser _browser;
		System.Windows.Forms.Control _customViewPort;
		System.Windows.Forms.Control _sharedViewPort;
		OnLoadWindow _onloadWindow;
		/// <summary>
		/// Read by TranslateAccelerator and PreFilterMessage to swallow keys or suppress
		/// BeforeNavigateBack.
		/// </summary>
		bool enableNavigation = true;
		bool enableBackspace  = true;

		public Browser()
		{
			// InitializeComponent must run first so _onloadWindow exists before the Plugin setter
			// or navigation events use it.
			this.InitializeComponent();
			_external = new PMC.WMCEConnector.PluginHost(this);
			// Runs after _external is created because it reaches the audio mixer through the
			// PluginHost.
			this.InitializeAudioMixerHookup();
		}

		#region Browser Navigation

		public event EventHandler BeforeNavigateBack;
		public event EventHandler UpdateBrowserUI;

		/// <summary>
		/// Parses "rgb(r,g,b)" case-insensitively. For "RGB(10, 20, 30)" the text after the prefix
		/// is split at the two commas and the closing parenthesis, giving FromArgb(10,20,30);
		/// int.Parse tolerates the spaces. A null or unmatched form gives black, and a non-numeric
		/// component makes int.Parse throw out of this method.
		/// </summary>
		private Color GetColorFromString(string s)
		{
			if (s == null)
				return Color.Black;

			s = s.ToLower();

			if (s.StartsWith("rgb("))
			{
				s = s.Substring(4);
				int r, g, b;

				// Requiring i > 0 means an empty component, as in "rgb(,1,2)", falls through to
				// black.
				int i = s.IndexOf(",");
				if (i > 0)
				{
					r = int.Parse(s.Substring(0,i)); 
					s = s.Substring(i+1);
						
					i = s.IndexOf(",");
					if (i > 0)
					{
						g = int.Parse(s.Substring(0,i));
						s = s.Substring(i+1);

						i = s.IndexOf(")");
						if (i > 0)
						{
							b = int.Parse(s.Substring(0,i));
							return Color.FromArgb(r,g,b);
						}
					}
				}
			}
			else
				try
				{
					// Looks up _plugin.BGColor by name and keeps the result only if fully opaque;
					// an unknown name yields alpha 0 and falls through to black.
					Color color = Color.FromName(_plugin.BGColor);
					if (color.A == 255)
						return color;
				}
				catch
				{
				}

			return Color.Black;
		}

		public Plugin Plugin
		{
			get {return _plugin;}
			set
			{
				// Clearing _startURL lets the next non-blank BeforeNavigate2 record the new
				// plugin's start page.
				_startURL = null;
				_plugin = value;

				if (_plugin == null)
				{
					if (_external != null)
						(_external as PluginHost).Reset();
					this.Navigate("about:blank");
				}
				else
				{
					// initialize the OnLoad window
					_onloadWindow.Reset();
					// The overlay is prepared before navigating because Navigate immediately
					// raises BeforeNavigate2, which counts the overlay up only while it is
					// Enabled.
					_onloadWindow.BackColor = GetColorFromString(_plugin.BGColor);
					try
					{
						_onloadWindow.ImageFilename = _plugin.StartImage;
						// The overlay stays enabled for the first load; DocumentComplete later
						// replaces this with the plugin's OnLoadWindowEnabled setting.
						_onloadWindow.Enabled = true;
					}
					catch
					{
					}
					
					this.Navigate(_plugin.URL);
				}
				// Runs last because it reads the Plugin value assigned above.
				this.AdjustMessageFilterUsage();
			}
		}

		public bool EnableNavigation
		{
			get { return this.enableNavigation; }
			set { this.enableNavigation = value;}
		}

		public bool EnableBackspace
		{
			get { return this.enableBackspace; }
			set { this.enableBackspace = value;}
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// The control state is restored from the resource. The overlay is added disabled and
		/// hidden, so nothing shows until a plugin enables it.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Browser));
			this._browser = this;
			this._onloadWindow = new OnLoadWindow();
			this.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._browser)).BeginInit();
			// 
			// axWebBrowser1
			// 
			this._browser.Dock = System.Windows.Forms.DockStyle.Fill;
			this._browser.Enabled = true;
			this._browser.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axWebBrowser1.OcxState")));
			this._browser.Size = new System.Drawing.Size(1024, 768);
			this._browser.TabIndex = 0;
			// 
			// onloadWindow
			// 
			this._onloadWindow.Enabled = false;
			this.Controls.Add(this._onloadWindow);
			((System.ComponentModel.ISupportInitialize)(this._browser)).EndInit();
			this.ResumeLayout();

		}

		/// <summary>
		/// Navigating to about:blank first ensures a Document exists to cast to ICustomDoc.
		/// SetUIHandler routes GetExternal, GetHostInfo, key, context-menu and message calls to
		/// this class. The event handlers are attached only here, so calling it twice would make
		/// each event run its handler twice and change the overlay count twice.
		/// </summary>
		public void ActivatePluginHost()
		{
			// One null reference stands for all four optional Navigate arguments.
			object y = null;
			this._browser.Navigate("about:blank", ref y, ref y, ref y, ref y);
			MsHtmHstInterop.ICustomDoc document = (MsHtmHstInterop.ICustomDoc)this._browser.Document;
			document.SetUIHandler((MsHtmHstInterop.IDocHostUIHandler)this);

			this._browser.DocumentComplete += new AxSHDocVw.DWebBrowserEvents2_DocumentCompleteEventHandler(_webBrowser_DocumentComplete);
			this._browser.BeforeNavigate2 += new AxSHDocVw.DWebBrowserEvents2_BeforeNavigate2EventHandler(_browser_BeforeNavigate2);
			this._browser.NavigateError += new AxSHDocVw.DWebBrowserEvents2_NavigateErrorEventHandler(_browser_NavigateError);
		}

		#endregion

		#region UI Functions

		/// <summary>
		/// Created lazily as a hidden transparent child on first access; later accesses return the
		/// same control.
		/// </summary>
		public Control CustomViewPort
		{
			get 
			{
				if (_customViewPort == null)
				{
					_customViewPort = new TransparentControl();
					_customViewPort.Name = "CustomViewPort";
					_customViewPort.Visible = false;
					this.Controls.Add(_customViewPort);
				}
				return _customViewPort;
			}
		}

		/// <summary>
		/// Created lazily like CustomViewPort, but with a fixed location and size.
		/// </summary>
		public Control SharedViewPort
		{
			get 
			{
				if (_sharedViewPort == null)
				{
					_sharedViewPort = new TransparentControl();
					_sharedViewPort.Name = "SharedViewPort";
					_sharedViewPort.Visible = false;
					_sharedViewPort.Location = new Point(10, 543);
					_sharedViewPort.Size = new Size(274, 205);
					this.Controls.Add(_sharedViewPort);
				}
				return _sharedViewPort;
			}
		}

		public OnLoadWindow OnLoadWindow
		{
			get {return _onloadWindow;}
		}

		/// <summary>
		/// Exceptions are logged rather than rethrown, so callers such as the Plugin setter carry
		/// on.
		/// </summary>
		public void Navigate(string url)
		{
			try
			{
				object y = null;
				_browser.Navigate(url,  ref y, ref y, ref y, ref y);
			}
			catch (Exception ex)
			{
				// addded to catch 'File Not Found' exception
				PTrace.DERR(PTraceConfig.DefaultTraceModule, ex);
				PTrace.D2(PTraceConfig.DefaultTraceModule, ex.StackTrace);
			}
		}

		/// <summary>
		/// Goes back unless the current location is the recorded start page. For example, from
		/// start page A to B, PageBack at B returns to A, and PageBack at A calls Close. Close is
		/// also reached if anything here throws. While _startURL is still null, any location
		/// differs from it, so GoBack is tried.
		/// </summary>
		public void PageBack()
		{
			try
			{
				if (_browser.LocationURL != _startURL)
				{
					// Reset CustomViewPort
					if (_external is PluginHost)
					{
						(_external as PluginHost).MediaCenter.CustomViewPort.Visible = false;	
					}
					_browser.GoBack();
					return;
				}
				else
					PTrace.D2(PTraceConfig.DefaultTraceModule, "Call Browser.Close() on PageBack()");
			}
			catch (Exception ex)
			{
				PTrace.DERR(PTraceConfig.DefaultTraceModule, ex);
				PTrace.D2(PTraceConfig.DefaultTraceModule, ex.StackTrace);
			}

			this.Close();
		}

		/// <summary>
		/// Stops playback by setting PlayRate to 0, hides both host view ports and raises
		/// EndingBrowsing; it does not navigate or clear Plugin.
		/// </summary>
		public void Close()
		{
			if (_external is PluginHost)
			{
				(_external as PluginHost).MediaCenter.Experience.PlayRate = 0;
				(_external as PluginHost).MediaCenter.CustomViewPort.Visible = false;
				(_external as PluginHost).MediaCenter.SharedViewPort.Visible = false;
			}
			this.RaiseEndingBrowsingEvent();
		}

		public void SetBGColor(Color color)
		{
			// Packs the color as 0xRRGGBB and drops alpha: R=1, G=2, B=3 gives (1*256+2)*256+3 =
			// 66051, which is 0x010203.
			SetBGColor(((color.R * 256 + color.G) * 256 + color.B));
		}
		
		public void SetBGColor(int color)
		{
		}

		public bool IsIRCFunctionEnabled(BraviVia.PMC.Base.Remote.IRCMessage message)
		{
			// False whenever _external is not a PluginHost.
			return (_external is PluginHost) && (_external as PluginHost).IsIRCFunctionEnabled(message);
		}

		public void RaiseUpdateBrowserUI() 
		{
			// Subscriber exceptions are swallowed so DocumentComplete finishes its work.
			if (this.UpdateBrowserUI != null) 
			{
				try 
				{
					this.UpdateBrowserUI(this, EventArgs.Empty);
				} 
				catch 
				{
				}
			}
		}

		private IBrowserMessageBox browserMessageBox;
		public IBrowserMessageBox BrowserMessageBox 
		{
			get { return this.browserMessageBox; }
			set { this.browserMessageBox = value; }
		}
		/// <summary>
		/// Uses the injected BrowserMessageBox when set. Otherwise it falls back to the standard
		/// MessageBox, which takes no duration, so aDuration has no effect on that path.
		/// </summary>
		public DialogResult ShowMessageBox(
			IWin32Window anOwner,
			string aMessage, 
			string aCaption, 
			MessageBoxButtons aButtons, 
			MessageBoxIcon anIcon, 
			MessageBoxDefaultButton aDefaultButton,
			System.TimeSpan aDuration) 
		{
			if (this.BrowserMessageBox != null)
				return this.BrowserMessageBox.Show(anOwner, aMessage, aCaption, aButtons, anIcon, aDefaultButton, aDuration);
			else
				return MessageBox.Show(anOwner, aMessage, aCaption, aButtons, anIcon, aDefaultButton);
		}

		public event EventHandler MuteChanged;
		public event EventHandler VolumeChanged;

		/// <summary>
		/// Subscribes only when the host's AudioMixer really is an MCEScriptingObjects.AudioMixer;
		/// otherwise MuteChanged and VolumeChanged never fire.
		/// </summary>
		private void InitializeAudioMixerHookup()
		{
			if (_external is PluginHost)
			{
				MCEScriptingObjects.AudioMixer mixer = (_external as PluginHost).MediaCenter.AudioMixer as MCEScriptingObjects.AudioMixer;
				if (mixer != null) 
				{
					mixer.VolumeChanged += new EventHandler(mixer_VolumeChanged);
					mixer.MuteChanged += new EventHandler(mixer_MuteChanged);
				}
			}
		}

		/// <summary>
		/// Re-raises with the mixer, not this Browser, as sender.
		/// </summary>
		private void mixer_VolumeChanged(object sender, System.EventArgs e)
		{
			if (this.VolumeChanged != null) {
				this.VolumeChanged(sender, e);
			}
		}

		private void mixer_MuteChanged(object sender, System.EventArgs e)
		{
			if (this.MuteChanged != null) {
				this.MuteChanged(sender, e);
			}
		}

		#endregion

		#region MCE JavaScript Bridge

		/// <summary>
		/// The three short overloads all delegate to the four-argument form, passing an empty
		/// argument array or discarding the result.
		/// </summary>
		public bool CallScriptMethod(string name)
		{
			object result = null;
			return CallScriptMethod(name, new object[] { }, ref result);
		}

		public bool CallScriptMethod(string name, object[] parameters)
		{
			object result = null;
			return CallScriptMethod(name, parameters, ref result);
		}

		public bool CallScriptMethod(string name, ref object obj)
		{
			return CallScriptMethod(name, new object[] {}, ref obj);
		}

		/// <summary>
		/// Invokes a global script function late-bound on the document's Script object through
		/// reflection. Returns true with the value in result, or logs the exception and returns
		/// false, leaving result unchanged. That happens when there is no document, the function is
		/// unknown or the script throws.
		/// </summary>
		public bool CallScriptMethod(string name, object[] parameters, ref object result)
		{
			PTrace.D2 (PTraceConfig.DefaultTraceModule, "CallScriptMethod: " + name);
			try
			{
				object script = (this._browser.Document as mshtml.IHTMLDocument).Script;
				System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.InvokeMethod; 
				result = script.GetType().InvokeMember(name,
					flags,
					null,
					script,
					parameters);
				PTrace.D2 (PTraceConfig.DefaultTraceModule, "succeeded");
				return true;
			}
			catch (Exception ex)
			{
				PTrace.DERR(PTraceConfig.DefaultTraceModule, ex);
			}
			return false;
		}

		/// <summary>
		/// Supplies an event object for RaiseEvent; returns null when there is no document or the
		/// call fails.
		/// </summary>
		public mshtml.IHTMLEventObj CreateEventObject()
		{
			try
			{
				// A null reference means no existing event object is copied into the new one.
				object y = null;
				return (this._browser.Document as IHTMLDocument4).CreateEventObject(ref y);
			}
			catch (Exception ex)
			{
				PTrace.DERR(PTraceConfig.DefaultTraceModule, ex);

			}
			return null;

		}

		/// <summary>
		/// Fires the named event on the element that currently has focus. Returns false if there is
		/// no document or element, or if firing throws.
		/// </summary>
		public bool RaiseEvent(string name, ref object parameter)
		{
			try
			{
				mshtml.IHTMLElement element = (this._browser.Document as mshtml.IHTMLDocument2).activeElement;
				return (element as IHTMLElement3).FireEvent(name, ref parameter);
			}
			catch (Exception ex)
			{
				PTrace.DERR(PTraceConfig.DefaultTraceModule, ex);

			}
			return false;
		}

		/// <summary>
		/// Only the top-row digit key codes append a digit to the focused input's value, and Delete
		/// clears it. For example, "12" with Keys.D5 becomes "125". Other keys, and elements that
		/// are not inputs, change nothing.
		/// </summary>
		public void UpdateInputElement(int keycode)
		{
			try
			{
				mshtml.IHTMLInputElement element = (this._browser.Document as mshtml.IHTMLDocument2).activeElement as mshtml.IHTMLInputElement;

				if (element == null)
					return;

				switch (keycode)
				{
					case (int)Keys.D0 : element.value += "0"; break;
					case (int)Keys.D1 : element.value += "1"; break;
					case (int)Keys.D2 : element.value += "2"; break;
					case (int)Keys.D3 : element.value += "3"; break;
					case (int)Keys.D4 : element.value += "4"; break;
					case (int)Keys.D5 : element.value += "5"; break;
					case (int)Keys.D6 : element.value += "6"; break;
					case (int)Keys.D7 : element.value += "7"; break;
					case (int)Keys.D8 : element.value += "8"; break;
					case (int)Keys.D9 : element.value += "9"; break;
					case (int)Keys.Delete: element.value = ""; break;
				}

			}
			catch 
			{
				// fail silently
			}
		}

		#endregion

		#region WebBrowser Event Handlers

		/// <summary>
		/// Location URL at the moment a navigation chain began. It is cleared when a completion or
		/// error arrives for that same URL, which also resets the overlay.
		/// </summary>
		string _navigateStart = null;

		/// <summary>
		/// A "javascript:" URL runs script rather than loading a page, so it resets the overlay
		/// instead of adding a pending load. _startURL and _navigateStart are each recorded only
		/// while still null, so later navigations keep the first values.
		/// </summary>
		private void _browser_BeforeNavigate2(object sender, AxSHDocVw.DWebBrowserEvents2_BeforeNavigate2Event e)
		{
			PTrace.D2(PTraceConfig.DefaultTraceModule, "BeforeNavigate2: " + e.uRL + "(->" + e.targetFrameName + "," + e.pDisp + "," + e.flags + ")");
			
			if (e.uRL.ToString().StartsWith("javascript:"))
				_onloadWindow.Reset();
			else
				_onloadWindow.IncrementDisplayCount();

			if (_startURL == null && e.uRL.ToString() != "about:blank")
			{
				_startURL = e.uRL.ToString();
				PTrace.D2(PTraceConfig.DefaultTraceModule, "Set StartURL to " + _startURL);
			}

			if (_navigateStart == null && this._browser.LocationURL != "about:blank")
			{
				_navigateStart = this._browser.LocationURL;
				PTrace.D2(PTraceConfig.DefaultTraceModule, "Set navigate Start to " + _navigateStart);
			}
		}

		/// <summary>
		/// Every completion, including frame completions, lowers the overlay count. A completion
		/// counts as the start document only when its URL matches the top document's url and is not
		/// about:blank.
		/// </summary>
		private void _webBrowser_DocumentComplete(object sender, AxSHDocVw.DWebBrowserEvents2_DocumentCompleteEvent e)
		{
			_onloadWindow.DecrementDisplayCount();
			PTrace.D2(PTraceConfig.DefaultTraceModule, "DocumentComplete " + e.uRL);
			
			bool IsStartDocument = e.uRL.ToString() != "about:blank" && e.uRL.ToString() == (_browser.Document as mshtml.IHTMLDocument2).url.ToString();
			if (IsStartDocument)
			{
				PTrace.D2(PTraceConfig.DefaultTraceModule, "IsStartupDocument");
				if (this.Plugin != null)
				{
					_onloadWindow.Reset();
					// After the first top-level load, the overlay obeys the plugin's
					// OnLoadWindowEnabled setting for later navigations.
					_onloadWindow.Enabled = this.Plugin.OnLoadWindowEnabled;
				}

				try
				{
					// send WM_ACTIVATE ( 1, hWndBrowser );
					SendMessage(_browser.Handle, WM_ACTIVATE, 1, _browser.HWND);
				}
				catch
				{
				}
			}

			if (e.uRL.ToString() == this._navigateStart && e.uRL.ToString() != "about:blank")
			{
				this._navigateStart = null;
				_onloadWindow.Reset();
			}

			// Subscribers are notified after every completion, whether for a frame or the top
			// document.
			this.RaiseUpdateBrowserUI();
		}

		/// <summary>
		/// Balances the count raised in BeforeNavigate2 for a load that failed, then reports the
		/// URL. The TimeSpan is 0 days, 0 hours, 5 minutes and 0 seconds.
		/// </summary>
		private void _browser_NavigateError(object sender, AxSHDocVw.DWebBrowserEvents2_NavigateErrorEvent e)
		{
			_onloadWindow.DecrementDisplayCount();

			if (e.uRL.ToString() == this._navigateStart)
			{
				this._navigateStart = null;
				_onloadWindow.Reset();
			}

			this.ShowMessageBox(null, 
				"Error: Cannot display page " + e.uRL.ToString(), 
				"Error",
				MessageBoxButtons.OK, 
				MessageBoxIcon.Error, 
				MessageBoxDefaultButton.Button1, 
				new TimeSpan(0, 0, 5, 0)
				);
		}
		#endregion


		#region EndingBrowsing Events
		public event EventHandler EndingBrowsing;
		/// <summary>
		/// The event is invoked without a null check. With no subscribers the call throws, and the
		/// catch absorbs that exception as it does any subscriber exception.
		/// </summary>
		private void RaiseEndingBrowsingEvent()
		{				
			try
			{
				EventArgs args = new EventArgs();
				this.EndingBrowsing(this, args);
			} 
			catch (Exception)
			{}
		}
		#endregion

		#region IDocHostUIHandler members

		/// <summary>
		/// These flags are ORed into the host info in GetHostInfo.
		/// </summary>
		const uint DOCHOSTUIFLAG_NO3DBORDER = 0x00000004;
		const uint DOCHOSTUIFLAG_SCROLL_NO = 0x00000008;
		const uint DOCHOSTUIFLAG_DISABLE_SCRIPT_INACTIVE = 0x00000010;
		const uint DOCHOSTUIFLAG_LOCAL_MACHINE_ACCESS_CHECK = 0x00200000;


		public void EnableModeless(int fEnable)
		{
		}

		public void GetOptionKeyPath(out string pchKey, uint dw)
		{
			pchKey = null;
		}

		public void GetOverrideKeyPath(out string pchKey, uint dw)
		{
			pchKey = null;
		}

		/// <summary>
		/// Whatever is returned here becomes window.external for page script.
		/// </summary>
		public void GetExternal(out object ppDispatch)
		{
			PTrace.D2(PTraceConfig.DefaultTraceModule, "GetExternal");
			ppDispatch = _external;
		}

		public void GetDropTarget(MsHtmHstInterop.IDropTarget pDropTarget, out MsHtmHstInterop.IDropTarget ppDropTarget)
		{
			ppDropTarget = null;
		}

		/// <summary>
		/// Adds flags to the ones already set rather than replacing them. They turn off scrollbars
		/// and the 3D border, disable script while inactive, and request the local machine access
		/// check.
		/// </summary>
		public void GetHostInfo(ref MsHtmHstInterop._DOCHOSTUIINFO pInfo)
		{
			pInfo.dwFlags |= DOCHOSTUIFLAG_SCROLL_NO;
			pInfo.dwFlags |= DOCHOSTUIFLAG_LOCAL_MACHINE_ACCESS_CHECK;
			pInfo.dwFlags |= DOCHOSTUIFLAG_NO3DBORDER;
			pInfo.dwFlags |= DOCHOSTUIFLAG_DISABLE_SCRIPT_INACTIVE;
		}

		/// <summary>
		/// Group Policy allows the user to block that function with the following Registry key:
		/// HKEY_CURRENT_USER\Software\Microsoft\Internet Explorer\Main\
		/// A subkey of blank (the default setting) is equivalent to Restrict Ctrl+N,
		/// Restrict F1 Help, Restrict F11 full screen. Setting the Restrict Ctrl+N DWORD 
		/// subkey to 1 restricts new windows. Setting the Restrict F1 Help DWORD subkey to 
		/// 1 restricts the help display. Setting the Restrict F11 full\ screen DWORD subkey 
		/// to 1 restricts F11 from toggling full-screen mode.
		/// </summary>
		public void TranslateAccelerator(ref MsHtmHstInterop.tagMSG lpmsg, 
			ref Guid pguidCmdGroup, uint nCmdID)
		{
			// Through COM interop a thrown COMException becomes the returned HRESULT: 0 (S_OK)
			// marks the key as handled, so it is swallowed, and 1 (S_FALSE) lets the browser
			// process it. Both key down and key up are blocked when navigation is disabled;
			// Backspace alone is blocked when EnableBackspace is false.
			if (lpmsg.message == WM_KEYDOWN || lpmsg.message == WM_KEYUP)
			{
				PTrace.D2(PTraceConfig.DefaultTraceModule,  "WM_KEYDOWN: " + lpmsg.wParam + "," + lpmsg.lParam);
				if (!EnableNavigation)
				{
					PTrace.D2 (PTraceConfig.DefaultTraceModule, "Blocked");
					throw new COMException("", 0);
				}
				if (!EnableBackspace && lpmsg.wParam == (uint) Keys.Back)
				{
					PTrace.D2 (PTraceConfig.DefaultTraceModule, "Blocked Backspace");
					throw new COMException("", 0);
				}
			}
			throw new COMException("", 1);
		}

		public void FilterDataObject(MsHtmHstInterop.IDataObject pDO, out MsHtmHstInterop.IDataObject ppDORet)
		{
			ppDORet = null;
		}

		public void OnFrameWindowActivate(int fActivate)
		{
		}

		public void UpdateUI()
		{
		}

		public void ShowContextMenu(uint dwID, ref MsHtmHstInterop.tagPOINT ppt, object pcmdtReserved, object pdispReserved)
		{
			// S_FALSE leaves the context menu to the browser.
			throw
				new COMException("", 1);
		}

		public void TranslateUrl(uint dwTranslate, ref ushort pchURLIn, IntPtr ppchURLOut)
		{
			// S_FALSE leaves the URL untranslated.
			throw new COMException("", 1);
		}

		public void ShowUI(uint dwID, MsHtmHstInterop.IOleInPlaceActiveObject pActiveObject, MsHtmHstInterop.IOleCommandTarget pCommandTarget, MsHtmHstInterop.IOleInPlaceFrame pFrame, MsHtmHstInterop.IOleInPlaceUIWindow pDoc)
		{
		}

		public void ResizeBorder(ref MsHtmHstInterop.tagRECT prcBorder, MsHtmHstInterop.IOleInPlaceUIWindow pUIWindow, int fRameWindow)
		{
		}

		public void HideUI()
		{
		}

		public void OnDocWindowActivate(int fActivate)
		{
		}

		public void ShowHelp(ref MsHtmHstInterop._RemotableHandle hwnd, string pszHelpFile, uint uCommand, uint dwData, MsHtmHstInterop.tagPOINT ptMouse, object pDispatchObjectHit)
		{
		}

		/// <summary>
		/// Script message boxes go through ShowMessageBox with a single OK button; plResult is
		/// always 0.
		/// </summary>
		public void ShowMessage(ref MsHtmHstInterop._RemotableHandle hwnd, string lpstrText, string lpstrCaption, uint dwType, string lpstrHelpFile, uint dwHelpContext, out int plResult)
		{
			ShowMessageBox(
				null,
				lpstrText,
				lpstrCaption,
				MessageBoxButtons.OK,
				MessageBoxIcon.None,
				MessageBoxDefaultButton.Button1,
				System.TimeSpan.MinValue);
			plResult = 0;
		}

		/// <summary>
		/// While registered, this sees every WM_KEYDOWN in the application's message loop. It
		/// raises BeforeNavigateBack for Backspace when navigation and Backspace are both allowed.
		/// It always returns false, so the message is still dispatched.
		/// </summary>
		public bool PreFilterMessage(ref System.Windows.Forms.Message m)
		{
			if (m.Msg == WM_KEYDOWN)
			{
				if (m.WParam.ToInt32() == (int) Keys.Back
					&& this.EnableNavigation
					&& this.enableBackspace
					&& this.BeforeNavigateBack != null)
				{
					this.BeforeNavigateBack(this, EventArgs.Empty);
				}
			}
			return false;
		}


		/// <summary>
		/// Guards against adding or removing the filter twice.
		/// </summary>
		bool bIsRegistered = false;

		/// <summary>
		/// The filter stays registered exactly while Plugin is non-null.
		/// </summary>
		private void AdjustMessageFilterUsage() 
		{
			if (this.Plugin == null) 
			{
				if (bIsRegistered) 
				{
					Application.RemoveMessageFilter(this);
					this.bIsRegistered = false;
				}
			}
			else if (!bIsRegistered) 
			{
				Application.AddMessageFilter(this);
				bIsRegistered = true;
			}
		}

		#endregion

		#region TransparentControl

		class TransparentControl : Control
		{
			public TransparentControl()
			{
				// The style must be set before assigning Color.Transparent, or WinForms rejects
				// the transparent BackColor.
				SetStyle(ControlStyles.SupportsTransparentBackColor, true);
				BackColor = Color.Transparent;
			}
		}

		#endregion
	}

	#endregion

	#region OnLoadWindow

	/// <summary>
	/// A full-size overlay that is visible while its count of pending loads is above zero, painting
	/// the loaded image stretched over the whole control.
	/// </summary>
	public class OnLoadWindow : System.Windows.Forms.Control
	{
		private System.ComponentModel.Container components = null;

		string _imageFilename;

		public OnLoadWindow()
		{
			InitializeComponent();
		}

		public string ImageFilename
		{
			get {return _imageFilename;}
			set
			{
				// On a change, animation of the old image stops, and animatingSetup is cleared so
				// the next paint re-checks the new image. If loading fails, the old Image and
				// filename remain, and animation restarts on the next paint.
				if (value != _imageFilename)
				{
					if (animating && this.Image != null)
					{
						System.Drawing.ImageAnimator.StopAnimate(this.Image, new EventHandler(this.imageAnimator_Update));
						animating = false;
					}
					animatingSetup = false;

					try
					{
						this.Image = System.Drawing.Image.FromFile(value);
						_imageFilename = value;

					}
					catch
					{
					}
				}
			}
		}

		System.Drawing.Image _image = null;
		public System.Drawing.Image Image
		{
			get {return _image;}
			set { _image = value;}
		}

		/// <summary>
		/// Pending loads; it never goes below zero.
		/// </summary>
		int _displayCount = 0;
		
		public void IncrementDisplayCount()
		{
			// Counting through this path happens only while Enabled; ShowWindow counts regardless.
			if (!this.Enabled) return;

			this.ShowWindow();
		}

		public void ShowWindow()
		{
			// From 0 to 1 the overlay is shown and brought to the front; from 1 to 2 it only
			// counts.
			this._displayCount++;
		
			PTrace.D2(PTraceConfig.DefaultTraceModule, "Increment Display Count to " + _displayCount);
			if (!this.Visible)
			{
				this.Visible = true;
				this.BringToFront();
			}
		}

		public void DecrementDisplayCount()
		{
			// At zero this returns, so a stray completion cannot drive the count negative.
			if (this._displayCount == 0)
				return;

			this._displayCount--;
			PTrace.D2(PTraceConfig.DefaultTraceModule, "Decrement Display Count to " + _displayCount);

			// For example, 2 to 1 stays visible and 1 to 0 hides.
			if (this._displayCount == 0)
				this.Visible = false;
		}

		public void Reset()
		{
			// Forces the count to 1 and lets DecrementDisplayCount take it to 0 and hide the
			// overlay; for example, 3 becomes 1 and then 0. At 0 nothing is done.
			if (this._displayCount > 0)
			{
				this._displayCount = 1;
				DecrementDisplayCount();
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Size = new System.Drawing.Size(300,300);
			this.Text = "OnLoadWindow";
			this.Visible = false;
		}
		#endregion

		private void AnimateImage()
		{
			// CanAnimate is checked once per image. animatingSetup stops a static image from being
			// re-checked on every paint.
			if (!animating && !animatingSetup)
			{
				if (System.Drawing.ImageAnimator.CanAnimate(this.Image))
				{
					System.Drawing.ImageAnimator.Animate(this.Image, new EventHandler(this.imageAnimator_Update));
					animating = true;
				}
				animatingSetup = true;
			}

			// Each paint advances the animation frame. imageAnimator_Update invalidates the
			// control, which causes the next paint.
			if (animating)
				System.Drawing.ImageAnimator.UpdateFrames();
		}

		protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs pevent)
		{
			if (this.Image != null)
			{
				AnimateImage();
				System.Drawing.Rectangle destRect = new System.Drawing.Rectangle(0, 0, this.Width, this.Height);
			
				// While animating, the base background is skipped and the image alone fills the
				// control.
				if (!animating)
					base.OnPaintBackground(pevent);

				pevent.Graphics.DrawImage(this.Image, destRect, 0, 0, Image.Width, Image.Height, System.Drawing.GraphicsUnit.Pixel); 
			}
			else
				base.OnPaintBackground(pevent);
		}


		bool animating = false;
		bool animatingSetup = false;

		private void imageAnimator_Update(object sender, System.EventArgs args)
		{
			this.Invalidate();
		}		
	}

	#endregion

	/// <summary>
	/// Read-only description of one plugin, filled entirely by the constructor from an XML file.
	/// </summary>
	public class Plugin
	{
		string _name;

		public string Name
		{
			get {return _name;}
		}

		string _url;

		public string URL
		{
			get {return _url;}
		}

		string _run;

		public string RUN
		{
			get {return _run;}
		}

		string _thumbnailImage;

		public string ThumbnailImage
		{
			get {return _thumbnailImage;}
		}

		string _startImage;

		public string StartImage
		{
			get {return _startImage;}
		}

		string _companyLogoImage;

		public string CompanyLogoImage
		{
			get {return _companyLogoImage;}
		}

		SharedViewPortTypes _sharedViewPort;

		public SharedViewPortTypes SharedViewPort
		{
			get {return _sharedViewPort;}
		}

		string _bgColor;

		public string BGColor
		{
			get {return _bgColor;}
		}

		string _pathname;

		string _onloadImage;

		public string OnLoadImage
		{
			get {return _onloadImage;}
		}

		bool _onloadWindowEnabled;

		public bool OnLoadWindowEnabled
		{
			get {return _onloadWindowEnabled;}
		}

		public Plugin(string filename)
		{
			// GetResolvedFilename returns its input, so only a null filename triggers this
			// exception.
			filename = GetResolvedFilename(filename);
			if (filename == null)
				throw new System.Exception("file does not exist");

			string source = this.GetDocumentSource(filename);
			if (source == null)
				throw new System.Exception("cannot read source file");
		
			// With XmlResolver set to null, no external DTDs or entities are fetched while
			// loading.
			System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
			doc.XmlResolver = null;
			doc.Load(new System.IO.StringReader(source));

			_pathname = System.IO.Path.GetDirectoryName(filename);

			// The first child is the synthetic wrapper added by GetDocumentSource. A file starting
			// with an XML declaration fails to load, because the declaration is no longer at the
			// start.
			System.Xml.XmlElement root = doc.FirstChild as System.Xml.XmlElement;
			System.Xml.XmlElement element = root["application"];

			if (element == null)
				throw new System.Exception("application element not found. invalid mcl file");

			// Name defaults to the text after the last backslash; "C:\apps\demo.mcl" gives
			// "demo.mcl".
			_name = this.GetAttribute(element, "Name", filename.Substring(filename.LastIndexOf("\\") + 1));

			_url = this.GetAbsoluteFilename(this.GetAttribute(element, "URL", null));

			_run = this.GetAttribute(element, "RUN", null);

			_thumbnailImage = this.GetAbsoluteFilename(this.GetAttribute(element, "ThumbnailImage", null));
			_startImage = this.GetAbsoluteFilename(this.GetAttribute(element, "StartImage", null));
			_companyLogoImage = this.GetAbsoluteFilename(this.GetAttribute(element, "CompanyLogoImage", null));

			try
			{
				// SharedViewPort is read from the application element; a missing or
				// unparseable value falls back to ignore.
				_sharedViewPort = (SharedViewPortTypes)System.Enum.Parse(typeof(SharedViewPortTypes), this.GetAttribute(element, "SharedViewPort", "ignore"), true);
			}
			catch
			{
				_sharedViewPort = SharedViewPortTypes.ignore;
			}

			_bgColor = this.GetAttribute(element, "BGColor", null);

			_onloadImage = this.GetAbsoluteFilename(this.GetAttribute(element, "OnLoadImage", null));
			// An explicit "true" or "false" in any letter case wins. A missing or unparsable value
			// enables the overlay exactly when an OnLoadImage was given.
			if (bool.TryParse(this.GetAttribute(element,"OnLoadWindowEnabled",null), out _onloadWindowEnabled) == false) 
			{
				_onloadWindowEnabled = (_onloadImage != null);
			}
		}

		private string GetAbsoluteFilename(string str)
		{
			if (str == null)
				return null;

			if (str.StartsWith("http://") || str.StartsWith("https://"))
				return str;

			if (System.IO.Path.IsPathRooted(str))
				return str;

			return System.IO.Path.GetFullPath(System.IO.Path.Combine(_pathname ?? "", str));
		}
		
		/// <summary>
		/// Attribute names are matched case-insensitively; the first match wins, and def is
		/// returned when none matches.
		/// </summary>
		private string GetAttribute(System.Xml.XmlElement element, string name, string def)
		{
			name = name.ToLower();
			foreach (System.Xml.XmlAttribute attribute in element.Attributes)
				if (attribute.Name.ToLower() == name)
					return attribute.Value;

			return def;
		}

		private string GetResolvedFilename(string filename)
		{
			try
			{
				return filename;
			}
			catch
			{
				return null;
			}
		}
		
		/// <summary>
		/// Wraps the file's whole text in one element so several top-level elements still form a
		/// single XML document. Returns null when the file is missing or cannot be read.
		/// </summary>
		private string GetDocumentSource(string filename)
		{
			try
			{
				if (!System.IO.File.Exists(filename))
					return null;

				string header = "<savexmlobjectheader>";
				System.IO.StreamReader reader = new System.IO.StreamReader(filename);

				header += reader.ReadToEnd();
				reader.Close();

				header += "</savexmlobjectheader>";

				return header;
			}
			catch
			{
				return null;
			}
		}
	}
}

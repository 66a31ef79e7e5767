// Stands in for the IE WebBrowser ActiveX control (AxSHDocVw.AxWebBrowser): no ActiveX here, so the
// control hands on to the WebBrowser of System.Windows.Forms, with the members the code calls. That WebBrowser has
// no engine under Mono, so Navigate itself checks that the page can be had and raises the ActiveX's events with
// an mshtml stand-in document (stubs/mshtml) for it.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace AxSHDocVw
{
	public class AxWebBrowser : WebBrowser, ISupportInitialize
	{
		private AxHost.State _ocxState;
		private bool _enabled = true;
		private string _locationURL = "";
		private mshtml.HTMLDocumentClass _document;

		public event DWebBrowserEvents2_BeforeNavigate2EventHandler BeforeNavigate2;
		public event DWebBrowserEvents2_DocumentCompleteEventHandler DocumentComplete;
		public event DWebBrowserEvents2_NavigateErrorEventHandler NavigateError;

		/// <summary>
		/// The ActiveX could be enabled or disabled; the WebBrowser refuses Enabled, so the flag is kept here.
		/// </summary>
		public new bool Enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}

		/// <summary>
		/// The ActiveX's saved state from the designer's resources; kept, nothing reads it here.
		/// </summary>
		public AxHost.State OcxState
		{
			get { return _ocxState; }
			set { _ocxState = value; }
		}

		/// <summary>
		/// The address shown, "" before the first navigation.
		/// </summary>
		public string LocationURL
		{
			get { return _locationURL; }
		}

		/// <summary>
		/// The ActiveX's document: the mshtml stand-in of the page shown, null before the first navigation.
		/// </summary>
		public new object Document
		{
			get { return _document; }
		}

		/// <summary>
		/// The control's window handle as the ActiveX gives it.
		/// </summary>
		public int HWND
		{
			get { return Handle.ToInt32(); }
		}

		/// <summary>
		/// Opens the address; flags, target frame, post data and headers are not used here.
		/// </summary>
		public void Navigate(string URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers)
		{
			if (BeforeNavigate2 != null)
				BeforeNavigate2(this, new DWebBrowserEvents2_BeforeNavigate2Event(this, URL, Flags, TargetFrameName));
			if (!CanLoad(URL))
			{
				if (NavigateError != null)
					NavigateError(this, new DWebBrowserEvents2_NavigateErrorEvent(URL));
				return;
			}
			mshtml.HTMLDocumentClass document = new mshtml.HTMLDocumentClass(URL);
			if (_document != null)
				document.SetUIHandler(_document.UIHandler);
			_document = document;
			_locationURL = URL;
			Navigate(URL);
			if (DocumentComplete != null)
				DocumentComplete(this, new DWebBrowserEvents2_DocumentCompleteEvent(this, URL));
		}

		/// <summary>
		/// about: pages and existing files load; a web address loads when its server answers.
		/// </summary>
		private static bool CanLoad(string url)
		{
			if (url.StartsWith("about:"))
				return true;
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || uri.IsFile)
				return System.IO.File.Exists(uri == null ? url : uri.LocalPath);
			try
			{
				System.Net.WebRequest.Create(uri).GetResponse().Close();
				return true;
			}
			catch (System.Net.WebException)
			{
				return false;
			}
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}

	public delegate void DWebBrowserEvents2_BeforeNavigate2EventHandler(object sender, DWebBrowserEvents2_BeforeNavigate2Event e);
	public delegate void DWebBrowserEvents2_DocumentCompleteEventHandler(object sender, DWebBrowserEvents2_DocumentCompleteEvent e);
	public delegate void DWebBrowserEvents2_NavigateErrorEventHandler(object sender, DWebBrowserEvents2_NavigateErrorEvent e);

	public class DWebBrowserEvents2_BeforeNavigate2Event
	{
		public object pDisp;
		public object uRL;
		public object flags;
		public object targetFrameName;

		public DWebBrowserEvents2_BeforeNavigate2Event(object pDisp, object uRL, object flags, object targetFrameName)
		{
			this.pDisp = pDisp;
			this.uRL = uRL;
			this.flags = flags;
			this.targetFrameName = targetFrameName;
		}
	}

	public class DWebBrowserEvents2_DocumentCompleteEvent
	{
		public object pDisp;
		public object uRL;

		public DWebBrowserEvents2_DocumentCompleteEvent(object pDisp, object uRL)
		{
			this.pDisp = pDisp;
			this.uRL = uRL;
		}
	}

	public class DWebBrowserEvents2_NavigateErrorEvent
	{
		public object uRL;

		public DWebBrowserEvents2_NavigateErrorEvent(object uRL)
		{
			this.uRL = uRL;
		}
	}
}

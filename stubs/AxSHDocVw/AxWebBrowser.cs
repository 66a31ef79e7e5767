// Stands in for the IE WebBrowser ActiveX control (AxSHDocVw.AxWebBrowser): no ActiveX here, so the
// control hands on to the WebBrowser of System.Windows.Forms, with the members the code calls.
using System.ComponentModel;
using System.Windows.Forms;

namespace AxSHDocVw
{
	public class AxWebBrowser : WebBrowser, ISupportInitialize
	{
		private AxHost.State _ocxState;
		private bool _enabled = true;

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
			get { return Url == null ? "" : Url.ToString(); }
		}

		/// <summary>
		/// Opens the address; flags, target frame, post data and headers are not used here.
		/// </summary>
		public void Navigate(string URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers)
		{
			Navigate(URL);
		}

		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}
	}
}

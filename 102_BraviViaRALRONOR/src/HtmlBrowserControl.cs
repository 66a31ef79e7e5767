using System.Windows.Forms;

namespace BraviVia.RALRONOR
{
	/// <summary>
	/// The page of an HtmlBrowser setting: shows the HTML page at Url.
	/// </summary>
	public class HtmlBrowserControl : WebBrowser
	{
		public new string Url
		{
			get { return (base.Url != null) ? base.Url.ToString() : null; }
			set { Navigate(value); }
		}
	}
}

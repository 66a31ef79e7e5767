/*
 * Settings page that shows a web page in an HtmlBrowserControl, with a URL and caption that can be
 * localised through the language manager.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.IO;
using BraviVia.Translation;

namespace BraviVia.RALRONOR
{
	public class HtmlBrowser : SettingsBase
	{
		#region private fields
		string				m_Url = string.Empty;
		#endregion

		#region construction / deconstruction
		public HtmlBrowser()
		{
			base.Text = "HtmlBrowser";
			m_LanguageManager = LanguageManager.GetInstance();
		}
		#endregion

		#region properties
		public string Url
		{
			get
			{
				// The URL is resolved on every read. "$(lang)" is replaced by the language name,
				// and the result is then tried as a text id. Under "de-DE", "doc/$(lang)/a.htm"
				// becomes "doc/de-DE/a.htm", unless that string has a non-empty translation, which
				// then wins.
				string newUrl = m_Url.Replace("$(lang)", Language.Name);

				string newTextId = m_LanguageManager.GetString(newUrl);
				if(newTextId != null && newTextId != string.Empty)
					return newTextId;

				return newUrl;
			}
			set 
			{
				m_Url = value;
				// Pushes the newly resolved URL to a page that already exists; otherwise
				// CreatePage picks it up.
				if(m_Page != null)
					((HtmlBrowserControl)m_Page).Url = Url;
			}
		}
		#endregion

		#region overrides
		
		public override string Text
		{
			get
			{
				
				string newTextId = m_LanguageManager.GetString(base.Text);
				if(newTextId != null && newTextId != string.Empty)
					return newTextId;

				return base.Text;
			}
			set
			{
				base.Text = value;
			}
		}

		public override System.Drawing.Image GetImage(System.Drawing.Size size)
		{
			string path = Assembly.GetExecutingAssembly().Location;
			string name = Path.Combine(Path.GetDirectoryName(path), "PSSTControls.HtmlBrowser.bmp");
			try
			{
				return new Bitmap(Image.FromFile(name), size);
			}
			catch
			{
				return null;
			}
		}

		protected override Control CreatePage()
		{
			HtmlBrowserControl ctrl = new HtmlBrowserControl();
			ctrl.Url = Url;
			return ctrl;
		}
		#endregion
	}
}

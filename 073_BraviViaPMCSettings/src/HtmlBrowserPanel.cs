/*
 * Shows a localized welcome HTML page in an embedded web browser control as a settings panel. The
 * constructor builds a file name from the General.Language culture and the product, joins it to
 * the main path, and assigns it to Url. The Url setter navigates the browser at once, so
 * InitializeComponent must run first to create the browser control.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BraviVia.PMC.Settings
{
	public class HtmlBrowserPanel : SettingsPanel
	{
		private AxSHDocVw.AxWebBrowser axWebBrowser1;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
	
		private string  m_Url;

		public HtmlBrowserPanel()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			System.String lang = Global.SM.GetProperty( "General.Language");
			System.Globalization.CultureInfo cultureInfo = new System.Globalization.CultureInfo(lang);
			// For example, language "de-DE" on the TVC4 product gives "TVC_Welcome_de-DE.html";
			// any other product gives "PMC_Welcome_de-DE.html".
			System.String html_Format = Global.GetProductName().Equals(Global.TVC4) ?  "TVC_Welcome_$(lang).html" : "PMC_Welcome_$(lang).html";
			System.String html = html_Format.Replace("$(lang)", cultureInfo.Name);
			Url = System.IO.Path.Combine( Global.GetMainPathKey(), html);

			// If the product-specific page is missing, this falls back to the PMC page for the
			// same culture, and that file's existence is not checked.
			if ( !System.IO.File.Exists( Url ) )
			{ 
				html_Format = "PMC_Welcome_$(lang).html";
				html = html_Format.Replace("$(lang)", cultureInfo.Name);
				Url = System.IO.Path.Combine( Global.GetMainPathKey(), html);
			}
		
		
		}
	
		#region properties

		public string Url
		{
			get	{ return m_Url;	}
			set	
			{ 
				m_Url = value;
				// Navigate takes its optional arguments as objects passed by ref, so these locals
				// hold zero and empty values.
				object flags = 0;
				object targetFrameName = "";
				object postData = "";
				object headers = "";
				this.axWebBrowser1.Navigate(m_Url,ref flags, ref targetFrameName, ref postData, ref headers);
			}
		}
		#endregion


	
		 public override void OnActivated()
		{
			base.OnActivated();
			Global.SetWindowCaption(this);
		}
	
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(HtmlBrowserPanel));
			this.axWebBrowser1 = new AxSHDocVw.AxWebBrowser();
			((System.ComponentModel.ISupportInitialize)(this.axWebBrowser1)).BeginInit();
			this.SuspendLayout();
			// 
			// axWebBrowser1
			// 
			this.axWebBrowser1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.axWebBrowser1.Enabled = true;
			this.axWebBrowser1.Location = new System.Drawing.Point(0, 0);
			this.axWebBrowser1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axWebBrowser1.OcxState")));
			this.axWebBrowser1.Size = new System.Drawing.Size(392, 344);
			this.axWebBrowser1.TabIndex = 0;
			// 
			// HtmlBrowserPanel
			// 
			this.BackColor = System.Drawing.SystemColors.Info;
			this.Controls.Add(this.axWebBrowser1);
			this.Name = "HtmlBrowserPanel";
			this.Size = new System.Drawing.Size(392, 344);
			((System.ComponentModel.ISupportInitialize)(this.axWebBrowser1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}

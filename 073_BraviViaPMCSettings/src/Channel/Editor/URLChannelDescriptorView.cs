/*
 * Shows a URL channel descriptor as three stacked labels: a translated caption, the URL itself,
 * and the media type inserted into a translated format. The constructor that takes a descriptor
 * fills the labels at once. The Layout handler stretches every label to the control's width, one
 * below the other.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BraviVia.PMC.Base.MediaItems;

namespace BraviVia.PMC.Settings.Channel.Editor
{
	/// <summary>
	/// Zusammenfassung für URLChannelDescriptorView.
	/// </summary>
	public class URLChannelDescriptorView : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label		label1;
		private System.Windows.Forms.Label		label2;
		private System.Windows.Forms.Label		label3;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Set only by the one-argument constructor; the parameterless one leaves the labels with
		/// their designer text.
		/// </summary>
		private URLChannelDescriptor		_channelDescriptor;

		//--------------------------------------------------------------
		public URLChannelDescriptorView()
		{
			// Dieser Aufruf ist für den Windows Form-Designer erforderlich.
			InitializeComponent();
		}
		//--------------------------------------------------------------
		public URLChannelDescriptorView(IChannelDescriptor channelDescriptor) : this()
		{
			// The as cast gives null for descriptors of any other type, and UpdateView then reads
			// URL and MediaType from this field.
			_channelDescriptor = channelDescriptor as URLChannelDescriptor;

			UpdateView();
		}
		//--------------------------------------------------------------
		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}
		//--------------------------------------------------------------
		#region Vom Komponenten-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 16);
			this.label1.Name = "label1";
			this.label1.TabIndex = 0;
			this.label1.Text = "label1";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 32);
			this.label2.Name = "label2";
			this.label2.TabIndex = 1;
			this.label2.Text = "label2";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(16, 72);
			this.label3.Name = "label3";
			this.label3.TabIndex = 2;
			this.label3.Text = "label3";
			// 
			// URLChannelDescriptorView
			// 
			this.Controls							.Add(this.label3);
			this.Controls							.Add(this.label2);
			this.Controls							.Add(this.label1);
			this.Name								= "URLChannelDescriptorView";
			this.Size								= new System.Drawing.Size(256, 256);
			this.Layout								+= new LayoutEventHandler(URLChannelDescriptorView_Layout);
			this.ResumeLayout						(false);
		}
		#endregion
		//--------------------------------------------------------------
		private		void		URLChannelDescriptorView_Layout(object sender, LayoutEventArgs e)
		{
			this.label1.Location	= new Point(0, 0);
			this.label1.Size		= new Size(this.Width, label1.Height);

			this.label2.Location	= new Point(0, label1.Bottom);
			// A fixed height of 40 px leaves room for a long URL over more than one line.
			this.label2.Size		= new Size(this.Width, 40);

			this.label3.Location	= new Point(0, label2.Bottom + 10);
			// Takes label2's height, so it is also 40 px. With label1 at its default height of 23,
			// the labels sit at y = 0, 23 and 73.
			this.label3.Size		= new Size(this.Width, label2.Height);
		}
		//--------------------------------------------------------------
		private		void		UpdateView()
		{
			this.label1.Text = Global.Translated("Channel.Editor.View.URL.Link.Text");
			this.label2.Text = this._channelDescriptor.URL;
			// The enum name of the media type is itself used as the translation key, and the
			// translated word fills the format string.
			this.label3.Text = string.Format(Global.Translated("Channel.Editor.View.URL.MediaType.Format"), Global.Translated(_channelDescriptor.MediaType.ToString()));
		}
	}
}

/*
 * Intro page for the Channels settings. It shows a header and then, for each sub page id returned
 * by Global.GetSubpages("Channels"), a button with a label beside it, stacked in rows. Clicking a
 * button recovers the id from the button's Name and opens that page. Control Names double as
 * translation keys, which OnActivated refreshes on each activation. The layout handler keeps the
 * header and labels as wide as the panel.
 */
using System;
using System.Drawing;
using System.Resources;
using System.ComponentModel;
using System.Windows.Forms;
using BraviVia.PMC.Settings.Controls;
using Elreno.Spezi.Controls;

namespace BraviVia.PMC.Settings.Channels
{
	/// <summary>
	/// intro page listing the channel sub pages.
	/// </summary>
	public class ChannelPanel : SettingsPanel
	{
		private PageHeaderControl panelGeneral;
	
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Top coordinate of the next intro row; AddIntro advances it after each row.
		/// </summary>
		private int									_yIndex;


		public ChannelPanel()
		{
			// Must run before UpdateIntroFields, which reads panelGeneral.Bottom.
			InitializeComponent();
			UpdateIntroFields();
		}

		/// <summary> 
		/// Clean up any resources being used.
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

		public override void OnActivated()
		{
			base.OnActivated ();
			Translate();
			Global.Expand( "Channels" );
		}

		private void Translate()
		{
			panelGeneral.Translate( "Channel." );

			foreach (Control	c in this.Controls)
			{
				// GalrozaPanel children keep their text. All other children are retranslated on
				// every activation.
				if( !(c is GalrozaPanel ) )
					c.Text		= Global.Translated( c.Name );
			}
		}

		#region Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ChannelPanel));
			this.panelGeneral = new BraviVia.PMC.Settings.Controls.PageHeaderControl();
			this.panelGeneral.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelGeneral
			// 
			this.panelGeneral.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelGeneral.BackgroundImage")));
			this.panelGeneral.Location = new System.Drawing.Point(0, 0);
			this.panelGeneral.Name = "panelGeneral";
			this.panelGeneral.Size = new System.Drawing.Size(616, 68);
			this.panelGeneral.TabIndex = 7;
			// 
			// ChannelPanel
			// 
			this.BackColor = System.Drawing.Color.FromArgb(202, 202, 204);
			this.Controls.Add(this.panelGeneral);
			this.Name = "ChannelPanel";
			this.Size = new System.Drawing.Size(616, 400);
			this.panelGeneral.ResumeLayout(false);
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.IntroPanel_Layout);
			this.ResumeLayout(false);

		}
		#endregion

		private void IntroPanel_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			panelGeneral.Location		= new Point( 0, 0 );
			// Stretches the header to the full client width and keeps its height.
			panelGeneral.Size			= new Size( this.ClientSize.Width, panelGeneral.Height );
			foreach( Control c in Controls )
			{
				if( c is Label )
				{
					// Keeps each label's right edge 40 px inside the panel: a width of 616 with
					// left 176 gives 400.
					c.Size				= new Size( this.ClientSize.Width - 40 -c.Left, c.Height );
				}
			}
		}


		#region helper methods
		private void UpdateIntroFields()
		{
			ResourceManager	resources			= new ResourceManager(typeof(ChannelPanel));

			this.SuspendLayout();
			// The first row starts 30 px below the header: with a bottom of 68 it starts at 98.
			_yIndex								= 30+panelGeneral.Bottom;

			string[]	ids			= Global.GetSubpages( "Channels" );
			foreach( string id in ids )
				AddIntro( id, resources );
			this.ResumeLayout( false );
		}

		private void AddIntro( string subpageId, ResourceManager resources)
		{
			Label			l		= new Label();
			GalrozaButton		pb		= new GalrozaButton();

			// The label sits 8 px lower than its button and to the right of it. The button spans x
			// 32 to 158.
			l.Location				= new System.Drawing.Point(176, _yIndex+8);
			// Used as the translation key by Translate on activation.
			l.Name					= "Channel.label"+subpageId;
			l.Size					= new System.Drawing.Size(376, 40);
			l.TabIndex				= 5;
			l.Text					= "Channel.label"+subpageId;
			
			pb.BackColor            = System.Drawing.Color.Transparent;
			pb.ClickSound           = "";
			pb.ControlID            = "";
			pb.DoubleBuffer         = false;
			pb.GotFocusSound        = "";
			pb.ImageDisabled        = ((System.Drawing.Image)(resources.GetObject("galrozaButtonScan.ImageDisabled")));
			pb.ImageDown            = ((System.Drawing.Image)(resources.GetObject("galrozaButtonScan.ImageDown")));
			pb.ImageMouseOver       = ((System.Drawing.Image)(resources.GetObject("galrozaButtonScan.ImageMouseOver")));
			pb.ImageNormal          = ((System.Drawing.Image)(resources.GetObject("galrozaButtonScan.ImageNormal")));
			pb.ImageStretch         = true;
			pb.Location             = new System.Drawing.Point(32, _yIndex);
			pb.LostFocusSound       = "";
			pb.Name                 = "Channel.button"+subpageId;
			pb.Selectable           = true;
			pb.Size                 = new System.Drawing.Size(126, 29);
			pb.TabIndex             = 6;
			pb.Text					= "Channel.button"+subpageId;
			pb.Click				+= new EventHandler(button_Click);

			Controls.Add( l );
			Controls.Add( pb );

			// Advances by the label height plus 5, so rows start at 98, 143, 188 and so on.
			_yIndex					+= l.Height + 5;
		}

		private void button_Click(object sender, EventArgs e)
		{
			// Removes the prefix set in AddIntro, so "Channel.buttonScan" yields the page id
			// "Scan".
			string	name	= (sender as Control).Name.Substring( 
				"Channel.button".Length );
			Global.ShowPage(name);
		}
		#endregion
	}
}

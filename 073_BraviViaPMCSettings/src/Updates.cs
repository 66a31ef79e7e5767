/*
 * Builds the "Update" settings page from two cooperating classes: UpdateSetupImpl, which gives the
 * SettingsImpl base the page name and the panel type, and WebUpdatePanel, the page itself. The
 * panel lays out its controls in InitializeComponent and then has the language manager set their
 * texts. When the page is activated, it translates its header, shows a wait cursor, initializes
 * Global and reads General.RemoteVersion from the settings manager. The button opens Internet
 * Explorer at the update URL from the PMC settings resource manager. Applying the page only asks
 * the shared settings manager to write the PMC settings.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Elreno.Spezi;
using Elreno.Spezi.Controls;

using BraviVia.PMC;

namespace BraviVia.PMC.Settings
{
	/// <summary>
	/// Setup impl for update setting page
	/// </summary>
	public class UpdateSetupImpl : SettingsImpl
	{
		/// <summary>
		/// Hands the page key "Update" and the panel's Type to the base class, so the panel is
		/// described by its type here rather than created in this constructor.
		/// </summary>
		public UpdateSetupImpl() : base( "Update" , typeof(WebUpdatePanel) ) { }

		/// <summary>
		/// Reads nothing back from WebUpdatePanel, which holds only labels and a button and no
		/// editable values, so applying only calls SetPMCSettings on the shared settings manager
		/// Global.SM.
		/// </summary>
		public override void Apply ()
		{			
			Global.SM.SetPMCSettings();
		}
	}
	/// <summary>
	/// Settings page for checking web updates.
	/// </summary>
	public class WebUpdatePanel : SettingsPanel
	{

		private GalrozaTextControl textUpdateDescription;
		private GalrozaButton buttonWebUpdate;
		private GalrozaTextControl textWebUpdate;
		/// <summary>
		/// Header strip across the top of the page; UpdateForm_Layout stretches its width to the
		/// panel and Translate fills its text.
		/// </summary>
		private BraviVia.PMC.Settings.Controls.PageHeaderControl panelGeneral;
		private GalrozaTextControl textGeneralLabel;
		private GalrozaTextControl textGeneralDescription;
		private GalrozaTextControl textUpdateHeader;
		private GalrozaTextControl textUpdateHeaderMessage;
		
		/// <summary>
		/// Owns the button, which is constructed with this container, so disposing the container
		/// also disposes the button.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		
		public WebUpdatePanel ()
		{
			// Must run before SetControlText, because the controls must exist before the language
			// manager can set their texts.
			InitializeComponent();
			Global.LM.SetControlText( this );
		}
		protected override void Dispose( bool disposing )
		{
			// Frees the container only on an explicit Dispose; on the finalizer path managed
			// objects may already be collected, so only the base class runs.
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}
		#region [Windows Forms Designer generated code] 

		private void InitializeComponent () 
		{
			// Created first so that buttonWebUpdate can be constructed with it at the line that
			// builds the button.
			this.components = new System.ComponentModel.Container();
			// Looks up resources by the WebUpdatePanel type; it supplies the four button state
			// images and the header background by name.
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(WebUpdatePanel));
			this.textUpdateDescription = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.buttonWebUpdate = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.textWebUpdate = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.panelGeneral = new BraviVia.PMC.Settings.Controls.PageHeaderControl();
			this.textGeneralLabel = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.textGeneralDescription = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.textUpdateHeader = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.textUpdateHeaderMessage = new Elreno.Spezi.Controls.GalrozaTextControl();
			// Suspends layout on the header and on the panel while dozens of properties are set,
			// so they are not laid out again after each one; ResumeLayout at the end lifts this.
			this.panelGeneral.SuspendLayout();
			this.SuspendLayout();
			// 
			// textUpdateDescription
			// 
			this.textUpdateDescription.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textUpdateDescription.BackColor = System.Drawing.Color.Transparent;
			this.textUpdateDescription.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.textUpdateDescription.ControlID = null;
			this.textUpdateDescription.DoubleBuffer = true;
			this.textUpdateDescription.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textUpdateDescription.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.textUpdateDescription.Location = new System.Drawing.Point(64, 24);
			// One visible line within a 24-pixel-high box.
			this.textUpdateDescription.MaxVisibleLines = 1;
			this.textUpdateDescription.Name = "textUpdateDescription";
			this.textUpdateDescription.Offset = new System.Drawing.Point(0, 0);
			this.textUpdateDescription.Selectable = false;
			this.textUpdateDescription.Size = new System.Drawing.Size(496, 24);
			this.textUpdateDescription.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textUpdateDescription.TabIndex = 1;
			this.textUpdateDescription.Text = "Update and Upgrades for PMC";
			this.textUpdateDescription.TextTransparency = 1;
			this.textUpdateDescription.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// buttonWebUpdate
			// 
			this.buttonWebUpdate.BackColor = System.Drawing.Color.Transparent;
			this.buttonWebUpdate.ClickSound = "";
			this.buttonWebUpdate.ControlID = null;
			this.buttonWebUpdate.DoubleBuffer = false;
			this.buttonWebUpdate.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonWebUpdate.GotFocusSound = "";
			// The button shows one image for each of its states: disabled, pressed, hover and
			// normal. ImageStretch scales each image to the 126x29 button.
			this.buttonWebUpdate.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("buttonWebUpdate.ImageDisabled")));
			this.buttonWebUpdate.ImageDown = ((System.Drawing.Image)(resources.GetObject("buttonWebUpdate.ImageDown")));
			this.buttonWebUpdate.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("buttonWebUpdate.ImageMouseOver")));
			this.buttonWebUpdate.ImageNormal = ((System.Drawing.Image)(resources.GetObject("buttonWebUpdate.ImageNormal")));
			this.buttonWebUpdate.ImageStretch = true;
			// Shares y = 112 with textWebUpdate, which spans x 24 to 240 (24 + 216), so the button
			// starts 16 pixels to the right of the label text.
			this.buttonWebUpdate.Location = new System.Drawing.Point(256, 112);
			this.buttonWebUpdate.LostFocusSound = "";
			this.buttonWebUpdate.Name = "buttonWebUpdate";
			this.buttonWebUpdate.Selectable = true;
			this.buttonWebUpdate.Size = new System.Drawing.Size(126, 29);
			this.buttonWebUpdate.TabIndex = 14;
			this.buttonWebUpdate.Text = "check now";
			// The only event handler this button has; it opens the update page in a browser.
			this.buttonWebUpdate.Click += new EventHandler(this.buttonWebUpdate_Click);
			// 
			// textWebUpdate
			// 
			this.textWebUpdate.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textWebUpdate.BackColor = System.Drawing.Color.Transparent;
			this.textWebUpdate.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.textWebUpdate.ControlID = null;
			this.textWebUpdate.DoubleBuffer = true;
			this.textWebUpdate.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.textWebUpdate.Location = new System.Drawing.Point(24, 112);
			this.textWebUpdate.MaxVisibleLines = 1;
			this.textWebUpdate.Name = "textWebUpdate";
			this.textWebUpdate.Offset = new System.Drawing.Point(0, 0);
			this.textWebUpdate.Selectable = false;
			this.textWebUpdate.Size = new System.Drawing.Size(216, 24);
			this.textWebUpdate.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textWebUpdate.TabIndex = 15;
			this.textWebUpdate.Text = "Check for Web updates";
			this.textWebUpdate.TextTransparency = 1;
			this.textWebUpdate.Transparency = 0;
			this.textWebUpdate.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// panelGeneral
			// 
			this.panelGeneral.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelGeneral.BackgroundImage")));
			this.panelGeneral.Location = new System.Drawing.Point(0, 0);
			this.panelGeneral.Name = "panelGeneral";
			// Designer width 616 is wider than the 595-pixel panel; UpdateForm_Layout replaces the
			// width with the client width at each layout and keeps the height of 68.
			this.panelGeneral.Size = new System.Drawing.Size(616, 68);
			this.panelGeneral.TabIndex = 7;
			// 
			// textGeneralLabel
			// 
			this.textGeneralLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textGeneralLabel.BackColor = System.Drawing.Color.Transparent;
			this.textGeneralLabel.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.textGeneralLabel.ControlID = "";
			this.textGeneralLabel.DoubleBuffer = true;
			this.textGeneralLabel.HorizontalAlign = System.Drawing.StringAlignment.Center;
			this.textGeneralLabel.Location = new System.Drawing.Point(0, 0);
			this.textGeneralLabel.MaxVisibleLines = 1;
			this.textGeneralLabel.Name = "textGeneralLabel";
			this.textGeneralLabel.Offset = new System.Drawing.Point(0, 0);
			this.textGeneralLabel.Selectable = false;
			this.textGeneralLabel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textGeneralLabel.TabIndex = 0;
			this.textGeneralLabel.TextTransparency = 1;
			this.textGeneralLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// textGeneralDescription
			// 
			this.textGeneralDescription.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textGeneralDescription.BackColor = System.Drawing.Color.Transparent;
			this.textGeneralDescription.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.textGeneralDescription.ControlID = "";
			this.textGeneralDescription.DoubleBuffer = true;
			this.textGeneralDescription.HorizontalAlign = System.Drawing.StringAlignment.Center;
			this.textGeneralDescription.Location = new System.Drawing.Point(0, 0);
			this.textGeneralDescription.MaxVisibleLines = 1;
			this.textGeneralDescription.Name = "textGeneralDescription";
			this.textGeneralDescription.Offset = new System.Drawing.Point(0, 0);
			this.textGeneralDescription.Selectable = false;
			this.textGeneralDescription.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textGeneralDescription.TabIndex = 0;
			this.textGeneralDescription.TextTransparency = 1;
			this.textGeneralDescription.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// textUpdateHeader
			// 
			this.textUpdateHeader.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textUpdateHeader.BackColor = System.Drawing.Color.Transparent;
			this.textUpdateHeader.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.textUpdateHeader.ControlID = null;
			this.textUpdateHeader.DoubleBuffer = true;
			this.textUpdateHeader.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textUpdateHeader.HorizontalAlign = System.Drawing.StringAlignment.Near;
			// Placed at y = 8 with a height of 24, so it ends at y = 32, where
			// textUpdateHeaderMessage starts.
			this.textUpdateHeader.Location = new System.Drawing.Point(72, 8);
			this.textUpdateHeader.MaxVisibleLines = 1;
			this.textUpdateHeader.Name = "textUpdateHeader";
			this.textUpdateHeader.Offset = new System.Drawing.Point(0, 0);
			this.textUpdateHeader.Selectable = false;
			this.textUpdateHeader.Size = new System.Drawing.Size(496, 24);
			this.textUpdateHeader.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textUpdateHeader.TabIndex = 1;
			this.textUpdateHeader.TabStop = false;
			this.textUpdateHeader.Text = "Update";
			this.textUpdateHeader.TextTransparency = 1;
			this.textUpdateHeader.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// textUpdateHeaderMessage
			// 
			this.textUpdateHeaderMessage.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textUpdateHeaderMessage.BackColor = System.Drawing.Color.Transparent;
			this.textUpdateHeaderMessage.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.textUpdateHeaderMessage.ControlID = null;
			this.textUpdateHeaderMessage.DoubleBuffer = true;
			this.textUpdateHeaderMessage.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textUpdateHeaderMessage.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.textUpdateHeaderMessage.Location = new System.Drawing.Point(72, 32);
			this.textUpdateHeaderMessage.MaxVisibleLines = 1;
			this.textUpdateHeaderMessage.Name = "textUpdateHeaderMessage";
			this.textUpdateHeaderMessage.Offset = new System.Drawing.Point(0, 0);
			this.textUpdateHeaderMessage.Selectable = false;
			this.textUpdateHeaderMessage.Size = new System.Drawing.Size(496, 24);
			this.textUpdateHeaderMessage.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textUpdateHeaderMessage.TabIndex = 2;
			this.textUpdateHeaderMessage.TabStop = false;
			this.textUpdateHeaderMessage.Text = "Check for updates or upgrades for Contoso MediaCenter";
			this.textUpdateHeaderMessage.TextTransparency = 1;
			this.textUpdateHeaderMessage.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// WebUpdatePanel
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(202)))), ((int)(((byte)(204)))));
			// Of the eight controls created above, only these three are added to the panel's
			// Controls collection.
			this.Controls.Add(this.panelGeneral);
			this.Controls.Add(this.textWebUpdate);
			this.Controls.Add(this.buttonWebUpdate);
			this.Font = new System.Drawing.Font("Arial", 9.75F);
			this.Name = "WebUpdatePanel";
			// Hooked up after the child controls are added, so every later layout pass re-anchors
			// the header.
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.UpdateForm_Layout);
			this.Size = new System.Drawing.Size(595, 480);
			// Passing false lifts the suspension without forcing a layout right away; the next
			// layout pass runs UpdateForm_Layout.
			this.panelGeneral.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
		
		private void UpdateForm_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			// Pins the header to the top-left corner and matches it to the client width while
			// keeping its current height; with a client width of 595 the header becomes 595x68.
			this.panelGeneral.Location = new System.Drawing.Point(0, 0);
			this.panelGeneral.Size = new System.Drawing.Size(this.ClientSize.Width, this.panelGeneral.Height);

		}

		public override void OnActivated()
		{
			// Base activation runs first; then the header text is refreshed before the slower
			// Global and settings calls.
			base.OnActivated();
			Translate();
			// Sets the wait cursor for the blocking calls that follow on the UI thread; WinForms
			// resets Cursor.Current when the application next processes messages, so it is not
			// restored here.
			Cursor.Current = Cursors.WaitCursor;
			// Global.Initialize runs before the settings manager is read on the next line.
			Global.Initialize();
			// Reads General.RemoteVersion as an integer with 1 passed as the second argument; the
			// result is not kept.
			Global.SM.GetPropertyAsInt( "General.RemoteVersion", 1 );
		}

		private void Translate()
		{
			// Only the header control receives the "Update." prefix; the other controls get their
			// texts from SetControlText in the constructor.
			this.panelGeneral.Translate("Update.");
		}

		private void WebUpdatePanel_Load(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Runs IExplore.exe with the update URL as its command-line argument. Process.Start throws
		/// if the program cannot be started, and nothing here catches that.
		/// </summary>
		private void buttonWebUpdate_Click(object sender, EventArgs e)
		{
			System.Diagnostics.Process.Start( "IExplore.exe" ,
				BraviVia.PMC.PMCSettingsManager.ResourceManager.GetUpdateURL() );
		}
	}
}

/*
 * Shows a fixed-size modal dialog that edits the link and the audio/video type held by a channel
 * descriptor editor. The constructor that takes an editor first runs the parameterless one, which
 * builds the controls, sets translated captions and registers a Load handler. On Load, the
 * editor's current URL and media type are copied into the controls, but only when the editor is a
 * URLChannelDescriptorEditor. OK writes the values back to that editor and closes with
 * DialogResult.OK, while Cancel closes with DialogResult.Cancel and writes nothing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BraviVia.PMC.Base.MediaItems;

namespace BraviVia.PMC.Settings.Channel.Editor
{
	/// <summary>
	/// Zusammenfassung für URLChannelDescriptorEditorDialog.
	/// </summary>
	public class URLChannelDescriptorEditorDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Owns the two buttons, which are constructed with this container, so Dispose releases
		/// them through it.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TextBox textBoxURL;
		private Elreno.Spezi.Controls.GalrozaPanel pclePanel1;
		private Elreno.Spezi.Controls.GalrozaTextControl pcleTextControlURL;
		private Elreno.Spezi.Controls.GalrozaRadioButton pcleRadioButtonAudio;
		private Elreno.Spezi.Controls.GalrozaRadioButton pcleRadioButtonVideo;
		private Elreno.Spezi.Controls.GalrozaButton pcleButtonOk;
		private Elreno.Spezi.Controls.GalrozaButton pcleButtonCancel;
		/// <summary>
		/// Assigned only by the one-argument constructor, so it stays null when the parameterless
		/// constructor is used, and then neither Load nor OK touches any editor.
		/// </summary>
		private IChannelDescriptorEditor	_editor;

		/// <summary>
		/// The chained this() call runs before the assignment below, so _editor is still null
		/// during InitializeComponent, Translate and the first UpdateButtonStates.
		/// </summary>
		public URLChannelDescriptorEditorDialog(IChannelDescriptorEditor editor) : this()
		{
			_editor = editor;			
		}
		//--------------------------------------------------------------
		public URLChannelDescriptorEditorDialog()
		{
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();

			// Must come after InitializeComponent, because it writes to controls created there. At
			// this point the text box still holds the designer text "textBox1", so OK starts
			// enabled.
			Translate();
			UpdateButtonStates();

			// Filling the controls waits until Load because _editor is only set after this
			// constructor returns.
			this.Load += new EventHandler(URLChannelDescriptorEditorDialog_OnLoad);
		}

		//--------------------------------------------------------------
		private void URLChannelDescriptorEditorDialog_OnLoad(object sender, EventArgs e)
		{
			URLChannelDescriptorEditor	urlEditor = _editor as URLChannelDescriptorEditor;

			if (urlEditor != null)
			{
				textBoxURL.Text = urlEditor.URL;
				// Any media type other than Video selects Audio, so exactly one radio button ends
				// up checked.
				pcleRadioButtonVideo.Checked = urlEditor.MediaType == MediaItemType.Video;
				pcleRadioButtonAudio.Checked = !pcleRadioButtonVideo.Checked;
			}
			// Runs even when no URL editor was found, so the OK state always matches the final
			// text.
			UpdateButtonStates();
		}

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
		private void Translate()
		{
			this.Text = Global.Translated("Channel.Editor.URL.Title");
			this.pcleButtonCancel.Text = Global.Translated("Channel.Editor.URL.Cancel.Text");
			this.pcleButtonOk.Text = Global.Translated("Channel.Editor.URL.Ok.Text");
			this.pcleTextControlURL.Text = Global.Translated("Channel.Editor.URL.Link.Text");
			this.pclePanel1.GroupBoxCaption = Global.Translated("Channel.Editor.URL.MediaType.Text");
			this.pcleRadioButtonAudio.Text = Global.Translated("Channel.Editor.URL.Audio.Text");
			this.pcleRadioButtonVideo.Text = Global.Translated("Channel.Editor.URL.Video.Text");
		}
		//--------------------------------------------------------------
		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(URLChannelDescriptorEditorDialog));
			this.textBoxURL = new System.Windows.Forms.TextBox();
			this.pclePanel1 = new Elreno.Spezi.Controls.GalrozaPanel();
			this.pcleTextControlURL = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.pcleRadioButtonAudio = new Elreno.Spezi.Controls.GalrozaRadioButton();
			this.pcleRadioButtonVideo = new Elreno.Spezi.Controls.GalrozaRadioButton();
			this.pcleButtonOk = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.pcleButtonCancel = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.pclePanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// textBoxURL
			// 
			this.textBoxURL.Location = new System.Drawing.Point(8, 32);
			this.textBoxURL.Name = "textBoxURL";
			this.textBoxURL.TabIndex = 1;
			this.textBoxURL.Text = "textBox1";
			this.textBoxURL.TextChanged += new System.EventHandler(this.textBoxURL_TextChanged);
			// 
			// pclePanel1
			// 
			this.pclePanel1.ControlID = "";
			this.pclePanel1.Controls.Add(this.pcleRadioButtonVideo);
			this.pclePanel1.Controls.Add(this.pcleRadioButtonAudio);
			this.pclePanel1.GroupBoxCaption = "MediaType";
			this.pclePanel1.HasOutline = true;
			this.pclePanel1.Location = new System.Drawing.Point(8, 64);
			this.pclePanel1.Name = "pclePanel1";
			this.pclePanel1.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.pclePanel1.OutlineWidth = 1F;
			this.pclePanel1.RescaleMode = false;
			this.pclePanel1.TabIndex = 2;
			this.pclePanel1.Text = "MediaType";
			this.pclePanel1.Transparency = 1;
			// 
			// pcleTextControlURL
			// 
			this.pcleTextControlURL.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.pcleTextControlURL.BackColor = System.Drawing.Color.Transparent;
			this.pcleTextControlURL.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.pcleTextControlURL.ControlID = null;
			this.pcleTextControlURL.DoubleBuffer = true;
			this.pcleTextControlURL.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.pcleTextControlURL.Location = new System.Drawing.Point(8, 8);
			this.pcleTextControlURL.MaxVisibleLines = 1;
			this.pcleTextControlURL.Name = "pcleTextControlURL";
			this.pcleTextControlURL.Offset = new System.Drawing.Point(0, 0);
			this.pcleTextControlURL.Size = new System.Drawing.Size(75, 23);
			this.pcleTextControlURL.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.pcleTextControlURL.TabIndex = 3;
			this.pcleTextControlURL.Text = "pcleTextControl1";
			this.pcleTextControlURL.TextTransparency = 1;
			this.pcleTextControlURL.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// pcleRadioButtonAudio
			// 
			this.pcleRadioButtonAudio.BackColor = System.Drawing.Color.Transparent;
			this.pcleRadioButtonAudio.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.pcleRadioButtonAudio.Checked = true;
			this.pcleRadioButtonAudio.ClickSound = "";
			this.pcleRadioButtonAudio.ControlID = null;
			this.pcleRadioButtonAudio.DoubleBuffer = false;
			this.pcleRadioButtonAudio.GotFocusSound = "";
			this.pcleRadioButtonAudio.ImageChecked = ((System.Drawing.Image)(resources.GetObject("pcleRadioButtonAudio.ImageChecked")));
			this.pcleRadioButtonAudio.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("pcleRadioButtonAudio.ImageCheckedDisabled")));
			this.pcleRadioButtonAudio.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("pcleRadioButtonAudio.ImageCheckedDown")));
			this.pcleRadioButtonAudio.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleRadioButtonAudio.ImageCheckedMouseOver")));
			this.pcleRadioButtonAudio.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleRadioButtonAudio.ImageDisabled")));
			this.pcleRadioButtonAudio.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleRadioButtonAudio.ImageDown")));
			this.pcleRadioButtonAudio.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleRadioButtonAudio.ImageMouseOver")));
			this.pcleRadioButtonAudio.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleRadioButtonAudio.ImageNormal")));
			this.pcleRadioButtonAudio.Location = new System.Drawing.Point(8, 24);
			this.pcleRadioButtonAudio.LostFocusSound = "";
			this.pcleRadioButtonAudio.Name = "pcleRadioButtonAudio";
			this.pcleRadioButtonAudio.Size = new System.Drawing.Size(176, 24);
			this.pcleRadioButtonAudio.TabIndex = 0;
			this.pcleRadioButtonAudio.Text = "pcleRadioButton1";
			this.pcleRadioButtonAudio.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.pcleRadioButtonAudio.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.pcleRadioButtonAudio.CaptionVerticalAlign = System.Drawing.StringAlignment.Near;
			this.pcleRadioButtonAudio.Offset = new System.Drawing.Point(25, 5);
			this.pcleRadioButtonAudio.OffsetDown = new System.Drawing.Point(1, 1);
			this.pcleRadioButtonAudio.OffsetDownChecked = new System.Drawing.Point(1, 1);
			// 
			// pcleRadioButtonVideo
			// 
			this.pcleRadioButtonVideo.BackColor = System.Drawing.Color.Transparent;
			this.pcleRadioButtonVideo.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.pcleRadioButtonVideo.Checked = false;
			this.pcleRadioButtonVideo.ClickSound = "";
			this.pcleRadioButtonVideo.ControlID = null;
			this.pcleRadioButtonVideo.DoubleBuffer = false;
			this.pcleRadioButtonVideo.GotFocusSound = "";
			this.pcleRadioButtonVideo.ImageChecked = ((System.Drawing.Image)(resources.GetObject("pcleRadioButtonVideo.ImageChecked")));
			this.pcleRadioButtonVideo.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("pcleRadioButtonVideo.ImageCheckedDisabled")));
			this.pcleRadioButtonVideo.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("pcleRadioButtonVideo.ImageCheckedDown")));
			this.pcleRadioButtonVideo.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleRadioButtonVideo.ImageCheckedMouseOver")));
			this.pcleRadioButtonVideo.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleRadioButtonVideo.ImageDisabled")));
			this.pcleRadioButtonVideo.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleRadioButtonVideo.ImageDown")));
			this.pcleRadioButtonVideo.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleRadioButtonVideo.ImageMouseOver")));
			this.pcleRadioButtonVideo.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleRadioButtonVideo.ImageNormal")));
			this.pcleRadioButtonVideo.Location = new System.Drawing.Point(8, 56);
			this.pcleRadioButtonVideo.LostFocusSound = "";
			this.pcleRadioButtonVideo.Name = "pcleRadioButtonVideo";
			this.pcleRadioButtonVideo.Size = new System.Drawing.Size(184, 30);
			this.pcleRadioButtonVideo.TabIndex = 1;
			this.pcleRadioButtonVideo.Text = "pcleRadioButton2";
			this.pcleRadioButtonVideo.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.pcleRadioButtonVideo.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.pcleRadioButtonVideo.CaptionVerticalAlign = System.Drawing.StringAlignment.Near;
			this.pcleRadioButtonVideo.Offset = new System.Drawing.Point(25, 5);
			this.pcleRadioButtonVideo.OffsetDown = new System.Drawing.Point(1, 1);
			this.pcleRadioButtonVideo.OffsetDownChecked = new System.Drawing.Point(1, 1);
			// 
			// pcleButtonOk
			// 
			this.pcleButtonOk.BackColor = System.Drawing.Color.Transparent;
			this.pcleButtonOk.ClickSound = "";
			this.pcleButtonOk.ControlID = null;
			this.pcleButtonOk.DoubleBuffer = false;
			this.pcleButtonOk.GotFocusSound = "";
			this.pcleButtonOk.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleButtonOk.ImageDisabled")));
			this.pcleButtonOk.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleButtonOk.ImageDown")));
			this.pcleButtonOk.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleButtonOk.ImageMouseOver")));
			this.pcleButtonOk.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleButtonOk.ImageNormal")));
			this.pcleButtonOk.ImageStretch = true;
			this.pcleButtonOk.Location = new System.Drawing.Point(96, 184);
			this.pcleButtonOk.LostFocusSound = "";
			this.pcleButtonOk.Name = "pcleButtonOk";
			this.pcleButtonOk.Size = new System.Drawing.Size(126, 29);
			this.pcleButtonOk.TabIndex = 4;
			this.pcleButtonOk.Text = "pcleButton1";
			this.pcleButtonOk.Click += new System.EventHandler(this.pcleButtonOk_Click);
			// 
			// pcleButtonCancel
			// 
			this.pcleButtonCancel.BackColor = System.Drawing.Color.Transparent;
			this.pcleButtonCancel.ClickSound = "";
			this.pcleButtonCancel.ControlID = null;
			this.pcleButtonCancel.DoubleBuffer = false;
			this.pcleButtonCancel.GotFocusSound = "";
			this.pcleButtonCancel.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleButtonCancel.ImageDisabled")));
			this.pcleButtonCancel.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleButtonCancel.ImageDown")));
			this.pcleButtonCancel.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleButtonCancel.ImageMouseOver")));
			this.pcleButtonCancel.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleButtonCancel.ImageNormal")));
			this.pcleButtonCancel.ImageStretch = true;
			this.pcleButtonCancel.Location = new System.Drawing.Point(248, 184);
			this.pcleButtonCancel.LostFocusSound = "";
			this.pcleButtonCancel.Name = "pcleButtonCancel";
			this.pcleButtonCancel.Size = new System.Drawing.Size(126, 29);
			this.pcleButtonCancel.TabIndex = 5;
			this.pcleButtonCancel.Text = "pcleButton2";
			this.pcleButtonCancel.Click += new System.EventHandler(this.pcleButtonCancel_Click);
			// 
			// URLChannelDescriptorEditorDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.ClientSize = new System.Drawing.Size(410, 239);
			this.ControlBox = false;
			this.Controls.Add(this.pcleButtonCancel);
			this.Controls.Add(this.pcleButtonOk);
			this.Controls.Add(this.pcleTextControlURL);
			this.Controls.Add(this.pclePanel1);
			this.Controls.Add(this.textBoxURL);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "URLChannelDescriptorEditorDialog";
			this.Font = new System.Drawing.Font("Arial", 9.75F);
			this.Text = "URLChannelDescriptorEditorDialog";
			this.Layout += new LayoutEventHandler(URLChannelDescriptorEditorDialog_Layout);
			this.pclePanel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		//--------------------------------------------------------------
		private		void		textBoxURL_TextChanged(object sender, EventArgs e)
		{
			UpdateButtonStates();
		}
		//--------------------------------------------------------------
		private void URLChannelDescriptorEditorDialog_Layout(object sender, LayoutEventArgs e)
		{
			this.pcleTextControlURL.Location = new Point(10, 10);
			// The width leaves a 10 px margin on each side, for example 410 - 20 = 390 at the
			// designer client width.
			this.pcleTextControlURL.Size = new Size(this.ClientSize.Width - 20, pcleTextControlURL.Height);

			textBoxURL.Location = new Point(10, pcleTextControlURL.Bottom + 5);
			textBoxURL.Size = new Size(this.ClientSize.Width - 20, textBoxURL.Height);

			this.pclePanel1.Location = new Point(10, textBoxURL.Bottom + 10);
			// The height leaves 40 px besides the two radio buttons. With the designer heights of
			// 24 and 30 this gives 94.
			this.pclePanel1.Size = new Size(this.ClientSize.Width - 20, 40 + pcleRadioButtonAudio.Height + pcleRadioButtonVideo.Height);

			this.pcleRadioButtonAudio.Location = new Point(10, 20);
			this.pcleRadioButtonAudio.Size = new Size(this.pclePanel1.Width - 20, pcleRadioButtonAudio.Height);

			this.pcleRadioButtonVideo.Location = new Point(10, this.pcleRadioButtonAudio.Bottom + 5);
			this.pcleRadioButtonVideo.Size = new Size(this.pclePanel1.Width - 20, pcleRadioButtonVideo.Height);

			// Pinned to the bottom-right corner with 10 px margins. At 410x239 with a 126x29
			// button, it goes to (274, 200).
			this.pcleButtonCancel.Location = new Point(this.ClientSize.Width - 10 - pcleButtonCancel.Width, this.ClientSize.Height - 10 - pcleButtonCancel.Height);
			// Placed 10 px left of Cancel, using Cancel's width and height. With the same numbers
			// it goes to (138, 200).
			this.pcleButtonOk.Location = new Point(this.pcleButtonCancel.Left - 10 - pcleButtonCancel.Width, this.ClientSize.Height - 10 - pcleButtonCancel.Height);
		}
		//--------------------------------------------------------------
		private void pcleButtonOk_Click(object sender, EventArgs e)
		{
			URLChannelDescriptorEditor	urlEditor = _editor as URLChannelDescriptorEditor;		

			if (urlEditor != null)
			{
				urlEditor.URL = this.textBoxURL.Text;
				// Audio is stored when Audio is checked; otherwise Video is stored.
				urlEditor.MediaType = this.pcleRadioButtonAudio.Checked ? MediaItemType.Audio : MediaItemType.Video;
			}

			this.DialogResult = DialogResult.OK;

			this.Close();
		}
		//--------------------------------------------------------------
		private void pcleButtonCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}
		//--------------------------------------------------------------
		private		void		UpdateButtonStates()
		{
			// The only requirement is a non-empty string, so even whitespace enables OK.
			this.pcleButtonOk.Enabled = this.textBoxURL.Text.Length > 0;
		}
	}
}

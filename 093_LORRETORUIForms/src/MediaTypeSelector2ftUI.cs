/*
 * A variant of the media type selector form that reports the TwoFt mode. It adds three
 * unselectable text controls, whose mouse-down goes to the inherited OnMouseDownForm, and clears
 * the inherited radio button captions. Its OK and Cancel buttons set DialogResult, then call the
 * inherited OnClosedForm.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Elreno.Spezi.Controls;

namespace LORRETOR.UI.Forms {
	/// <summary>
	/// Summary description for MediaTypeSelector2ftUI.
	/// </summary>
	public class MediaTypeSelector2ftUI : MediaTypeSelectorUI {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private Elreno.Spezi.Controls.GalrozaTextControl musicFileTextControl;
		private Elreno.Spezi.Controls.GalrozaTextControl movieFileTextControl;
		private Elreno.Spezi.Controls.GalrozaTextControl photoFileTextControl;
		private Elreno.Spezi.Controls.GalrozaButton okButton;
		private Elreno.Spezi.Controls.GalrozaButton cancelButton;

		/// <summary>
		/// The source type goes to the base constructor before this class builds its own controls.
		/// </summary>
		public MediaTypeSelector2ftUI(	MediaSourceType aMediaSourceType) : base(aMediaSourceType) {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		protected override void Localize() {
			// The base sets the captions first, so clearing them must come after; the text
			// controls hold the item texts instead.
			base.Localize ();
			// Remove all item captions:
			this.MusicFileRadioButton.Text = string.Empty;
			this.MovieFileRadioButton.Text = string.Empty;
			this.PhotoFileRadioButton.Text = string.Empty;
		}

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		/// <summary>
		/// Overrides the base hook with this variant's fixed mode.
		/// </summary>
		protected override FormMode GetMode() {
			return FormMode.TwoFt;
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MediaTypeSelector2ftUI));
			this.musicFileTextControl = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.movieFileTextControl = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.photoFileTextControl = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.okButton = new Elreno.Spezi.Controls.GalrozaButton(components);
			this.cancelButton = new Elreno.Spezi.Controls.GalrozaButton(components);
			this.panel.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel
			// 
			this.panel.Controls.AddRange(new System.Windows.Forms.Control[] {
																				this.cancelButton,
																				this.okButton,
																				this.photoFileTextControl,
																				this.movieFileTextControl,
																				this.musicFileTextControl});
			this.panel.Name = "panel";
			// 
			// MusicFileTextControl
			// 
			this.musicFileTextControl.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
			this.musicFileTextControl.BackColor = System.Drawing.Color.Transparent;
			this.musicFileTextControl.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.musicFileTextControl.ControlID = "5";
			this.musicFileTextControl.DoubleBuffer = true;
			this.musicFileTextControl.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.musicFileTextControl.Location = new System.Drawing.Point(80, 184);
			this.musicFileTextControl.MaxVisibleLines = 1;
			this.musicFileTextControl.Name = "musicFileTextControl";
			this.musicFileTextControl.Offset = new System.Drawing.Point(0, 0);
			this.musicFileTextControl.Selectable = false;
			this.musicFileTextControl.Size = new System.Drawing.Size(320, 23);
			this.musicFileTextControl.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
			this.musicFileTextControl.TabIndex = 2;
			this.musicFileTextControl.Text = "Music file";
			this.musicFileTextControl.TextTransparency = 1.0;
			this.musicFileTextControl.VerticalAlign = System.Drawing.StringAlignment.Center;
			this.musicFileTextControl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDownForm);
			// 
			// MovieFileTextControl
			// 
			this.movieFileTextControl.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
			this.movieFileTextControl.BackColor = System.Drawing.Color.Transparent;
			this.movieFileTextControl.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.movieFileTextControl.ControlID = "6";
			this.movieFileTextControl.DoubleBuffer = true;
			this.movieFileTextControl.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.movieFileTextControl.Location = new System.Drawing.Point(80, 224);
			this.movieFileTextControl.MaxVisibleLines = 1;
			this.movieFileTextControl.Name = "movieFileTextControl";
			this.movieFileTextControl.Offset = new System.Drawing.Point(0, 0);
			this.movieFileTextControl.Selectable = false;
			this.movieFileTextControl.Size = new System.Drawing.Size(320, 23);
			this.movieFileTextControl.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
			this.movieFileTextControl.TabIndex = 4;
			this.movieFileTextControl.Text = "Movie file";
			this.movieFileTextControl.TextTransparency = 1.0;
			this.movieFileTextControl.VerticalAlign = System.Drawing.StringAlignment.Center;
			this.movieFileTextControl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDownForm);
			// 
			// PhotoFileTextControl
			// 
			this.photoFileTextControl.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
			this.photoFileTextControl.BackColor = System.Drawing.Color.Transparent;
			this.photoFileTextControl.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.photoFileTextControl.ControlID = "7";
			this.photoFileTextControl.DoubleBuffer = true;
			this.photoFileTextControl.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.photoFileTextControl.Location = new System.Drawing.Point(80, 272);
			this.photoFileTextControl.MaxVisibleLines = 1;
			this.photoFileTextControl.Name = "photoFileTextControl";
			this.photoFileTextControl.Offset = new System.Drawing.Point(0, 0);
			this.photoFileTextControl.Selectable = false;
			this.photoFileTextControl.Size = new System.Drawing.Size(320, 23);
			this.photoFileTextControl.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
			this.photoFileTextControl.TabIndex = 6;
			this.photoFileTextControl.Text = "Photo file";
			this.photoFileTextControl.TextTransparency = 1.0;
			this.photoFileTextControl.VerticalAlign = System.Drawing.StringAlignment.Center;
			this.photoFileTextControl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDownForm);
			// 
			// OkButton
			// 
			this.okButton.BackColor = System.Drawing.Color.Transparent;
			this.okButton.CaptionStretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
			this.okButton.ClickSound = "";
			this.okButton.ControlID = "8";
			this.okButton.DoubleBuffer = false;
			this.okButton.GotFocusSound = "";
			this.okButton.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("okButton.ImageDisabled")));
			this.okButton.ImageDown = ((System.Drawing.Image)(resources.GetObject("okButton.ImageDown")));
			this.okButton.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("okButton.ImageMouseOver")));
			this.okButton.ImageNormal = ((System.Drawing.Image)(resources.GetObject("okButton.ImageNormal")));
			this.okButton.ImageStretch = true;
			this.okButton.Location = new System.Drawing.Point(128, 312);
			this.okButton.LostFocusSound = "";
			this.okButton.Name = "okButton";
			this.okButton.Selectable = true;
			this.okButton.Size = new System.Drawing.Size(126, 24);
			this.okButton.TabIndex = 9;
			this.okButton.Text = "Ok";
			this.okButton.Click += new System.EventHandler(this.OnClickOk);
			// 
			// CancelButton
			// 
			this.cancelButton.BackColor = System.Drawing.Color.Transparent;
			this.cancelButton.CaptionStretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
			this.cancelButton.ClickSound = "";
			this.cancelButton.ControlID = "9";
			this.cancelButton.DoubleBuffer = false;
			this.cancelButton.GotFocusSound = "";
			this.cancelButton.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("cancelButton.ImageDisabled")));
			this.cancelButton.ImageDown = ((System.Drawing.Image)(resources.GetObject("cancelButton.ImageDown")));
			this.cancelButton.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("cancelButton.ImageMouseOver")));
			this.cancelButton.ImageNormal = ((System.Drawing.Image)(resources.GetObject("cancelButton.ImageNormal")));
			this.cancelButton.ImageStretch = true;
			this.cancelButton.Location = new System.Drawing.Point(272, 312);
			this.cancelButton.LostFocusSound = "";
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Selectable = true;
			this.cancelButton.Size = new System.Drawing.Size(128, 24);
			this.cancelButton.TabIndex = 12;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.Click += new System.EventHandler(this.OnClickCancel);
			// 
			// MediaTypeSelector2ftUI
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.ClientSize = new System.Drawing.Size(576, 383);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "MediaTypeSelector2ftUI";
			this.Text = "MediaTypeSelector2ftUI";
			this.panel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region EventHander
		private void OnClickOk(object sender, System.EventArgs e) {
			// DialogResult is set before OnClosedForm runs, so the closing path sees the choice.
			this.DialogResult = DialogResult.OK;			
			OnClosedForm(sender, e);
		}

		private void OnClickCancel(object sender, System.EventArgs e) {
			this.DialogResult = DialogResult.Cancel;
			OnClosedForm(sender, e);
		}
		#endregion
	}
}

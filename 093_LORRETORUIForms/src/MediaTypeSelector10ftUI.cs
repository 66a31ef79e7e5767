/*
 * Form variant that closes as soon as the user picks a media type. Clicking any of the three
 * inherited radio buttons sets DialogResult to OK and calls OnClosedForm, and an added Cancel
 * button does the same with Cancel. The base constructor builds the shared controls first, so the
 * inherited accessors are already filled when these handlers attach. The chosen type is recorded
 * by the base class and read through SelectedMedia.
 */
using System;
using System.Windows.Forms;
using Elreno.Spezi.Controls;

namespace LORRETOR.UI.Forms
{
	/// <summary>
	/// This form is used to allow the user to select the type of media 
	/// he or she have opened, Music, Movies or Pictures
	/// </summary>
	public class MediaTypeSelector10ftUI : MediaTypeSelectorUI
	{
		#region Private member variables...

		private GalrozaRadioButton cancelButton;
		#endregion

		#region Construction/destruction
		/// <summary>
		/// Standard constructor.
		/// </summary>
		public MediaTypeSelector10ftUI(MediaSourceType aMediaSourceType)
			:
			base(aMediaSourceType)
		{
			InitializeComponent();
			// Raises the label's line limit from the base form's 1 to 2 for this layout.
			PlayFileAsTextControl.MaxVisibleLines = 2;
			// These Click handlers come on top of the base form's CheckedChanged handlers, which
			// record the chosen type; these only set the dialog result and close.
			MusicFileRadioButton.Click += new EventHandler(OnClickMusic);
			MovieFileRadioButton.Click += new EventHandler(OnClickMovie);
			PhotoFileRadioButton.Click += new EventHandler(OnClickPhoto);
		}

		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion
	

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
		
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MediaTypeSelector10ftUI));
			this.cancelButton = new Elreno.Spezi.Controls.GalrozaRadioButton();
			this.panel.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel
			// 
			this.panel.Controls.Add(this.cancelButton);
			this.panel.Name = "panel";
			this.panel.Controls.SetChildIndex(this.cancelButton, 0);
			// 
			// cancelButton
			// 
			this.cancelButton.BackColor = System.Drawing.Color.Transparent;
			this.cancelButton.CaptionStretchMode = ((Elreno.Spezi.Controls.GalrozaTextStretchModes)(((Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit | Elreno.Spezi.Controls.GalrozaTextStretchModes.ShrinkToFit)
						| Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit)));
			this.cancelButton.Checked = false;
			this.cancelButton.ClickSound = "";
			this.cancelButton.ControlID = "9";
			this.cancelButton.DoubleBuffer = false;
			this.cancelButton.GotFocusSound = "";
			this.cancelButton.ImageChecked = ((System.Drawing.Image)(resources.GetObject("cancelButton.ImageChecked")));
			this.cancelButton.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("cancelButton.ImageCheckedDisabled")));
			this.cancelButton.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("cancelButton.ImageCheckedDown")));
			this.cancelButton.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("cancelButton.ImageCheckedMouseOver")));
			this.cancelButton.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("cancelButton.ImageDisabled")));
			this.cancelButton.ImageDown = ((System.Drawing.Image)(resources.GetObject("cancelButton.ImageDown")));
			this.cancelButton.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("cancelButton.ImageMouseOver")));
			this.cancelButton.ImageNormal = ((System.Drawing.Image)(resources.GetObject("cancelButton.ImageNormal")));
			this.cancelButton.ImageStretch = true;
			this.cancelButton.Location = new System.Drawing.Point(32, 304);
			this.cancelButton.LostFocusSound = "";
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Selectable = true;
			this.cancelButton.Size = new System.Drawing.Size(72, 24);
			this.cancelButton.TabIndex = 12;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.Click += new System.EventHandler(this.OnClickCancel);
			// 
			// MediaTypeSelector10ftUI
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.ClientSize = new System.Drawing.Size(576, 383);
			this.Name = "MediaTypeSelector10ftUI";
			this.Text = "MediaTypeSelector10ftUI";
			this.panel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		#region Event callbacks

		private void OnClickMusic(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			this.OnClosedForm(sender, e);
		}

		private void OnClickMovie(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			this.OnClosedForm(sender, e);
		}

		private void OnClickPhoto(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
			this.OnClosedForm(sender, e);
		}
	
		private void OnClickCancel(object sender, System.EventArgs e)
		{
			// Cancel leaves SelectedMedia at whatever a radio button last set, so callers should
			// check DialogResult before reading it.
			this.DialogResult = DialogResult.Cancel;
			this.OnClosedForm(sender, e);
		}
		#endregion //Event callbacks
	}//End of class
}

using System;
using Elreno.Spezi.Controls;

namespace LORRETOR.UI.Palettes
{
	/// <summary>
	/// Base of the title bar palettes: a caption and a button that closes the form holding the
	/// palette.
	/// </summary>
	public class TitlebarPalette : BasePalette
	{
		protected GalrozaButton closeFormButton;
		protected GalrozaTextControl captionTextControl;

		public TitlebarPalette()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.closeFormButton = new GalrozaButton();
			this.captionTextControl = new GalrozaTextControl();
			this.mainPanel.SuspendLayout();
			// 
			// closeFormButton
			// 
			this.closeFormButton.ControlID = "2";
			this.closeFormButton.Location = new System.Drawing.Point(1184, 40);
			this.closeFormButton.Name = "closeFormButton";
			this.closeFormButton.Size = new System.Drawing.Size(47, 40);
			this.closeFormButton.TabStop = false;
			this.closeFormButton.Click += new EventHandler(this.OnClickCloseForm);
			// 
			// captionTextControl
			// 
			this.captionTextControl.ControlID = "1";
			this.captionTextControl.Location = new System.Drawing.Point(23, 21);
			this.captionTextControl.Name = "captionTextControl";
			this.captionTextControl.Size = new System.Drawing.Size(288, 42);
			// 
			// mainPanel
			// 
			this.mainPanel.Controls.Add(this.closeFormButton);
			this.mainPanel.Controls.Add(this.captionTextControl);
			this.mainPanel.ResumeLayout(false);
		}

		private void OnClickCloseForm(object sender, EventArgs e)
		{
			// The palette's panel is hosted by a container window, so that window is closed.
			System.Windows.Forms.Form form = mainPanel.FindForm();

			if (form != null)
			{
				form.Close();
			}
		}
	}
}

/*
 * Builds an intro page for audio setup with one row per audio subpage, each row a button and a
 * descriptive label. The constructor asks Global for the "Audio" subpages and adds the rows.
 * Activation translates every row's text, and a button click opens the matching subpage. Each
 * control's Name carries the subpage id, and both translation and the click handler read the id
 * back out of it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

using BraviVia.PMC.Settings.Controls;
using BraviVia.PMC.Settings.Base.Controls;
using Elreno.Spezi.Controls;

namespace BraviVia.PMC.Settings.Audio
{
    /// <summary>
    /// Provides a list (intro) for all subpages of audio setup
    /// </summary>
	public class AudioIntroPanel : SettingsPanel
	{
        #region private variables

        private PageHeaderControl panelGeneral;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
        /// <summary>
        /// Top of the next row to add. It starts 30 px below the header and grows by the label
        /// height plus 5, so with a header bottom of 68 the rows start at 98, 143, 188.
        /// </summary>
        private int _yIndex;
        private GalrozaButton galrozaButton1;

        #endregion

        public AudioIntroPanel()
		{
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			InitializeComponent();

            // Rows are added only here, so the subpage list is read once per panel.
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

        #region overrides

        public override void OnActivated()
		{
            base.OnActivated();
			// Runs after the base call has recorded the top level control.
			Translate();

            Global.Expand("Audio");
		}

        #endregion

        #region privates

        /// <summary>
        /// Every control that is not a GalrozaPanel gets its text looked up by its Name. When the
        /// lookup gives the Name back unchanged, meaning no entry, row labels and buttons fall back
        /// to a shared template.
        /// </summary>
        private void Translate()
		{
			panelGeneral.Translate("Audio.");

			foreach (Control control in this.Controls)
			{
				if (!(control is Elreno.Spezi.Controls.GalrozaPanel))
				{
					control.Text = Global.Translated(control.Name);
					if (control.Text == control.Name)
					{
						if (control.Name.StartsWith("Audio.label"))
						{
							control.Text = GetFormated(control.Name, "Audio.label");
						}
						else if (control.Name.StartsWith("Audio.button"))
						{
							control.Text = GetFormated(control.Name, "Audio.button");
						}
					}
				}
			}
		}

		private string GetFormated(string str, string pattern)
		{
			// Reads the template from the "Audio.label" or "Audio.button" entry. If there is none,
			// the raw name is returned. Otherwise the text after the last dot of the name is
			// translated and put into {0}.
			string pat = Global.LM.GetString(pattern);
			if ((pat == null) || (pat == string.Empty))
			{
				return str;
			}
			int i = str.LastIndexOf(".") + 1;
			return string.Format(pat, Global.Translated(str.Substring(i)));
		}

        #endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AudioIntroPanel));
            this.panelGeneral = new BraviVia.PMC.Settings.Base.Controls.PageHeaderControl();
            this.galrozaButton1 = new Elreno.Spezi.Controls.GalrozaButton(this.components);
            this.SuspendLayout();
            // 
            // panelGeneral
            // 
            this.panelGeneral.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(202)))), ((int)(((byte)(204)))));
            this.panelGeneral.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("Audio.BackgroundImage")));
            this.panelGeneral.Location = new System.Drawing.Point(0, 0);
            this.panelGeneral.Size = new System.Drawing.Size(616, 68);
            this.panelGeneral.Name = "Audio.panelGeneral";
            this.panelGeneral.TabIndex = 0;
            // 
            // galrozaButton1
            // 
            this.galrozaButton1.BackColor = System.Drawing.Color.Transparent;
            this.galrozaButton1.ClickSound = "";
            this.galrozaButton1.ControlID = "";
            this.galrozaButton1.DoubleBuffer = false;
            this.galrozaButton1.GotFocusSound = "";
            this.galrozaButton1.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaButton1.ImageDisabled")));
            this.galrozaButton1.ImageDown = ((System.Drawing.Image)(resources.GetObject("galrozaButton1.ImageDown")));
            this.galrozaButton1.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaButton1.ImageMouseOver")));
            this.galrozaButton1.ImageNormal = ((System.Drawing.Image)(resources.GetObject("galrozaButton1.ImageNormal")));
            this.galrozaButton1.ImageStretch = true;
            this.galrozaButton1.Location = new System.Drawing.Point(464, 456);
            this.galrozaButton1.LostFocusSound = "";
            this.galrozaButton1.Name = "galrozaButton1";
            this.galrozaButton1.Selectable = true;
            this.galrozaButton1.Size = new System.Drawing.Size(126, 29);
            this.galrozaButton1.TabIndex = 1;
            this.galrozaButton1.Text = "galrozaButton1";
            this.galrozaButton1.Visible = false;
            // 
            // AudioIntroPanel
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(202)))), ((int)(((byte)(204)))));
            this.Controls.Add(this.galrozaButton1);
            this.Controls.Add(this.panelGeneral);
            this.Font = new System.Drawing.Font("Arial", 9.75F);
            this.Name = "AudioIntroPanel";
            this.Size = new System.Drawing.Size(616, 512);
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.IntroPanel_Layout);
            this.ResumeLayout(false);

		}
		#endregion

		private void IntroPanel_Layout(object sender, LayoutEventArgs e)
		{
			panelGeneral.Location = new System.Drawing.Point(0, 0);
			panelGeneral.Size = new Size(this.ClientSize.Width, panelGeneral.Height);
			foreach (Control control in Controls)
			{
				if (control is Label)
				{
					// Stretches each label to end 40 px before the right edge. With a width of 616
					// and a left of 176, the width becomes 400.
					control.Size = new Size(this.ClientSize.Width - 40 - control.Left, control.Height);
				}
			}
		}

		private void UpdateIntroFields()
		{
			ResourceManager resources = new ResourceManager(typeof(AudioIntroPanel));

			// Layout is held while rows are added, so the handler does not run once per control.
			SuspendLayout();
			_yIndex = 30 + panelGeneral.Bottom;

			string[] optPages = Global.GetSubpages("Audio");
			foreach (string page in optPages)
			{
				AddIntro(page, resources);
			}

			ResumeLayout(false);
		}

		private void AddIntro(string subpageId, ResourceManager resources)
		{
			Label lb = new Label();
			GalrozaButton btn = new GalrozaButton();
			
			//
			// lb
			// 
			lb.Location = new System.Drawing.Point(176, _yIndex + 8);
			// The "Audio.label" prefix is what Translate checks for when choosing the label
			// template.
			lb.Name = "Audio.label" + subpageId;
			lb.Size = new System.Drawing.Size(376, 40);
			lb.TabIndex = 5;
			lb.Text = "Audio.label" + subpageId;
			// 
			// btn
			// 
			btn.BackColor = System.Drawing.Color.Transparent;
			btn.ClickSound = "";
			btn.ControlID = "";
			btn.DoubleBuffer = false;
			btn.GotFocusSound = "";
			// Buttons reuse the images of the hidden designer button.
			btn.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaButton1.ImageDisabled")));
			btn.ImageDown = ((System.Drawing.Image)(resources.GetObject("galrozaButton1.ImageDown")));
			btn.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaButton1.ImageMouseOver")));
			btn.ImageNormal = ((System.Drawing.Image)(resources.GetObject("galrozaButton1.ImageNormal")));
			btn.ImageStretch = true;
			btn.Location = new System.Drawing.Point(32, _yIndex);
			btn.LostFocusSound = "";
			// button_Click strips this prefix to recover the subpage id.
			btn.Name = "Audio.button" + subpageId;
			btn.Selectable = true;
			btn.Size = new System.Drawing.Size(126, 29);
			btn.TabIndex = 6;
			btn.Text = "Audio.button" + subpageId;
			btn.Click += new System.EventHandler(button_Click);

			Controls.Add(lb);
			Controls.Add(btn);

			// Rows are spaced by the label height (40) plus 5, not by the 29 px button height.
			_yIndex += lb.Height + 5;
		}

		private void button_Click(object sender, EventArgs e)
		{
			// Works only for controls named with the "Audio.button" prefix, which is how AddIntro
			// names every button it wires here.
			string id = (sender as Control).Name.Substring("Audio.button".Length);
			Global.ShowPage(id);
		}
	}
}

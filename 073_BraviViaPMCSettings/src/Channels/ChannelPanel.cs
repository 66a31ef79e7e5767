/*
 * Builds a settings page for channels, with a header strip and one button-and-label row for each
 * subpage id that Global.GetSubpages returns for "Channels". Rows are created once, in the
 * constructor, and stacked downward through the shared _yIndex cursor. Each row's control names
 * carry the subpage id, so the names serve both as translation keys and as the route for the
 * button's click. Translate runs on every activation and replaces each control's text with the
 * translation of its name. The layout handler stretches the header and the labels to the current
 * panel width.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using Elreno.Spezi.Controls;
using BraviVia.PMC.Settings.Base;

namespace BraviVia.PMC.Settings.Channels
{
	public class ChannelPanel : SettingsPanel
	{
        private BraviVia.PMC.Settings.Base.Controls.PageHeaderControl panelGeneral;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Vertical position of the next row; it starts 30 pixels below the header and grows by one
        /// label height plus 5 per row.
        /// </summary>
        private int _yIndex;

        
		public ChannelPanel()
		{

			InitializeComponent();

            // Must follow InitializeComponent, because row placement reads panelGeneral.Bottom.
            UpdateIntroFields();

       	}

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

     
		public override void OnActivated()
		{
			base.OnActivated();

                        
            // Runs on every activation, so the texts follow the current language even though the
            // rows were built only once.
            this.Translate();

			Global.Expand("Channels");

		}

        private void Translate()
        {
            panelGeneral.Translate("Channel.");

            foreach (Control c in Controls)
            {
                // GalrozaPanel children are skipped; every other child gets its text from its
                // Name, including the "Channel.label" and "Channel.button" keys set in AddIntro.
                if (!(c is GalrozaPanel))
                {
                    c.Text = Global.Translated(c.Name);
                }
            }
        }

		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new ResourceManager(typeof(ChannelPanel));
            this.panelGeneral = new BraviVia.PMC.Settings.Base.Controls.PageHeaderControl();
            this.panelGeneral.SuspendLayout();            
            this.SuspendLayout();
            // 
            // panelGeneral
            //
            this.panelGeneral.BackgroundImage = (System.Drawing.Image)(resources.GetObject("panelGeneral.BackgroundImage"));
            this.panelGeneral.Location = new System.Drawing.Point(0, 0);
            this.panelGeneral.Name = "panelGeneral";
            this.panelGeneral.Size = new System.Drawing.Size(616, 68);
            this.panelGeneral.TabIndex = 7;
            //
            // ChannelPanel
            //
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(202)))), ((int)(((byte)(204)))));            
            this.Controls.Add(this.panelGeneral);            
			this.Name = "ChannelPanel";
			this.Size = new System.Drawing.Size(616, 400);
            this.panelGeneral.ResumeLayout(false); 
			this.Layout += new LayoutEventHandler(this.IntroPanel_Layout);
			this.ResumeLayout(false);

		}

        private void IntroPanel_Layout(object sender, LayoutEventArgs e)
        {
            this.panelGeneral.Location = new System.Drawing.Point(0, 0);
            this.panelGeneral.Size = new System.Drawing.Size(ClientSize.Width, panelGeneral.Height);

            // resize the description labels next to the buttons - reason: some texts need two lines which we have to handle ...
            foreach (Control c in Controls)
            {
                if (c is Label)
                {
                    // Fills the width up to a 40 pixel right margin; with ClientSize.Width 616 and
                    // a label at Left 176, the label becomes 400 wide.
                    c.Size = new System.Drawing.Size(ClientSize.Width - 40 - c.Left, c.Height);
                }
            }
        }

        private void UpdateIntroFields()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ChannelPanel));

            SuspendLayout();
            
            // The header sits at (0,0) with height 68, so the first row starts at y 98.
            _yIndex = 30 + panelGeneral.Bottom;
            string[] subpageIDs = Global.GetSubpages("Channels");
            foreach (string subpageID in subpageIDs)
            {
                AddIntro(subpageID, resources);
            }                     
                       
            ResumeLayout(false);
        }

        private void AddIntro(string subpageId, ResourceManager resources)
        {
            Label label = new System.Windows.Forms.Label();
            GalrozaButton galrozaButtonScan = new GalrozaButton();

            // 
            // label
            // 
            label.Location = new System.Drawing.Point(176, _yIndex + 8);
            label.Name = "Channel.label" + subpageId;
            label.Size = new System.Drawing.Size(376, 40);
            label.TabIndex = 5;
            // Placeholder text only; Translate replaces it with the translation of Name.
            label.Text = "Channel.label" + subpageId;

            // 
            // galrozaButtonScan
            // 
            galrozaButtonScan.BackColor = System.Drawing.Color.Transparent;
            galrozaButtonScan.ClickSound = "";
            galrozaButtonScan.ControlID = "";
            galrozaButtonScan.DoubleBuffer = false;
            galrozaButtonScan.GotFocusSound = "";
            galrozaButtonScan.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaButtonScan.ImageDisabled")));
            galrozaButtonScan.ImageDown = ((System.Drawing.Image)(resources.GetObject("galrozaButtonScan.ImageDown")));
            galrozaButtonScan.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaButtonScan.ImageMouseOver")));
            galrozaButtonScan.ImageNormal = ((System.Drawing.Image)(resources.GetObject("galrozaButtonScan.ImageNormal")));
            galrozaButtonScan.ImageStretch = true;
            galrozaButtonScan.Location = new System.Drawing.Point(32, _yIndex);
            galrozaButtonScan.LostFocusSound = "";
            // button_Click recovers the subpage id from this prefix, so the two must stay in step.
            galrozaButtonScan.Name = "Channel.button" + subpageId;
            galrozaButtonScan.Selectable = true;
            galrozaButtonScan.Size = new System.Drawing.Size(126, 29);
            galrozaButtonScan.TabIndex = 6;
            galrozaButtonScan.Text = "Channel.button" + subpageId;
            galrozaButtonScan.Click += new System.EventHandler(this.button_Click);

            //
            // Add controls to pane
            //
            Controls.Add(label);
            Controls.Add(galrozaButtonScan);

            // Adds 40 + 5 for each row, so rows start at y 98, 143, 188, and so on.
            _yIndex += label.Height + 5; 
        }

        private void button_Click(object sender, EventArgs e)
        {            
            // "Channel.buttonX" yields "X", which is passed to Global.ShowPage.
            string subpage = (sender as Control).Name.Substring("Channel.button".Length);
            Global.ShowPage(subpage);
        }            
    }
}

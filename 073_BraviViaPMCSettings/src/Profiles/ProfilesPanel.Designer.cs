using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using Elreno.Spezi.Controls;

namespace BraviVia.PMC.Settings.Profiles
{
    partial class ProfilesPanel
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ResourceManager resources = new ResourceManager(typeof(ProfilesPanel));
            this.panelGeneral = new BraviVia.PMC.Settings.Base.Controls.PageHeaderControl();
            this.labelSelectedProfile = new System.Windows.Forms.Label();
            this.listViewProfiles = new System.Windows.Forms.ListView();
            this.galrozaButtonSelectProfile = new Elreno.Spezi.Controls.GalrozaButton(this.components);
            this.galrozaButtonNewProfile = new Elreno.Spezi.Controls.GalrozaButton(this.components);
            this.galrozaButtonDeleteProfile = new Elreno.Spezi.Controls.GalrozaButton(this.components);
            this.galrozaPanelProfiles = new Elreno.Spezi.Controls.GalrozaPanel();
            this.columnHeaderProfileName = new System.Windows.Forms.ColumnHeader();
            this.panelGeneral.SuspendLayout();
            this.galrozaPanelProfiles.SuspendLayout();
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
            // listViewProfiles
            // 
            this.listViewProfiles.Location = new System.Drawing.Point(72, 32);
            this.listViewProfiles.Name = "listViewProfiles";
            this.listViewProfiles.Size = new System.Drawing.Size(408, 288);
            this.listViewProfiles.TabIndex = 9;
            this.listViewProfiles.HideSelection = false;
            this.listViewProfiles.FullRowSelect = true;
            this.listViewProfiles.MultiSelect = false;
            this.listViewProfiles.SelectedIndexChanged += new EventHandler(listViewProfiles_SelectedIndexChanged);
            this.listViewProfiles.View = System.Windows.Forms.View.Details;
            this.columnHeaderProfileName.Text = @"ProfileName";
            this.listViewProfiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.columnHeaderProfileName });
            // 
            // galrozaButtonSelectProfile
            // 
            this.galrozaButtonSelectProfile.BackColor = System.Drawing.Color.Transparent;
            this.galrozaButtonSelectProfile.ClickSound = "";
            this.galrozaButtonSelectProfile.ControlID = "";
            this.galrozaButtonSelectProfile.DoubleBuffer = false;
            this.galrozaButtonSelectProfile.GotFocusSound = "";
            this.galrozaButtonSelectProfile.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaButtonNewProfile.ImageDisabled")));
            this.galrozaButtonSelectProfile.ImageDown = ((System.Drawing.Image)(resources.GetObject("galrozaButtonNewProfile.ImageDown")));
            this.galrozaButtonSelectProfile.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaButtonNewProfile.ImageMouseOver")));
            this.galrozaButtonSelectProfile.ImageNormal = ((System.Drawing.Image)(resources.GetObject("galrozaButtonNewProfile.ImageNormal")));
            this.galrozaButtonSelectProfile.ImageStretch = true;
            this.galrozaButtonSelectProfile.Location = new System.Drawing.Point(136, 328);
            this.galrozaButtonSelectProfile.LostFocusSound = "";
            this.galrozaButtonSelectProfile.Name = "galrozaButtonSelectProfile";
            this.galrozaButtonSelectProfile.Selectable = true;
            this.galrozaButtonSelectProfile.Size = new System.Drawing.Size(126, 29);
            this.galrozaButtonSelectProfile.TabIndex = 10;
            this.galrozaButtonSelectProfile.Text = "galrozaButton1";
            this.galrozaButtonSelectProfile.Click += new EventHandler(galrozaButtonSelectProfile_Click);
            // 
            // galrozaButtonNewProfile
            // 
            this.galrozaButtonNewProfile.BackColor = System.Drawing.Color.Transparent;
            this.galrozaButtonNewProfile.ClickSound = "";
            this.galrozaButtonNewProfile.ControlID = "";
            this.galrozaButtonNewProfile.DoubleBuffer = false;
            this.galrozaButtonNewProfile.GotFocusSound = "";
            this.galrozaButtonNewProfile.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaButtonNewProfile.ImageDisabled")));
            this.galrozaButtonNewProfile.ImageDown = ((System.Drawing.Image)(resources.GetObject("galrozaButtonNewProfile.ImageDown")));
            this.galrozaButtonNewProfile.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaButtonNewProfile.ImageMouseOver")));
            this.galrozaButtonNewProfile.ImageNormal = ((System.Drawing.Image)(resources.GetObject("galrozaButtonNewProfile.ImageNormal")));
            this.galrozaButtonNewProfile.ImageStretch = true;
            this.galrozaButtonNewProfile.Location = new System.Drawing.Point(136, 328);
            this.galrozaButtonNewProfile.LostFocusSound = "";
            this.galrozaButtonNewProfile.Name = "galrozaButtonNewProfile";
            this.galrozaButtonNewProfile.Selectable = true;
            this.galrozaButtonNewProfile.Size = new System.Drawing.Size(126, 29);
            this.galrozaButtonNewProfile.TabIndex = 10;
            this.galrozaButtonNewProfile.Text = "galrozaButton1";
            this.galrozaButtonNewProfile.Click += new EventHandler(galrozaButtonNewProfile_Click);
            // 
            // galrozaButtonDeleteProfile
            // 
            this.galrozaButtonDeleteProfile.BackColor = System.Drawing.Color.Transparent;
            this.galrozaButtonDeleteProfile.ClickSound = "";
            this.galrozaButtonDeleteProfile.ControlID = "";
            this.galrozaButtonDeleteProfile.DoubleBuffer = false;
            this.galrozaButtonDeleteProfile.GotFocusSound = "";
            this.galrozaButtonDeleteProfile.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaButtonDeleteProfile.ImageDisabled")));
            this.galrozaButtonDeleteProfile.ImageDown = ((System.Drawing.Image)(resources.GetObject("galrozaButtonDeleteProfile.ImageDown")));
            this.galrozaButtonDeleteProfile.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaButtonDeleteProfile.ImageMouseOver")));
            this.galrozaButtonDeleteProfile.ImageNormal = ((System.Drawing.Image)(resources.GetObject("galrozaButtonDeleteProfile.ImageNormal")));
            this.galrozaButtonDeleteProfile.ImageStretch = true;
            this.galrozaButtonDeleteProfile.Location = new System.Drawing.Point(280, 328);
            this.galrozaButtonDeleteProfile.LostFocusSound = "";
            this.galrozaButtonDeleteProfile.Name = "galrozaButtonDeleteProfile";
            this.galrozaButtonDeleteProfile.Selectable = true;
            this.galrozaButtonDeleteProfile.Size = new System.Drawing.Size(126, 29);
            this.galrozaButtonDeleteProfile.TabIndex = 11;
            this.galrozaButtonDeleteProfile.Text = "galrozaButton2";
            this.galrozaButtonDeleteProfile.Click += new EventHandler(galrozaButtonDeleteProfile_Click);
            // 
            // galrozaPanelProfiles
            // 
            this.galrozaPanelProfiles.ControlID = "";
            this.galrozaPanelProfiles.Controls.Add(this.labelSelectedProfile);
            this.galrozaPanelProfiles.Controls.Add(this.galrozaButtonDeleteProfile);
            this.galrozaPanelProfiles.Controls.Add(this.galrozaButtonNewProfile);
            this.galrozaPanelProfiles.Controls.Add(this.galrozaButtonSelectProfile);
            this.galrozaPanelProfiles.Controls.Add(this.listViewProfiles);
            this.galrozaPanelProfiles.GroupBoxCaption = "Profiles";
            this.galrozaPanelProfiles.HasOutline = true;
            this.galrozaPanelProfiles.Location = new System.Drawing.Point(16, 80);
            this.galrozaPanelProfiles.Name = "galrozaPanelProfiles";
            this.galrozaPanelProfiles.OutlineColor = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(145)))), ((int)(((byte)(153)))));
            this.galrozaPanelProfiles.OutlineWidth = 1F;
            this.galrozaPanelProfiles.RescaleMode = false;
            this.galrozaPanelProfiles.Size = new System.Drawing.Size(576, 424);
            this.galrozaPanelProfiles.TabIndex = 12;
            this.galrozaPanelProfiles.Text = "Profiles";
            this.galrozaPanelProfiles.Transparency = 1D;
            // 
            // ProfilesPanel
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(202)))), ((int)(((byte)(204)))));
            this.Controls.Add(this.galrozaPanelProfiles);
            this.Controls.Add(this.panelGeneral);
            this.Name = "ProfilesPanel";
            this.Size = new System.Drawing.Size(616, 560);
            this.Layout += new LayoutEventHandler(ProfilesPanel_Layout);
            this.panelGeneral.ResumeLayout(false);
            this.galrozaPanelProfiles.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private Base.Controls.PageHeaderControl panelGeneral;
        private Label labelSelectedProfile;
        private ListView listViewProfiles;
        private GalrozaButton galrozaButtonSelectProfile;
        private GalrozaButton galrozaButtonNewProfile;
        private GalrozaButton galrozaButtonDeleteProfile;
        private GalrozaPanel galrozaPanelProfiles;
        private ColumnHeader columnHeaderProfileName;
        #endregion

    }
}

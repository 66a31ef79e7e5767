/*
 * Lists the available profiles in a settings page and lets the user switch, create or delete them
 * through the shared ProfileManager instance. Each list row keeps the raw profile name, with null
 * standing for the default profile, and shows its translated text. Every action that changes
 * profiles goes through a confirmation or input dialog and then refreshes the list, the button
 * states and the current-profile label from the manager, so the view is always rebuilt from the
 * manager rather than edited in place. Exceptions thrown by the manager are swallowed, and the
 * refresh still runs.
 */
namespace BraviVia.PMC.Settings.Profiles
{
	using BraviVia.PMC.Base.Profiling;
	using BraviVia.PMC.Settings.Controls;
	using System;
    using System.Drawing;
	using System.Windows.Forms;

	public class ProfilesPanel:SettingsPanel {

		/// <summary>
		/// List row that keeps the untranslated profile name in Value while Text shows the
		/// translated name; a null name is the default profile and is shown under the default-name
		/// translation key.
		/// </summary>
		private class TranslatedListViewItem:ListViewItem { 
			private string _value;
			public TranslatedListViewItem(string value) {
				_value=value;
                if (value == null)
                { 
                    this.Text = Global.Translated("Profiles.DefaultProfileName");
                    
                }
                else
                {
                    this.Text = Global.Translated(value);
				}
			}
		
			/// <summary>
			/// Returning Text makes the row show the translated name wherever it is turned into a
			/// string.
			/// </summary>
			public override string ToString() { 
				return Text;
			}
		
			public string Value { 
				get { return _value;}
			}
		}
	
	
	
		#region	UI Controls
		private BraviVia.PMC.Settings.Controls.PageHeaderControl panelGeneral;
		private System.Windows.Forms.Label labelSelectedProfile;
        private ListView listViewProfiles;
        private ColumnHeader columnHeaderProfileName;
        private Elreno.Spezi.Controls.GalrozaButton pcleButtonSelectProfile;
        private Elreno.Spezi.Controls.GalrozaButton pcleButtonNewProfile;
        private Elreno.Spezi.Controls.GalrozaButton pcleButtonDeleteProfile;
        private Elreno.Spezi.Controls.GalrozaPanel pclePanelProfiles;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
		#endregion

		public ProfilesPanel() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		/// <summary>
		/// Order matters: the texts are translated first. The list is rebuilt before the button
		/// states are computed, and clearing it leaves nothing selected, so Select and Delete start
		/// out disabled each time the page is shown.
		/// </summary>
		public override void OnActivated() {
			base.OnActivated ();
			
			Translate();
			UpdateSelectedProfile();
			UpdateProfileView();
			UpdateButtonStates();
		}
		
		
		//-------------------------------------------------------------------------
		// helper methods
		//-------------------------------------------------------------------------
		private void Translate() {
			panelGeneral.Translate("Profiles.");
			pcleButtonDeleteProfile.Text = Global.Translated("Profiles.pcleButtonDeleteProfile.Text");
			pcleButtonNewProfile.Text = Global.Translated("Profiles.pcleButtonNewProfile.Text");
			pcleButtonSelectProfile.Text = Global.Translated("Profiles.pcleButtonSelectProfile.Text");

			columnHeaderProfileName.Text = Global.Translated("Profiles.columnHeaderProfileName.Text");
		}

        #region Designer Stuff
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ProfilesPanel));
            this.panelGeneral = new BraviVia.PMC.Settings.Controls.PageHeaderControl();
            this.labelSelectedProfile = new System.Windows.Forms.Label();
            this.listViewProfiles = new System.Windows.Forms.ListView();
            this.pcleButtonSelectProfile = new Elreno.Spezi.Controls.GalrozaButton(this.components);
            this.pcleButtonNewProfile = new Elreno.Spezi.Controls.GalrozaButton(this.components);
            this.pcleButtonDeleteProfile = new Elreno.Spezi.Controls.GalrozaButton(this.components);
            this.pclePanelProfiles = new Elreno.Spezi.Controls.GalrozaPanel();
            this.columnHeaderProfileName = new System.Windows.Forms.ColumnHeader();
            this.panelGeneral.SuspendLayout();
            this.pclePanelProfiles.SuspendLayout();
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
            this.listViewProfiles.SelectedIndexChanged += new System.EventHandler(this.listViewProfiles_SelectedIndexChanged);
            this.listViewProfiles.View = System.Windows.Forms.View.Details;
            // 
            // columnHeaderProfileName
            // 
            this.columnHeaderProfileName.Text = "ProfileName";
            this.listViewProfiles.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderProfileName});
            // 
            // pcleButtonSelectProfile
            // 
            this.pcleButtonSelectProfile.BackColor = System.Drawing.Color.Transparent;
            this.pcleButtonSelectProfile.ClickSound = "";
            this.pcleButtonSelectProfile.ControlID = "";
            this.pcleButtonSelectProfile.DoubleBuffer = false;
            this.pcleButtonSelectProfile.GotFocusSound = "";
            this.pcleButtonSelectProfile.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleButtonNewProfile.ImageDisabled")));
            this.pcleButtonSelectProfile.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleButtonNewProfile.ImageDown")));
            this.pcleButtonSelectProfile.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleButtonNewProfile.ImageMouseOver")));
            this.pcleButtonSelectProfile.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleButtonNewProfile.ImageNormal")));
            this.pcleButtonSelectProfile.ImageStretch = true;
            this.pcleButtonSelectProfile.Location = new System.Drawing.Point(136, 328);
            this.pcleButtonSelectProfile.LostFocusSound = "";
            this.pcleButtonSelectProfile.Name = "pcleButtonSelectProfile";
            this.pcleButtonSelectProfile.Selectable = true;
            this.pcleButtonSelectProfile.Size = new System.Drawing.Size(126, 29);
            this.pcleButtonSelectProfile.TabIndex = 10;
            this.pcleButtonSelectProfile.Text = "pcleButton1";
            this.pcleButtonSelectProfile.Click += new System.EventHandler(this.pcleButtonSelectProfile_Click);
            // 
            // pcleButtonNewProfile
            // 
            this.pcleButtonNewProfile.BackColor = System.Drawing.Color.Transparent;
            this.pcleButtonNewProfile.ClickSound = "";
            this.pcleButtonNewProfile.ControlID = "";
            this.pcleButtonNewProfile.DoubleBuffer = false;
            this.pcleButtonNewProfile.GotFocusSound = "";
            this.pcleButtonNewProfile.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleButtonNewProfile.ImageDisabled")));
            this.pcleButtonNewProfile.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleButtonNewProfile.ImageDown")));
            this.pcleButtonNewProfile.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleButtonNewProfile.ImageMouseOver")));
            this.pcleButtonNewProfile.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleButtonNewProfile.ImageNormal")));
            this.pcleButtonNewProfile.ImageStretch = true;
            this.pcleButtonNewProfile.Location = new System.Drawing.Point(136, 328);
            this.pcleButtonNewProfile.LostFocusSound = "";
            this.pcleButtonNewProfile.Name = "pcleButtonNewProfile";
            this.pcleButtonNewProfile.Selectable = true;
            this.pcleButtonNewProfile.Size = new System.Drawing.Size(126, 29);
            this.pcleButtonNewProfile.TabIndex = 10;
            this.pcleButtonNewProfile.Text = "pcleButton1";
            this.pcleButtonNewProfile.Click += new System.EventHandler(this.pcleButtonNewProfile_Click);
            // 
            // pcleButtonDeleteProfile
            // 
            this.pcleButtonDeleteProfile.BackColor = System.Drawing.Color.Transparent;
            this.pcleButtonDeleteProfile.ClickSound = "";
            this.pcleButtonDeleteProfile.ControlID = "";
            this.pcleButtonDeleteProfile.DoubleBuffer = false;
            this.pcleButtonDeleteProfile.GotFocusSound = "";
            this.pcleButtonDeleteProfile.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleButtonDeleteProfile.ImageDisabled")));
            this.pcleButtonDeleteProfile.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleButtonDeleteProfile.ImageDown")));
            this.pcleButtonDeleteProfile.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleButtonDeleteProfile.ImageMouseOver")));
            this.pcleButtonDeleteProfile.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleButtonDeleteProfile.ImageNormal")));
            this.pcleButtonDeleteProfile.ImageStretch = true;
            this.pcleButtonDeleteProfile.Location = new System.Drawing.Point(280, 328);
            this.pcleButtonDeleteProfile.LostFocusSound = "";
            this.pcleButtonDeleteProfile.Name = "pcleButtonDeleteProfile";
            this.pcleButtonDeleteProfile.Selectable = true;
            this.pcleButtonDeleteProfile.Size = new System.Drawing.Size(126, 29);
            this.pcleButtonDeleteProfile.TabIndex = 11;
            this.pcleButtonDeleteProfile.Text = "pcleButton2";
            this.pcleButtonDeleteProfile.Click += new System.EventHandler(this.pcleButtonDeleteProfile_Click);
            // 
            // pclePanelProfiles
            // 
            this.pclePanelProfiles.ControlID = "";
            this.pclePanelProfiles.Controls.Add(this.labelSelectedProfile);
            this.pclePanelProfiles.Controls.Add(this.pcleButtonDeleteProfile);
            this.pclePanelProfiles.Controls.Add(this.pcleButtonNewProfile);
            this.pclePanelProfiles.Controls.Add(this.pcleButtonSelectProfile);
            this.pclePanelProfiles.Controls.Add(this.listViewProfiles);
            this.pclePanelProfiles.GroupBoxCaption = "Profiles";
            this.pclePanelProfiles.HasOutline = true;
            this.pclePanelProfiles.Location = new System.Drawing.Point(16, 80);
            this.pclePanelProfiles.Name = "pclePanelProfiles";
            this.pclePanelProfiles.OutlineColor = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(145)))), ((int)(((byte)(153)))));
            this.pclePanelProfiles.OutlineWidth = 1F;
            this.pclePanelProfiles.RescaleMode = false;
            this.pclePanelProfiles.Size = new System.Drawing.Size(576, 424);
            this.pclePanelProfiles.TabIndex = 12;
            this.pclePanelProfiles.Text = "Profiles";
            this.pclePanelProfiles.Transparency = 1;
            // 
            // ProfilesPanel
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(202)))), ((int)(((byte)(202)))), ((int)(((byte)(204)))));
            this.Controls.Add(this.pclePanelProfiles);
            this.Controls.Add(this.panelGeneral);
            this.Name = "ProfilesPanel";
            this.Size = new System.Drawing.Size(616, 560);
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.ProfilesPanel_Layout);
            this.panelGeneral.ResumeLayout(false);
            this.pclePanelProfiles.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

		#region	Control Event handlers
		/// <summary>
		/// Asks for a name, checked by newProfileValidator and limited to 30 characters, and
		/// creates the profile only if the dialog returns OK.
		/// </summary>
		private void pcleButtonNewProfile_Click(object sender, System.EventArgs e) {
			TextInputBox dlg=new TextInputBox();
			dlg.Text=Global.Translated("Profiles.NewProfile.Title");
			dlg.Message=Global.Translated("Profiles.NewProfile.Message");
			dlg.OKText=Global.Translated("Profiles.NewProfile.OK");
			dlg.CancelText=Global.Translated("Profiles.NewProfile.Cancel");
			dlg.Validator=new TextInputBoxValidatorMethod(newProfileValidator);
			dlg.Value=Global.Translated("Profiles.MyProfileName");
			dlg.ValueMaximumLength=30;
			// Pre-selects the suggested name so the user's first keystroke replaces it.
			dlg.SelectText();
			
			if(dlg.ShowDialog(this)==DialogResult.OK) {
				try {
					ProfileManager.Instance.CreateProfile(dlg.Value);
				} catch {}
				UpdateProfileView();
				UpdateButtonStates();
				UpdateSelectedProfile();
			}
		}
	
		/// <summary>
		/// Rejects null or empty input and any exact, case-sensitive match with an existing name,
		/// so with "Work" present, "Work" fails but "work" passes; a null name list accepts any
		/// non-empty value.
		/// </summary>
		public bool newProfileValidator(string value) { 
			
			if((value==null)||(value==String.Empty)) { return false; }
			
			string[] profileNames=ProfileManager.Instance.GetAvailableProfileNames();
			if(profileNames!=null) { 
				foreach(string profile in profileNames) { 
					if(profile==value) { return false;}
				}
			}
			
			return true;
		}
	
		/// <summary>
		/// Makes the selected row the current profile after a Yes/No prompt whose default button is
		/// No; a null Value switches to the default profile.
		/// </summary>
		private void pcleButtonSelectProfile_Click(object sender, System.EventArgs e) {
			
			TranslatedListViewItem item=null;
			if(listViewProfiles.SelectedItems.Count>0) { item=listViewProfiles.SelectedItems[0] as TranslatedListViewItem;}
			
			string profile=item.Value;
			// For the default profile the message is formatted with the default-name key in place
			// of a name.
			if(profile==null) profile="Profiles.DefaultProfileName";
			
			string message=String.Format(Global.Translated("Profiles.SelectProfile.Message"),profile);
			string title=Global.Translated("Profiles.SelectProfile.Title");
			
			DialogResult result=BraviVia.PMC.Settings.Controls.MessageBox.Show(this,message,title,MessageBoxButtons.YesNo,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button2);
					
			// Yes and OK are both taken as agreement.
			if((result==DialogResult.Yes)|| (result==DialogResult.OK)) { 
			
				try { 
					ProfileManager.Instance.Profile=item.Value;
				} catch {
				}
				UpdateProfileView();
				UpdateButtonStates();
				UpdateSelectedProfile();
			}
		}

		/// <summary>
		/// Deletes the selected profile after the same kind of prompt; the button is enabled only
		/// for rows whose Value is not null, so the default profile cannot be chosen here.
		/// </summary>
		private void pcleButtonDeleteProfile_Click(object sender, System.EventArgs e)
		{
			TranslatedListViewItem item=null;
			if(listViewProfiles.SelectedItems.Count>0) { item=listViewProfiles.SelectedItems[0] as TranslatedListViewItem;}
			
			string profile=item.Value;
			if(profile==null) profile="Profiles.DefaultProfileName";
			
			string message=String.Format(Global.Translated("Profiles.RemoveProfile.Message"),profile);
			string title=Global.Translated("Profiles.RemoveProfile.Title");
			
			DialogResult result=BraviVia.PMC.Settings.Controls.MessageBox.Show(this,message,title,MessageBoxButtons.YesNo,MessageBoxIcon.Exclamation,MessageBoxDefaultButton.Button2);
					
			if((result==DialogResult.Yes)|| (result==DialogResult.OK)) { 
							
				try { 
					ProfileManager.Instance.DeleteProfile(item.Value);
				} catch {
				}
				UpdateProfileView();
				UpdateButtonStates();
				UpdateSelectedProfile();
			}
		}

		private void listViewProfiles_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			UpdateButtonStates();
		}

		/// <summary>
		/// Places the controls by hand on each layout pass, overriding the designer positions. With
		/// a 616x560 client area and a 68-pixel header, the profiles group sits at (10,78) and
		/// measures 596x482.
		/// </summary>
		private void ProfilesPanel_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			// panelGeneral
			panelGeneral.Location=new Point(0,0);
			panelGeneral.Size=new Size(this.ClientSize.Width,panelGeneral.Height);
		
			// panelProfiles
			pclePanelProfiles.Location=new Point(10,panelGeneral.Bottom+10);
			pclePanelProfiles.Size =new Size(this.ClientSize.Width-20,this.ClientSize.Height-pclePanelProfiles.Top);
			
			labelSelectedProfile.Location=new Point(10,20);
			labelSelectedProfile.Size=new Size(pclePanelProfiles.Width-20,labelSelectedProfile.Height);
			
			listViewProfiles.Location=new Point(10,labelSelectedProfile.Bottom+20);
			// Leaves 40 pixels plus one button height under the list for the button row.
			listViewProfiles.Size =new Size(pclePanelProfiles.Width-20,pclePanelProfiles.Height-40-pcleButtonDeleteProfile.Height-listViewProfiles.Top);
		
			// Three 126-pixel buttons plus two 10-pixel gaps give 398, so in a 596-wide group
			// Select starts at 298-199=99, New at 235 and Delete at 371.
			int buttonWidth=pcleButtonSelectProfile.Width+pcleButtonNewProfile.Width+pcleButtonDeleteProfile.Width+20;
			pcleButtonSelectProfile.Location=new Point(pclePanelProfiles.Width/2-buttonWidth/2,listViewProfiles.Bottom+10);
			pcleButtonNewProfile.Location=new Point(pcleButtonSelectProfile.Right+10,listViewProfiles.Bottom+10);
			pcleButtonDeleteProfile.Location=new Point(pcleButtonNewProfile.Right+10,listViewProfiles.Bottom+10);
			columnHeaderProfileName.Width=listViewProfiles.Width-10;
		}
		#endregion
		
		
		/// <summary>
		/// A null current profile is replaced by the default-name key; any other name is also
		/// passed through translation before it goes into the label's format string.
		/// </summary>
		private void UpdateSelectedProfile() {
			string profile=ProfileManager.Instance.Profile;
			if(profile==null) profile="Profiles.DefaultProfileName";
			
			this.labelSelectedProfile.Text=String.Format(Global.Translated("Profiles.labelSelectedProfile.Text"),Global.Translated(profile));
		}

		/// <summary>
		/// Select is disabled for the row that is already current, including the default row when
		/// the current profile is null; Delete is disabled for the default row and when nothing is
		/// selected.
		/// </summary>
		private void UpdateButtonStates() { 
			TranslatedListViewItem item=null;
			if(listViewProfiles.SelectedItems.Count>0) { item=listViewProfiles.SelectedItems[0] as TranslatedListViewItem;}
			
			this.pcleButtonNewProfile.Enabled=true;
			this.pcleButtonDeleteProfile.Enabled=((item!=null) && (item.Value!=null));
			this.pcleButtonSelectProfile.Enabled=((item!=null) && (item.Value!=ProfileManager.Instance.Profile));
		}
		
		/// <summary>
		/// Rebuilds every row from the manager's name list, so a deleted or new profile shows up
		/// only through this call; a null or empty list leaves the view empty.
		/// </summary>
		private void UpdateProfileView() {
			
			listViewProfiles.Items.Clear();
			string[] profiles=ProfileManager.Instance.GetAvailableProfileNames();
			if((profiles!=null) && (profiles.Length>0)) {
				
				foreach(string profile in profiles) { 
					TranslatedListViewItem item=new TranslatedListViewItem(profile);
					listViewProfiles.Items.Add(item);
					
					if(profile==ProfileManager.Instance.Profile) { item.Checked=true; }
				}
			}
		}
	}
}

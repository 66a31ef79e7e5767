/*
 * Lists the profiles reported by ProfileManager.Instance and lets the user create one, switch to
 * one or delete one. Each activation first translates the captions, then refreshes the
 * current-profile label, the list and the button enabled states. Every button handler calls the
 * manager and then re-runs the same three refreshes, so the view follows the manager's state. A
 * null profile name stands for the default profile and is shown through the
 * "Profiles.DefaultProfileName" translation key. The Layout handler places every control from the
 * panel's client size.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BraviVia.PMC.Base.Profiling;
using BraviVia.PMC.Settings.Base.Controls;

namespace BraviVia.PMC.Settings.Profiles
{
    public partial class ProfilesPanel : SettingsPanel
    {
        public ProfilesPanel()
        {
            InitializeComponent();
        }

        #region Class Overrides

        public override void OnActivated()
        {
            base.OnActivated();

            // The list is rebuilt before the button states are computed. UpdateProfileView clears
            // the items, which drops any selection, so only the New button starts enabled.
            Translate();
            UpdateSelectedProfile();
            UpdateProfileView();
            UpdateButtonStates();
        }

        #endregion

        #region Private Members

        private void Translate()
        {
            // The header takes keys under the "Profiles." prefix. The captions below follow the
            // pattern "Profiles.<controlName>.Text".
            panelGeneral.Translate("Profiles.");

            galrozaButtonDeleteProfile.Text = Global.Translated("Profiles.galrozaButtonDeleteProfile.Text");
            galrozaButtonNewProfile.Text = Global.Translated("Profiles.galrozaButtonNewProfile.Text");
            galrozaButtonSelectProfile.Text = Global.Translated("Profiles.galrozaButtonSelectProfile.Text");

            columnHeaderProfileName.Text = Global.Translated("Profiles.columnHeaderProfileName.Text");
        }

        #endregion

        #region Events

        /// <summary>
        /// The dialog is pre-filled with a translated default name, which is selected for
        /// overtyping. Input is capped at 30 characters and checked by newProfileValidator. Any
        /// exception from CreateProfile is caught without action, and the view refreshes either
        /// way.
        /// </summary>
        private void galrozaButtonNewProfile_Click(object sender, EventArgs e)
        {
            TextInputBox textInputBox = new TextInputBox();
            textInputBox.Text = Global.Translated("Profiles.NewProfile.Title");
            textInputBox.Message = Global.Translated("Profiles.NewProfile.Message");
            textInputBox.OKText = Global.Translated("Profiles.NewProfile.OK");
            textInputBox.CancelText = Global.Translated("Profiles.NewProfile.Cancel");
            textInputBox.Validator = newProfileValidator;
            textInputBox.Value = Global.Translated("Profiles.MyProfileName");
            textInputBox.ValueMaximumLength = 30;
            textInputBox.SelectText();

            if (textInputBox.ShowDialog(this) == DialogResult.OK) {

                try {
                    ProfileManager.Instance.CreateProfile(textInputBox.Value);
                }
                catch {}

                UpdateProfileView();
                UpdateButtonStates();
                UpdateSelectedProfile();
            }
        }

        /// <summary>
        /// Rejects null or empty input and any exact match with an existing name. The match uses C#
        /// string equality, so it is case-sensitive: with "Work" existing, "work" passes and "Work"
        /// fails. A null name array counts as no existing names.
        /// </summary>
        public bool newProfileValidator(string value)
        {
            if (value == null || value == string.Empty) return false;

            string[] profileNames = ProfileManager.Instance.GetAvailableProfileNames();

            if (profileNames != null) {

                foreach (string profileName in profileNames)

                    if (profileName == value)
                        return false;
            }

            return true;
        }

        /// <summary>
        /// Uses the first selected item, since the list allows only one selection. The Select
        /// button is enabled only when an item is selected whose Value differs from the current
        /// profile.
        /// </summary>
        private void galrozaButtonSelectProfile_Click(object sender, EventArgs e)
        {
            TranslatedListViewItem selectedItem = null;

            if (this.listViewProfiles.SelectedItems.Count > 0)
                selectedItem = this.listViewProfiles.SelectedItems[0] as TranslatedListViewItem;

            string profile = selectedItem.Value;
            // The substitution only affects the confirmation text. The assignment below still
            // passes selectedItem.Value, which is null for the default profile.
            if (profile == null) profile = "Profiles.DefaultProfileName";

            string message = String.Format(Global.Translated("Profiles.SelectProfile.Message"), Global.Translated(profile));
            string caption = Global.Translated("Profiles.SelectProfile.Title");
            // Button2 makes No the default answer. Both Yes and OK are accepted as confirmation.
            DialogResult result = Base.Controls.MessageBox.Show(this, message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            if (result == DialogResult.Yes || result == DialogResult.OK) {
            
                try {
                    ProfileManager.Instance.Profile = selectedItem.Value;
                }
                catch {}

                UpdateProfileView();
                UpdateButtonStates();
                UpdateSelectedProfile();
            }
        }

        /// <summary>
        /// The Delete button is enabled only when the selected item has a non-null Value, so the
        /// default entry cannot be chosen for deletion here. Unlike the select message, the profile
        /// name goes into the message untranslated.
        /// </summary>
        private void galrozaButtonDeleteProfile_Click(object sender, EventArgs e)
        {
            TranslatedListViewItem selectedItem = null;

            if (this.listViewProfiles.SelectedItems.Count > 0)
                selectedItem = this.listViewProfiles.SelectedItems[0] as TranslatedListViewItem;

            string profile = selectedItem.Value;
            if (profile == null) profile = "Profiles.DefaultProfileName";

            string message = String.Format(Global.Translated("Profiles.RemoveProfile.Message"), profile);
            string caption = Global.Translated("Profiles.RemoveProfile.Title");
            DialogResult result = Base.Controls.MessageBox.Show(this, message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            if (result == DialogResult.Yes || result == DialogResult.OK) {
            
                try {
                    ProfileManager.Instance.DeleteProfile(selectedItem.Value);
                }
                catch {}

                UpdateProfileView();
                UpdateButtonStates();
                UpdateSelectedProfile();
            }
        }

        private void listViewProfiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateButtonStates();
        }

        private void ProfilesPanel_Layout(object sender, LayoutEventArgs e)
        {
            this.panelGeneral.Location = new Point(0, 0);
            this.panelGeneral.Size = new Size(this.ClientSize.Width, this.panelGeneral.Height);

            // The group panel sits 10 px below the header, with a 10 px margin on each side, and
            // extends to the bottom edge.
            this.galrozaPanelProfiles.Location = new Point(10, this.panelGeneral.Bottom + 10);
            this.galrozaPanelProfiles.Size = new Size(this.ClientSize.Width - 20, this.ClientSize.Height - this.galrozaPanelProfiles.Top);

            this.labelSelectedProfile.Location = new Point(10,20);
            this.labelSelectedProfile.Size = new Size(this.galrozaPanelProfiles.Width - 20, this.labelSelectedProfile.Height);

            this.listViewProfiles.Location = new Point(10, this.labelSelectedProfile.Bottom + 20);
            // The height leaves room below the list for one button row plus 40 px of spacing.
            this.listViewProfiles.Size = new Size(this.galrozaPanelProfiles.Width - 20, this.galrozaPanelProfiles.Height - 40 - this.galrozaButtonDeleteProfile.Height - this.listViewProfiles.Top);

            // Three button widths plus two 10 px gaps. With 126 px buttons in a 576 px panel, the
            // total is 398, so the buttons start at x = 288 - 199 = 89, then 225 and 361.
            int totalButtonWidth = galrozaButtonSelectProfile.Width + galrozaButtonNewProfile.Width + galrozaButtonDeleteProfile.Width + 20;

            this.galrozaButtonSelectProfile.Location = new Point(galrozaPanelProfiles.Width/2 - totalButtonWidth/2, this.listViewProfiles.Bottom + 10);
            this.galrozaButtonNewProfile.Location = new Point(galrozaButtonSelectProfile.Right + 10, this.listViewProfiles.Bottom + 10);
            this.galrozaButtonDeleteProfile.Location = new Point(galrozaButtonNewProfile.Right + 10, this.listViewProfiles.Bottom + 10);

            //adjust column width to always fill the full width of the listview because it does not have a horizontal scrollbar
            columnHeaderProfileName.Width = listViewProfiles.Width - 10;
        }
        #endregion

        private void UpdateSelectedProfile()
        {
            // ProfileManager reports null for the default profile, so the default key is
            // translated in its place.
            string currProfile = ProfileManager.Instance.Profile;
            if (currProfile == null) currProfile = "Profiles.DefaultProfileName";
            labelSelectedProfile.Text = string.Format(Global.Translated("Profiles.labelSelectedProfile.Text"), Global.Translated(currProfile));
        }

        private void UpdateButtonStates()
        {
            TranslatedListViewItem selectedItem = null;

            if (this.listViewProfiles.SelectedItems.Count > 0)
                selectedItem = this.listViewProfiles.SelectedItems[0] as TranslatedListViewItem;

            this.galrozaButtonNewProfile.Enabled = true;
            // Delete needs a named profile to be selected. Select needs any item whose Value
            // differs from the current profile under string equality, so the default (null) entry
            // can be selected while a named profile is active.
            this.galrozaButtonDeleteProfile.Enabled = selectedItem != null && selectedItem.Value != null;
            this.galrozaButtonSelectProfile.Enabled = selectedItem != null && selectedItem.Value != ProfileManager.Instance.Profile;
        }

        private void UpdateProfileView()
        {
            // Clearing the items also discards the previous selection, so callers refresh the
            // button states afterwards.
            this.listViewProfiles.Items.Clear();

            string[] profileNames = ProfileManager.Instance.GetAvailableProfileNames();

            if (profileNames != null && profileNames.Length > 0) {

                foreach (string profileName in profileNames) {

                    TranslatedListViewItem listViewItem = new TranslatedListViewItem(profileName);
                    this.listViewProfiles.Items.Add(listViewItem);

                    // The entry for the active profile is marked Checked. When the default profile
                    // is active, this compares null with null and marks that entry.
                    if (profileName == ProfileManager.Instance.Profile)
                        listViewItem.Checked = true;
                }
            }
        }

        /// <summary>
        /// Keeps the raw profile name in Value for ProfileManager calls while showing its
        /// translation as Text. A null value displays the translated default-profile name.
        /// </summary>
        private class TranslatedListViewItem : ListViewItem
        {
            public TranslatedListViewItem(string value)
            {
                _value = value;
                if (value == null)
                    this.Text = Global.Translated("Profiles.DefaultProfileName");
                else this.Text = Global.Translated(value);
            }

            /// <summary>
            /// Returns the displayed, translated text rather than the raw Value.
            /// </summary>
            public override string ToString()
            {
                return (base.Text);
            }

            public string Value {
                get { return _value;}
            }
            private string _value;
        }
    }
}

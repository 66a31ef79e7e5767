namespace LORRETOR.UI.Forms
{
    using System;
    using System.Windows.Forms;

    using BraviVia.Translation;
    using LORRETOR.Controller.ChannelPlayer;

    public class AudioLanguages2ftUI : Browser2ftUI
    {
        #region constructor
        /// <summary>
        /// AudioLanguages2ftUI is created by reflection through this
        /// default constructor
        /// </summary>
        public AudioLanguages2ftUI()
        {
            this.toolTip = new ToolTip();
            // The delay is in milliseconds.
            this.toolTip.AutomaticDelay = 500; //msec
        }

        #endregion

        #region overrides

        protected override string GetSkinName()
        {
            return "PlayerParameterSelector2ftUI";
        }

        protected override string GetTitle()
        {
            return LanguageManager.GetInstance().GetString("CHOOSE_LANGUAGE");
        }

        protected override void Dispose(bool disposing)
        {
            // This assumes listViewItems still exists when disposing. The handler comes from Skin.
            listViewItems.MouseMove -= new MouseEventHandler(this.OnListViewMouseMove);
            
            base.Dispose(disposing);
        }

        protected override FormMode GetMode()
        {
            return FormMode.TwoFt;
        }

        protected override void Skin()
        {
            base.Skin();

            // Our column headers are "Language" and "Standard"
            //
            listViewItems.Columns.Clear();

            this.langHeader = new ColumnHeader();
            this.audioHeader = new ColumnHeader();
            listViewItems.Columns.AddRange(new ColumnHeader[] 
            {
                        this.langHeader,
                        this.audioHeader,
            });

            // Allow the column headers to control the widths
            //
            listViewItems.LastColumnFitsWidth = false;
            
            // This handler is not removed in Skin, so each call to Skin adds another subscription.
            listViewItems.MouseMove +=new MouseEventHandler(OnListViewMouseMove);
        }

        protected override void OnPanelShow(object sender, System.EventArgs e)
        {
            // Assign column widths dynamically based on current list width. The
            // language column takes half of the width, the audio column the rest
            //
            this.langHeader.Width = listViewItems.ClientSize.Width / 2;
            this.audioHeader.Width = listViewItems.ClientSize.Width - this.langHeader.Width;

            // First make sure we're showing the correct items
            ShowSelected();
        }

        protected override void CurrentFolderChanged()
        {
            // First collect all the current folder's children into our
            // listView
            listViewItems.BeginUpdate();

            try
            {
                listViewItems.Items.Clear();

                // A null folder leaves the list empty.
                if (BrowserController.CurrentFolder != null)
                {
                    // Go through the current folder, picking out LanguageItem objects
                    //
                    foreach (LORRETOR.Typedefs.IItem currItem in BrowserController.CurrentFolder.Subitems)
                    {
                        // Subitems that are not LanguageItem objects are skipped silently.
                        if (currItem is LanguageItem)
                        {
                            // Add a row representing this language
                            //
                            LanguageItem currLanguage = ((LanguageItem)currItem);
                            ListViewItem currentRow = listViewItems.Items.Add(currLanguage.LanguageAsString);
                            // The tag holds the display name that the tooltip shows on hover.
                            currentRow.Tag = currLanguage.DisplayName;
                            currentRow.SubItems.Add(currLanguage.AudioModeAsString);
                        }
                    }
                }
            }
            finally
            {
                listViewItems.EndUpdate();
            }
        }

        #endregion

        #region event handlers
        private void OnListViewMouseMove(object sender, MouseEventArgs e)
        {
            // Does this point correspond to an item? if so, show its selection
            //
            ListViewItem item = listViewItems.GetItemAt(e.X, e.Y);
            
            // Rows without a string tag, and empty space in the list, hide the tooltip.
            if (item != null && item.Tag is string)
            {
                this.toolTip.Active = true;
                this.toolTip.SetToolTip(listViewItems, item.Tag as string);
            }
            else
            {
                this.toolTip.Active = false;
            }
        }
        #endregion

        // Column headers
        private ColumnHeader langHeader = null;

        private ColumnHeader audioHeader = null;

        // UI's tool tipper
        private ToolTip toolTip  = null;
    }
}

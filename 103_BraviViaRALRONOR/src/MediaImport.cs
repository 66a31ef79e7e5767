/*
 * Offers the user's Music, Pictures and Videos folders as a checkable list and turns the checked
 * state into folder watches on Apply. CreatePage fetches the folder-watch service from the media
 * context and fills the list, with every folder checked. Apply goes through the rows one by one. A
 * checked path that has no watch gets a new watch, which is added and started if it is enabled. An
 * unchecked path that already has a watch loses it. Apply relies on fields set by CreatePage and
 * returns early while no page exists. OnLocalize fills the two description labels once the page is
 * there.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

using BraviVia.Misc.IO;
using BraviVia.Misc.Windows.Forms;
using BraviVia.MediaServer;
using BraviVia.Spezi.XmlResource;

namespace BraviVia.RALRONOR
{
    public class MediaImport : SettingsBase
    {
        public MediaImport()
        {
            this.Id = "MediaServer.MediaImport";
            this.Text = "Media Import";

            MediaServer.UpdateMinSize(this, "Page.MediaImport");
        }

        public override string Text
        {
            get
            {
                // The title is looked up on every read, so it follows the current language. The
                // stored text is returned when no translation exists.
                string text = base.m_LanguageManager.GetString(this.Id + ".Text");
                if (text == null)
                    return base.Text;
                return text;
            }
            set
            {
                base.Text = value;
            }
        }

        public override bool HasApply
        {
            get
            {
                return (true);
            }
        }

        public override bool HasCancel
        {
            get
            {
                return (true);
            }
        }

        /*
         * Public methods
         */

        public override void Apply()
        {
            // With no page, m_List and m_Plugin were never assigned by CreatePage, so there is
            // nothing to reconcile.
            if (this.m_Page == null)
                return;

            foreach (ListViewItem item in m_List.Items)
            {
                // The path is the row's only column, and Find matches an existing watch by it.
                string path = item.SubItems[0].Text;
                IPFolderWatch folderWatch = m_Plugin.Find(path);
                if (folderWatch != null)
                {
                    // A checked row that already has a watch is left untouched; only unchecking
                    // removes the watch.
                    if (item.Checked == false)
                        m_Plugin.Remove(folderWatch);
                }
                else
                {
                    if (item.Checked == true)
                    {
                        folderWatch = m_Plugin.CreateFolderWatch();
                        folderWatch.Path = path;
                        folderWatch.IncludeSubdirectories = true;
                        // The watch is named after the last path segment, so "C:\Data\Music"
                        // becomes "Music".
                        folderWatch.Name = Path.GetFileName(path);
                        m_Plugin.Add(folderWatch);
                        // The watch is started only if it is enabled after Add, implements
                        // IPWorkflow and is not already Running.
                        if (folderWatch.Enabled == true)
                        {
                            IPWorkflow workflow = folderWatch as IPWorkflow;
                            if (workflow != null)
                            {
                                if (workflow.WorkflowState != WorkflowStates.Running)
                                    workflow.Run();
                            }
                        }
                    }
                }
            }
        }

        /*
         * Protected methods
         */

        protected override Control CreatePage()
        {
            IPMediaContext context = MediaServer.GetMediaContext();
            if (context == null)
                return null;
            // Without the folder-watch service, no page is created.
            m_Plugin = context.GetService(PluginTypes.FolderWatcher) as IPFolderWatchManager;
            if (m_Plugin == null)
                return null;

            string resource = this.GetResourceFilename();
            if (resource == null)
                return null;

            // Create page
            Control page = XmlResourceManager.GlobalInstance.CreateObject(resource, "Page.MediaImport") as Control;

            // Fetch control
            m_Desc = XmlForms.Controls.Form.FindControl(page, "Description");
            m_Desc2 = XmlForms.Controls.Form.FindControl(page, "Description2");
            m_List = XmlForms.Controls.Form.FindControl(page, "List") as ListView;
            m_List.Columns.Add("Path", -1, HorizontalAlignment.Left);

            // The special folders travel as ints and are cast back for GetFolderPath; the array
            // order sets the row order.
            int[] folders = new int[] { (int) Environment.SpecialFolder.MyMusic, (int) Environment.SpecialFolder.MyPictures, (int) Environment.SpecialFolder.MyVideos };
            foreach (int folder in folders)
            {
                string path = Environment.GetFolderPath((Environment.SpecialFolder)folder);
                // GetFolderPath returns an empty string for a folder that does not exist on this
                // system, and such folders are left out of the list.
                if (path != string.Empty)
                {
                    ListViewItem item = new ListViewItem(path);
                    // Every offered folder starts checked. An Apply with no changes therefore adds
                    // watches for each listed folder that is not yet watched.
                    item.Checked = true;
                    m_List.Items.Add(item);
                }
            }
            return page;
        }

        protected override void OnLocalize()
        {
            // Localizing waits for the page, because m_Desc and m_Desc2 are only assigned in
            // CreatePage.
            if (this.m_Page == null)
                return;

            base.OnLocalize();

            string text = base.m_LanguageManager.GetString(this.Id + ".Description");
            // Each label keeps its resource text unless a translation exists.
            if (text != null)
                this.m_Desc.Text = text;

            text = base.m_LanguageManager.GetString(this.Id + ".Description2");
            if (text != null)
                this.m_Desc2.Text = text;
        }

        //
        // Member variables
        //

        IPFolderWatchManager m_Plugin;
        Control m_Desc, m_Desc2;
        ListView m_List;
    }
}

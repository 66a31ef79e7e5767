/*
 * Builds a settings page that shows the media directory for each of four item kinds and lets the
 * user pick a new folder for any of them. CreatePage reads each directory from the shared media
 * context into a two-column list and tags every row with its ItemTypes value. Selecting a row
 * enables Browse. Double-clicking a row or pressing Browse both go through __Browse, which opens a
 * folder dialog seeded with the current path. On OK it writes the chosen folder back to the
 * context and then to the row.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using BraviVia.MediaServer;
using BraviVia.Misc.Windows.Forms;
using BraviVia.Spezi.XmlResource;

namespace BraviVia.RALRONOR
{
    public class Directories : SettingsBase
    {
        public Directories()
        {
            this.Id = "MediaServer.Directories";
            this.Text = "Directories";

            this.OnLocalize();

            // The default title is replaced only when the language manager returns a non-null
            // string for the "MediaServer.Directories.Text" key.
            string text = base.m_LanguageManager.GetString(this.Id + ".Text");
            if (text != null) this.Text = text;

            // The minimum size comes from the "Size" attribute of the Page.Directories node; when
            // that attribute is empty, MinSize stays as it was.
            MediaServer.UpdateMinSize(this, "Page.Directories");
        }

        /*
         * Protected methods
         */
        protected override Control CreatePage()
        {
            IPMediaContext context = MediaServer.GetMediaContext();
            // Without a media server connection no page is built, and null is returned.
            if (context == null)
                return null;

            string resource = this.GetResourceFilename();
            if (resource == null)
                return null;

            // Create page
            Control page = XmlResourceManager.GlobalInstance.CreateObject(resource, "Page.Directories") as Control;

            // Fetch control
            m_List = XmlForms.Controls.Form.FindControl(page, "List") as ListView;
            m_List.DoubleClick += new EventHandler(OnListDoubleClick);
            m_List.SelectedIndexChanged += new EventHandler(OnListSelectedIndexChanged);
            m_List.Columns.Add("Type", 75, HorizontalAlignment.Left);
            // In WinForms a width of -1 sizes the Path column to its widest item.
            m_List.Columns.Add("Path", -1, HorizontalAlignment.Left);

            // The order of this array sets the row order. Tag keeps the enum value so __Browse can
            // cast it back for SetMediaDirectory.
            ItemTypes[] values = new ItemTypes[] { ItemTypes.Audio, ItemTypes.Video, ItemTypes.Image, ItemTypes.PlayLists };
            foreach (ItemTypes type in values)
            {
                string[] itemColumns = new string[] { type.ToString(), context.GetMediaDirectory(type) };
                ListViewItem item = new ListViewItem(itemColumns);
                item.Tag = type;
                m_List.Items.Add(item);
            }

            m_Browse = XmlForms.Controls.Form.FindControl(page, "Browse");
            // Browse stays disabled until a row is selected; OnListSelectedIndexChanged switches
            // it on and off.
            m_Browse.Enabled = false;
            m_Browse.Click += new EventHandler(OnBrowseClick);
            return page;
        }

        /*
         * Private methods
         */

        private void OnListSelectedIndexChanged(object sender, EventArgs e)
        {
            m_Browse.Enabled = (m_List.SelectedIndices.Count > 0);
        }

        private void OnListDoubleClick(object sender, EventArgs e)
        {
            // MousePosition is in screen coordinates, so it is mapped to the list's client area
            // before hit-testing. A double-click that lands off every row finds no item and does
            // nothing.
            Point position = m_List.PointToClient(Control.MousePosition);
            ListViewItem item = m_List.GetItemAt(position.X, position.Y);
            if (item == null)
                return;
            __Browse(item);
        }

        private void OnBrowseClick(object sender, EventArgs e)
        {
            if (m_List.SelectedItems.Count == 0)
                return;

            // Only the first selected row is browsed, even when several are selected.
            ListViewItem item = m_List.SelectedItems[0];
            __Browse(item);
        }

        /// <summary>
        /// Returns true only when a context exists and the user confirmed a folder; it returns
        /// false on no connection or a cancelled dialog.
        /// </summary>
        private bool __Browse(ListViewItem lvi)
        {
            IPMediaContext context = MediaServer.GetMediaContext();
            if (context == null)
                return false;

            FolderBrowserDialog dialog = new FolderBrowserDialog();
            // The Tag's enum name fills the text; for the Audio row it reads "Select path for
            // Audio items."
            dialog.Description = string.Format("Select path for {0} items.", lvi.Tag.ToString());
            dialog.RootFolder = Environment.SpecialFolder.MyComputer;
            // The dialog starts at the row's Path column, which is subitem 1.
            dialog.SelectedPath = lvi.SubItems[1].Text;
            dialog.ShowNewFolderButton = true;

            DialogResult result = dialog.ShowDialog(this.Page);
            if (result != DialogResult.OK)
                return false;

            // The context is written before the row text, so an exception thrown here leaves the
            // row showing the old path.
            context.SetMediaDirectory((ItemTypes)lvi.Tag, dialog.SelectedPath);
            lvi.SubItems[1].Text = dialog.SelectedPath;
            return true;
        }

        private Control m_Browse;
        private ListView m_List;
    }
}

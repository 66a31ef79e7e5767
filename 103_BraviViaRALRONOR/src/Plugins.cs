/*
 * Builds a page that lists every plugin reported by the media context, with its current workflow
 * state. Users can start or stop the selected plugins, or double-click a row to toggle it. Each
 * row stores its plugin's Guid in Tag. The handlers look the plugin up again through the context
 * on each action and then rewrite the State column from the plugin's new state. Activate refreshes
 * that column for all rows. AdditionalItems supplies three PluginBase child pages, each bound to a
 * fixed plugin type.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using BraviVia.MediaServer;
using BraviVia.Misc.Windows.Forms;
using BraviVia.Spezi.XmlResource;

namespace BraviVia.RALRONOR
{
    public class Plugins : SettingsBase
    {
        public Plugins()
        {
            this.Id = "MediaServer.Plugins";
            this.Text = "Plugins";

            this.OnLocalize();

            string text = base.m_LanguageManager.GetString(this.Id + ".Text");
            if (text != null) this.Text = text;

            MediaServer.UpdateMinSize(this, "Page.Plugins");
        }

        /// <summary>
        /// Each read builds a new list holding new PluginBase instances.
        /// </summary>
        public override IList AdditionalItems
	    {
            get
            {
                ArrayList items = new ArrayList();
                items.Add(new PluginBase(PluginTypes.AlbumArtHandler, "MediaServer.Plugins.AlbumArtHandler", "Album Art Handler"));
                items.Add(new PluginBase(PluginTypes.BrokenLinkWatcher, "MediaServer.Plugins.BrokenLinkWatcher", "Broken Link Watcher"));
                items.Add(new PluginBase(PluginTypes.UPnPServerMirror, "MediaServer.Plugins.UPnPServerMirror", "UPnP Server Mirror"));
                return items;
            }
	    }

        /*
         * Public methods
         */

        public override void Activate()
        {
            IPMediaContext context = MediaServer.GetMediaContext();
            if (context == null)
                return;

            foreach (ListViewItem item in m_List.Items)
            {
                // Each row's Guid is resolved again, and its State column is overwritten with the
                // plugin's current state name.
                IPMediaServerPlugin plugin = context.GetService((Guid)item.Tag) as IPMediaServerPlugin;
                item.SubItems[1].Text = plugin.WorkflowState.ToString();
            }
        }

        /*
         * Protected methods
         */
        protected override Control CreatePage()
        {
            // Any exception while building the page turns into a null page.
            try
            {
                IPMediaContext context = MediaServer.GetMediaContext();
                if (context == null)
                    return null;

                string resource = this.GetResourceFilename();
                if (resource == null)
                    return null;

                // Create page
                Control page = XmlResourceManager.GlobalInstance.CreateObject(resource, "Page.Plugins") as Control;

                // Fetch control
                m_List = XmlForms.Controls.Form.FindControl(page, "List") as ListView;
                m_List.DoubleClick += new EventHandler(OnListDoubleClick);
                m_List.SelectedIndexChanged += new EventHandler(OnListSelectedIndexChanged);
                m_List.Columns.Add("Name", 200, HorizontalAlignment.Left);
                m_List.Columns.Add("State", -1, HorizontalAlignment.Left);

                // Guid.Empty is passed to get an enumerator over the services. Entries that are
                // not IPMediaServerPlugin are skipped below.
                IEnumerator enumerator = context.GetService(Guid.Empty) as IEnumerator;
                enumerator.Reset();
                while (enumerator.MoveNext())
                {
                    IPMediaServerPlugin plugin = enumerator.Current as IPMediaServerPlugin;
                    if (plugin != null)
                    {
                        string[] columns = new string[] { plugin.Name, plugin.WorkflowState.ToString() };
                        ListViewItem item = new ListViewItem(columns);
                        // The Guid is kept so the handlers can fetch this plugin from the context
                        // later.
                        item.Tag = plugin.Guid;
                        m_List.Items.Add(item);
                    }
                }

                m_Start = XmlForms.Controls.Form.FindControl(page, "Start");
                // Start and Stop begin disabled and are enabled only while a row is selected.
                m_Start.Enabled = false;
                m_Start.Click += new EventHandler(OnStartClick);

                m_Stop = XmlForms.Controls.Form.FindControl(page, "Stop");
                m_Stop.Enabled = false;
                m_Stop.Click += new EventHandler(OnStopClick);

                return page;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /*
         * Private methods
         */
        private void OnListSelectedIndexChanged(object sender, EventArgs e)
        {
            // Both buttons are enabled together whenever any row is selected, whatever the
            // plugins' states; __ChangeState skips plugins already in the requested state.
            bool enabled = (m_List.SelectedIndices.Count > 0);
            m_Start.Enabled = enabled;
            m_Stop.Enabled = enabled;
        }

        private void OnListDoubleClick(object sender, EventArgs e)
        {
            // The row under the cursor is used; a click outside every row does nothing.
            Point position = m_List.PointToClient(Control.MousePosition);
            ListViewItem item = m_List.GetItemAt(position.X, position.Y);
            if (item == null)
                return;

            IPMediaContext context = MediaServer.GetMediaContext();
            if (context == null)
                return;

            IPMediaServerPlugin plugin = context.GetService((Guid)item.Tag) as IPMediaServerPlugin;
            if (plugin == null)
                return;

            try
            {
                // The toggle runs a Stopped plugin and stops a plugin in any other state.
                if (plugin.WorkflowState == WorkflowStates.Stopped)
                    plugin.Run();
                else
                    plugin.Stop();
                // The column is reread after the call. An exception from Run or Stop is swallowed,
                // and the row keeps its old text.
                item.SubItems[1].Text = plugin.WorkflowState.ToString();
            }
            catch
            {
            }
        }

        private void OnStartClick(object sender, EventArgs e)
        {
            __ChangeState(WorkflowStates.Running);
        }

        private void OnStopClick(object sender, EventArgs e)
        {
            __ChangeState(WorkflowStates.Stopped);
        }

        /// <summary>
        /// Applies the requested state to every selected row. Rows whose plugin cannot be resolved,
        /// or is already in that state, are skipped.
        /// </summary>
        private void __ChangeState(WorkflowStates state)
        {
            IPMediaContext context = MediaServer.GetMediaContext();
            if (context == null)
                return;

            foreach (ListViewItem item in m_List.SelectedItems)
            {
                IPMediaServerPlugin plugin = context.GetService((Guid)item.Tag) as IPMediaServerPlugin;
                if (plugin == null)
                    continue;

                if (plugin.WorkflowState == state)
                    continue;

                try
                {
                    // Only Running and Stopped are passed in; anything other than Running leads to
                    // Stop.
                    if (state == WorkflowStates.Running)
                        plugin.Run();
                    else
                        plugin.Stop();
                    // A failure on one plugin is swallowed, so the remaining selected rows are
                    // still processed.
                    item.SubItems[1].Text = plugin.WorkflowState.ToString();
                }
                catch 
                {
                }
            }
        }

        private Control m_Start, m_Stop;
        private ListView m_List;
    }
}

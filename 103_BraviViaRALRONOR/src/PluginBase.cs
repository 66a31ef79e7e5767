/*
 * Provides a generic settings page for one media server plugin, found through the service Guid
 * given to the constructor. The page shows an Enable checkbox that mirrors whether the plugin is
 * Running. For plugins that are also recurrent tasks, it adds start delay and loop interval fields
 * and an Execute Now button. Apply writes the timings back, parsed as TimeSpan values, and then
 * runs or stops the plugin to match the checkbox. Apply depends on CreatePage having set the
 * plugin and control fields.
 */
using System;
using System.Windows.Forms;

using BraviVia.Misc.Windows.Forms;
using BraviVia.MediaServer;
using BraviVia.Spezi.XmlResource;

namespace BraviVia.RALRONOR
{
    public class PluginBase : SettingsBase
    {
        /// <summary>
        /// Every instance uses the same Page.PluginBase layout. The id serves as the language key
        /// prefix and the text as the page title.
        /// </summary>
        public PluginBase(Guid serviceType, String id, String text)
        {
            m_ServiceType = serviceType;

            this.Id = id;
            this.Text = text;

            MediaServer.UpdateMinSize(this, "Page.PluginBase");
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
            if (this.m_Page == null)
                return;

            IPRecurrentTask recurrentPlugin = m_Plugin as IPRecurrentTask;
            if (recurrentPlugin != null)
            {
                // The text must parse as a TimeSpan, in the same form ToString wrote in
                // CreatePage; "00:05:00" becomes five minutes. The timings are assigned before Run
                // or Stop is called.
                recurrentPlugin.StartDelay = TimeSpan.Parse(m_StartDelay.Text);
                recurrentPlugin.LoopInterval = TimeSpan.Parse(m_LoopInterval.Text);
            }

            // Run or Stop is chosen from the checkbox on every Apply, whatever the plugin's
            // current state.
            if (m_Enable.Checked == true)
                m_Plugin.Run();
            else
                m_Plugin.Stop();
        }

        /*
         * Protected methods
         */

        protected override Control CreatePage()
        {
            // Any exception while building turns into a null page.
            try
            {
                IPMediaContext context = MediaServer.GetMediaContext();
                if (context == null)
                    return null;
                m_Plugin = context.GetService(m_ServiceType) as IPMediaServerPlugin;
                if (m_Plugin == null)
                    return null;

                string resource = this.GetResourceFilename();
                if (resource == null)
                    return null;

                // Create page
                Control page = XmlResourceManager.GlobalInstance.CreateObject(resource, "Page.PluginBase") as Control;

                m_Enable = XmlForms.Controls.Form.FindControl(page, "Enable") as CheckBox;
                // The box is checked only for Running; every other state shows it unchecked.
                m_Enable.Checked = (m_Plugin.WorkflowState == WorkflowStates.Running);

                IPRecurrentTask recurrentPlugin = m_Plugin as IPRecurrentTask;
                // The timing controls are fetched and wired only for recurrent tasks. For other
                // plugins they stay null, and Apply skips them because the same cast fails there.
                if (recurrentPlugin != null)
                {
                    m_StartDelay = XmlForms.Controls.Form.FindControl(page, "StartDelay");
                    m_StartDelay.Text = recurrentPlugin.StartDelay.ToString();
                    m_LoopInterval = XmlForms.Controls.Form.FindControl(page, "LoopInterval");
                    m_LoopInterval.Text = recurrentPlugin.LoopInterval.ToString();
                    m_ExecuteNow = XmlForms.Controls.Form.FindControl(page, "ExecuteNow");
                    m_ExecuteNow.Click += new EventHandler(OnExecuteNow);
                }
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

        private void OnExecuteNow(object sender, EventArgs e)
        {
            // The button is wired only for recurrent tasks, so this cast matches the one made in
            // CreatePage.
            IPRecurrentTask recurrentPlugin = m_Plugin as IPRecurrentTask;
            if (recurrentPlugin != null)
                recurrentPlugin.WakeUp();
        }

        private Guid m_ServiceType;
        private IPMediaServerPlugin m_Plugin;
        private CheckBox m_Enable;
        private Control m_StartDelay, m_LoopInterval, m_ExecuteNow;
    }
}

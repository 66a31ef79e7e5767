/*
 * Holds the connection helpers shared by every settings page and builds the top-level media server
 * page. GetMediaContext creates and connects a proxy on the first call and caches the resulting
 * context in static fields, which all pages then reuse. UpdateMinSize gives any page a minimum
 * size taken from its XML resource. The page itself shows a version string read from the local
 * machine registry.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.Win32;

using BraviVia.Misc.Windows.Forms;
using BraviVia.MediaServer;
using BraviVia.Spezi.XmlResource;

namespace BraviVia.RALRONOR
{
    public class MediaServer : SettingsBase
    {
        /// <summary>
        /// These static fields are shared by all pages. A non-null m_Proxy marks an established
        /// connection, and the cached m_Context is returned from then on.
        /// </summary>
        private static IPMediaServerProxy m_Proxy = null;
        private static IPMediaContext m_Context = null;

        public static IPMediaContext GetMediaContext()
        {
            // If connecting fails, m_Proxy is cleared again so that a later call retries the
            // connection.
            if (m_Proxy == null)
            {
                try
                {
                    m_Proxy = MediaServerProxy.CreateProxy();
                    m_Proxy.Connect();
                    // From here on, calls return this cached context without contacting the proxy
                    // again.
                    m_Context = m_Proxy.GetMediaContext(null);
                }
                catch (Exception)
                {
                    m_Proxy = null;
                    return null;
                }
            }
            return m_Context;
        }

        public static bool UpdateMinSize(SettingsBase page, string controlName)
        {
            string resource = page.GetResourceFilename();
            if (resource == null)
                return false;

            // Get possible minimum size
            string size = Spezi.XmlResource.SpeziXml.GetNodeAttribute(resource, controlName, "Size");
            // An empty attribute means no minimum size was declared, and page.MinSize is left
            // unchanged.
            if (size == string.Empty)
                return false;

            SizeConverter converter = new SizeConverter();
            // The invariant format is "width, height", so "400, 300" becomes a Size of 400 by 300.
            page.MinSize = (Size)converter.ConvertFromInvariantString(size);
            return true;
        }

        public MediaServer()
        {
            this.Id = "MediaServer";
            this.Text = "Media Server";

            this.OnLocalize();

            string text = base.m_LanguageManager.GetString(this.Id + ".Text");
            if (text != null) this.Text = text;

            MediaServer.UpdateMinSize(this, "Page.MediaServer");
        }

        /*
         * Protected methods
         */
        protected override Control CreatePage()
        {
            string resource = this.GetResourceFilename();
            if (resource == null)
                return null;

            // Create page
            Control page = XmlResourceManager.GlobalInstance.CreateObject(resource, "Page.MediaServer") as Control;

            // Get MediaServer version
            RegistryKey key = Registry.LocalMachine.OpenSubKey(@"Software\Elreno Systems\MediaManager");
            Control versionControl = XmlForms.Controls.Form.FindControl(page, "Version");
            // "Unknown" is shown when the key is missing or has no Version value.
            versionControl.Text = (key != null) ? (string)key.GetValue("Version", "Unknown") : "Unknown";

            return page;
        }
    }
}

/*
 * Builds a menu item that opens one shared EPG browser window; closing that window drops the
 * stored reference so a later click creates a fresh one.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using BraviVia.PMC.Tools.SamplePlayer.EPGBrowser;

namespace BraviVia.LORRETOR.Service.Plugin.SamplePlayer
{
    public partial class EPGBrowserPlugin : Component
    {
        public EPGBrowserPlugin()
        {
            _window = null;
        }

        public MenuItem CreateMenu()
        {
            MenuItem item = new MenuItem();

            item.Text = "EPG Browser";
            item.Click += new EventHandler(menuItem_Click);

            return item;
        }

        private void menuItem_Click(object sender, System.EventArgs e)
        {
            // A window is created and wired only when none is held; otherwise the existing one is
            // shown again.
            if (_window == null)
            {
                _window = new EPGBrowserWindow();
                _window.ControlBox = true;
                _window.Closing += new CancelEventHandler(_window_Closing);
            }

            _window.Show();
        }

        private void _window_Closing(object sender, CancelEventArgs e)
        {
            // Unhook first so the closed window holds no handler back into this component.
            _window.Closing -= new CancelEventHandler(_window_Closing);
            _window = null;
        }
    }
}

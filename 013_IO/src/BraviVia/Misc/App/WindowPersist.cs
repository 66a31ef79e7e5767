/*
 * Saves a form's bounds and maximized flag under HKEY_CURRENT_USER when the form closes, and puts
 * them back when the form is attached again. The Form setter moves the Closing subscription from
 * the old form to the new one and restores right away. The key path comes from the application's
 * company and product names and the form's Name.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace BraviVia.Misc.App
{
    /// <summary>
    /// Keeps a form's place and size across program runs: they are read from the registry when a
    /// form is attached, and written back when it closes.
    /// </summary>
    public class WindowPersist
    {
        private Form m_Form;

        /// <summary>
        /// The form looked after; null detaches the current one.
        /// </summary>
        public Form Form
        {
            get { return m_Form; }
            set
            {
                // Unhooking the previous form first means a form that was replaced no longer
                // writes its bounds when it closes.
                if (m_Form != null)
                    m_Form.Closing -= new System.ComponentModel.CancelEventHandler(OnClosing);
                m_Form = value;
                if (m_Form != null)
                {
                    m_Form.Closing += new System.ComponentModel.CancelEventHandler(OnClosing);
                    // Restore runs at attach time. StartPosition.Manual only has effect if this
                    // happens before the form is first shown.
                    Restore();
                }
            }
        }

        private string KeyName
        {
            // The form's Name ends the path, so two forms with the same Name share one entry.
            get { return "Software\\" + Application.CompanyName + "\\" + Application.ProductName + "\\Windows\\" + m_Form.Name; }
        }

        private void Restore()
        {
            // A missing key, as on first run, leaves the form's own start position and size
            // untouched.
            RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyName);
            if (key == null)
                return;
            using (key)
            {
                m_Form.StartPosition = FormStartPosition.Manual;
                // Each missing value falls back to the form's current one. The int casts expect
                // DWORD values, which is what OnClosing writes when it passes ints to SetValue.
                m_Form.Bounds = new Rectangle((int)key.GetValue("Left", m_Form.Left), (int)key.GetValue("Top", m_Form.Top),
                    (int)key.GetValue("Width", m_Form.Width), (int)key.GetValue("Height", m_Form.Height));
                if ((int)key.GetValue("Maximized", 0) != 0)
                    m_Form.WindowState = FormWindowState.Maximized;
            }
        }

        private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyName))
            {
                // When the form is maximized or minimized, Bounds is the maximized or iconic
                // rectangle. RestoreBounds is saved instead so the normal size comes back, with
                // Maximized stored separately.
                Rectangle rc = (m_Form.WindowState == FormWindowState.Normal) ? m_Form.Bounds : m_Form.RestoreBounds;
                key.SetValue("Left", rc.Left);
                key.SetValue("Top", rc.Top);
                key.SetValue("Width", rc.Width);
                key.SetValue("Height", rc.Height);
                key.SetValue("Maximized", m_Form.WindowState == FormWindowState.Maximized ? 1 : 0);
            }
        }
    }
}

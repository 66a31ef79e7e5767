/*
 * Base implementation of a settings tree entry, pairing an id with the type of the panel that
 * shows it. The panel is created on the first read of Page and kept, and Activate or Deactivate
 * reach it only once it exists. The display text comes from translating the id, or else its last
 * dotted segment. Apply, Cancel and Reset do nothing here, and AboutSetupImpl binds the "About" id
 * to AboutPanel.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;

using BraviVia.RALRONOR;
using BraviVia.PMC.PMCSettingsManager;
using Microsoft.Win32;

namespace BraviVia.PMC.Settings
{
    public class SettingsImpl : ISettings
    {
        protected SettingsPanel m_Page = null;
        protected System.Drawing.Image m_Image = null;
        /// <summary>
        /// Must be a SettingsPanel type with a public parameterless constructor, because Page
        /// creates it through Activator and casts the result.
        /// </summary>
        private System.Type m_ViewType;
        private string m_Id;

        public SettingsImpl(string id, System.Type ViewType)
        {
            m_Id = id;
            m_ViewType = ViewType;
            m_Page = null;
            m_Image = null;
        }

        #region ISettingsPage Members

        public virtual string Id
        {
            get
            {
                return m_Id;
            }
            set
            {
                m_Id = value;
            }
        }

        public virtual string Text
        {
            get
            {
                string translated = Global.Translated(Id);
                if (translated != Id)
                {
                    return translated;
                }
                // For an id such as "Audio.Speakers" with no translation, this gives
                // ["Audio","Speakers"], and the text becomes the translation of "Speakers".
                string[] path = Id.Split('.');
                if (path != null)
                {
                    int len = path.Length;
                    if (len > 0)
                    {
                        return Global.Translated(path[len - 1]);
                    }
                }
                return "???";
            }
            set
            {
            }
        }

        public virtual System.Drawing.Size MinSize
        {
            get
            {
                // A fixed 640x480; the setter ignores what is assigned.
                return new Size(640, 480);
            }
            set
            {
            }
        }

        public virtual System.Collections.IList AdditionalItems
        {
            get
            {
                // Null means the entry has no child entries; subclasses override this to supply
                // them.
                return null;
            }
        }

        public virtual System.Globalization.CultureInfo Language
        {
            get
            {
                return Global.LM.CurrentCulture;
            }
            set
            {
            }
        }

        public virtual bool HasApply
        {
            get
            {
                return true;
            }
        }

        public virtual bool HasCancel
        {
            get
            {
                return true;
            }
        }

        public virtual bool HasReset
        {
            get
            {
                return false;
            }
        }

        public virtual void Apply()
        {
        }

        public virtual void Cancel()
        {
        }

        public virtual void Reset()
        {
        }

        public virtual System.Drawing.Image GetImage(Size size)
        {
            return null;
        }

        #region Page takeover

        public virtual System.Windows.Forms.Control Page
        {
            get
            {
                if (m_Page == null)
                {
                    // Created once and cached, so later reads return the same panel.
                    m_Page = (SettingsPanel)Activator.CreateInstance(m_ViewType);
                }
                return m_Page;
            }
        }

        public virtual void Activate()
        {
            // If Page was never read there is no panel, and activation is skipped.
            if (m_Page != null)
            {
                m_Page.OnActivated();
            }
        }

        public virtual void Deactivate()
        {
            if (m_Page != null)
            {
                m_Page.OnDeactivated();
            }
        }

        #endregion

        #endregion
    }

    public class AboutSetupImpl : SettingsImpl
    {
        public AboutSetupImpl()
            : base("About", typeof(AboutPanel))
        {
        }
    }
}

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BraviVia.Translation;

using Elreno.Spezi.Controls;
// using Elreno.Spezi.Controls.Palettes; (no such namespace)
using LORRETOR.Logging;

using LORRETOR.Controller;
using LORRETOR.UI.FX;

namespace LORRETOR.UI.Forms
{
    /// <summary>
    /// Base window. SetUp skins and then localizes it. Subclasses change either step by overriding
    /// Skin, Localize or GetSkinName.
    /// </summary>
    public class PmcForm : Form
    {
        public PmcForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Provides the current MainForm.
        /// </summary>
        public static IMainForm MainForm
        {
            // Static and shared by every form. Null until assigned; AutoPlayHandler reads it when
            // a disc is inserted.
            get
            {
                return PmcForm.mainForm;
            }
            set
            {
                PmcForm.mainForm = value;
            }
        }

        /// <summary>
        ///  Provides access to private Panel.
        /// </summary>
        /// <returns></returns>
        public Elreno.Spezi.Controls.GalrozaPanel GetPanel()
        {
            return panel;
        }

        public virtual void SetUp()
        {
            Logger.GetLogger().Debug(GetType().FullName + " SetUp");

            // Localizing runs last, so the texts it sets are not changed by skinning afterwards.
            Skin();
            Localize();
        }

        public virtual void Initialize()
        {
            Logger.GetLogger().Debug(GetType().FullName + " Initialize");
        }

        public virtual void Uninitialize()
        {
            Logger.GetLogger().Debug(GetType().FullName + " Uninitialize");
        }

        /// <summary>
        /// Returns the name of this form as it is used in skin and configuration files.
        ///
        /// The default implementation returns the unqualified type name.
        /// </summary>
        public virtual string GetFormIdName()
        {
            return GetType().Name;
        }

        /// <summary>
        /// Skins the control. Override to skin.
        /// </summary>
        protected virtual void Skin()
        {
            String name = GetSkinName();
            FormSkinner fs = new FormSkinner(this, name);
            fs.Skin();
        }

        /// <summary>
        /// Localizes the control.
        /// </summary>
        protected virtual void Localize()
        {
            LanguageManager.GetInstance().SetControlText(this);
        }

        protected virtual String GetSkinName()
        {
            // Defaults to the unqualified type name, e.g. "Browser2ftUI" for that subclass. It can
            // be overridden separately from GetFormIdName.
            return GetType().Name;
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region "Windows Form Designer generated code"
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel = new Elreno.Spezi.Controls.GalrozaPanel();
            this.SuspendLayout();
            // 
            // panel
            // 
            this.panel.ControlID = "100";
            this.panel.DrawParentBackground = false;
            this.panel.GroupBoxCaption = "";
            this.panel.Location = new System.Drawing.Point(16, 16);
            this.panel.Name = "panel";
            this.panel.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
            this.panel.OutlineWidth = 1F;
            this.panel.RescaleMode = false;
            this.panel.Size = new System.Drawing.Size(528, 344);
            this.panel.TabIndex = 0;
            this.panel.Transparency = 1;
            // 
            // PmcForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(568, 397);
            this.Controls.Add(this.panel);
            this.Name = "PmcForm";
            this.Text = "PmcForm";
            this.ResumeLayout(false);

        }
        #endregion

        private System.ComponentModel.Container components = null;

        protected Elreno.Spezi.Controls.GalrozaPanel panel;
        private static IMainForm mainForm = null;
    }
}

/*
 * Builds a settings page for data services: teletext, EPG and the dordalin area. On its first
 * activation it asks the plugin manager for teletext and EPG decoders, hides the panels for
 * missing ones and moves the rest up. It then reads a country value from the local machine
 * registry to choose captions and the page the internet EPG button opens, and loads the teletext
 * settings into the controls. After that, each control change is written straight to Global.SM,
 * and the two buttons start external processes.
 */
#region Using directives
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

using Elreno.Spezi.Controls;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.EPG;
using BraviVia.PMC.Base.Teletext;
using BraviVia.PMC.PMCSettingsManager;
#endregion

namespace BraviVia.PMC.Settings
{
    public class DataServicePanel : SettingsPanel
    {
        #region Members

        /// <summary>
        /// Set by ReloadControls when the registry country value is 1, and read by
        /// buttonInternetEPG_Click to choose which page to open.
        /// </summary>
        bool    bTitanTV=false;
        /// <summary>
        /// Makes OnActivated load the controls only once, because ReloadControls adds combo items
        /// and moves panels each time it runs.
        /// </summary>
        bool    bInit=false;

        #endregion

        #region Controls

        System.ComponentModel.IContainer            components = null;
        GalrozaPanel panelTeletext;
        GalrozaCheckBox pcleAutoUpdate;
        GalrozaCheckBox checkHiddenText;
        ComboBox comboTeletextLevel;
        GalrozaTextControl textTeletextLevel;
        GalrozaPanel panelEPG;
        GalrozaCheckBox checkNextView;
        GalrozaPanel panelDordaLin;
        GalrozaButton buttonConfigureDordaLin;
        GalrozaPanel panelGeneral;
        GalrozaTextControl pcleTextControl2;
        GalrozaTextControl pcleTextControl1;
        GalrozaTextControl textDataServices;
        GalrozaButton buttonInternetEPG;
        #endregion

        /// <summary>
        /// The only levels the combo offers; a stored Teletext.Level must equal one of these
        /// strings exactly to be selected.
        /// </summary>
        string[] TeletextType = {"1.0", "1.5", "2.5"};

        #region DataServicePanel

        public DataServicePanel()
        {
            InitializeComponent();
            // do localizing
            Global.LM.SetControlText(this);
        }

        public override void OnActivated()
        {
            base.OnActivated();
            
            // The wait cursor is set on every activation, not only the first one.
            Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            if (!bInit)
            {
                bInit = true;
                // Global is initialized before ReloadControls, which reads through Global.SM and
                // Global.LM.
                Global.Initialize();
                ReloadControls();
            }
        }

        private void ReloadControls()
        {
            ArrayList pluginsList;
            bool bHasTelexDecoder = false;

            // A null or empty plugin list both count as no decoder.
            pluginsList = PluginManager.Instance.FindComponents(typeof(ITeletextDecoder));
            if (pluginsList != null && pluginsList.Count > 0)
            {
                bHasTelexDecoder = true;
            }

            bool bHasEPGDecoder = false;

            pluginsList = PluginManager.Instance.FindComponents(typeof(IEPGDecoder));
            if (pluginsList != null && pluginsList.Count > 0)
            {
                bHasEPGDecoder = true;
            }

            // The teletext check must run before the EPG check. If both decoders are missing,
            // panelDordaLin takes panelEPG's already moved location. With the designer sizes, no
            // teletext puts panelEPG at (24,72) and panelDordaLin at (24, 72+72+10) = (24,154).
            if (!bHasTelexDecoder)
            {
                panelEPG.Location = panelTeletext.Location;
                Size size =panelEPG.Size;

                Point pt=new Point(panelEPG.Location.X,panelEPG.Location.Y+size.Height+10); 
                panelDordaLin.Location = pt;
                panelTeletext.Visible=false;
            }
            if (!bHasEPGDecoder)
            {
                panelDordaLin.Location = panelEPG.Location;
                panelEPG.Visible=false;
            }
            

            // The shared root key name is swapped for this one read, and the finally block
            // restores it even if the read throws.
            string strSub = RegistryAccess.PcleRootKeyName;
            RegistryAccess.PcleRootKeyName = @"Software\Elreno Systems";
            string strCountry;
            try
            {
                strCountry = RegistryAccess.GetLocalMachineKey("TVCountry");
            }
            finally
            {
                RegistryAccess.PcleRootKeyName = strSub;
            }

            // Convert.ToInt32 turns a null string into 0, so a missing value takes the else
            // branch; text that is not a number throws.
            if (Convert.ToInt32(strCountry) == 1)
            {
                bTitanTV = true;
                panelDordaLin.Text = Global.LM.GetString("panelDordaLin.Text.TitanTV");
                panelDordaLin.GroupBoxCaption = Global.LM.GetString("buttonSyncEpg.Text");
                buttonInternetEPG.Text = Global.LM.GetString("buttonInternetEPG.Text.TitanTV");
                buttonConfigureDordaLin.Visible=false;
            }
            else
            {
                bTitanTV = false;
                buttonInternetEPG.Text = Global.LM.GetString("buttonInternetEPG.Text");
                panelDordaLin.GroupBoxCaption = Global.LM.GetString("buttonSyncEpg.Text");
                buttonConfigureDordaLin.Visible=true;
            }

            // Both checkboxes default to checked when the property is absent.
            pcleAutoUpdate.Checked = Global.SM.GetPropertyAsBool("Teletext.EnableAutoUpdate", true);
            checkHiddenText.Checked = Global.SM.GetPropertyAsBool("Teletext.ShowHiddenText", true);

            // If the stored level matches none of the entries, strCurrentLevel stays empty,
            // IndexOf returns -1 and no item is selected. For a stored value of "1.5", the index
            // is 1.
            string strCurrentLevel="";
            foreach (string level in TeletextType)
            {
                if (Global.SM.GetProperty("Teletext.Level") == level)
                {
                    strCurrentLevel=level;
                }
                comboTeletextLevel.Items.Add(level);
            }
            // A change of index raises comboTeletextLevel_SelectedIndexChanged, which writes the
            // selected level back to Teletext.Level.
            comboTeletextLevel.SelectedIndex = comboTeletextLevel.Items.IndexOf(strCurrentLevel);
        }

        protected override void Dispose(bool disposing)
        {
            // Clears the flag, so any later activation would run ReloadControls again.
            bInit=false;
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            
            base.Dispose(disposing);
        }

        #region InitializeComponent

        /// <summary>
        /// Designer layout with teletext at y 72, EPG at y 240 and dordalin at y 336.
        /// ReloadControls relies on these positions when it moves the panels.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DataServicePanel));
            this.panelTeletext = new Elreno.Spezi.Controls.GalrozaPanel();
            this.pcleAutoUpdate = new Elreno.Spezi.Controls.GalrozaCheckBox();
            this.checkHiddenText = new Elreno.Spezi.Controls.GalrozaCheckBox();
            this.comboTeletextLevel = new System.Windows.Forms.ComboBox();
            this.textTeletextLevel = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.panelEPG = new Elreno.Spezi.Controls.GalrozaPanel();
            this.checkNextView = new Elreno.Spezi.Controls.GalrozaCheckBox();
            this.panelDordaLin = new Elreno.Spezi.Controls.GalrozaPanel();
            this.buttonConfigureDordaLin = new Elreno.Spezi.Controls.GalrozaButton(this.components);
            this.panelGeneral = new Elreno.Spezi.Controls.GalrozaPanel();
            this.textDataServices = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.pcleTextControl2 = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.pcleTextControl1 = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.buttonInternetEPG = new Elreno.Spezi.Controls.GalrozaButton(this.components);
            this.panelTeletext.SuspendLayout();
            this.panelEPG.SuspendLayout();
            this.panelDordaLin.SuspendLayout();
            this.panelGeneral.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelTeletext
            // 
            this.panelTeletext.ControlID = "";
            this.panelTeletext.Controls.Add(this.pcleAutoUpdate);
            this.panelTeletext.Controls.Add(this.checkHiddenText);
            this.panelTeletext.Controls.Add(this.comboTeletextLevel);
            this.panelTeletext.Controls.Add(this.textTeletextLevel);
            this.panelTeletext.GroupBoxCaption = "Teletext";
            this.panelTeletext.HasOutline = true;
            this.panelTeletext.Location = new System.Drawing.Point(24, 72);
            this.panelTeletext.Name = "panelTeletext";
            this.panelTeletext.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
            this.panelTeletext.OutlineWidth = 1F;
            this.panelTeletext.RescaleMode = false;
            this.panelTeletext.Size = new System.Drawing.Size(584, 152);
            this.panelTeletext.TabIndex = 19;
            this.panelTeletext.Text = "Teletext";
            this.panelTeletext.Transparency = 1;
            // 
            // pcleAutoUpdate
            // 
            this.pcleAutoUpdate.BackColor = System.Drawing.Color.Transparent;
            this.pcleAutoUpdate.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
            this.pcleAutoUpdate.Checked = false;
            this.pcleAutoUpdate.ClickSound = "";
            this.pcleAutoUpdate.ControlID = null;
            this.pcleAutoUpdate.DisplayMode = Elreno.Spezi.Controls.DisplayMode.Standard;
            this.pcleAutoUpdate.DoubleBuffer = false;
            this.pcleAutoUpdate.Font = new System.Drawing.Font("Arial", 9.75F);
            this.pcleAutoUpdate.GotFocusSound = "";
            this.pcleAutoUpdate.ImageChecked = ((System.Drawing.Image)(resources.GetObject("pcleAutoUpdate.ImageChecked")));
            this.pcleAutoUpdate.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("pcleAutoUpdate.ImageCheckedDisabled")));
            this.pcleAutoUpdate.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("pcleAutoUpdate.ImageCheckedDown")));
            this.pcleAutoUpdate.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleAutoUpdate.ImageCheckedMouseOver")));
            this.pcleAutoUpdate.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleAutoUpdate.ImageDisabled")));
            this.pcleAutoUpdate.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleAutoUpdate.ImageDown")));
            this.pcleAutoUpdate.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleAutoUpdate.ImageMouseOver")));
            this.pcleAutoUpdate.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleAutoUpdate.ImageNormal")));
            this.pcleAutoUpdate.Location = new System.Drawing.Point(16, 56);
            this.pcleAutoUpdate.LostFocusSound = "";
            this.pcleAutoUpdate.Name = "pcleAutoUpdate";
            this.pcleAutoUpdate.Offset = new System.Drawing.Point(24, 0);
            this.pcleAutoUpdate.Selectable = true;
            this.pcleAutoUpdate.Size = new System.Drawing.Size(368, 24);
            this.pcleAutoUpdate.TabIndex = 7;
            this.pcleAutoUpdate.Text = "Auto update pages";
            this.pcleAutoUpdate.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.pcleAutoUpdate_CheckedChanged);
            // 
            // checkHiddenText
            // 
            this.checkHiddenText.BackColor = System.Drawing.Color.Transparent;
            this.checkHiddenText.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
            this.checkHiddenText.Checked = false;
            this.checkHiddenText.ClickSound = "";
            this.checkHiddenText.ControlID = null;
            this.checkHiddenText.DisplayMode = Elreno.Spezi.Controls.DisplayMode.Standard;
            this.checkHiddenText.DoubleBuffer = false;
            this.checkHiddenText.Font = new System.Drawing.Font("Arial", 9.75F);
            this.checkHiddenText.GotFocusSound = "";
            this.checkHiddenText.ImageChecked = ((System.Drawing.Image)(resources.GetObject("checkHiddenText.ImageChecked")));
            this.checkHiddenText.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("checkHiddenText.ImageCheckedDisabled")));
            this.checkHiddenText.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("checkHiddenText.ImageCheckedDown")));
            this.checkHiddenText.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("checkHiddenText.ImageCheckedMouseOver")));
            this.checkHiddenText.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("checkHiddenText.ImageDisabled")));
            this.checkHiddenText.ImageDown = ((System.Drawing.Image)(resources.GetObject("checkHiddenText.ImageDown")));
            this.checkHiddenText.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("checkHiddenText.ImageMouseOver")));
            this.checkHiddenText.ImageNormal = ((System.Drawing.Image)(resources.GetObject("checkHiddenText.ImageNormal")));
            this.checkHiddenText.Location = new System.Drawing.Point(16, 24);
            this.checkHiddenText.LostFocusSound = "";
            this.checkHiddenText.Name = "checkHiddenText";
            this.checkHiddenText.Offset = new System.Drawing.Point(24, 0);
            this.checkHiddenText.Selectable = true;
            this.checkHiddenText.Size = new System.Drawing.Size(368, 24);
            this.checkHiddenText.TabIndex = 6;
            this.checkHiddenText.Text = "Enable &hidden text";
            this.checkHiddenText.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.checkHiddenText_CheckedChanged);
            // 
            // comboTeletextLevel
            // 
            this.comboTeletextLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboTeletextLevel.Location = new System.Drawing.Point(16, 112);
            this.comboTeletextLevel.Name = "comboTeletextLevel";
            this.comboTeletextLevel.Size = new System.Drawing.Size(56, 24);
            this.comboTeletextLevel.TabIndex = 1;
            this.comboTeletextLevel.SelectedIndexChanged += new System.EventHandler(this.comboTeletextLevel_SelectedIndexChanged);
            // 
            // textTeletextLevel
            // 
            this.textTeletextLevel.AntiAlias = Elreno.Spezi.Controls.PcleTextAntiAlias.SingleBitPerPixelGridFit;
            this.textTeletextLevel.BackColor = System.Drawing.Color.Transparent;
            this.textTeletextLevel.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.textTeletextLevel.ControlID = null;
            this.textTeletextLevel.DoubleBuffer = true;
            this.textTeletextLevel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.textTeletextLevel.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.textTeletextLevel.Location = new System.Drawing.Point(16, 88);
            this.textTeletextLevel.MaxVisibleLines = 1;
            this.textTeletextLevel.Name = "textTeletextLevel";
            this.textTeletextLevel.Offset = new System.Drawing.Point(0, 0);
            this.textTeletextLevel.Selectable = false;
            this.textTeletextLevel.Size = new System.Drawing.Size(208, 23);
            this.textTeletextLevel.StretchMode = Elreno.Spezi.Controls.PcleTextStretchModes.FontSize;
            this.textTeletextLevel.TabIndex = 0;
            this.textTeletextLevel.Text = "Teletext level:";
            this.textTeletextLevel.TextTransparency = 1;
            this.textTeletextLevel.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // panelEPG
            // 
            this.panelEPG.ControlID = "";
            this.panelEPG.Controls.Add(this.checkNextView);
            this.panelEPG.GroupBoxCaption = "EPG";
            this.panelEPG.HasOutline = true;
            this.panelEPG.Location = new System.Drawing.Point(24, 240);
            this.panelEPG.Name = "panelEPG";
            this.panelEPG.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
            this.panelEPG.OutlineWidth = 1F;
            this.panelEPG.RescaleMode = false;
            this.panelEPG.Size = new System.Drawing.Size(584, 72);
            this.panelEPG.TabIndex = 20;
            this.panelEPG.Text = "EPG";
            this.panelEPG.Transparency = 1;
            // 
            // checkNextView
            // 
            this.checkNextView.BackColor = System.Drawing.Color.Transparent;
            this.checkNextView.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
            this.checkNextView.Checked = true;
            this.checkNextView.ClickSound = "";
            this.checkNextView.ControlID = null;
            this.checkNextView.DisplayMode = Elreno.Spezi.Controls.DisplayMode.Standard;
            this.checkNextView.DoubleBuffer = false;
            this.checkNextView.Enabled = false;
            this.checkNextView.Font = new System.Drawing.Font("Arial", 9.75F);
            this.checkNextView.GotFocusSound = "";
            this.checkNextView.ImageChecked = ((System.Drawing.Image)(resources.GetObject("checkNextView.ImageChecked")));
            this.checkNextView.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("checkNextView.ImageCheckedDisabled")));
            this.checkNextView.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("checkNextView.ImageCheckedDown")));
            this.checkNextView.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("checkNextView.ImageCheckedMouseOver")));
            this.checkNextView.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("checkNextView.ImageDisabled")));
            this.checkNextView.ImageDown = ((System.Drawing.Image)(resources.GetObject("checkNextView.ImageDown")));
            this.checkNextView.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("checkNextView.ImageMouseOver")));
            this.checkNextView.ImageNormal = ((System.Drawing.Image)(resources.GetObject("checkNextView.ImageNormal")));
            this.checkNextView.Location = new System.Drawing.Point(16, 24);
            this.checkNextView.LostFocusSound = "";
            this.checkNextView.Name = "checkNextView";
            this.checkNextView.Offset = new System.Drawing.Point(24, 0);
            this.checkNextView.Selectable = true;
            this.checkNextView.Size = new System.Drawing.Size(368, 24);
            this.checkNextView.TabIndex = 6;
            this.checkNextView.Text = "&Nextview";
            // 
            // panelDordaLin
            // 
            this.panelDordaLin.ControlID = "";
            this.panelDordaLin.Controls.Add(this.buttonInternetEPG);
            this.panelDordaLin.Controls.Add(this.buttonConfigureDordaLin);
            this.panelDordaLin.GroupBoxCaption = "dordalin configuration";
            this.panelDordaLin.HasOutline = true;
            this.panelDordaLin.Location = new System.Drawing.Point(24, 336);
            this.panelDordaLin.Name = "panelDordaLin";
            this.panelDordaLin.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
            this.panelDordaLin.OutlineWidth = 1F;
            this.panelDordaLin.RescaleMode = false;
            this.panelDordaLin.Size = new System.Drawing.Size(584, 72);
            this.panelDordaLin.TabIndex = 21;
            this.panelDordaLin.Text = "dordalin configuration";
            this.panelDordaLin.Transparency = 1;
            // 
            // buttonConfigureDordaLin
            // 
            this.buttonConfigureDordaLin.BackColor = System.Drawing.Color.Transparent;
            this.buttonConfigureDordaLin.ClickSound = "";
            this.buttonConfigureDordaLin.ControlID = null;
            this.buttonConfigureDordaLin.DoubleBuffer = false;
            this.buttonConfigureDordaLin.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.buttonConfigureDordaLin.GotFocusSound = "";
            this.buttonConfigureDordaLin.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("buttonConfigureDordaLin.ImageDisabled")));
            this.buttonConfigureDordaLin.ImageDown = ((System.Drawing.Image)(resources.GetObject("buttonConfigureDordaLin.ImageDown")));
            this.buttonConfigureDordaLin.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("buttonConfigureDordaLin.ImageMouseOver")));
            this.buttonConfigureDordaLin.ImageNormal = ((System.Drawing.Image)(resources.GetObject("buttonConfigureDordaLin.ImageNormal")));
            this.buttonConfigureDordaLin.ImageStretch = true;
            this.buttonConfigureDordaLin.Location = new System.Drawing.Point(208, 24);
            this.buttonConfigureDordaLin.LostFocusSound = "";
            this.buttonConfigureDordaLin.Name = "buttonConfigureDordaLin";
            this.buttonConfigureDordaLin.Selectable = true;
            this.buttonConfigureDordaLin.Size = new System.Drawing.Size(176, 29);
            this.buttonConfigureDordaLin.TabIndex = 10;
            this.buttonConfigureDordaLin.Text = "&Configure dordalin...";
            this.buttonConfigureDordaLin.Click += new System.EventHandler(this.buttonConfigureDordaLin_Click);
            // 
            // panelGeneral
            // 
            this.panelGeneral.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelGeneral.BackgroundImage")));
            this.panelGeneral.ControlID = "";
            this.panelGeneral.Controls.Add(this.textDataServices);
            this.panelGeneral.GroupBoxCaption = "";
            this.panelGeneral.Location = new System.Drawing.Point(2, 0);
            this.panelGeneral.Name = "panelGeneral";
            this.panelGeneral.OutlineColor = System.Drawing.Color.Black;
            this.panelGeneral.OutlineWidth = 1F;
            this.panelGeneral.RescaleMode = false;
            this.panelGeneral.Size = new System.Drawing.Size(622, 66);
            this.panelGeneral.TabIndex = 22;
            this.panelGeneral.Transparency = 1;
            // 
            // textDataServices
            // 
            this.textDataServices.AntiAlias = Elreno.Spezi.Controls.PcleTextAntiAlias.SingleBitPerPixelGridFit;
            this.textDataServices.BackColor = System.Drawing.Color.Transparent;
            this.textDataServices.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.textDataServices.ControlID = null;
            this.textDataServices.DoubleBuffer = true;
            this.textDataServices.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.textDataServices.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.textDataServices.Location = new System.Drawing.Point(80, 32);
            this.textDataServices.MaxVisibleLines = 1;
            this.textDataServices.Name = "textDataServices";
            this.textDataServices.Offset = new System.Drawing.Point(0, 0);
            this.textDataServices.Selectable = false;
            this.textDataServices.Size = new System.Drawing.Size(496, 24);
            this.textDataServices.StretchMode = Elreno.Spezi.Controls.PcleTextStretchModes.FontSize;
            this.textDataServices.TabIndex = 3;
            this.textDataServices.TabStop = false;
            this.textDataServices.Text = "Configure data services like Teletext and EPG";
            this.textDataServices.TextTransparency = 1;
            this.textDataServices.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // pcleTextControl2
            // 
            this.pcleTextControl2.AntiAlias = Elreno.Spezi.Controls.PcleTextAntiAlias.SingleBitPerPixelGridFit;
            this.pcleTextControl2.BackColor = System.Drawing.Color.Transparent;
            this.pcleTextControl2.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.pcleTextControl2.ControlID = "";
            this.pcleTextControl2.DoubleBuffer = true;
            this.pcleTextControl2.HorizontalAlign = System.Drawing.StringAlignment.Center;
            this.pcleTextControl2.Location = new System.Drawing.Point(0, 0);
            this.pcleTextControl2.MaxVisibleLines = 1;
            this.pcleTextControl2.Name = "pcleTextControl2";
            this.pcleTextControl2.Offset = new System.Drawing.Point(0, 0);
            this.pcleTextControl2.Selectable = false;
            this.pcleTextControl2.StretchMode = Elreno.Spezi.Controls.PcleTextStretchModes.FontSize;
            this.pcleTextControl2.TabIndex = 0;
            this.pcleTextControl2.TextTransparency = 1;
            this.pcleTextControl2.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // pcleTextControl1
            // 
            this.pcleTextControl1.AntiAlias = Elreno.Spezi.Controls.PcleTextAntiAlias.SingleBitPerPixelGridFit;
            this.pcleTextControl1.BackColor = System.Drawing.Color.Transparent;
            this.pcleTextControl1.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.pcleTextControl1.ControlID = "";
            this.pcleTextControl1.DoubleBuffer = true;
            this.pcleTextControl1.HorizontalAlign = System.Drawing.StringAlignment.Center;
            this.pcleTextControl1.Location = new System.Drawing.Point(0, 0);
            this.pcleTextControl1.MaxVisibleLines = 1;
            this.pcleTextControl1.Name = "pcleTextControl1";
            this.pcleTextControl1.Offset = new System.Drawing.Point(0, 0);
            this.pcleTextControl1.Selectable = false;
            this.pcleTextControl1.StretchMode = Elreno.Spezi.Controls.PcleTextStretchModes.FontSize;
            this.pcleTextControl1.TabIndex = 0;
            this.pcleTextControl1.TextTransparency = 1;
            this.pcleTextControl1.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // buttonInternetEPG
            // 
            this.buttonInternetEPG.BackColor = System.Drawing.Color.Transparent;
            this.buttonInternetEPG.ClickSound = "";
            this.buttonInternetEPG.ControlID = null;
            this.buttonInternetEPG.DoubleBuffer = false;
            this.buttonInternetEPG.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.buttonInternetEPG.GotFocusSound = "";
            this.buttonInternetEPG.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("buttonInternetEPG.ImageDisabled")));
            this.buttonInternetEPG.ImageDown = ((System.Drawing.Image)(resources.GetObject("buttonInternetEPG.ImageDown")));
            this.buttonInternetEPG.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("buttonInternetEPG.ImageMouseOver")));
            this.buttonInternetEPG.ImageNormal = ((System.Drawing.Image)(resources.GetObject("buttonInternetEPG.ImageNormal")));
            this.buttonInternetEPG.ImageStretch = true;
            this.buttonInternetEPG.Location = new System.Drawing.Point(16, 24);
            this.buttonInternetEPG.LostFocusSound = "";
            this.buttonInternetEPG.Name = "buttonInternetEPG";
            this.buttonInternetEPG.Selectable = true;
            this.buttonInternetEPG.Size = new System.Drawing.Size(176, 29);
            this.buttonInternetEPG.TabIndex = 11;
            this.buttonInternetEPG.Text = "EPG.Internet";
            this.buttonInternetEPG.Click += new System.EventHandler(this.buttonInternetEPG_Click);
            // 
            // DataServicePanel
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
            this.Controls.Add(this.panelGeneral);
            this.Controls.Add(this.panelDordaLin);
            this.Controls.Add(this.panelEPG);
            this.Controls.Add(this.panelTeletext);
            this.Font = new System.Drawing.Font("Arial", 9.75F);
            this.Name = "DataServicePanel";
            this.Size = new System.Drawing.Size(640, 480);
            this.panelTeletext.ResumeLayout(false);
            this.panelEPG.ResumeLayout(false);
            this.panelDordaLin.ResumeLayout(false);
            this.panelGeneral.ResumeLayout(false);
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.PreviewForm_Layout);
            this.ResumeLayout(false);

        }
        #endregion

        #endregion

        #region Event handlers

        private void PreviewForm_Layout(
            object                              sender,
            System.Windows.Forms.LayoutEventArgs e)
        {
        }

        private void DataServicePanel_Load(object sender, System.EventArgs e) {}

        private void comboTeletextLevel_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // With the DropDownList style, Text is the selected level string.
            Global.SM.SetProperty("Teletext.Level", comboTeletextLevel.Text);
        }

        private void buttonConfigureDordaLin_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Any failure to start the wizard is swallowed, so the click then does nothing.
                Process.Start("PMC.Dordalin.Wizard.exe");
            }
            catch {}
        }

        private void checkHiddenText_CheckedChanged(bool newValue)
        {
            Global.SM.SetPropertyAsBool("Teletext.ShowHiddenText", newValue);
        }

        private void pcleAutoUpdate_CheckedChanged(bool newValue)
        {
            Global.SM.SetPropertyAsBool("Teletext.EnableAutoUpdate", newValue);
        }
        
        private void buttonInternetEPG_Click(object sender, System.EventArgs e)
        {
           // Both branches start the browser executable with a page argument; bTitanTV picks which
           // page.
           if (bTitanTV)
           {
              Process.Start("IExplore.exe", "www.titanTV.com");
              return;
           }
           Process.Start("IExplore.exe", "www.dordalin.de");
        }

        #endregion
    }
}

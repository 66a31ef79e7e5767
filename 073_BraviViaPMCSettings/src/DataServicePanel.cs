/*
 * Builds the data services settings page, which holds the teletext options, an EPG group and an
 * internet EPG section whose target depends on the current culture. The first OnActivated calls
 * Global.Initialize and then ReloadControls. ReloadControls asks the plugin manager for decoders,
 * hides and shifts the group panels, picks either TitanTV or a culture-specific dordalin site, and
 * loads the stored settings into the controls. Each control handler writes its value straight back
 * to Global.SM under a Teletext.* key, with no separate save step. The internet EPG button reads
 * bTitanTV and dordalinLink, which are both set during ReloadControls.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using BraviVia.PMC.Base;
using BraviVia.PMC.Base.EPG;
using BraviVia.PMC.Base.Teletext;

using BraviVia.PMC.Settings.Base.Controls;

namespace BraviVia.PMC.Settings
{
	public class DataServicePanel : SettingsPanel
	{
		private Elreno.Spezi.Controls.GalrozaPanel panelTeletext;
		private System.Windows.Forms.ComboBox comboTeletextLevel;
        private Elreno.Spezi.Controls.GalrozaTextControl textTeletextLevel;
		private Elreno.Spezi.Controls.GalrozaCheckBox checkHiddenText;
		
		/// <summary>
		/// These are the only levels the combo offers, so a stored Teletext.Level that matches none
		/// of them leaves the combo with no selection.
		/// </summary>
		private string[] TeletextType = new string[] {
						"1.0", 		
						"1.5",  
						"2.5"
		}; 

		private Elreno.Spezi.Controls.GalrozaCheckBox galrozaAutoUpdate;
		private Elreno.Spezi.Controls.GalrozaPanel panelEPG;
		private Elreno.Spezi.Controls.GalrozaCheckBox checkNextView;
		private Elreno.Spezi.Controls.GalrozaPanel panelDordaLin;
		private Elreno.Spezi.Controls.GalrozaButton buttonConfigureDordaLin;
        private PageHeaderControl panelGeneral;
        private Elreno.Spezi.Controls.GalrozaTextControl galrozaTextControl2;
        private Elreno.Spezi.Controls.GalrozaTextControl galrozaTextControl1;
		private Elreno.Spezi.Controls.GalrozaButton buttonInternetEPG;
		private Elreno.Spezi.Controls.GalrozaTextControl textDataServices;
		private Elreno.Spezi.Controls.GalrozaTextControl textDataServicesLabel;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private Container components = null;
		/// <summary>
		/// SetupDORDALIN fills this and buttonInternetEPG_Click opens it.
		/// </summary>
		string dordalinLink = "";

		public DataServicePanel()
		{
			InitializeComponent();
			Global.LM.SetControlText( this );			
		}
		
		/// <summary>
		/// ReloadControls sets this only when EPGSupported and Global.IsUSCountry both hold, and it
		/// switches the internet EPG button to the TitanTV site.
		/// </summary>
		bool bTitanTV = false;

		public override void OnActivated()
		{
			base.OnActivated ();

            panelGeneral.Translate("DataServicePanel.");

			Cursor.Current = Cursors.WaitCursor;
			// bInit makes the reload run once per panel lifetime, so the combo items are added
			// only once. Dispose clears it.
			if ( !bInit )
			{
				bInit = true;

				Global.Initialize();				
				ReloadControls();
			}
		}

		bool bInit = false;

		bool CultureSupportsTeletext()
		{
			string strName = CultureInfo.CurrentCulture.Name;
			if ( strName.Equals( "en-US" ) )
				return false;
			return true;
		}

		private void ReloadControls()
		{			
			// Teletext
			bool bTeletextSupport = false;
			// Teletext needs at least one ITeletextDecoder component and a non-US country, and a
			// null or empty result counts as no support.
			ArrayList items = PluginManager.Instance.FindComponents( typeof( ITeletextDecoder ) );
			if ( items != null && items.Count > 0 && !Global.IsUSCountry )
				bTeletextSupport = true;
			

			// EPG
			bool bEPGSupport = false;
			items = PluginManager.Instance.FindComponents( typeof( BraviVia.PMC.Base.EPG.IEPGDecoder ) );
			if ( items != null && items.Count > 0 )
				bEPGSupport = true;
			bEPGSupport = false;
			
			// without teletext, the remaining panels move up to the top of the page
			if ( !bTeletextSupport )
			{
				this.panelEPG.Location = this.panelTeletext.Location;
				Size size = this.panelEPG.Size;
				// The DordaLin panel sits 10 px below the moved EPG panel. With teletext at (24, 72)
				// and an EPG height of 72, it lands at (24, 154).
				Point pointEpgDordaLin = new Point(this.panelEPG.Location.X,this.panelEPG.Location.Y+size.Height+10);
				this.panelDordaLin.Location = pointEpgDordaLin;

				this.panelTeletext.Visible = false;
			}

			if ( !bEPGSupport )
			{
				// This takes the EPG slot after any move above, so with both sections off, the
				// DordaLin panel moves up to the teletext position.
				this.panelDordaLin.Location = this.panelEPG.Location;
				this.panelEPG.Visible = false;
			}


			// EPGSupported accepts en-US, so a US user still reaches this branch and gets the
			// TitanTV wording.
			if ( EPGSupported() )
			{
				// In the US, TitanTV replaces dordalin, and its wizard button is hidden.
				if ( Global.IsUSCountry )
				{
					bTitanTV = true;
					panelDordaLin.Text = Global.LM.GetString( "panelDordaLin.Text.TitanTV");
					panelDordaLin.GroupBoxCaption = Global.LM.GetString( "buttonSyncEpgTitanTV.Text");
					buttonInternetEPG.Text = Global.LM.GetString( "buttonInternetEPG.Text.TitanTV");
					buttonConfigureDordaLin.Visible = false;
				}
				else
				{
					bTitanTV = false;
					buttonInternetEPG.Text = Global.LM.GetString( "buttonInternetEPG.Text");
					panelDordaLin.GroupBoxCaption = Global.LM.GetString( "buttonSyncEpg.Text");
					// An empty link means SetupDORDALIN found no site for the current culture, so
					// there is nothing to configure.
					if( SetupDORDALIN().Equals(""))
						buttonConfigureDordaLin.Visible = false;
					else
						buttonConfigureDordaLin.Visible = true;
				}
			}
			else
				this.panelDordaLin.Visible = false;


			// Both checkboxes default to checked when no value has been stored yet.
			this.galrozaAutoUpdate.Checked = Global.SM.GetPropertyAsBool( "Teletext.EnableAutoUpdate", true );
			this.checkHiddenText.Checked = Global.SM.GetPropertyAsBool( "Teletext.ShowHiddenText", true );
						
			string level = "";
			foreach ( string s in TeletextType )
			{
				// The stored level is compared against each entry while the combo is filled, so
				// level ends up as the matching string or stays empty. For example, a stored "1.5"
				// gives index 1, while a stored "2.0" gives IndexOf("") = -1 and leaves the combo
				// blank.
				if ( Global.SM.GetProperty( "Teletext.Level" ) == s )
					level = s;
				this.comboTeletextLevel.Items.Add( s );
			}
			// When the index changes, SelectedIndexChanged fires and writes the selected text back
			// to Teletext.Level, so a matching level is rewritten unchanged.
			this.comboTeletextLevel.SelectedIndex = this.comboTeletextLevel.Items.IndexOf( level );
		}		

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Clearing bInit means a later OnActivated on this instance would run ReloadControls
			// again.
			bInit = false;

			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DataServicePanel));
			this.panelTeletext = new Elreno.Spezi.Controls.GalrozaPanel();
			this.galrozaAutoUpdate = new Elreno.Spezi.Controls.GalrozaCheckBox();
			this.checkHiddenText = new Elreno.Spezi.Controls.GalrozaCheckBox();
			this.comboTeletextLevel = new System.Windows.Forms.ComboBox();
			this.textTeletextLevel = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.panelEPG = new Elreno.Spezi.Controls.GalrozaPanel();
			this.checkNextView = new Elreno.Spezi.Controls.GalrozaCheckBox();
			this.panelDordaLin = new Elreno.Spezi.Controls.GalrozaPanel();
			this.buttonInternetEPG = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.buttonConfigureDordaLin = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.panelGeneral = new PageHeaderControl();
			this.textDataServices = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.galrozaTextControl2 = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.galrozaTextControl1 = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.textDataServicesLabel = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.panelTeletext.SuspendLayout();
			this.panelEPG.SuspendLayout();
			this.panelDordaLin.SuspendLayout();
			this.panelGeneral.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelTeletext
			// 
			this.panelTeletext.ControlID = "";
			this.panelTeletext.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panelTeletext.Controls.Add(this.galrozaAutoUpdate);
			this.panelTeletext.Controls.Add(this.checkHiddenText);
			this.panelTeletext.Controls.Add(this.comboTeletextLevel);
			this.panelTeletext.Controls.Add(this.textTeletextLevel);
			this.panelTeletext.GroupBoxCaption = "Teletext";
			this.panelTeletext.HasOutline = true;
			this.panelTeletext.Location = new System.Drawing.Point(24, 72);
			this.panelTeletext.Name = "panelTeletext";
			this.panelTeletext.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.panelTeletext.OutlineWidth = 1;
			this.panelTeletext.RescaleMode = false;
			this.panelTeletext.Size = new System.Drawing.Size(584, 152);
			this.panelTeletext.TabIndex = 19;
			this.panelTeletext.Text = "Teletext";
			this.panelTeletext.Transparency = 1;
			// 
			// galrozaAutoUpdate
			// 
			this.galrozaAutoUpdate.BackColor = System.Drawing.Color.Transparent;
			this.galrozaAutoUpdate.CaptionHorizontalAlign = StringAlignment.Near;
			this.galrozaAutoUpdate.Checked = false;
			this.galrozaAutoUpdate.ClickSound = "";
			this.galrozaAutoUpdate.ControlID = null;
			this.galrozaAutoUpdate.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.galrozaAutoUpdate.DoubleBuffer = false;
			this.galrozaAutoUpdate.Font = new System.Drawing.Font("Arial", 9.75F);
			this.galrozaAutoUpdate.GotFocusSound = "";
			this.galrozaAutoUpdate.ImageChecked = ((System.Drawing.Image)(resources.GetObject("galrozaAutoUpdate.ImageChecked")));
			this.galrozaAutoUpdate.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaAutoUpdate.ImageCheckedDisabled")));
			this.galrozaAutoUpdate.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("galrozaAutoUpdate.ImageCheckedDown")));
			this.galrozaAutoUpdate.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaAutoUpdate.ImageCheckedMouseOver")));
			this.galrozaAutoUpdate.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaAutoUpdate.ImageDisabled")));
			this.galrozaAutoUpdate.ImageDown = ((System.Drawing.Image)(resources.GetObject("galrozaAutoUpdate.ImageDown")));
			this.galrozaAutoUpdate.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaAutoUpdate.ImageMouseOver")));
			this.galrozaAutoUpdate.ImageNormal = ((System.Drawing.Image)(resources.GetObject("galrozaAutoUpdate.ImageNormal")));
			this.galrozaAutoUpdate.Location = new System.Drawing.Point(16, 56);
			this.galrozaAutoUpdate.LostFocusSound = "";
			this.galrozaAutoUpdate.Name = "galrozaAutoUpdate";
			this.galrozaAutoUpdate.Offset = new System.Drawing.Point(24, 0);
			this.galrozaAutoUpdate.Selectable = true;
			this.galrozaAutoUpdate.Size = new System.Drawing.Size(368, 24);
			this.galrozaAutoUpdate.TabIndex = 7;
			this.galrozaAutoUpdate.Text = "Auto update pages";
			this.galrozaAutoUpdate.ToolTip = "";
			this.galrozaAutoUpdate.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.galrozaAutoUpdate_CheckedChanged);
			// 
			// checkHiddenText
			// 
			this.checkHiddenText.BackColor = System.Drawing.Color.Transparent;
			this.checkHiddenText.CaptionHorizontalAlign = StringAlignment.Near;
			this.checkHiddenText.Checked = false;
			this.checkHiddenText.ClickSound = "";
			this.checkHiddenText.ControlID = null;
			this.checkHiddenText.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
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
			this.checkHiddenText.ToolTip = "";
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
			this.textTeletextLevel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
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
			this.textTeletextLevel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textTeletextLevel.TabIndex = 0;
			this.textTeletextLevel.Text = "Teletext level:";
			this.textTeletextLevel.TextTransparency = 1;
			this.textTeletextLevel.ToolTip = "";
			this.textTeletextLevel.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// panelEPG
			// 
			this.panelEPG.ControlID = "";
			this.panelTeletext.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panelEPG.Controls.Add(this.checkNextView);
			this.panelEPG.GroupBoxCaption = "EPG";
			this.panelEPG.HasOutline = true;
			this.panelEPG.Location = new System.Drawing.Point(24, 240);
			this.panelEPG.Name = "panelEPG";
			this.panelEPG.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.panelEPG.OutlineWidth = 1;
			this.panelEPG.RescaleMode = false;
			this.panelEPG.Size = new System.Drawing.Size(584, 72);
			this.panelEPG.TabIndex = 20;
			this.panelEPG.Text = "EPG";
			this.panelEPG.Transparency = 1;
			// 
			// checkNextView
			// 
			this.checkNextView.BackColor = System.Drawing.Color.Transparent;
			this.checkNextView.CaptionHorizontalAlign = StringAlignment.Near;
			this.checkNextView.Checked = true;
			this.checkNextView.ClickSound = "";
			this.checkNextView.ControlID = null;
			this.checkNextView.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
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
			this.checkNextView.ToolTip = "";
			// 
			// panelDordaLin
			// 
			this.panelDordaLin.ControlID = "";
			this.panelDordaLin.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panelDordaLin.Controls.Add(this.buttonInternetEPG);
			this.panelDordaLin.Controls.Add(this.buttonConfigureDordaLin);
			this.panelDordaLin.GroupBoxCaption = "dordalin configuration";
			this.panelDordaLin.HasOutline = true;
			this.panelDordaLin.Location = new System.Drawing.Point(24, 336);
			this.panelDordaLin.Name = "panelDordaLin";
			this.panelDordaLin.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.panelDordaLin.OutlineWidth = 1;
			this.panelDordaLin.RescaleMode = false;
			this.panelDordaLin.Size = new System.Drawing.Size(584, 72);
			this.panelDordaLin.TabIndex = 21;
			this.panelDordaLin.Text = "dordalin configuration";
			this.panelDordaLin.Transparency = 1;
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
			this.buttonInternetEPG.ToolTip = "";			
			this.buttonInternetEPG.Click += new System.EventHandler(this.buttonInternetEPG_Click);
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
			this.buttonConfigureDordaLin.ToolTip = "";
			this.buttonConfigureDordaLin.Click += new System.EventHandler(this.buttonConfigureDordaLin_Click);
			// 
			// panelGeneral
			// 
			this.panelGeneral.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.panelGeneral.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelGeneral.BackgroundImage")));
			this.panelGeneral.Location = new System.Drawing.Point(0, 0);
			this.panelGeneral.Name = "panelGeneral";
			this.panelGeneral.Size = new System.Drawing.Size(616, 68);
			this.panelGeneral.TabIndex = 7;
			// 
			// textDataServices
			// 
			this.textDataServices.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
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
			this.textDataServices.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textDataServices.TabIndex = 3;
			this.textDataServices.TabStop = false;
			this.textDataServices.Text = "Configure data services like Teletext and EPG";
			this.textDataServices.TextTransparency = 1;
			this.textDataServices.ToolTip = "";
			this.textDataServices.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// galrozaTextControl2
			// 
			this.galrozaTextControl2.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.galrozaTextControl2.BackColor = System.Drawing.Color.Transparent;
			this.galrozaTextControl2.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.galrozaTextControl2.ControlID = "";
			this.galrozaTextControl2.DoubleBuffer = true;
			this.galrozaTextControl2.HorizontalAlign = System.Drawing.StringAlignment.Center;
			this.galrozaTextControl2.Location = new System.Drawing.Point(0, 0);
			this.galrozaTextControl2.MaxVisibleLines = 1;
			this.galrozaTextControl2.Name = "galrozaTextControl2";
			this.galrozaTextControl2.Offset = new System.Drawing.Point(0, 0);
			this.galrozaTextControl2.Selectable = false;
			this.galrozaTextControl2.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.galrozaTextControl2.TabIndex = 0;
			this.galrozaTextControl2.TextTransparency = 1;
			this.galrozaTextControl2.ToolTip = "";
			this.galrozaTextControl2.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// galrozaTextControl1
			// 
			this.galrozaTextControl1.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.galrozaTextControl1.BackColor = System.Drawing.Color.Transparent;
			this.galrozaTextControl1.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.galrozaTextControl1.ControlID = "";
			this.galrozaTextControl1.DoubleBuffer = true;
			this.galrozaTextControl1.HorizontalAlign = System.Drawing.StringAlignment.Center;
			this.galrozaTextControl1.Location = new System.Drawing.Point(0, 0);
			this.galrozaTextControl1.MaxVisibleLines = 1;
			this.galrozaTextControl1.Name = "galrozaTextControl1";
			this.galrozaTextControl1.Offset = new System.Drawing.Point(0, 0);
			this.galrozaTextControl1.Selectable = false;
			this.galrozaTextControl1.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.galrozaTextControl1.TabIndex = 0;
			this.galrozaTextControl1.TextTransparency = 1;
			this.galrozaTextControl1.ToolTip = "";
			this.galrozaTextControl1.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// textDataServicesLabel
			// 
			this.textDataServicesLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textDataServicesLabel.BackColor = System.Drawing.Color.Transparent;
			this.textDataServicesLabel.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.textDataServicesLabel.ControlID = null;
			this.textDataServicesLabel.DoubleBuffer = true;
			this.textDataServicesLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textDataServicesLabel.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.textDataServicesLabel.Location = new System.Drawing.Point(80, 8);
			this.textDataServicesLabel.MaxVisibleLines = 1;
			this.textDataServicesLabel.Name = "textDataServicesLabel";
			this.textDataServicesLabel.Offset = new System.Drawing.Point(0, 0);
			this.textDataServicesLabel.Selectable = false;
			this.textDataServicesLabel.Size = new System.Drawing.Size(472, 24);
			this.textDataServicesLabel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textDataServicesLabel.TabIndex = 4;
			this.textDataServicesLabel.TabStop = false;
			this.textDataServicesLabel.Text = "Data services";
			this.textDataServicesLabel.TextTransparency = 1;
			this.textDataServicesLabel.ToolTip = "";
			this.textDataServicesLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// DataServicePanel
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.Controls.Add(this.panelGeneral);														
			this.Controls.Add(this.panelDordaLin);
			this.Controls.Add(this.panelTeletext);
			this.Font = new System.Drawing.Font("Arial", 9.75F);
			this.Name = "DataServicePanel";
			this.Size = new System.Drawing.Size(640, 480);
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.DataServicePanel_Layout);
			this.panelTeletext.ResumeLayout(false);
			this.panelEPG.ResumeLayout(false);
			this.panelDordaLin.ResumeLayout(false);
			this.panelGeneral.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void DataServicePanel_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{				
			// This keeps the header pinned to the top-left and stretched to the panel's client
			// width whenever layout runs, while its designed height of 68 is kept.
			panelGeneral.Location = new Point( 0, 0 );
			panelGeneral.Size = new Size( this.ClientSize.Width, panelGeneral.Height );			
		}		

		private void comboTeletextLevel_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The value stored is the combo's display text, which is one of the TeletextType
			// strings.
			Global.SM.SetProperty( "Teletext.Level", this.comboTeletextLevel.Text );
		}

		private void buttonConfigureDordaLin_Click(object sender, System.EventArgs e)
		{						
			// Any failure to start the wizard, such as the executable being absent, is swallowed,
			// and the click then has no visible effect.
			try
			{
				Process.Start( "PMC.Dordalin.Wizard.exe" );			
			}
			catch
			{
			}
		}

		/// <summary>
		/// The control's CheckedChanged delegate passes the new checked state directly, not an
		/// EventArgs.
		/// </summary>
		private void checkHiddenText_CheckedChanged( bool newValue )
		{
			Global.SM.SetPropertyAsBool( "Teletext.ShowHiddenText", newValue );
		}

		private void galrozaAutoUpdate_CheckedChanged( bool newValue )
		{
			Global.SM.SetPropertyAsBool( "Teletext.EnableAutoUpdate", newValue );
		}


		/// <summary>
		/// Returns true for a fixed list of culture names matched exactly, including neutral names
		/// such as "fr" or "it". Any other name, or an exception while reading the culture, gives
		/// false. For example, "de-DE" yields true and "pt-PT" yields false.
		/// </summary>
		private bool EPGSupported()
		{
			try
			{
				string strName = CultureInfo.CurrentCulture.Name;
				if ( strName.Equals( "de-AT" ) )
				{
					return true;
				}
				else
				if ( strName.Equals( "de-DE" ) )
				{
					return true;
				}
				else
				if ( strName.Equals( "de-CH" ) || strName.Equals( "fr-CH" ) )
				{
					return true;
				}
				else
				if ( strName.Equals( "en-GB" ) || strName.Equals( "en" ) )
				{
					return true;
				}
				else
				if ( strName.Equals( "en-GB" ) || strName.Equals( "en-US" ) )
				{
					return true;
				}
				else
				if ( strName.Equals( "fr-FR" ) || strName.Equals( "fr" ) )
				{
					return true;
				}	
				else
				if ( strName.Equals( "it-IT" ) || strName.Equals( "it" ) )
				{
					return true;
				}
				else
				// Spain also supports eu-ES and ca-ES
				if ( strName.Equals( "es-ES" ) || strName.Equals( "es" ) || strName.Equals( "eu-ES" ) || strName.Equals( "eu" ) || strName.Equals( "ca-ES" ) || strName.Equals( "ca" ) )
				{
					return true;
				}
				else
				if ( strName.Equals( "nl-NL" ) || strName.Equals( "nl" ) )
				{
					return true;
				}
			}
			catch
			{
			}

			return false;

		}

		/// <summary>
		/// Each check only assigns on a match. With no match, dordalinLink keeps its earlier value,
		/// which starts empty.
		/// </summary>
		private string SetupDORDALIN()
		{
			// Culture names are compared exactly and case-sensitively, so "de-de" or a bare "de"
			// gets no site. Any exception is swallowed and the current field value is returned.
			try
			{
				string strName = CultureInfo.CurrentCulture.Name;
				if ( strName.Equals( "de-AT" ) )
				{
					dordalinLink = "www.dordalin.at";
				}
				if ( strName.Equals( "de-DE" ) )
				{
					dordalinLink = "www.dordalin.de";
				}
				if ( strName.Equals( "de-CH" ) || strName.Equals( "fr-CH" ) )
				{
					dordalinLink = "www.dordalin.ch";					
				}
				if ( strName.Equals( "en-GB" ) || strName.Equals( "en" ) )
				{
					dordalinLink = "www.dordalin.co.uk";
				}
				if ( strName.Equals( "fr-FR" ) || strName.Equals( "fr" ) )
				{
					dordalinLink = "www.dordalin.fr";				
				}
				if ( strName.Equals( "it-IT" ) || strName.Equals( "it" ) )
				{
					dordalinLink = "www.dordalin.it";
				}
				// Spain also supports eu-ES and ca-ES
				if ( strName.Equals( "es-ES" ) || strName.Equals( "es" ) || strName.Equals( "eu-ES" ) || strName.Equals( "eu" ) || strName.Equals( "ca-ES" ) || strName.Equals( "ca" ))
				{
					dordalinLink = "www.dordalin.es";					
				}
				if ( strName.Equals( "nl-NL" ) || strName.Equals( "nl" ) )
				{
					dordalinLink = "www.dordalin.nl";
				}
			}
			catch
			{
			}

			return dordalinLink;

		}


		private void buttonInternetEPG_Click(object sender, System.EventArgs e)
		{
			// This opens the link set by SetupDORDALIN during ReloadControls, so the panel must have
			// been activated first.
			if ( bTitanTV)
				System.Diagnostics.Process.Start( "IExplore.exe", "www.titanTV.com" );
			else			
				System.Diagnostics.Process.Start( "IExplore.exe", dordalinLink );
		}
	}
}

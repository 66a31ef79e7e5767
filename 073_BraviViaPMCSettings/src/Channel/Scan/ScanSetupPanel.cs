/*
 * Lets the user choose which channel finders take part in a scan and set four scan options, then
 * raises StartScan. OnActivated reads the options from Global.SM, rebuilds the finder list from
 * ChannelFinderProcess.Instance and sets translated captions. Each checkbox writes its setting
 * back as soon as it is toggled. A finder's Enabled flag is written when its list item is checked,
 * and again from all items on deactivation and before a scan starts. Starting also calls Apply on
 * each finder's Settings object through reflection before the event is raised.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Elreno.Spezi.Controls;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Player;
using BraviVia.PMC.Settings.Base;
using PTraceConfig = BraviVia.PMC.Settings.Base.PTraceConfig;
using BraviVia.QUASL;

namespace BraviVia.PMC.Settings.Channel.Scan
{
	public class ScanSetupPanel : UserControl
	{
		/// <summary>
		/// List item bound to one finder: its caption is the translated finder name and its initial
		/// check mirrors Enabled, so check changes can be written back to the same finder.
		/// </summary>
		class ChannelFinderListViewItem : ListViewItem
		{
			private IChannelFinder _channelFinder;
			public ChannelFinderListViewItem(IChannelFinder channelFinder)
			{
				this.Text = Global.Translated(channelFinder.Name);
				this.Checked = channelFinder.Enabled;
				_channelFinder = channelFinder;
			}
			public IChannelFinder ChannelFinder
			{
				get { return _channelFinder; }
			}
		}
		private Elreno.Spezi.Controls.GalrozaPanel pclePanel1;
		private Elreno.Spezi.Controls.ImageList.ListView2005 listViewChannelFinders;
		private System.Windows.Forms.ColumnHeader columnHeaderChannelFinder;
		private Elreno.Spezi.Controls.GalrozaCheckBox pcleCheckBoxAdditiveScan;
		private Elreno.Spezi.Controls.GalrozaCheckBox pcleCheckBoxAllowDuplicateChannels;
		private Elreno.Spezi.Controls.GalrozaCheckBox pcleCheckBoxAutoAssignStationLogo;
		private Elreno.Spezi.Controls.GalrozaCheckBox pcleCheckBoxCreateMyFavourites;
		private System.ComponentModel.IContainer components;
		public GalrozaButton buttonStart;
		public ScanSetupPanel()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Global.Initialize runs before any Global.SM read, and the list is rebuilt on every
		/// activation, so finders added or changed meanwhile are shown.
		/// </summary>
		public void OnActivated()
		{
			Global.Initialize();
			pcleCheckBoxAdditiveScan.Checked = Global.SM.GetPropertyAsBool("Scan.Additive", false);
			// The setting is stored negated: the box shows "allow duplicates", so the default
			// NoDuplicates = true shows as unchecked.
			pcleCheckBoxAllowDuplicateChannels.Checked = !Global.SM.GetPropertyAsBool("Scan.NoDuplicates", true);
			pcleCheckBoxAutoAssignStationLogo.Checked = Global.SM.GetPropertyAsBool("Scan.AutoAssignStationLogos", true);
			pcleCheckBoxCreateMyFavourites.Checked = Global.SM.GetPropertyAsBool("Scan.CreateMyFavourites", false);

			UpdateChannelFinderList();

			Translate();
		}

		private void Translate()
		{
			pclePanel1.Text = Global.Translated("Channel.Scan.Setup.Text");
			pcleCheckBoxAdditiveScan.Text = Global.Translated("Channel.Scan.Setup.pcleCheckBoxAdditiveScan.Text");
			pcleCheckBoxAllowDuplicateChannels.Text = Global.Translated("Channel.Scan.Setup.pcleCheckBoxAllowDuplicateChannels.Text");
			pcleCheckBoxAutoAssignStationLogo.Text = Global.Translated("Channel.Scan.Setup.pcleCheckBoxAutoAssignStationLogo.Text");
			pcleCheckBoxCreateMyFavourites.Text = Global.Translated("Channel.Scan.Setup.pcleCheckBoxCreateMyFavourites.Text");

			buttonStart.Text = Global.LM.GetString("Channel.Scan.Setup.buttonStart.Text");
			columnHeaderChannelFinder.Text = Global.Translated("Channel.Scan.Setup.ChannelFinderList.Name");
		}

		/// <summary>
		/// Leaving the panel copies every item's current check state into its finder.
		/// </summary>
		public void OnDeactivated()
		{
			UpdateChannelFinderEnableWorkaround();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)(
					components).Dispose();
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ScanSetupPanel));
			this.pclePanel1 = new Elreno.Spezi.Controls.GalrozaPanel();
			this.pcleCheckBoxAutoAssignStationLogo = new Elreno.Spezi.Controls.GalrozaCheckBox();
			this.pcleCheckBoxCreateMyFavourites = new Elreno.Spezi.Controls.GalrozaCheckBox();
			this.pcleCheckBoxAdditiveScan = new Elreno.Spezi.Controls.GalrozaCheckBox();
			this.buttonStart = new Elreno.Spezi.Controls.GalrozaButton(components);
			this.listViewChannelFinders = new Elreno.Spezi.Controls.ImageList.ListView2005();
			this.columnHeaderChannelFinder = new System.Windows.Forms.ColumnHeader();
			this.pcleCheckBoxAllowDuplicateChannels = new Elreno.Spezi.Controls.GalrozaCheckBox();
			this.pclePanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// pclePanel1
			// 
			this.pclePanel1.ControlID = "";
			this.pclePanel1.Controls.Add(this.pcleCheckBoxAutoAssignStationLogo);
			this.pclePanel1.Controls.Add(this.pcleCheckBoxCreateMyFavourites);
			this.pclePanel1.Controls.Add(this.pcleCheckBoxAdditiveScan);
			this.pclePanel1.Controls.Add(this.buttonStart);
			this.pclePanel1.Controls.Add(this.listViewChannelFinders);
			this.pclePanel1.GroupBoxCaption = "Channel.Scan.Setup";
			this.pclePanel1.HasOutline = true;
			this.pclePanel1.Location = new System.Drawing.Point(8, 8);
			this.pclePanel1.Name = "pclePanel1";
			this.pclePanel1.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.pclePanel1.OutlineWidth = 1F;
			this.pclePanel1.RescaleMode = false;
			this.pclePanel1.Size = new System.Drawing.Size(560, 240);
			this.pclePanel1.TabIndex = 0;
			this.pclePanel1.Text = "Channel.Scan.Setup";
			this.pclePanel1.Transparency = 1;
			// 
			// pcleCheckBoxAutoAssignStationLogo
			// 
			this.pcleCheckBoxAutoAssignStationLogo.BackColor = System.Drawing.Color.Transparent;
			this.pcleCheckBoxAutoAssignStationLogo.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.pcleCheckBoxAutoAssignStationLogo.CaptionVerticalAlign = System.Drawing.StringAlignment.Near;
			this.pcleCheckBoxAutoAssignStationLogo.Checked = false;
			this.pcleCheckBoxAutoAssignStationLogo.ClickSound = "";
			this.pcleCheckBoxAutoAssignStationLogo.ControlID = null;
			this.pcleCheckBoxAutoAssignStationLogo.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.pcleCheckBoxAutoAssignStationLogo.DoubleBuffer = false;
			this.pcleCheckBoxAutoAssignStationLogo.GotFocusSound = "";
			this.pcleCheckBoxAutoAssignStationLogo.ImageChecked = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxAutoAssignStationLogo.ImageChecked")));
			this.pcleCheckBoxAutoAssignStationLogo.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxAutoAssignStationLogo.ImageCheckedDisabled")));
			this.pcleCheckBoxAutoAssignStationLogo.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxAutoAssignStationLogo.ImageCheckedDown")));
			this.pcleCheckBoxAutoAssignStationLogo.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxAutoAssignStationLogo.ImageCheckedMouseOver")));
			this.pcleCheckBoxAutoAssignStationLogo.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxAutoAssignStationLogo.ImageDisabled")));
			this.pcleCheckBoxAutoAssignStationLogo.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxAutoAssignStationLogo.ImageDown")));
			this.pcleCheckBoxAutoAssignStationLogo.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxAutoAssignStationLogo.ImageMouseOver")));
			this.pcleCheckBoxAutoAssignStationLogo.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxAutoAssignStationLogo.ImageNormal")));
			this.pcleCheckBoxAutoAssignStationLogo.Location = new System.Drawing.Point(40, 200);
			this.pcleCheckBoxAutoAssignStationLogo.LostFocusSound = "";
			this.pcleCheckBoxAutoAssignStationLogo.Name = "pcleCheckBoxAutoAssignStationLogo";
			this.pcleCheckBoxAutoAssignStationLogo.Offset = new System.Drawing.Point(25, 5);
			this.pcleCheckBoxAutoAssignStationLogo.OffsetDown = new System.Drawing.Point(1, 1);
			this.pcleCheckBoxAutoAssignStationLogo.OffsetDownChecked = new System.Drawing.Point(1, 1);
			this.pcleCheckBoxAutoAssignStationLogo.Selectable = true;
			this.pcleCheckBoxAutoAssignStationLogo.Size = new System.Drawing.Size(336, 24);
			this.pcleCheckBoxAutoAssignStationLogo.TabIndex = 4;
			this.pcleCheckBoxAutoAssignStationLogo.Text = "Channel.Scan.Setup.AutoAssignStationLogo";
			this.pcleCheckBoxAutoAssignStationLogo.ToolTip = "";
			this.pcleCheckBoxAutoAssignStationLogo.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.pcleCheckBoxAutoAssignStationLogo_CheckedChanged);
			// 
			// pcleCheckBoxCreateMyFavourites
			// 
			this.pcleCheckBoxCreateMyFavourites.BackColor = System.Drawing.Color.Transparent;
			this.pcleCheckBoxCreateMyFavourites.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.pcleCheckBoxCreateMyFavourites.CaptionVerticalAlign = System.Drawing.StringAlignment.Near;
			this.pcleCheckBoxCreateMyFavourites.Checked = false;
			this.pcleCheckBoxCreateMyFavourites.ClickSound = "";
			this.pcleCheckBoxCreateMyFavourites.ControlID = null;
			this.pcleCheckBoxCreateMyFavourites.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.pcleCheckBoxCreateMyFavourites.DoubleBuffer = false;
			this.pcleCheckBoxCreateMyFavourites.GotFocusSound = "";
			this.pcleCheckBoxCreateMyFavourites.ImageChecked = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxCreateMyFavourites.ImageChecked")));
			this.pcleCheckBoxCreateMyFavourites.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxCreateMyFavourites.ImageCheckedDisabled")));
			this.pcleCheckBoxCreateMyFavourites.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxCreateMyFavourites.ImageCheckedDown")));
			this.pcleCheckBoxCreateMyFavourites.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxCreateMyFavourites.ImageCheckedMouseOver")));
			this.pcleCheckBoxCreateMyFavourites.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxCreateMyFavourites.ImageDisabled")));
			this.pcleCheckBoxCreateMyFavourites.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxCreateMyFavourites.ImageDown")));
			this.pcleCheckBoxCreateMyFavourites.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxCreateMyFavourites.ImageMouseOver")));
			this.pcleCheckBoxCreateMyFavourites.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxCreateMyFavourites.ImageNormal")));
			this.pcleCheckBoxCreateMyFavourites.Location = new System.Drawing.Point(96, 168);
			this.pcleCheckBoxCreateMyFavourites.LostFocusSound = "";
			this.pcleCheckBoxCreateMyFavourites.Name = "pcleCheckBoxCreateMyFavourites";
			this.pcleCheckBoxCreateMyFavourites.Offset = new System.Drawing.Point(25, 5);
			this.pcleCheckBoxCreateMyFavourites.OffsetDown = new System.Drawing.Point(1, 1);
			this.pcleCheckBoxCreateMyFavourites.OffsetDownChecked = new System.Drawing.Point(1, 1);
			this.pcleCheckBoxCreateMyFavourites.Selectable = true;
			this.pcleCheckBoxCreateMyFavourites.Size = new System.Drawing.Size(336, 24);
			this.pcleCheckBoxCreateMyFavourites.TabIndex = 4;
			this.pcleCheckBoxCreateMyFavourites.Text = "Channel.Scan.Setup.AutoAssignStationLogo";
			this.pcleCheckBoxCreateMyFavourites.ToolTip = "";
			this.pcleCheckBoxCreateMyFavourites.Visible = false;
			this.pcleCheckBoxCreateMyFavourites.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.pcleCheckBoxCreateMyFavourites_CheckedChanged);
			// 
			// pcleCheckBoxAdditiveScan
			// 
			this.pcleCheckBoxAdditiveScan.BackColor = System.Drawing.Color.Transparent;
			this.pcleCheckBoxAdditiveScan.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.pcleCheckBoxAdditiveScan.CaptionVerticalAlign = System.Drawing.StringAlignment.Near;
			this.pcleCheckBoxAdditiveScan.Checked = false;
			this.pcleCheckBoxAdditiveScan.ClickSound = "";
			this.pcleCheckBoxAdditiveScan.ControlID = null;
			this.pcleCheckBoxAdditiveScan.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.pcleCheckBoxAdditiveScan.DoubleBuffer = false;
			this.pcleCheckBoxAdditiveScan.GotFocusSound = "";
			this.pcleCheckBoxAdditiveScan.ImageChecked = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxAdditiveScan.ImageChecked")));
			this.pcleCheckBoxAdditiveScan.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxAdditiveScan.ImageCheckedDisabled")));
			this.pcleCheckBoxAdditiveScan.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxAdditiveScan.ImageCheckedDown")));
			this.pcleCheckBoxAdditiveScan.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxAdditiveScan.ImageCheckedMouseOver")));
			this.pcleCheckBoxAdditiveScan.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxAdditiveScan.ImageDisabled")));
			this.pcleCheckBoxAdditiveScan.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxAdditiveScan.ImageDown")));
			this.pcleCheckBoxAdditiveScan.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxAdditiveScan.ImageMouseOver")));
			this.pcleCheckBoxAdditiveScan.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxAdditiveScan.ImageNormal")));
			this.pcleCheckBoxAdditiveScan.Location = new System.Drawing.Point(24, 136);
			this.pcleCheckBoxAdditiveScan.LostFocusSound = "";
			this.pcleCheckBoxAdditiveScan.Name = "pcleCheckBoxAdditiveScan";
			this.pcleCheckBoxAdditiveScan.Offset = new System.Drawing.Point(25, 5);
			this.pcleCheckBoxAdditiveScan.OffsetDown = new System.Drawing.Point(1, 1);
			this.pcleCheckBoxAdditiveScan.OffsetDownChecked = new System.Drawing.Point(1, 1);
			this.pcleCheckBoxAdditiveScan.Selectable = true;
			this.pcleCheckBoxAdditiveScan.Size = new System.Drawing.Size(272, 24);
			this.pcleCheckBoxAdditiveScan.TabIndex = 2;
			this.pcleCheckBoxAdditiveScan.Text = "Channel.Scan.Setup.AdditiveScan";
			this.pcleCheckBoxAdditiveScan.ToolTip = "";
			this.pcleCheckBoxAdditiveScan.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.pcleCheckBoxAdditiveScan_CheckedChanged);
			// 
			// buttonStart
			// 
			this.buttonStart.BackColor = System.Drawing.Color.Transparent;
			this.buttonStart.ClickSound = "";
			this.buttonStart.ControlID = null;
			this.buttonStart.DoubleBuffer = false;
			this.buttonStart.GotFocusSound = "";
			this.buttonStart.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("buttonStart.ImageDisabled")));
			this.buttonStart.ImageDown = ((System.Drawing.Image)(resources.GetObject("buttonStart.ImageDown")));
			this.buttonStart.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("buttonStart.ImageMouseOver")));
			this.buttonStart.ImageNormal = ((System.Drawing.Image)(resources.GetObject("buttonStart.ImageNormal")));
			this.buttonStart.ImageStretch = true;
			this.buttonStart.Location = new System.Drawing.Point(448, 200);
			this.buttonStart.LostFocusSound = "";
			this.buttonStart.Name = "buttonStart";
			this.buttonStart.Selectable = true;
			this.buttonStart.Size = new System.Drawing.Size(104, 29);
			this.buttonStart.TabIndex = 1;
			this.buttonStart.Text = "Start";
			this.buttonStart.ToolTip = "";
			this.buttonStart.Click += new System.EventHandler(this.buttonStart_Click);
			// 
			// listViewChannelFinders
			// 
			this.listViewChannelFinders.CheckBoxes = true;
			this.listViewChannelFinders.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																									  this.columnHeaderChannelFinder});
			this.listViewChannelFinders.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listViewChannelFinders.Location = new System.Drawing.Point(16, 24);
			this.listViewChannelFinders.Name = "listViewChannelFinders";
			this.listViewChannelFinders.Size = new System.Drawing.Size(528, 97);
			this.listViewChannelFinders.TabIndex = 0;
			this.listViewChannelFinders.View = System.Windows.Forms.View.Details;
			this.listViewChannelFinders.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.listViewChannelFinders_ItemCheck);
			// 
			// columnHeaderChannelFinder
			// 
			this.columnHeaderChannelFinder.Text = "Channel.Scan.Setup.ChannelFinder";
			this.columnHeaderChannelFinder.Width = 524;
			// 
			// pcleCheckBoxAllowDuplicateChannels
			// 
			this.pcleCheckBoxAllowDuplicateChannels.BackColor = System.Drawing.Color.Transparent;
			this.pcleCheckBoxAllowDuplicateChannels.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.pcleCheckBoxAllowDuplicateChannels.CaptionVerticalAlign = System.Drawing.StringAlignment.Near;
			this.pcleCheckBoxAllowDuplicateChannels.Checked = false;
			this.pcleCheckBoxAllowDuplicateChannels.ClickSound = "";
			this.pcleCheckBoxAllowDuplicateChannels.ControlID = null;
			this.pcleCheckBoxAllowDuplicateChannels.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.pcleCheckBoxAllowDuplicateChannels.DoubleBuffer = false;
			this.pcleCheckBoxAllowDuplicateChannels.GotFocusSound = "";
			this.pcleCheckBoxAllowDuplicateChannels.ImageChecked = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxAllowDuplicateChannels.ImageChecked")));
			this.pcleCheckBoxAllowDuplicateChannels.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxAllowDuplicateChannels.ImageCheckedDisabled")));
			this.pcleCheckBoxAllowDuplicateChannels.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxAllowDuplicateChannels.ImageCheckedDown")));
			this.pcleCheckBoxAllowDuplicateChannels.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxAllowDuplicateChannels.ImageCheckedMouseOver")));
			this.pcleCheckBoxAllowDuplicateChannels.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxAllowDuplicateChannels.ImageDisabled")));
			this.pcleCheckBoxAllowDuplicateChannels.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxAllowDuplicateChannels.ImageDown")));
			this.pcleCheckBoxAllowDuplicateChannels.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxAllowDuplicateChannels.ImageMouseOver")));
			this.pcleCheckBoxAllowDuplicateChannels.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleCheckBoxAllowDuplicateChannels.ImageNormal")));
			this.pcleCheckBoxAllowDuplicateChannels.Location = new System.Drawing.Point(24, 168);
			this.pcleCheckBoxAllowDuplicateChannels.LostFocusSound = "";
			this.pcleCheckBoxAllowDuplicateChannels.Name = "pcleCheckBoxAllowDuplicateChannels";
			this.pcleCheckBoxAllowDuplicateChannels.Offset = new System.Drawing.Point(25, 5);
			this.pcleCheckBoxAllowDuplicateChannels.OffsetDown = new System.Drawing.Point(1, 1);
			this.pcleCheckBoxAllowDuplicateChannels.OffsetDownChecked = new System.Drawing.Point(1, 1);
			this.pcleCheckBoxAllowDuplicateChannels.Selectable = true;
			this.pcleCheckBoxAllowDuplicateChannels.Size = new System.Drawing.Size(320, 24);
			this.pcleCheckBoxAllowDuplicateChannels.TabIndex = 3;
			this.pcleCheckBoxAllowDuplicateChannels.Text = "Channel.Scan.Setup.AllowDuplicates";
			this.pcleCheckBoxAllowDuplicateChannels.ToolTip = "";
			this.pcleCheckBoxAllowDuplicateChannels.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.pcleCheckBoxAllowDuplicateChannels_CheckedChanged);
			// 
			// ScanSetupPanel
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.Controls.Add(this.pclePanel1);
			this.Font = new System.Drawing.Font("Arial", 9.75F);
			this.Name = "ScanSetupPanel";
			this.Size = new System.Drawing.Size(576, 256);
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.ScanSetupPanel_Layout);
			this.pclePanel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		public event System.EventHandler StartScan;

		/// <summary>
		/// Order matters: every finder's settings are applied, then enable flags are synced from
		/// the list, then subscribers run; any exception a subscriber throws is swallowed.
		/// </summary>
		public void buttonStart_Click(object sender, System.EventArgs e)
		{
			ApplySettings();
			UpdateChannelFinderEnableWorkaround();
			if (StartScan != null)
			{ 
				try
				{
					StartScan(this, System.EventArgs.Empty);
				}
				catch
				{ }  // prevent crash due to unhandled exception
			}
		}

		/// <summary>
		/// Lays out bottom-up so the list takes whatever height is left. Example at 576x256 with a
		/// 104x29 button: button at (462,217); favourites top 217-10-24=183; logo top 183-4-24=155;
		/// additive top 155-4-24=127; list height 127-20-10=97.
		/// </summary>
		private void ScanSetupPanel_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			pclePanel1.Location = new Point(0, 0);
			pclePanel1.Size = new Size(ClientSize.Width, ClientSize.Height);

			// position the child controls.
			buttonStart.Location = new Point(pclePanel1.Width - buttonStart.Width - 10, pclePanel1.Height - buttonStart.Height - 10);
			
			pcleCheckBoxCreateMyFavourites.Size = new Size(pclePanel1.Width - 20, pcleCheckBoxCreateMyFavourites.Height);
			pcleCheckBoxAutoAssignStationLogo.Size = new Size(pclePanel1.Width - 20, pcleCheckBoxAutoAssignStationLogo.Height);
			pcleCheckBoxAdditiveScan.Size = new Size(pclePanel1.Width - 20, pcleCheckBoxAdditiveScan.Height);
			pcleCheckBoxCreateMyFavourites.Location = new Point(10, buttonStart.Top - 10 - pcleCheckBoxCreateMyFavourites.Height);
			pcleCheckBoxAutoAssignStationLogo.Location = new Point(10, pcleCheckBoxCreateMyFavourites.Top - 4 - pcleCheckBoxAutoAssignStationLogo.Height);
			pcleCheckBoxAdditiveScan.Location = new Point(10, pcleCheckBoxAutoAssignStationLogo.Top - 4 - pcleCheckBoxAdditiveScan.Height);
			//
			// listViewChannelFinders
			//
			listViewChannelFinders.Location = new Point(10, 20);
			listViewChannelFinders.Size = new Size(pclePanel1.Width - 20, pcleCheckBoxAdditiveScan.Top - listViewChannelFinders.Top - 10);
		}

		private void pcleCheckBoxAdditiveScan_CheckedChanged(bool newValue)
		{
			Global.SM.SetPropertyAsBool("Scan.Additive", pcleCheckBoxAdditiveScan.Checked);
		}

		/// <summary>
		/// Written negated, matching the inverted read in OnActivated.
		/// </summary>
		private void pcleCheckBoxAllowDuplicateChannels_CheckedChanged(bool newValue)
		{
			Global.SM.SetPropertyAsBool("Scan.NoDuplicates", !pcleCheckBoxAllowDuplicateChannels.Checked);
		}

		private void pcleCheckBoxAutoAssignStationLogo_CheckedChanged(bool newValue)
		{
			Global.SM.SetPropertyAsBool("Scan.AutoAssignStationLogos", pcleCheckBoxAutoAssignStationLogo.Checked);
		}

		private void pcleCheckBoxCreateMyFavourites_CheckedChanged(bool newValue)
		{
			Global.SM.SetPropertyAsBool("Scan.CreateMyFavourites", pcleCheckBoxCreateMyFavourites.Checked);
		}

		/// <summary>
		/// Clears first so repeated activations don't duplicate items. A finder is hidden only if
		/// its AllowUserConfiguration property reads false; if the read throws, the finder is still
		/// listed.
		/// </summary>
		private void UpdateChannelFinderList()
		{
			listViewChannelFinders.Items.Clear();
			ICollection InputChannelFinders = ChannelFinderProcess.Instance.ChannelFinders;
			if (InputChannelFinders == null || InputChannelFinders.Count == 0)
				return;

			foreach (IChannelFinder inputChannelFinder in InputChannelFinders)
			{
				bool bAllowUserConfiguration = true;
				try
				{
					bAllowUserConfiguration = (bool)PropertyHelper.GetValue(inputChannelFinder, "AllowUserConfiguration");
				}
				catch {}
				if (bAllowUserConfiguration)
					listViewChannelFinders.Items.Add(new ChannelFinderListViewItem(inputChannelFinder));
			}
		}

		/// <summary>
		/// ItemCheck fires before the item's Checked changes, so the new state comes from
		/// e.NewValue rather than the item; any failure, such as an item of another type, is
		/// ignored.
		/// </summary>
		private void listViewChannelFinders_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			try
			{
				((ChannelFinderListViewItem)listViewChannelFinders.Items[e.Index]).ChannelFinder.Enabled = e.NewValue == CheckState.Checked;
			}
			catch {}
		}

		/// <summary>
		/// Copies each listed item's Checked state to its finder, so the finders match what the
		/// list shows even if an ItemCheck update did not get through.
		/// </summary>
		private void UpdateChannelFinderEnableWorkaround()
		{
			foreach (ChannelFinderListViewItem channelFinderListViewItem in listViewChannelFinders.Items)
				channelFinderListViewItem.ChannelFinder.Enabled = channelFinderListViewItem.Checked;
		}

		/// <summary>
		/// Reads Enabled from the finders, not the check marks, and covers only listed finders;
		/// hidden ones are never included. Returns an empty array when none are enabled.
		/// </summary>
		public string[] GetEnableChannelFinderNames()
		{
			ArrayList arlEnabled = new ArrayList();

			foreach (ChannelFinderListViewItem channelFinderListViewItem in listViewChannelFinders.Items)
				if (channelFinderListViewItem.ChannelFinder.Enabled)
					arlEnabled.Add(channelFinderListViewItem.ChannelFinder.Name);

			return (string[])arlEnabled.ToArray(typeof(string));
		}

		/// <summary>
		/// Walks every finder known to the process, including those hidden from the list.
		/// </summary>
		private void ApplySettings()
		{
			ICollection channelFinders = ChannelFinderProcess.Instance.ChannelFinders;
			foreach (IChannelFinder channelFinder in channelFinders)
				ApplySettings(channelFinder);
		}

		/// <summary>
		/// Reads the finder's Settings property and invokes its parameterless Apply by reflection.
		/// Any failure is traced and skipped, so the remaining finders are still applied.
		/// </summary>
		private void ApplySettings(IChannelFinder channelFinder)
		{
			try
			{
				object settings = PropertyHelper.GetValue(channelFinder, "Settings");
				settings.GetType().GetMethod("Apply").Invoke(settings, null);
			}
			catch
			{
				PTrace.D2(PTraceConfig.DefaultTraceModule, "Apply Settings to channel finder " + channelFinder.Name + " failed");
			}
		}
	}
}

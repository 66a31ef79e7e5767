/*
 * Hosts a settings page for editing channels: a channel tree on the left, and on the right the
 * selected channel's logo, name, live preview and descriptor settings. Selection changes in the
 * tree flow through UpdateChannelView, which refreshes the info widgets, rebuilds the details
 * panel and restarts preview playback through the shared PlayerProcess. The add, edit, rename,
 * logo, remove and export handlers change Channel and ChannelList objects, commit them through
 * Commit calls or a TransactionContext, and then reload the tree or refresh the view. OnActivated
 * must run before any preview, because it creates the PlayerControl that OnDeactivated disposes
 * again. The static bInit flag makes every instance share one decision about whether the tree
 * still needs its first load.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Elreno.Spezi.Controls;
using Elreno.Spezi.Controls.Frame;

using BraviVia.OOF;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Player;
using PlayerProcess = BraviVia.LORRETOR.Base.Player.PlayerProcess;
using BraviVia.PMC.Settings;
using BraviVia.PMC.Settings.Base;
using BraviVia.PMC.Settings.Base.Controls;
using BraviVia.PMC.Settings.Controls;

using BraviVia.PMC.Settings.Channel.Favourites;


namespace BraviVia.PMC.Settings.Channel.Editor
{
	using Channel = BraviVia.PMC.Base.MediaItems.Channel;

	public class EditorPanel : SettingsPanel
	{
		#region Designer Support

		//ui
		private Base.Controls.PageHeaderControl panelGeneral;
		private Elreno.Spezi.Controls.GalrozaPanel pclePanelChannelList;
		private Elreno.Spezi.Controls.GalrozaPanel pclePanelChannelInfo;
		private GalrozaIconButton pcleButtonStationLogo;
		private Elreno.Spezi.Controls.GalrozaButton pcleButtonAddChannel;
		private Elreno.Spezi.Controls.GalrozaButton pcleButtonRemoveChannel;
		private Elreno.Spezi.Controls.GalrozaButton pcleButtonExportChannellist;
		private Elreno.Spezi.Controls.GalrozaButton pcleButtonEditChannel;
		private Elreno.Spezi.Controls.GalrozaButton pcleButtonPreview;
		private Elreno.Spezi.Controls.Frame.FrameControl frameControlPreview;
		private Elreno.Spezi.Controls.GalrozaPanel pclePanelChannelDetails;
		/// <summary>
		/// Channel tree whose SelectedItem is the selected channel node, or null when a group node
		/// or nothing is selected.
		/// </summary>
		private BraviVia.PMC.Settings.Controls.ChannelTreeView listView20051;

		/// <summary>
		/// Static, so it is shared by every EditorPanel: once one instance has loaded the tree,
		/// later activations skip UpdateChannels until ResetChannels clears the flag.
		/// </summary>
		private static bool bInit = false;
		/// <summary>
		/// Created anew in each OnActivated and disposed in OnDeactivated, so it is null whenever
		/// the page is inactive.
		/// </summary>
		private BraviVia.PMC.Settings.Controls.PlayerControl _playerControl = null;
		private System.ComponentModel.IContainer components = null;
		private Elreno.Spezi.Controls.GalrozaButton pcleButtonChannelName;

		/// <summary>
		/// Directory the logo dialog opens in; it starts as the configured logo path and follows
		/// the user's last pick, and AutoAssignStationLogo searches it first.
		/// </summary>
		private string _lastDirName;
		/// <summary>
		/// Channel and descriptor last shown; UpdateChannelView compares against them to skip
		/// reloading and replaying an unchanged selection, and preview plays the descriptor when
		/// set, otherwise the channel.
		/// </summary>
		private Channel _currentChannel;
		private IChannelDescriptor _currentChannelDescriptor;

		/// <summary>
		/// Clears the shared flag so that the next activation of any instance reloads the channel
		/// tree.
		/// </summary>
		public static void ResetChannels()
		{
			bInit = false;
		}

		public EditorPanel()
		{
			Name = "Channel.Editor";

			InitializeComponent();

			// Adds the keys of the predefined lists that the tree lists; the bracketed suffix is
			// part of each key as given.
			listView20051.Content.AddRange(new string[] { "All[alphabetic]", "AllAudio[alphabetic]", "AllVideo[alphabetic]", "AllDevices", "AllInactive" });

			_lastDirName = Global.SM.GetProperty("General.StationLogoPath");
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

		#endregion Designer Support

		public override void OnActivated()
		{
			base.OnActivated();

			// Defaults and the player control must be in place before the first UpdateChannelView
			// below, because that call starts preview playback into frameControlPreview.
			Global.Initialize();
			FavouritesPanel.CreateDefaultChannellists(false);

			_playerControl = new PlayerControl();
			_playerControl.Dock = DockStyle.Fill;
			this.frameControlPreview.Controls.Add(_playerControl);

			// When a selection survives from a previous activation, _currentChannel still matches
			// it, so UpdateChannelView refreshes the labels but returns before restarting
			// playback.
			if (!bInit) 
			{
				bInit = true;
				UpdateChannels();
			}

			ChannelTreeView.ChannelTreeNode node = listView20051.SelectedItem;
			if (node == null) 
			{
				UpdateChannelView(null, null);
			} 
			else 
			{
				UpdateChannelView(node.Channel, node.ChannelDescriptor);
			}

			UpdateButtonStates();

			Translate();
		}

		/// <summary>
		/// Header captions use the "Channel.Editor." prefix; the name and logo buttons get empty
		/// text because UpdateChannelView and UpdateStationLogo fill them per selection.
		/// </summary>
		private void Translate()
		{
			panelGeneral.Translate("Channel.Editor.");
			pcleButtonAddChannel.Text         = Global.Translated("Channel.Editor.pcleButtonAddChannel.Text");
			pcleButtonRemoveChannel.Text      = Global.Translated("Channel.Editor.pcleButtonRemoveChannel.Text");
			pcleButtonExportChannellist.Text  = Global.Translated("Channel.Editor.pcleButtonExportChannellist.Text");
			pcleButtonPreview.Text            = Global.Translated("Channel.Editor.pcleButtonPreview.Text");
			pcleButtonEditChannel.Text        = Global.Translated("Channel.Editor.pcleButtonEditChannel.Text");
			pclePanelChannelList.Text         = Global.Translated("Channel.Editor.pclePanelChannelList.Text");
			pclePanelChannelInfo.Text         = Global.Translated("Channel.Editor.pclePanelChannelInfo.Text");
			pclePanelChannelDetails.Text      = Global.Translated("Channel.Editor.pclePanelChannelDetails.Text");
			pcleButtonChannelName.Text        = "";
			pcleButtonStationLogo.Text        = "";
		}

		/// <summary>
		/// Playback is stopped before the player control is disposed and removed from the preview
		/// frame, so the preview frame is left empty until the next activation.
		/// </summary>
		public override void OnDeactivated()
		{
			PlayerProcess.Instance.CloseActivePlayer();
			PlayerProcess.Instance.PlayerAllocator = null;
			if (_playerControl != null)
			{
				_playerControl.Dispose();
				_playerControl = null;
			}

			this.frameControlPreview.Controls.Clear();

			base.OnDeactivated();
		}

		#region Designer Support

		/// <summary>
		/// Designer-generated; the positions and sizes set here are recomputed by
		/// EditorPanel_Layout from ClientSize on every layout pass.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(EditorPanel));
			this.panelGeneral = new BraviVia.PMC.Settings.Base.Controls.PageHeaderControl();
			this.pclePanelChannelList = new Elreno.Spezi.Controls.GalrozaPanel();
			this.listView20051 = new BraviVia.PMC.Settings.Controls.ChannelTreeView();
			this.pcleButtonRemoveChannel = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.pcleButtonExportChannellist = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.pcleButtonAddChannel = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.pcleButtonEditChannel = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.pcleButtonPreview = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.pclePanelChannelInfo = new Elreno.Spezi.Controls.GalrozaPanel();
			this.frameControlPreview = new Elreno.Spezi.Controls.Frame.FrameControl();
			this.pcleButtonStationLogo = new BraviVia.PMC.Settings.Controls.GalrozaIconButton(this.components);
			this.pclePanelChannelDetails = new Elreno.Spezi.Controls.GalrozaPanel();
			this.pcleButtonChannelName = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.panelGeneral.SuspendLayout();
			this.pclePanelChannelList.SuspendLayout();
			this.pclePanelChannelInfo.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelGeneral
			// 
			this.panelGeneral.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelGeneral.BackgroundImage")));
			this.panelGeneral.Location = new System.Drawing.Point(0, 0);
			this.panelGeneral.Name = "panelGeneral";
			this.panelGeneral.Size = new System.Drawing.Size(616, 68);
			this.panelGeneral.TabIndex = 7;
			// 
			// pclePanelChannelList
			// 
			this.pclePanelChannelList.ControlID = "";
			this.pclePanelChannelList.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                               this.listView20051,
                                                                                               this.pcleButtonRemoveChannel,
                                                                                               this.pcleButtonExportChannellist,
                                                                                               this.pcleButtonAddChannel});
			this.pclePanelChannelList.GroupBoxCaption = "Channels";
			this.pclePanelChannelList.HasOutline = true;
			this.pclePanelChannelList.Location = new System.Drawing.Point(8, 80);
			this.pclePanelChannelList.Name = this.Name + "pclePanelChannelList";
			this.pclePanelChannelList.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.pclePanelChannelList.OutlineWidth = 1f;
			this.pclePanelChannelList.RescaleMode = false;
			this.pclePanelChannelList.Size = new System.Drawing.Size(288, 416);
			this.pclePanelChannelList.TabIndex = 6;
			this.pclePanelChannelList.Text = "Channels";
			this.pclePanelChannelList.Transparency = 1;
			// 
			// listView20051
			// 
			this.listView20051.HideSelection = false;
			this.listView20051.ImageIndex = -1;
			this.listView20051.Location = new System.Drawing.Point(0, 0);
			this.listView20051.Name = this.Name + "listView20051";
			this.listView20051.SelectedImageIndex = -1;
			this.listView20051.SelectedItem = null;
			this.listView20051.TabIndex = 0;
			this.listView20051.SelectedItemChanged += new System.EventHandler(this.listView20051_SelectedItemChanged);
			this.listView20051.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.listView20051_AfterSelect);
			// 
			// pcleButtonRemoveChannel
			// 
			this.pcleButtonRemoveChannel.BackColor = System.Drawing.Color.Transparent;
			this.pcleButtonRemoveChannel.ClickSound = "";
			this.pcleButtonRemoveChannel.ControlID = null;
			this.pcleButtonRemoveChannel.DoubleBuffer = false;
			this.pcleButtonRemoveChannel.GotFocusSound = "";
			this.pcleButtonRemoveChannel.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleButtonRemoveChannel.ImageDisabled")));
			this.pcleButtonRemoveChannel.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleButtonRemoveChannel.ImageDown")));
			this.pcleButtonRemoveChannel.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleButtonRemoveChannel.ImageMouseOver")));
			this.pcleButtonRemoveChannel.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleButtonRemoveChannel.ImageNormal")));
			this.pcleButtonRemoveChannel.ImageStretch = true;
			this.pcleButtonRemoveChannel.Location = new System.Drawing.Point(152, 376);
			this.pcleButtonRemoveChannel.LostFocusSound = "";
			this.pcleButtonRemoveChannel.Name = this.Name + "pcleButtonRemoveChannel";
			this.pcleButtonRemoveChannel.Size = new System.Drawing.Size(95, 29);
			this.pcleButtonRemoveChannel.TabIndex = 2;
			this.pcleButtonRemoveChannel.Text = "Remove";
			this.pcleButtonRemoveChannel.Click += new System.EventHandler(this.pcleButtonRemoveChannel_Click);
			// 
			// pcleButtonExportChannellist
			// 
			this.pcleButtonExportChannellist.BackColor = System.Drawing.Color.Transparent;
			this.pcleButtonExportChannellist.ClickSound = "";
			this.pcleButtonExportChannellist.ControlID = null;
			this.pcleButtonExportChannellist.DoubleBuffer = false;
			this.pcleButtonExportChannellist.GotFocusSound = "";
			this.pcleButtonExportChannellist.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleButtonRemoveChannel.ImageDisabled")));
			this.pcleButtonExportChannellist.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleButtonRemoveChannel.ImageDown")));
			this.pcleButtonExportChannellist.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleButtonRemoveChannel.ImageMouseOver")));
			this.pcleButtonExportChannellist.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleButtonRemoveChannel.ImageNormal")));
			this.pcleButtonExportChannellist.ImageStretch = true;
			this.pcleButtonExportChannellist.Location = new System.Drawing.Point(190, 386);
			this.pcleButtonExportChannellist.LostFocusSound = "";
			this.pcleButtonExportChannellist.Name = this.Name + "pcleButtonExportChannellist";
			this.pcleButtonExportChannellist.Size = new System.Drawing.Size(95, 29);
			this.pcleButtonExportChannellist.TabIndex = 3;
			this.pcleButtonExportChannellist.Text = "Export";
			this.pcleButtonExportChannellist.Click += new System.EventHandler(this.pcleButtonExportChannellist_Click);
			// 
			// pcleButtonEditChannel
			// 
			this.pcleButtonEditChannel.BackColor = System.Drawing.Color.Transparent;
			this.pcleButtonEditChannel.ClickSound = "";
			this.pcleButtonEditChannel.ControlID = null;
			this.pcleButtonEditChannel.DoubleBuffer = false;
			this.pcleButtonEditChannel.GotFocusSound = "";
			this.pcleButtonEditChannel.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleButtonRemoveChannel.ImageDisabled")));
			this.pcleButtonEditChannel.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleButtonRemoveChannel.ImageDown")));
			this.pcleButtonEditChannel.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleButtonRemoveChannel.ImageMouseOver")));
			this.pcleButtonEditChannel.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleButtonRemoveChannel.ImageNormal")));
			this.pcleButtonEditChannel.ImageStretch = true;
			this.pcleButtonEditChannel.Location = new System.Drawing.Point(152, 376);
			this.pcleButtonEditChannel.LostFocusSound = "";
			this.pcleButtonEditChannel.Name = this.Name + "pcleButtonEditChannel";
			this.pcleButtonEditChannel.Size = new System.Drawing.Size(104, 29);
			this.pcleButtonEditChannel.TabIndex = 2;
			this.pcleButtonEditChannel.Text = "Edit";
			this.pcleButtonEditChannel.Click += new System.EventHandler(this.pcleButtonEditChannel_Click);
			// 
			// pcleButtonAddChannel
			// 
			this.pcleButtonAddChannel.BackColor = System.Drawing.Color.Transparent;
			this.pcleButtonAddChannel.ClickSound = "";
			this.pcleButtonAddChannel.ControlID = null;
			this.pcleButtonAddChannel.DoubleBuffer = false;
			this.pcleButtonAddChannel.GotFocusSound = "";
			this.pcleButtonAddChannel.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleButtonAddChannel.ImageDisabled")));
			this.pcleButtonAddChannel.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleButtonAddChannel.ImageDown")));
			this.pcleButtonAddChannel.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleButtonAddChannel.ImageMouseOver")));
			this.pcleButtonAddChannel.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleButtonAddChannel.ImageNormal")));
			this.pcleButtonAddChannel.ImageStretch = true;
			this.pcleButtonAddChannel.Location = new System.Drawing.Point(40, 376);
			this.pcleButtonAddChannel.LostFocusSound = "";
			this.pcleButtonAddChannel.Name = this.Name + "pcleButtonAddChannel";
			this.pcleButtonAddChannel.Size = new System.Drawing.Size(95, 29);
			this.pcleButtonAddChannel.TabIndex = 1;
			this.pcleButtonAddChannel.Text = "New";
			this.pcleButtonAddChannel.Click += new System.EventHandler(this.pcleButtonAddChannel_Click);
			// 
			// pclePanelChannelInfo
			// 
			this.pclePanelChannelInfo.ControlID = "";
			this.pclePanelChannelInfo.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                               this.pcleButtonChannelName,
                                                                                               this.pcleButtonStationLogo,
                                                                                               this.pcleButtonPreview,
                                                                                               this.frameControlPreview});
			this.pclePanelChannelInfo.GroupBoxCaption = "Channel Info";
			this.pclePanelChannelInfo.HasOutline = true;
			this.pclePanelChannelInfo.Location = new System.Drawing.Point(328, 80);
			this.pclePanelChannelInfo.Name = this.Name + "pclePanelChannelInfo";
			this.pclePanelChannelInfo.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.pclePanelChannelInfo.OutlineWidth = 1f;
			this.pclePanelChannelInfo.RescaleMode = false;
			this.pclePanelChannelInfo.Size = new System.Drawing.Size(280, 250);
			this.pclePanelChannelInfo.TabIndex = 7;
			this.pclePanelChannelInfo.Text = "Channel Info";
			this.pclePanelChannelInfo.Transparency = 1;
			// 
			// frameControlPreview
			// 
			this.frameControlPreview.BackColor = System.Drawing.Color.Black;
			this.frameControlPreview.BackgroundImageFocus = null;
			this.frameControlPreview.ControlID = null;
			this.frameControlPreview.DoubleBuffer = true;
			this.frameControlPreview.Location = new System.Drawing.Point(104, 80);
			this.frameControlPreview.Name = this.Name + "frameControlPreview";
			this.frameControlPreview.Size = new System.Drawing.Size(160, 120);
			this.frameControlPreview.TabIndex = 2;
			this.frameControlPreview.Text = "frameControlPreview";
			// 
			// pcleButtonStationLogo
			// 
			this.pcleButtonStationLogo.BackColor = System.Drawing.Color.Transparent;
			this.pcleButtonStationLogo.ClickSound = "";
			this.pcleButtonStationLogo.ControlID = null;
			this.pcleButtonStationLogo.DoubleBuffer = false;
			this.pcleButtonStationLogo.GotFocusSound = "";
			this.pcleButtonStationLogo.Image = null;
			this.pcleButtonStationLogo.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleButtonStationLogo.ImageDisabled")));
			this.pcleButtonStationLogo.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleButtonStationLogo.ImageDown")));
			this.pcleButtonStationLogo.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleButtonStationLogo.ImageMouseOver")));
			this.pcleButtonStationLogo.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleButtonStationLogo.ImageNormal")));
			this.pcleButtonStationLogo.ImageStretch = true;
			this.pcleButtonStationLogo.Location = new System.Drawing.Point(16, 32);
			this.pcleButtonStationLogo.LostFocusSound = "";
			this.pcleButtonStationLogo.Name = this.Name + "pcleButtonStationLogo";
			this.pcleButtonStationLogo.Size = new System.Drawing.Size(120, 29);
			this.pcleButtonStationLogo.TabIndex = 1;
			this.pcleButtonStationLogo.Text = "Logo";
			this.pcleButtonStationLogo.Click += new System.EventHandler(this.pcleButtonStationLogo_Click);
			// 
			// pcleButtonPreview
			// 
			this.pcleButtonPreview.BackColor = System.Drawing.Color.Transparent;
			this.pcleButtonPreview.ClickSound = "";
			this.pcleButtonPreview.ControlID = null;
			this.pcleButtonPreview.DoubleBuffer = false;
			this.pcleButtonPreview.GotFocusSound = "";
			this.pcleButtonPreview.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleButtonStationLogo.ImageDisabled")));
			this.pcleButtonPreview.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleButtonStationLogo.ImageDown")));
			this.pcleButtonPreview.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleButtonStationLogo.ImageMouseOver")));
			this.pcleButtonPreview.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleButtonStationLogo.ImageNormal")));
			this.pcleButtonPreview.ImageStretch = true;
			this.pcleButtonPreview.Location = new System.Drawing.Point(104, 29);
			this.pcleButtonPreview.LostFocusSound = "";
			this.pcleButtonPreview.Name = this.Name + "pcleButtonPreview";
			this.pcleButtonPreview.Size = new System.Drawing.Size(104, 29);
			this.pcleButtonPreview.TabIndex = 1;
			this.pcleButtonPreview.Text = "View";
			this.pcleButtonPreview.Click += new System.EventHandler(this.pcleButtonPreview_Click);
			// 
			// pclePanelChannelDetails
			// 
			this.pclePanelChannelDetails.ControlID = "";
			this.pclePanelChannelDetails.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                                  this.pcleButtonEditChannel});
			this.pclePanelChannelDetails.GroupBoxCaption = "Channel Settings";
			this.pclePanelChannelDetails.HasOutline = true;
			this.pclePanelChannelDetails.Location = new System.Drawing.Point(328, 312);
			this.pclePanelChannelDetails.Name = this.Name + "pclePanelChannelDetails";
			this.pclePanelChannelDetails.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.pclePanelChannelDetails.OutlineWidth = 1f;
			this.pclePanelChannelDetails.RescaleMode = false;
			this.pclePanelChannelDetails.Size = new System.Drawing.Size(280, 184);
			this.pclePanelChannelDetails.TabIndex = 8;
			this.pclePanelChannelDetails.Text = "Channel Settings";
			this.pclePanelChannelDetails.Transparency = 1;
			// 
			// pcleButtonChannelName
			// 
			this.pcleButtonChannelName.BackColor = System.Drawing.Color.Transparent;
			this.pcleButtonChannelName.ClickSound = "";
			this.pcleButtonChannelName.ControlID = null;
			this.pcleButtonChannelName.DoubleBuffer = false;
			this.pcleButtonChannelName.GotFocusSound = "";
			this.pcleButtonChannelName.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleButtonChannelName.ImageDisabled")));
			this.pcleButtonChannelName.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleButtonChannelName.ImageDown")));
			this.pcleButtonChannelName.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleButtonChannelName.ImageMouseOver")));
			this.pcleButtonChannelName.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleButtonChannelName.ImageNormal")));
			this.pcleButtonChannelName.ImageStretch = true;
			this.pcleButtonChannelName.Location = new System.Drawing.Point(80, 32);
			this.pcleButtonChannelName.LostFocusSound = "";
			this.pcleButtonChannelName.Name = this.Name + "pcleButtonChannelName";
			this.pcleButtonChannelName.Size = new System.Drawing.Size(160, 29);
			this.pcleButtonChannelName.TabIndex = 3;
			this.pcleButtonChannelName.Text = "pcleButton1";
			this.pcleButtonChannelName.Click += new System.EventHandler(this.pcleButtonChannelName_Click);
			// 
			// EditorPanel
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.pclePanelChannelDetails,
                                                                          this.pclePanelChannelInfo,
                                                                          this.pclePanelChannelList,
                                                                          this.panelGeneral});
			this.Name = "Channel.Editor";
			this.Size = new System.Drawing.Size(616, 544);
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.EditorPanel_Layout);
			this.panelGeneral.ResumeLayout(false);
			this.pclePanelChannelList.ResumeLayout(false);
			this.pclePanelChannelInfo.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion Designer Support

		/// <summary>
		/// Lets the user pick a logo image for the selected channel; nothing happens without a
		/// selected channel node.
		/// </summary>
		private void pcleButtonStationLogo_Click(object sender, EventArgs e)
		{
			ChannelTreeView.ChannelTreeNode node = listView20051.SelectedItem;
			if (node == null) return;

			Channel channel = node.Channel;
			if (channel == null) return;

			OpenFileDialog dialog = new OpenFileDialog();
			dialog.CheckFileExists = true;
			dialog.InitialDirectory = _lastDirName;

			// Set filter for file extension
			dialog.Filter = Global.Translated("Channel.Editor.StationLogo.Filter");
			dialog.Multiselect = false;
			dialog.Title = string.Format(Global.Translated("Channel.Editor.StationLogo.Title"), channel.Name);

			if (dialog.ShowDialog(this) == DialogResult.OK) 
			{
				string path = dialog.FileName;
				// The directory is remembered even when the chosen file then fails to load.
				_lastDirName = Path.GetDirectoryName(path);

				try 
				{
					// The image is loaded before any channel field changes, so a file that cannot
					// be read leaves the filename, cache and stored channel untouched and only
					// shows the error box; choosing the current file again does nothing.
					if (channel.StationLogoFilename != path) 
					{
						Image image = GetStationLogo(path);
						channel.StationLogoFilename = path;
						channel.StationLogoCache = image;
						channel.Commit();
						UpdateStationLogo(image);
					}
				}
				catch 
				{
					string msg = string.Format(Global.Translated("Channel.Editor.StationLogo.LoadError"), channel.Name, path);
					BraviVia.PMC.Settings.Base.Controls.MessageBox.Show(this, msg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		/// <summary>
		/// Renames the selected channel; a name already used by another channel of the same media
		/// type turns the rename into a merge.
		/// </summary>
		private void pcleButtonChannelName_Click(object sender, System.EventArgs e)
		{
			ChannelTreeView.ChannelTreeNode node = listView20051.SelectedItem;
			if (node == null) return;

			Channel channel = node.Channel;
			if (channel == null) return;

			TextInputBox inputBox = new TextInputBox();
			inputBox.Text          = Global.Translated("Channel.Editor.ChannelName.Title");
			inputBox.Message       = Global.Translated("Channel.Editor.ChannelName.Message");
			inputBox.OKText        = Global.Translated("Channel.Editor.ChannelName.OK");
			inputBox.CancelText    = Global.Translated("Channel.Editor.ChannelName.Cancel");
			// Rejects only null or empty input; the 30-character cap is enforced by the input box
			// itself.
			inputBox.Validator     = new TextInputBoxValidatorMethod(ChannelNameValidator);
			inputBox.Value         = channel.Name;
			inputBox.ValueMaximumLength = 30;

			inputBox.SelectText();

			if (inputBox.ShowDialog(this) == DialogResult.OK) 
			{
				Channel existingChannel = GetExistingChannel(inputBox.Value, channel.MediaType);

				// Keeping the current name finds the channel itself, so nothing is changed or
				// committed.
				if (existingChannel != channel) 
				{
					if (existingChannel != null) 
					{
						// The message shows the channel's current name, not the typed one; on Yes
						// the other channel absorbs this one and the tree is reloaded.
						string msg = string.Format(Global.Translated("Channel.Editor.MergeChannel.Message"), node.Channel.Name);
						string cap = Global.Translated("Channel.Editor.MergeChannel.Title");
						DialogResult result = BraviVia.PMC.Settings.Base.Controls.MessageBox.Show(this, msg, cap, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
						if (result == DialogResult.Yes || result == DialogResult.OK)
						{
							existingChannel.Merge(channel);
							UpdateChannels();
						}
					} 
					else 
					{
						channel.Name = inputBox.Value;
						// A channel without a logo gets another filename search under its new name
						// before the commit.
						if (channel.StationLogoFilename == null || channel.StationLogoFilename == "") AutoAssignStationLogo(channel);
						channel.Commit();
						UpdateChannelView(node.Channel, node.ChannelDescriptor);
					}
				}
			}
		}

		public bool ChannelNameValidator(string value)
		{
			if (value == null || value == string.Empty) return false;
			return true;
		}

		/// <summary>
		/// Looks up the channel with this exact name and media type, the media type compared in its
		/// string form; with several matches the first result wins, and no match gives null.
		/// </summary>
		private Channel GetExistingChannel(string name, MediaItemType mediaType)
		{
			IQuery query = new Query(typeof(Channel));
			query.And(new QueryExpressionEqual("Name", name));
			query.And(new QueryExpressionEqual("MediaType", mediaType.ToString()));
			IQueryResult result = query.Execute();
			if (result != null && result.Count > 0) 
			{
				return result.Items[0] as Channel;
			}

			return null;
		}

		/// <summary>
		/// Creates a channel descriptor through a user-chosen editor and attaches it to a new or
		/// existing channel of the same name and media type.
		/// </summary>
		private void pcleButtonAddChannel_Click(object sender, EventArgs e)
		{
			ChannelDescriptorEditorSelector selector = new ChannelDescriptorEditorSelector();
			if (selector.ShowDialog(this) != DialogResult.OK) return;

			selector.Editor.ChannelDescriptor = selector.Editor.Create();
			Form form = UIComponentFactory.CreateControl(selector.Editor) as Form;
			if (form != null)
			{
				// Any preview playback is stopped before the editor dialog opens; cancelling the
				// dialog returns before anything is committed. When the editor has no form, the
				// fresh descriptor is committed unedited.
				PlayerProcess.Instance.CloseActivePlayer();
				if (form.ShowDialog(this) == DialogResult.Cancel) return;
			}

			selector.Editor.Commit();
			selector.Editor.ChannelDescriptor.Name   = selector.ChannelName;

			Channel channel = GetExistingChannel(selector.Editor.ChannelDescriptor.Name, selector.Editor.ChannelDescriptor.MediaType);

			// Reusing an existing channel means adding a descriptor for a name that already exists
			// merges into that channel instead of creating a duplicate.
			if (channel == null) 
			{
				channel = new Channel();
				channel.Name      = selector.ChannelName;
				channel.MediaType = selector.Editor.ChannelDescriptor.MediaType;
				channel.Create();
			}

			channel.AddChannelDescriptor(selector.Editor.ChannelDescriptor);
			channel.Commit();

			AddChannelToFavourites(channel);

			UpdateChannels();
			Select(channel);
		}

		/// <summary>
		/// Puts the channel into the predefined lists that match its media type; with no lists at
		/// all it returns without doing anything.
		/// </summary>
		private void AddChannelToFavourites(Channel channel)
		{
			IQueryResult result = Global.GetChannelLists();
			if (result == null || result.Count == 0) return;

			bool isTuneable = false;
			bool isStreaming = false;

			// Audio channels are sorted by their descriptors: any URLChannelDescriptor marks the
			// channel as streaming, any other descriptor as tuneable, and a channel holding both
			// kinds becomes both. All descriptors count, including ones it already had before this
			// call.
			if (channel.MediaType == MediaItemType.Audio) {
				foreach (IChannelDescriptor descriptor in channel.ChannelDescriptors) {
					if (descriptor is URLChannelDescriptor) isStreaming = true;
					else isTuneable = true;
				}
			}

			TransactionContext transaction = new TransactionContext();
			foreach (ChannelList list in result) 
			{
				// Video goes to MyVideoFavourites and AllVideo; audio always goes to AllAudio,
				// plus MyAudioFavourites if tuneable and MyAudioStreamingFavourites if streaming.
				if (channel.MediaType == MediaItemType.Video)
				{
					if (list.Name == "MyVideoFavourites") list.Add(channel);
					if (list.Name == "AllVideo") list.Add(channel);
				}
				else if (channel.MediaType == MediaItemType.Audio)
				{
					if (list.Name == "AllAudio") list.Add(channel);

					if (list.Name == "MyAudioFavourites") 
					{
						if (isTuneable) list.Add(channel);
					}

					if (list.Name == "MyAudioStreamingFavourites") 
					{
						if (isStreaming) list.Add(channel);
					}
				}

				// Every list is added to the transaction, whether or not it changed, and they are
				// committed together once the loop is done.
				transaction.Add(list);
			}

			transaction.Commit();
		}

		#region REMOVE crapdriver
		/// <summary>
		/// Accumulated DateTime tick counts for the removal steps, printed in milliseconds at the
		/// end of pcleButtonRemoveChannel_Click.
		/// </summary>
		private long debugTimeRemoveChannelDescriptor = 0;
		private long debugTimeRemoveChannel = 0;
		private long debugTimeRemoveChannelFromList = 0;
		private long debugTimeRemoveCommit = 0;
		private long debugCountRemove = 0;

		private void DebugResetRemove()
		{
			debugCountRemove                =
			debugTimeRemoveChannelDescriptor =
			debugTimeRemoveChannel           =
			debugTimeRemoveChannelFromList   =
			debugTimeRemoveCommit            = 0;
		}

		/// <summary>
		/// Walks every descendant of a group node: each channel node deletes its own descriptor,
		/// and a channel left with no descriptors is deleted too. Group nodes are walked in turn,
		/// and all deletions go into the caller's transaction.
		/// </summary>
		private void __remove_recursive(TransactionContext transaction, TreeNode tnode)
		{
			if (tnode == null) return;
			for (TreeNode child = tnode.FirstNode; child != null; child = child.NextNode) 
			{
				if (child is ChannelTreeView.ChannelTreeNode) 
				{
					debugCountRemove++;

					long cur;

					// Removes the child node in db
					ChannelTreeView.ChannelTreeNode cnode = child as ChannelTreeView.ChannelTreeNode;
					if (cnode.ChannelDescriptor != null) 
					{
						IPersistentObject po = cnode.ChannelDescriptor as IPersistentObject;

						if (po != null) 
						{
							cur = DateTime.Now.Ticks;
							po.Delete();
							transaction.Add(po);
							cnode.Channel.ChannelDescriptors.Remove(po);
							debugTimeRemoveChannelDescriptor += DateTime.Now.Ticks - cur;
						}
					}
					// RemoveChannelFromAllLists commits its own transaction right away, so list
					// membership is saved before the caller commits the deletions gathered here.
					if (cnode.Channel.ChannelDescriptors.Count == 0) 
					{
						// Removes channel from all list db and memory.
						cur = DateTime.Now.Ticks;
						RemoveChannelFromAllLists(cnode.Channel);
						debugTimeRemoveChannelFromList += DateTime.Now.Ticks - cur;

						// Removes channel from channel dirs in db
						cur = DateTime.Now.Ticks;
						cnode.Channel.Delete();
						transaction.Add(cnode.Channel);
						debugTimeRemoveChannel += DateTime.Now.Ticks - cur;
					}
				} 
				else 
				{
					// Recursive removal
					__remove_recursive(transaction, child);
				}
			}
		}

		#endregion REMOVE crapdriver

		/// <summary>
		/// Removes the channel from every list that contains it and commits those lists in one
		/// transaction; lists without the channel are left out of it.
		/// </summary>
		internal static void RemoveChannelFromAllLists(Channel channel)
		{
			IQueryResult result = Global.GetChannelLists();
			if (result == null) return;

			TransactionContext transaction = new TransactionContext();
			foreach (ChannelList list in result) 
			{
				if (list.IndexOf(channel) != -1) 
				{
					list.Remove(channel);
					transaction.Add(list);
				}
			}
			transaction.Commit();
		}

		/// <summary>
		/// With a channel node selected, deletes that node's descriptor and, once the channel has
		/// no descriptors left, the channel itself. With a group node selected, deletes everything
		/// beneath it through __remove_recursive. Both ask for confirmation with No as the default.
		/// </summary>
		private void pcleButtonRemoveChannel_Click(object sender, System.EventArgs e)
		{
			long cur;

			ChannelTreeView.ChannelTreeNode node = listView20051.SelectedItem;

			DebugResetRemove();

			if (node != null) 
			{
				string msg = string.Format(Global.Translated("Channel.Editor.RemoveChannel.Message"), node.Channel.Name);
				string cap = Global.Translated("Channel.Editor.RemoveChannel.Title");
				DialogResult result = BraviVia.PMC.Settings.Base.Controls.MessageBox.Show(this, msg, cap, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
				if (result == DialogResult.Yes || result == DialogResult.OK)
				{
					Cursor.Current = Cursors.WaitCursor;
					Application.DoEvents();
					try 
					{
						TransactionContext transaction = new TransactionContext();
						// A node without a descriptor stands for the whole channel; its remaining
						// descriptor count decides whether the channel itself is deleted.
						if (node.ChannelDescriptor != null) 
						{
							IPersistentObject po = node.ChannelDescriptor as IPersistentObject;
							// A descriptor that is not persistent ends the handler here, before
							// commit, timing output and refresh.
							if (po == null) return;

							po.Delete();
							transaction.Add(po);
							node.Channel.ChannelDescriptors.Remove(po);
						}
						if (node.Channel.ChannelDescriptors.Count == 0) 
						{
							// Removes channel from all lists db and memory.
							RemoveChannelFromAllLists(node.Channel);

							// Removes channel from channel dirs in db
							node.Channel.Delete();
							transaction.Add(node.Channel);
						}

						cur = DateTime.Now.Ticks;
						transaction.Commit();
						debugTimeRemoveCommit += DateTime.Now.Ticks - cur;
					} 
					finally 
					{
						Cursor.Current = Cursors.Default;
					}
				}
			} 
			else if (listView20051.SelectedNode != null) 
			{
				string msg = string.Format(Global.Translated("Channel.Editor.RemoveChannelsIn.Message"), listView20051.SelectedNode.Text);
				string cap = Global.Translated("Channel.Editor.RemoveChannel.Title");
				DialogResult result = BraviVia.PMC.Settings.Base.Controls.MessageBox.Show(this, msg, cap, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
				if (result == DialogResult.Yes || result == DialogResult.OK)
				{
					Cursor.Current = Cursors.WaitCursor;
					Application.DoEvents();
					try 
					{
						TransactionContext transaction = new TransactionContext();
						__remove_recursive(transaction, listView20051.SelectedNode);

						cur = DateTime.Now.Ticks;
						transaction.Commit();
						debugTimeRemoveCommit += DateTime.Now.Ticks - cur;

					} 
					finally 
					{
						Cursor.Current = Cursors.Default;
					}
				}

				// Now that the channel has been deleted, remove the node.
				listView20051.SelectedNode.Remove();
			}

			// Ticks are 100 ns units, so dividing by 10000 gives milliseconds: 25,000,000 ticks
			// prints as 2500ms.
			Console.WriteLine("Time(Channel): "           + debugTimeRemoveChannel / 10000 + "ms");
			Console.WriteLine("Time(ChannelDescriptor): " + debugTimeRemoveChannelDescriptor / 10000 + "ms");
			Console.WriteLine("Time(ChannelFromList): "   + debugTimeRemoveChannelFromList / 10000 + "ms");
			Console.WriteLine("Time(Commit): "            + debugTimeRemoveCommit / 10000 + "ms");

			UpdateChannels();
			UpdateButtonStates();
		}

		/// <summary>
		/// Exports the selected tree node's list to an XML file through a plugin whose name matches
		/// the node text; export errors are swallowed, and with no matching plugin the dialog still
		/// opens but nothing is written.
		/// </summary>
		private void pcleButtonExportChannellist_Click(object sender, System.EventArgs e)
		{
			if (listView20051.SelectedNode != null) 
			{
				BraviVia.PMC.Base.IFileIOComponent exporter = GetFileIOComponent(listView20051.SelectedNode.Text);

				SaveFileDialog dialog = new SaveFileDialog();
				dialog.FileName = listView20051.SelectedNode.Text + ".xml";
				dialog.Filter = "XML Files (*.xml)|*.xml";

				if (dialog.ShowDialog() == DialogResult.OK) 
				{
					string filename = dialog.FileName;
					if (exporter != null)
					{
						try 
						{
							exporter.Export(filename, null);
						}
						catch {} 
					}
				}
			}
		}

		/// <summary>
		/// Returns the first file IO plugin whose name contains every space-separated word of the
		/// given name, case-insensitively. Example: "All Audio" splits into "all" and "audio", so a
		/// plugin named "AllAudioExporter" matches and one named "VideoExporter" does not.
		/// </summary>
		private BraviVia.PMC.Base.IFileIOComponent GetFileIOComponent(string name)
		{
			System.Collections.ArrayList exporters = PluginManager.Instance.FindComponents(typeof(BraviVia.PMC.Base.IFileIOComponent));
			foreach (BraviVia.PMC.Base.IFileIOComponent exporter in exporters) 
			{
				string[] parts = name.Split(" ".ToCharArray(), 99);
				bool ok = true;
				foreach (string part in parts) if (exporter.Name.ToLower().IndexOf(part.ToLower()) < 0) ok = false;
				if (ok) return exporter;
			}
			return null;
		}

		#region Button Updating
		/// <summary>
		/// Opens the matching editor form for the selected descriptor; it stops if there is no
		/// descriptor, no accepting editor or no form.
		/// </summary>
		private void pcleButtonEditChannel_Click(object sender, System.EventArgs e)
		{
			ChannelTreeView.ChannelTreeNode node = listView20051.SelectedItem;
			if (node == null) return;

			IChannelDescriptor channelDescriptor = GetChannelDescriptorForEditing(node);
			if (channelDescriptor == null) return;

			IChannelDescriptorEditor editor = GetEditor(channelDescriptor);
			if (editor == null) return;

			Form form = UIComponentFactory.CreateControl(editor) as Form;
			if (form == null) return;

			PlayerProcess.Instance.CloseActivePlayer();

			editor.ChannelDescriptor = channelDescriptor;
			// Only OK commits the editor and, when it is transactional, the descriptor; the
			// details panel is rebuilt and the preview restarted either way.
			if (form.ShowDialog(this) == DialogResult.OK) 
			{
				editor.Commit();
				if (channelDescriptor is ITransactionObject) (channelDescriptor as ITransactionObject).Commit();
			}
			UpdateDetailsPanel(node.Channel, channelDescriptor);

			Cursor.Current = Cursors.WaitCursor;
			pcleButtonPreview_Click(null, null);
		}

		/// <summary>
		/// Asks each registered descriptor editor in turn and returns the first whose CanAccept
		/// takes the descriptor, or null for a null descriptor or when none accepts.
		/// </summary>
		private IChannelDescriptorEditor GetEditor(IChannelDescriptor channelDescriptor)
		{
			if (channelDescriptor == null) return null;

			System.Collections.ArrayList editors = PluginManager.Instance.FindComponents(typeof(IChannelDescriptorEditor));
			if (editors != null && editors.Count > 0)
			{
				foreach (IChannelDescriptorEditor editor in editors)
				{
					if (editor.CanAccept(channelDescriptor)) return editor;
				}
			}

			return null;
		}

		/// <summary>
		/// A node without its own descriptor can still be edited when its channel has exactly one
		/// descriptor; with two or more the result is null, which disables the Edit button.
		/// </summary>
		private IChannelDescriptor GetChannelDescriptorForEditing(ChannelTreeView.ChannelTreeNode selectedNode)
		{
			if (selectedNode == null) return null;

			Channel           channel          = selectedNode.Channel;
			IChannelDescriptor channelDescriptor = selectedNode.ChannelDescriptor;
			if (channel != null && channelDescriptor == null && channel.ChannelDescriptors.Count == 1) channelDescriptor = channel.ChannelDescriptors[0] as IChannelDescriptor;
			return channelDescriptor;
		}

		/// <summary>
		/// Plays the current descriptor when one is set, otherwise the whole channel, and reports a
		/// failed start in the trace and a message box.
		/// </summary>
		private void pcleButtonPreview_Click(object sender, System.EventArgs e)
		{
			bool ok = false;
			if (_currentChannelDescriptor != null) ok = Play(_currentChannelDescriptor);
			else ok = Play(_currentChannel);
			
			if (!ok) 
			{
				BraviVia.QUASL.PTrace.DERR(Base.PTraceConfig.DefaultTraceModule, "Cannot play object");
				string msg = string.Format(Global.Translated("Channel.Editor.PlaybackError"), _currentChannel.Name);
				BraviVia.PMC.Settings.Base.Controls.MessageBox.Show(this, msg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Splits the client area into a full-height left column and a right column of two stacked
		/// panels. Example: with a 616x544 client area, panelWidth = (616-30)/2 = 293 and
		/// panelHeight = (544-30)/2 = 257; under a 68-pixel header, the list starts at y = 78.
		/// </summary>
		private void EditorPanel_Layout(object sender, LayoutEventArgs e)
		{
			panelGeneral.Location = new Point(0, 0);
			panelGeneral.Size = new Size(ClientSize.Width, panelGeneral.Height);
	
			int panelWidth  = (ClientSize.Width  - 30) / 2;
			int panelHeight = (ClientSize.Height - 30) / 2;

			pclePanelChannelList.Location = new Point(10, panelGeneral.Bottom + 10);
			pclePanelChannelList.Size     = new Size(panelWidth, ClientSize.Height - pclePanelChannelList.Top);

			listView20051.Location = new Point(10, 20);
			// The tree leaves 20 pixels on each side and room under it for the button row, which
			// sits 10 pixels below it.
			listView20051.Size     = new Size(pclePanelChannelList.Width - 20, pclePanelChannelList.Height - 40 - pcleButtonAddChannel.Height);

			pcleButtonAddChannel.Location      = new Point(8, listView20051.Bottom + 10);
			pcleButtonRemoveChannel.Location   = new Point(pclePanelChannelList.Width / 2 - pcleButtonRemoveChannel.Width / 2, listView20051.Bottom + 10);
			pcleButtonExportChannellist.Location = new Point(pclePanelChannelList.Width - 8 - pcleButtonExportChannellist.Width, listView20051.Bottom + 10);

			pclePanelChannelInfo.Location = new Point(pclePanelChannelList.Right + 10, panelGeneral.Bottom + 10);
			pclePanelChannelInfo.Size     = new Size(panelWidth, panelHeight);

			pcleButtonStationLogo.Location     = new Point(10, 18);
			// Right-aligned 4 pixels inside the info panel and vertically centred on the logo
			// button, then given the logo button's height.
			pcleButtonChannelName.Location     = new Point(pclePanelChannelInfo.Width - 4 - pcleButtonChannelName.Width, pcleButtonStationLogo.Top + (pcleButtonStationLogo.Height - pcleButtonChannelName.Height) / 2);
			pcleButtonChannelName.Size          = new Size(pcleButtonChannelName.Width, pcleButtonStationLogo.Height);

			// The preview frame takes the info panel's width minus 20 and the height left below
			// the logo button minus 8.
			int h = pclePanelChannelInfo.Height - pcleButtonStationLogo.Bottom - 8;
			int w = pclePanelChannelInfo.Width - 20;

			frameControlPreview.Location = new Point((pclePanelChannelInfo.Width - w) / 2, pcleButtonStationLogo.Bottom + 1);
			frameControlPreview.Size     = new Size(w + 2, h);

			if (_playerControl != null) 
			{
				_playerControl.Location = new Point(0, 0);
				_playerControl.Size = new Size(frameControlPreview.Width, frameControlPreview.Height);
			}

			pclePanelChannelDetails.Location = new Point(pclePanelChannelList.Right + 10, pclePanelChannelInfo.Bottom + 10);
			pclePanelChannelDetails.Size     = new Size(panelWidth, pclePanelChannelList.Bottom - pclePanelChannelDetails.Top);

			pcleButtonEditChannel.Location = new Point(pclePanelChannelDetails.Width - 10 - pcleButtonEditChannel.Width, pclePanelChannelDetails.Height - 10 - pcleButtonEditChannel.Height);

			// Any settings control other than the Edit button fills the details panel above it,
			// ending 10 pixels above the button.
			if (pclePanelChannelDetails.Controls.Count > 0) 
			{
				foreach (Control control in pclePanelChannelDetails.Controls) 
				{
					if (control != pcleButtonEditChannel) 
					{
						control.Location = new Point(10, 20);
						control.Size = new Size(pclePanelChannelDetails.Width - 20, pcleButtonEditChannel.Top - 10 - control.Top);
					}
				}
			}
		}

		/// <summary>
		/// Works out which buttons apply to the current tree selection; the Preview and Export
		/// buttons are hidden here, but their Enabled state is still set.
		/// </summary>
		private void UpdateButtonStates()
		{
			ChannelTreeView.ChannelTreeNode node = listView20051.SelectedItem;

			pcleButtonPreview.Visible = false;

			bool anyPreviewable = false;
			bool anyRemovable   = false;
			bool anyExportable  = false;

			System.Windows.Forms.TreeView tvListView = listView20051; // not accessible in design time

			// check list name for export component
			if (tvListView.SelectedNode != null) 
			{
				BraviVia.PMC.Base.IFileIOComponent fileIO = GetFileIOComponent(tvListView.SelectedNode.Text);
				anyExportable = fileIO != null;
			}

			// check current channel for previewing
			if (node != null) 
			{
				anyPreviewable = true;
				// An inactive channel can be removed but not previewed.
				if (!node.Channel.Active) 
				{
					anyRemovable = true;
					anyPreviewable = false;
				} 
				else if (node.ChannelDescriptor != null && node.ChannelDescriptor is IPersistentObject) 
				{
					if (((IPersistentObject) node.ChannelDescriptor).State != ObjectState.StateNone)
						anyRemovable = true;
				} 
				else 
				{
					// For a whole-channel node, or a descriptor that is not persistent, removal
					// requires every descriptor of the channel to be persistent.
					anyRemovable = true;
					foreach (object channelDescriptor in node.Channel.ChannelDescriptors)
					{
						if (!(channelDescriptor is IPersistentObject))
						{
							anyRemovable = false;
							break;
						}
					}
				}
			}
			else if (listView20051.SelectedNode != null)
			{
				// A group node with no channel behind it can always be removed, which deletes its
				// contents recursively.
				anyRemovable = true;
			}

			pcleButtonExportChannellist.Visible = false;
			pcleButtonAddChannel.Enabled         = true;
			pcleButtonRemoveChannel.Enabled      = anyRemovable;
			pcleButtonExportChannellist.Enabled  = anyExportable;
			pcleButtonPreview.Enabled            = anyPreviewable;
			pcleButtonStationLogo.Enabled             = node != null;
			pcleButtonChannelName.Enabled             = node != null;

			// Edit is enabled only when a single descriptor can be resolved and some registered
			// editor accepts it.
			pcleButtonEditChannel.Enabled        = GetEditor(GetChannelDescriptorForEditing(node)) != null;
		}
		#endregion Button Updating

		private void UpdateChannels()
		{
			listView20051.UpdateChannels();
		}

		/// <summary>
		/// Raised when the selected channel changes; the channel view and the buttons are both
		/// refreshed, with null arguments when a group node or nothing is selected.
		/// </summary>
		private void listView20051_SelectedItemChanged(object sender, EventArgs e)
		{
			ChannelTreeView.ChannelTreeNode node = listView20051.SelectedItem;
			if (node != null) 
			{
				UpdateChannelView(node.Channel, node.ChannelDescriptor);
			} 
			else 
			{
				UpdateChannelView(null, null);
			}

			UpdateButtonStates();
		}

		private void listView20051_AfterSelect(object sender, TreeViewEventArgs e)
		{
			UpdateButtonStates();
		}



		/// <summary>
		/// Selects the first node for this channel; if it is not in the tree, the selection is set
		/// to null.
		/// </summary>
		private void Select(Channel channel)
		{
			TreeNode node = GetNode(listView20051.Nodes, channel);
			listView20051.SelectedNode = node;
		}

		/// <summary>
		/// Depth-first search that matches channels by reference and returns the first match in
		/// tree order, or null.
		/// </summary>
		private TreeNode GetNode(TreeNodeCollection nodes, Channel channel)
		{
			TreeNode retval;
			foreach (TreeNode node in nodes) 
			{
				if (node is ChannelTreeView.ChannelTreeNode && (node as ChannelTreeView.ChannelTreeNode).Channel == channel) return node;
				retval = GetNode(node.Nodes, channel);
				if (retval != null) return retval;
			}
			return null;
		}

		/// <summary>
		/// Refreshes the name, logo and preview caption for the channel, then, only when the
		/// channel or descriptor differs from the current one, stops playback, rebuilds the details
		/// panel and starts a new preview.
		/// </summary>
		private void UpdateChannelView(Channel channel, IChannelDescriptor channelDescriptor)
		{
			if (channel == null)
			{
				pcleButtonChannelName.Text            = "";
				pcleButtonStationLogo.Enabled              = false;
				pcleButtonStationLogo.Text                 = "";
				pcleButtonPreview.Text               = Global.Translated("Channel.Editor.pcleButtonPreview.Text");
			}
			else
			{
				// Station logo
				if (channel.StationLogoFilename == null || channel.StationLogoFilename == "")
				{
					AutoAssignStationLogo(channel);
					channel.Commit();
				}

				if (channel.MediaType == MediaItemType.Audio) pcleButtonPreview.Text = Global.Translated("Channel.Editor.pcleButtonListen.Text");
				else pcleButtonPreview.Text = Global.Translated("Channel.Editor.pcleButtonPreview.Text");

				pcleButtonChannelName.Text = channel.Name;
			}

			UpdateStationLogo(GetStationLogo(channel));

			// Reselecting the same channel and descriptor keeps the running preview and the
			// existing details controls.
			if (_currentChannel == channel && _currentChannelDescriptor == channelDescriptor) return;

			PlayerProcess.Instance.CloseActivePlayer();

			_currentChannel = channel;
			_currentChannelDescriptor = channelDescriptor;

			UpdateDetailsPanel(channel, channelDescriptor);

			Cursor.Current = Cursors.WaitCursor;
			pcleButtonPreview_Click(null, null);
		}

		/// <summary>
		/// Clears every details control except the Edit button, then adds the settings control for
		/// the descriptor. The loop moves its index forward only past the kept button, because
		/// RemoveAt shifts the next control into slot i.
		/// </summary>
		private void UpdateDetailsPanel(Channel channel, IChannelDescriptor channelDescriptor)
		{
			for (int i = 0; i < pclePanelChannelDetails.Controls.Count; ) 
			{
				if (pclePanelChannelDetails.Controls[i] != pcleButtonEditChannel)
					pclePanelChannelDetails.Controls.RemoveAt(i);
				else 
					i++;
			}

			// If we didn't get a channelDescriptor, see if the channel contains only one.
			if (channel != null && channelDescriptor == null && channel.ChannelDescriptors.Count == 1) channelDescriptor = channel.ChannelDescriptors[0] as IChannelDescriptor;

			if (channelDescriptor != null)
			{
				Control control = UIComponentFactory.CreateControl(channelDescriptor);
				if (control != null) 
				{
					control.Location = new Point(10, 20);
					control.Size     = new Size(pclePanelChannelDetails.Width - 20, pclePanelChannelDetails.Height - 30);
					pclePanelChannelDetails.Controls.Add(control);
				}
			}
		}

		/// <summary>
		/// Any exception from queuing or starting playback is turned into false, and the caller
		/// reports it.
		/// </summary>
		private bool Play(object obj)
		{
			try 
			{
				PlayerProcess.Instance.AddPlaybackObject(obj);
				PlayerProcess.Instance.StartPlayback();
				return true;
			} 
			catch 
			{
				return false;
			}
		}

		private void pcleButtonChannelName_TextChanged(object sender, System.EventArgs e)
		{
			if (_currentChannel != null) _currentChannel.Name = pcleButtonChannelName.Text;
		}

		private void UpdateChannelAliases()
		{
		}

		/// <summary>
		/// Loads the logo file on first use and caches the image on the channel; a failed load
		/// leaves the cache null, so the file is tried again on the next call.
		/// </summary>
		private Image GetStationLogo(Channel channel)
		{
			if (channel == null) return null;
			if (channel.StationLogoCache == null && channel.StationLogoFilename != null) 
			{
				try { channel.StationLogoCache = GetStationLogo(channel.StationLogoFilename); }
				catch { }
			}
			return channel.StationLogoCache as Image;
		}

		private Image GetStationLogo(string filename)
		{
			// Relative logo paths are resolved against the application's startup directory;
			// Image.FromFile throws when the file is missing or not an image.
			if (!Path.IsPathRooted(filename)) filename = Path.Combine(Application.StartupPath, filename);
			return Image.FromFile(filename);
		}

		/// <summary>
		/// With no image the logo button shows "..." as a placeholder; otherwise it shows the image
		/// with no text.
		/// </summary>
		private void UpdateStationLogo(Image image)
		{
			if (image == null) 
			{
				pcleButtonStationLogo.Text = "...";
				pcleButtonStationLogo.Image     = null;
			} 
			else 
			{
				pcleButtonStationLogo.Text = "";
				pcleButtonStationLogo.Image     = image;
			}
		}

		/// <summary>
		/// Looks for a logo file in the last-used directory first, when it differs from the
		/// configured one, then in the configured directory; if neither has a match the filename is
		/// left as it was.
		/// </summary>
		private void AutoAssignStationLogo(Channel channel)
		{
			string stationLogoPath = Global.SM.GetProperty("General.StationLogoPath");
			string path = null;

			if (_lastDirName != stationLogoPath) path = GetStationLogoFilename(channel.Name, _lastDirName);
			if (path == null) path = GetStationLogoFilename(channel.Name, stationLogoPath);

			if (path != null) channel.StationLogoFilename = path;
		}

		/// <summary>
		/// Tries three file patterns in order and returns the first file found. Example: "My
		/// Station" tries "My Station.*", then "MyStation.*", then "My_Station.*". A missing or
		/// invalid directory, or any other error, gives null.
		/// </summary>
		private string GetStationLogoFilename(string name, string dir)
		{
			try 
			{
				// Try the name as is
				string[] files = Directory.GetFiles(dir, name + ".*");
				if (files.Length > 0) return files[0];

				// Try with no spaces
				files = Directory.GetFiles(dir, name.Replace(" ", "") + ".*");
				if (files.Length > 0) return files[0];

				// Try with underscores
				files = Directory.GetFiles(dir, name.Replace(" ", "_") + ".*");
				if (files.Length > 0) return files[0];
			} 
			catch { }
			return null;
		}

	}
}

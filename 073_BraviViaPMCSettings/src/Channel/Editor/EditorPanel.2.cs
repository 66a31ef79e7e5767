/*
 * Lets the user browse, create, rename, remove and edit channels and their descriptors, with a
 * live preview and a station logo for the selected channel. OnActivated does one-time setup and
 * fills the tree; each selection change then flows through listView20051_SelectedItemChanged into
 * UpdateChannelView, which refreshes the name and logo, rebuilds the details panel and starts
 * preview playback, and then into UpdateButtonStates. The pair _currentChannel and
 * _currentChannelDescriptor records what is on screen, so repeated view updates for the same
 * selection do nothing. The preview player is created on activation and disposed on deactivation,
 * and _lastDirName carries the last logo folder between the logo dialog and automatic logo lookup.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections;
using System.IO;
using System.Windows.Forms;

using BraviVia.PMC.Settings.Controls;
using BraviVia.PMC.Settings.Channel.Favourites;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Teletext;
using BraviVia.PMC.Base.Player;
using Elreno.Spezi.Controls;
using OOF = BraviVia.OOF;

namespace BraviVia.PMC.Settings.Channel.Editor
{
	using Channel = BraviVia.PMC.Base.MediaItems.Channel;
	using MessageBox = BraviVia.PMC.Settings.Controls.MessageBox;

	/// <summary>
	/// Channel editor.
	/// </summary>
	public class EditorPanel : SettingsPanel
	{
		#region Member Variables.
		/// <summary>
		/// Set on the first OnActivated so that global initialization, default channel lists, tree
		/// population and translation run once; later activations only recreate the player.
		/// </summary>
		private bool						bInit	= false;
		private PageHeaderControl panelGeneral;
		private GalrozaPanel pclePanelChannelList;
		private GalrozaPanel pclePanelChannelInfo;
		private GalrozaIconButton pcleButtonStationLogo;
		private GalrozaButton pcleButtonAddChannel;
		private GalrozaButton pcleButtonRemoveChannel;
		private GalrozaButton pcleButtonEditChannel;
		private GalrozaButton pcleButtonPreview;
		private Elreno.Spezi.Controls.Frame.FrameControl frameControlPreview;
		private GalrozaPanel pclePanelChannelDetails;
		private ChannelTreeView listView20051;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Hosted inside frameControlPreview; it is null between OnDeactivated and the next
		/// OnActivated, which is why EditorPanel_Layout checks it before sizing it.
		/// </summary>
		private PlayerControl			_playerControl;
		private GalrozaButton pcleButtonChannelName;
		/// <summary>
		/// Seeded from the General.StationLogoPath property and replaced by the folder of each file
		/// picked in the logo dialog; AutoAssignStationLogo searches it first whenever it differs
		/// from that property.
		/// </summary>
		private string                   _lastDirName;
		/// <summary>
		/// Together with _currentChannelDescriptor, the pair last shown by UpdateChannelView; the
		/// preview button plays from these fields rather than from the tree selection.
		/// </summary>
		private Channel					_currentChannel;
		private IChannelDescriptor		_currentChannelDescriptor;
		#endregion

		public EditorPanel()
		{
			this.Name = "Channel.Editor";

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Content names are registered before the first UpdateChannels call in OnActivated
			// populates the tree.
			this.listView20051.Content.AddRange(new string[] {"All[alphabetic]", "AllAudio[alphabetic]", "AllVideo[alphabetic]", "AllDevices"});
			_lastDirName = Global.SM.GetProperty("General.StationLogoPath");
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				// Clean up for garbage collector
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		//
		// Overrides
		//
		#region IPanel
		public override void OnActivated()
		{
			base.OnActivated();

			// First activation only; the else branch below covers returning to the panel after
			// OnDeactivated.
			if(!bInit)
			{
				bInit	= true;

				// Runs before anything below reads channels or channel lists.
				BraviVia.PMC.Settings.Global.Initialize();

				FavouritesPanel.CreateDefaultChannellists(false);

				// Create player.
				_playerControl = new PlayerControl();
				_playerControl.Dock = DockStyle.Fill;
				// Docked to fill, so the player follows the frame's size when EditorPanel_Layout
				// resizes the frame.
				this.frameControlPreview.Controls.Add( _playerControl );

				// Populate channels.
				UpdateChannels();

				// Update current channel.
				ChannelTreeView.ChannelTreeNode node = this.listView20051.SelectedItem;
				// On first activation the cached pair is still null, so UpdateChannelView(null,
				// null) returns at once without touching the view.
				if(node == null)
				{
					UpdateChannelView(null, null);
				}
				else
				{
					UpdateChannelView(node.Channel, node.ChannelDescriptor);
				}

				// Update button states.
				UpdateButtonStates();

				// Runs last so translated captions replace the designer defaults.
				Translate();

			}
			else if(_playerControl == null)
			{
				// Recreate the player disposed on deactivation.
				_playerControl = new PlayerControl();
				// Reached on later activations after OnDeactivated disposed and nulled the player;
				// tree, captions and cached selection from earlier are kept.
				_playerControl.Dock = DockStyle.Fill;
				this.frameControlPreview.Controls.Add( _playerControl );
			}
		}

		/// <summary>
		/// Every caption is looked up under a key with the "Channel.Editor." prefix.
		/// </summary>
		private void Translate()
		{
			// General
			panelGeneral.Translate("Channel.Editor.");
			// Buttons
			this.pcleButtonAddChannel.Text = Global.Translated("Channel.Editor.pcleButtonAddChannel.Text");
			this.pcleButtonRemoveChannel.Text = Global.Translated("Channel.Editor.pcleButtonRemoveChannel.Text");
			this.pcleButtonPreview.Text = Global.Translated("Channel.Editor.pcleButtonPreview.Text");
			this.pcleButtonEditChannel.Text = Global.Translated("Channel.Editor.pcleButtonEditChannel.Text");
			// Channels
			this.pclePanelChannelList.Text = Global.Translated("Channel.Editor.pclePanelChannelList.Text");
			// Info
			this.pclePanelChannelInfo.Text = Global.Translated("Channel.Editor.pclePanelChannelInfo.Text");
			// Settings
			this.pclePanelChannelDetails.Text = Global.Translated("Channel.Editor.pclePanelChannelDetails.Text");

			// Name and logo captions start blank; they are filled from the selected channel by the
			// channel name handler, UpdateChannelView and UpdateStationLogo.
			this.pcleButtonChannelName.Text = "";
			this.pcleButtonStationLogo.Text = "";
		}

		/// <summary>
		/// Playback is stopped before the hosting control is disposed; the frame is then emptied so
		/// the next OnActivated can add a fresh player.
		/// </summary>
		public override void OnDeactivated()
		{
			PlayerProcess.Instance.CloseActivePlayer(); 
			PlayerProcess.Instance.PlayerAllocator = null;

			// Dispose player.
			if(_playerControl != null)
			{
				_playerControl.Dispose();
				_playerControl = null;
			}
			this.frameControlPreview.Controls.Clear();
			
			base.OnDeactivated();
		}
		#endregion

		#region Designer Code

		/// <summary>
		/// Positions and sizes set here are only initial: EditorPanel_Layout recomputes them on
		/// every layout pass. The edit button reuses the remove button's images and the preview
		/// button reuses the logo button's images.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(EditorPanel));
			this.panelGeneral = new BraviVia.PMC.Settings.Controls.PageHeaderControl();
			this.pclePanelChannelList = new Elreno.Spezi.Controls.GalrozaPanel();
			this.listView20051 = new BraviVia.PMC.Settings.Controls.ChannelTreeView();
			this.pcleButtonRemoveChannel = new Elreno.Spezi.Controls.GalrozaButton(this.components);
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
			this.pclePanelChannelList.Controls.Add(this.listView20051);
			this.pclePanelChannelList.Controls.Add(this.pcleButtonRemoveChannel);
			this.pclePanelChannelList.Controls.Add(this.pcleButtonAddChannel);
			this.pclePanelChannelList.GroupBoxCaption = "Channels";
			this.pclePanelChannelList.HasOutline = true;
			this.pclePanelChannelList.Location = new System.Drawing.Point(8, 80);
			this.pclePanelChannelList.Name = this.Name + "pclePanelChannelList";
			this.pclePanelChannelList.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.pclePanelChannelList.OutlineWidth = 1F;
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
			this.pcleButtonRemoveChannel.Size = new System.Drawing.Size(104, 29);
			this.pcleButtonRemoveChannel.TabIndex = 2;
			this.pcleButtonRemoveChannel.Text = "Remove";
			this.pcleButtonRemoveChannel.Click += new System.EventHandler(this.pcleButtonRemoveChannel_Click);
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
			this.pcleButtonAddChannel.Size = new System.Drawing.Size(104, 29);
			this.pcleButtonAddChannel.TabIndex = 1;
			this.pcleButtonAddChannel.Text = "New";
			this.pcleButtonAddChannel.Click += new System.EventHandler(this.pcleButtonAddChannel_Click);
			// 
			// pclePanelChannelInfo
			// 
			this.pclePanelChannelInfo.ControlID = "";
			this.pclePanelChannelInfo.Controls.Add(this.pcleButtonChannelName);
			this.pclePanelChannelInfo.Controls.Add(this.pcleButtonStationLogo);
			this.pclePanelChannelInfo.Controls.Add(this.pcleButtonPreview);
			this.pclePanelChannelInfo.Controls.Add(this.frameControlPreview);
			this.pclePanelChannelInfo.GroupBoxCaption = "Channel Info";
			this.pclePanelChannelInfo.HasOutline = true;
			this.pclePanelChannelInfo.Location = new System.Drawing.Point(328, 80);
			this.pclePanelChannelInfo.Name = this.Name + "pclePanelChannelInfo";
			this.pclePanelChannelInfo.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.pclePanelChannelInfo.OutlineWidth = 1F;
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
			this.pclePanelChannelDetails.Controls.Add(this.pcleButtonEditChannel);
			this.pclePanelChannelDetails.GroupBoxCaption = "Channel Settings";
			this.pclePanelChannelDetails.HasOutline = true;
			this.pclePanelChannelDetails.Location = new System.Drawing.Point(328, 312);
			this.pclePanelChannelDetails.Name = this.Name + "pclePanelChannelDetails";
			this.pclePanelChannelDetails.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.pclePanelChannelDetails.OutlineWidth = 1F;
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
			this.Controls.Add(this.pclePanelChannelDetails);
			this.Controls.Add(this.pclePanelChannelInfo);
			this.Controls.Add(this.pclePanelChannelList);
			this.Controls.Add(this.panelGeneral);
			this.Name = "Channel.Editor";
			this.Size = new System.Drawing.Size(616, 544);
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.EditorPanel_Layout);
			this.panelGeneral.ResumeLayout(false);
			this.pclePanelChannelList.ResumeLayout(false);
			this.pclePanelChannelInfo.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		#region Button callbacks
		/// <summary>
		/// Returns silently when nothing is selected. Picking the file the channel already uses
		/// changes nothing; otherwise the image is loaded before any channel field is touched, so a
		/// failed load leaves the channel unchanged and only shows a localized error.
		/// </summary>
		private void pcleButtonStationLogo_Click(object sender, System.EventArgs e)
		{
			ChannelTreeView.ChannelTreeNode node = this.listView20051.SelectedItem;
			if(node == null) return;
			Channel channel = node.Channel;
			if(channel == null) return;
			
			OpenFileDialog d = new OpenFileDialog();
			d.CheckFileExists = true;
			d.InitialDirectory = _lastDirName;
			d.Filter = Global.Translated("Channel.Editor.StationLogo.Filter");
			d.Multiselect = false;
			// The translated title is a format string receiving the channel name as its first
			// argument.
			d.Title = String.Format(Global.Translated("Channel.Editor.StationLogo.Title"), channel.Name);
			if(DialogResult.OK == d.ShowDialog(this))
			{
				string filename = d.FileName;
				// Remembered before loading, so the next dialog opens in this folder even if the
				// chosen file turns out not to be an image.
				_lastDirName = Path.GetDirectoryName(filename);
				try
				{
					if(channel.StationLogoFilename != filename)
					{
						// Image.FromFile throws on a missing or unreadable file; the throw skips
						// the assignments below and lands in the catch.
						Image image = GetStationLogo( filename );
						channel.StationLogoFilename	= filename;
						channel.StationLogoCache	= image;
						// Filename and cached image are persisted together, then shown on the logo
						// button.
						channel.Commit();
						UpdateStationLogo( image );
					}
				}
				catch
				{
					string message = String.Format(Global.Translated("Channel.Editor.StationLogo.LoadError"), channel.Name, filename);
					MessageBox.Show(this, message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error); 
				}
			}
		}

		/// <summary>
		/// The dialog rejects empty names through ChannelNameValidator and caps input at 30
		/// characters. The new name is looked up among channels of the same media type: finding the
		/// selected channel itself does nothing, finding another channel offers a merge and never
		/// renames, and finding none renames, guesses a logo if none is set, commits and refreshes
		/// the view.
		/// </summary>
		private void pcleButtonChannelName_Click(object sender, System.EventArgs e)
		{
			ChannelTreeView.ChannelTreeNode node = this.listView20051.SelectedItem;
			if(node == null) return;
			Channel channel = node.Channel;
			if(channel == null)	return;

			TextInputBox dlg = new TextInputBox();
			dlg.Text				= Global.Translated("Channel.Editor.ChannelName.Title");
			dlg.Message				= Global.Translated("Channel.Editor.ChannelName.Message");
			dlg.OKText				= Global.Translated("Channel.Editor.ChannelName.OK");
			dlg.CancelText			= Global.Translated("Channel.Editor.ChannelName.Cancel");
			dlg.Validator			= new TextInputBoxValidatorMethod(ChannelNameValidator);
			dlg.Value				= channel.Name;
			dlg.ValueMaximumLength	= 30;
			dlg.SelectText();

			if(DialogResult.OK == dlg.ShowDialog(this))
			{
				Channel tmp = GetExistingChannel(dlg.Value, channel.MediaType);
				// An unchanged name normally finds the selected channel itself, so nothing
				// happens.
				if(tmp != channel)
				{
					if(tmp != null)
					{
						String message	= String.Format(Global.Translated("Channel.Editor.MergeChannel.Message"), node.Channel.Name);
						String title	= Global.Translated("Channel.Editor.MergeChannel.Title");
						DialogResult dr	= MessageBox.Show(this, message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
						// OK is accepted alongside Yes, as in the remove handler.
						if((dr == DialogResult.Yes) || (dr == DialogResult.OK))
						{
							// Merge is called on the existing channel with the selected one as its
							// argument, and the tree is rebuilt to show the result.
							tmp.Merge(channel);
							UpdateChannels();
						}
						return;
					}
					channel.Name = dlg.Value;
					if((channel.StationLogoFilename == null) || (channel.StationLogoFilename == ""))
					{
						AutoAssignStationLogo(channel);
					}
					channel.Commit();
					// The cached pair already equals this channel, so UpdateChannelView returns
					// early; that is why the name caption and logo are set explicitly on the next
					// two lines.
					UpdateChannelView(node.Channel, node.ChannelDescriptor);
					this.pcleButtonChannelName.Text	= channel.Name;
					UpdateStationLogo(GetStationLogo(channel));
				}
			}
		}
		/// <summary>
		/// Only null or empty input is rejected; a whitespace-only name such as " " passes.
		/// </summary>
		public bool ChannelNameValidator(string value)
		{
			if(value == null || value == String.Empty)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Matches on Name and on the media type stored as its enum name; when several channels
		/// match, only the first result is returned.
		/// </summary>
		Channel GetExistingChannel(string name, MediaItemType mediaType)
		{
			OOF.IQuery query = new OOF.Query(typeof(Channel));
			query.And(new OOF.QueryExpressionEqual("Name", name));
			query.And(new OOF.QueryExpressionEqual("MediaItemType", mediaType.ToString()));
			OOF.IQueryResult qr = query.Execute();
			if(qr != null && qr.Count > 0)
			{
				return qr.Items[0] as Channel;
			}
			return null;
		}

		/// <summary>
		/// A selector dialog chooses a descriptor editor and a channel name; the editor creates a
		/// new descriptor, and its form, if the factory produces one, is shown modally, where
		/// Cancel abandons everything. When no form is produced the descriptor is committed without
		/// user editing. The descriptor is then attached to an existing channel with the same name
		/// and media type, or to a newly created one.
		/// </summary>
		void pcleButtonAddChannel_Click(object sender, System.EventArgs e)
		{
			ChannelDescriptorEditorSelector selector = new ChannelDescriptorEditorSelector();
			if(DialogResult.OK != selector.ShowDialog(this))
			{
				return;
			}

			selector.Editor.ChannelDescriptor	= selector.Editor.Create();

			Form dlg = UIComponentFactory.CreateControl(selector.Editor) as Form;
			if(dlg != null)
			{
				// Playback stops before the editor form opens, as in the edit handler.
				PlayerProcess.Instance.CloseActivePlayer();
				if(DialogResult.Cancel == dlg.ShowDialog(this))
				{
					return;
				}
			}

			selector.Editor.Commit();
			// The name from the selector is applied after the editor commits.
			selector.Editor.ChannelDescriptor.Name = selector.ChannelName;

			// An existing channel of the same name and media type receives the new descriptor
			// instead of a second channel being created.
			Channel channel = GetExistingChannel(selector.Editor.ChannelDescriptor.Name, selector.Editor.ChannelDescriptor.MediaType);
			if(channel == null)
			{
				channel = new Channel();
				channel.Name		= selector.ChannelName;
				channel.MediaType	= selector.Editor.ChannelDescriptor.MediaType;
				channel.Create();
			}
			channel.AddChannelDescriptor(selector.Editor.ChannelDescriptor);
			channel.Commit();

			// Runs for both new and existing channels, followed by a tree rebuild and selection of
			// the channel.
			AddChannelToFavourites(channel);

			UpdateChannels();
			Select(channel);
		}
		
		/// <summary>
		/// Video channels go into the lists named MyVideoFavourites and AllVideo; audio channels go
		/// into AllAudio, into MyAudioFavourites if any descriptor is not a URLChannelDescriptor,
		/// and into MyAudioStreamingFavourites if any is. Example: an audio channel with one URL
		/// descriptor and one other descriptor sets both flags and lands in all three audio lists.
		/// Channels of other media types are added nowhere.
		/// </summary>
		void AddChannelToFavourites(Channel channel)
		{
			OOF.IQueryResult channelLists = Global.GetChannelLists();
			if(channelLists == null || channelLists.Count == 0)
			{
				return;
			}

			bool audio		= false;
			bool streaming	= false;

			// Flags are computed over every descriptor of the channel, not only the one just
			// added.
			if(channel.MediaType == MediaItemType.Audio)
			{
				foreach(IChannelDescriptor descriptor in channel.ChannelDescriptors)
				{
					if(descriptor is URLChannelDescriptor)
					{
						streaming	= true;
					}
					else
					{
						audio		= true;
					}
				}
			}

			foreach(ChannelList channelList in channelLists)
			{
				if(channel.MediaType == MediaItemType.Video)
				{
					if(channelList.Name == "MyVideoFavourites")
					{
                        channelList.Add(channel);
					}
					if(channelList.Name == "AllVideo")
					{
                        channelList.Add(channel);
					}
				}
				else if(channel.MediaType == MediaItemType.Audio)
				{
					if(channelList.Name == "AllAudio")
					{
                        channelList.Add(channel);
					}
					if(channelList.Name == "MyAudioFavourites")
					{
						if(audio)
						{
                            channelList.Add(channel);
						}
					}
					if(channelList.Name == "MyAudioStreamingFavourites")
					{
						if(streaming)
						{
                            channelList.Add(channel);
						}
					}

				}
				// Every list is committed, whether or not it was changed.
				channelList.Commit();
			}
		}		

		/// <summary>
		/// Asks for confirmation with No as the default. On a descriptor node only a descriptor
		/// implementing IPersistentObject is removed from its channel and deleted; on a channel
		/// node the whole channel is deleted. The tree and buttons are refreshed afterwards.
		/// </summary>
		private void pcleButtonRemoveChannel_Click(object sender, System.EventArgs e)
		{
			ChannelTreeView.ChannelTreeNode node = this.listView20051.SelectedItem;
			if(node != null)
			{
				string msg	= String.Format(Global.Translated("Channel.Editor.RemoveChannel.Message"), node.Channel.Name);
				string ttl	= Global.Translated("Channel.Editor.RemoveChannel.Title");
				DialogResult dr = MessageBox.Show(this, msg, ttl, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
				if((dr == DialogResult.Yes) || (dr == DialogResult.OK))
				{
					// Remove channel.
					if(node.ChannelDescriptor != null)
					{
						// User desires to delete only a descriptor.
						OOF.IPersistentObject persistentObject	= node.ChannelDescriptor as OOF.IPersistentObject;
						if(persistentObject == null)
						{
							// A non-persistent descriptor ends the handler here, before the tree
							// refresh.
							return;
						}
						node.Channel.RemoveChannelDescriptor(node.ChannelDescriptor);
						persistentObject.Delete();
						persistentObject.Commit();
					}
					else
					{
						node.Channel.Delete();
						node.Channel.Commit();
					}

					// Update treeview.
					UpdateChannels();
					UpdateButtonStates();
				}
			}
		}

		/// <summary>
		/// Returns the first plugin editor, in FindComponents order, whose CanAccept returns true;
		/// null for a null descriptor or when no editor matches.
		/// </summary>
		private IChannelDescriptorEditor GetEditor(IChannelDescriptor channelDescriptor)
		{
			if(channelDescriptor == null)
			{
				return null;
			}

			ArrayList components = PluginManager.Instance.FindComponents(typeof(IChannelDescriptorEditor));
			if(components != null && components.Count > 0)
			{
				foreach(IChannelDescriptorEditor component in components)
				{
					if(component.CanAccept(channelDescriptor))
					{
						return component;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the channel descriptor of the selected node.
		/// </summary>
		/// <remarks>
		/// If the selected node contains only a channel and no channel descriptor, the first
		/// channel descriptor is returned. If there's more than one channel descriptor in
		/// the channel, it returns null.
		/// </remarks>
		/// <param name="selectedNode"></param>
		/// <returns></returns>
		private IChannelDescriptor GetChannelDescriptorForEditing(ChannelTreeView.ChannelTreeNode selectedNode)
		{
			if(selectedNode == null) return null;
			Channel channel = selectedNode.Channel;
			IChannelDescriptor channelDescriptor	= selectedNode.ChannelDescriptor;
			// Example: a channel node with two descriptors and none selected yields null, which
			// disables the edit button.
			if(channel != null && channelDescriptor == null && channel.ChannelDescriptors.Count == 1)
			{
				channelDescriptor = channel.ChannelDescriptors[0] as IChannelDescriptor;
			}
			return channelDescriptor;
		}

		/// <summary>
		/// Every failed step (no node, no single descriptor, no editor, no form) returns silently.
		/// The editor receives the descriptor only after its form exists; Cancel discards changes,
		/// otherwise the editor commits and the descriptor is committed too when it is an
		/// ITransactionObject. Tree and view are not refreshed here.
		/// </summary>
		private void pcleButtonEditChannel_Click(object sender, System.EventArgs e)
		{
			ChannelTreeView.ChannelTreeNode node = this.listView20051.SelectedItem;
			if(node == null) return;
			
			IChannelDescriptor channelDescriptor = GetChannelDescriptorForEditing(node);
			if(channelDescriptor == null)
			{
				return;
			}

			IChannelDescriptorEditor editor = GetEditor(channelDescriptor);
			if(editor == null)
			{
				return;
			}

			Form editorForm = UIComponentFactory.CreateControl(editor) as Form;
			if(editorForm == null)
			{
				return;
			}
			PlayerProcess.Instance.CloseActivePlayer();
			editor.ChannelDescriptor = channelDescriptor;
			if(DialogResult.Cancel == editorForm.ShowDialog(this))
			{
				return;
			}
			editor.Commit();
			if(channelDescriptor is OOF.ITransactionObject)
			{
				(channelDescriptor as OOF.ITransactionObject).Commit();
			}
		}
		#endregion

		#region Preview
		/// <summary>
		/// The selected descriptor is tried first; when there is none or Play fails, the whole
		/// channel is played instead. UpdateChannelView also calls this with null arguments, which
		/// are ignored.
		/// </summary>
		private void pcleButtonPreview_Click(object sender, System.EventArgs e)
		{
			bool played	= false;

			if(_currentChannelDescriptor != null)
			{
				played = Play(_currentChannelDescriptor);
			}
			if(!played)
			{
				played = Play(_currentChannel);
			}
		}

		/// <summary>
		/// w and h are half the client size after 30 pixels of margins; for the designer size 616
		/// by 544, w = 293 and h = 257. The channel list takes the left column to the bottom, the
		/// info panel is w by h at the top right, and the details panel fills the right column
		/// below it down to the list's bottom.
		/// </summary>
		private void EditorPanel_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			this.panelGeneral.Location	= new Point(0, 0);
			this.panelGeneral.Size		= new Size(this.ClientSize.Width, this.panelGeneral.Height);

			// Width
			int w = (this.ClientSize.Width - 30) / 2;
			int h = (this.ClientSize.Height - 30) / 2;

			// Channel List 
			this.pclePanelChannelList.Location	= new Point(10, this.panelGeneral.Bottom + 10);
			this.pclePanelChannelList.Size		= new Size(w, this.ClientSize.Height - this.pclePanelChannelList.Top);

			// TreeView
			this.listView20051.Location	= new Point(10, 20);
			// Leaves 40 pixels plus one button height under the tree for the New and Remove row.
			this.listView20051.Size		= new Size(this.pclePanelChannelList.Width - 20, this.pclePanelChannelList.Height - 40 - pcleButtonAddChannel.Height);

			// +/- buttons
			this.pcleButtonAddChannel.Location		= new Point((this.pclePanelChannelList.Width / 2) - 5 - this.pcleButtonAddChannel.Width, this.listView20051.Bottom + 10);
			this.pcleButtonRemoveChannel.Location	= new Point((this.pclePanelChannelList.Width / 2) + 5, this.listView20051.Bottom + 10);

			// Preview
			this.pclePanelChannelInfo.Location	= new Point(this.pclePanelChannelList.Right + 10, this.panelGeneral.Bottom + 10);
			this.pclePanelChannelInfo.Size		= new Size(w, h);

			// Station logo
			this.pcleButtonStationLogo.Location	= new Point(10, 18);

			// Channel name
			this.pcleButtonChannelName.Location	= new Point(this.pclePanelChannelInfo.Width - 4 - this.pcleButtonChannelName.Width, this.pcleButtonStationLogo.Top + (this.pcleButtonStationLogo.Height - this.pcleButtonChannelName.Height) / 2);
			this.pcleButtonChannelName.Size		= new Size(this.pcleButtonChannelName.Width, this.pcleButtonStationLogo.Height);

			// Frame control
			int fh	= this.pclePanelChannelInfo.Height - this.pcleButtonStationLogo.Bottom - 8;
			int fw	= this.pclePanelChannelInfo.Width - 20;
			this.frameControlPreview.Location		= new Point((this.pclePanelChannelInfo.Width - fw) / 2, this.pcleButtonStationLogo.Bottom + 1);
			this.frameControlPreview.Size			= new Size(fw + 2, fh);
			if(_playerControl != null)
			{
				_playerControl.Location	= new Point(0, 0);
				_playerControl.Size		= new Size(this.frameControlPreview.Width, this.frameControlPreview.Height);
			}

			// Settings panel
			this.pclePanelChannelDetails.Location	= new Point(this.pclePanelChannelList.Right + 10, this.pclePanelChannelInfo.Bottom + 10);
			this.pclePanelChannelDetails.Size		= new Size(w, this.pclePanelChannelList.Bottom - this.pclePanelChannelDetails.Top);
			this.pcleButtonEditChannel.Location		= new Point(this.pclePanelChannelDetails.Width - 10 - this.pcleButtonEditChannel.Width, this.pclePanelChannelDetails.Height - 10 - this.pcleButtonEditChannel.Height);
			// The descriptor control added by UpdateDetailsPanel is stretched to fill the area
			// above the edit button.
			if(this.pclePanelChannelDetails.Controls.Count > 0)
			{
				foreach(Control control in this.pclePanelChannelDetails.Controls)
				{
					if(control != this.pcleButtonEditChannel)
					{
						control.Location	= new Point(10, 20);
						control.Size		= new Size(this.pclePanelChannelDetails.Width - 20, this.pcleButtonEditChannel.Top - 10 - control.Top);
					}
				}
			}
		}

		#endregion

		#region Consistency / access methods
		/// <summary>
		/// Updates the button states.
		/// </summary>
		private void UpdateButtonStates()
		{
			// The preview button is always hidden and enabled only for active channels. Remove is
			// enabled for an inactive channel, for a persistent descriptor whose State is not
			// StateNone, or otherwise when every descriptor of the channel is an
			// IPersistentObject. A descriptor node with a non-persistent descriptor falls into
			// that last branch.
			ChannelTreeView.ChannelTreeNode node = this.listView20051.SelectedItem;

			this.pcleButtonPreview.Visible	= false;
			bool p		= false;
			bool remove	= false;

			if(node != null)
			{
				p	= true;

				if(!node.Channel.Active)
				{
					// Inactive channel
					remove	= true;
					p		= false;
				}
				else if(node.ChannelDescriptor != null  && node.ChannelDescriptor is OOF.IPersistentObject)
				{
					// Currently selected channel descriptor can be deleted
					if((node.ChannelDescriptor as OOF.IPersistentObject).State != OOF.ObjectState.StateNone)
					{
						remove = true;
					}
				}
				else
				{
					// Currently selected channel can be deleted if all channel descriptors are deletable.
					remove	= true;
					// A channel with no descriptors leaves remove true.
					foreach(object obj in node.Channel.ChannelDescriptors)
					{
						if(!(obj is OOF.IPersistentObject))
						{
							// Cannot delete channel, since one subordinate channel descriptor
							// cannot be deleted.
							remove = false;
							break;
						}
					}
				}
			}

			this.pcleButtonAddChannel.Enabled		= true;
			this.pcleButtonRemoveChannel.Enabled	= remove;
			this.pcleButtonPreview.Enabled			= p;
			this.pcleButtonStationLogo.Enabled		= node != null;
			this.pcleButtonChannelName.Enabled		= node != null;
			// Uses the same descriptor resolution and editor lookup as the edit handler, so the
			// button is enabled exactly when that handler would find an editor.
			this.pcleButtonEditChannel.Enabled		= GetEditor(GetChannelDescriptorForEditing(node)) != null;
		}

		/// <summary>
		/// Updates the channel view (channel list).
		/// </summary>
		private void UpdateChannels()
		{
			this.listView20051.UpdateChannels();
		}

		/// <summary>
		/// Callback invoked when user selects a new channel.
		/// </summary>
		private void listView20051_SelectedItemChanged(object sender, System.EventArgs e)
		{
			// A cleared selection is passed on as a null pair, so the view empties.
			ChannelTreeView.ChannelTreeNode node = this.listView20051.SelectedItem;
			if(node != null)
			{
				UpdateChannelView(node.Channel, node.ChannelDescriptor);
			}
			else
			{
				UpdateChannelView(null, null);
			}
			UpdateButtonStates();
		}

		/// <summary>
		/// Selects the specified channel in the tree view
		/// </summary>
		private void Select(Channel channel)
		{
			// If no node holds the channel, SelectedNode is set to null.
			TreeNode node = GetNode(this.listView20051.Nodes, channel);
			this.listView20051.SelectedNode	= node;
		}

		/// <summary>
		/// Returns the treeview node for the specified channel.
		/// </summary>
		private TreeNode GetNode(TreeNodeCollection nodes, Channel channel)
		{
			// Depth-first: each node is tested before its children, channels are compared by
			// reference, and the first match wins.
			foreach(TreeNode node in nodes)
			{
				if(node is ChannelTreeView.ChannelTreeNode && (node as ChannelTreeView.ChannelTreeNode).Channel == channel)
				{
					return node;
				}

				TreeNode match	= GetNode(node.Nodes, channel);
				if(match != null)
				{
					return match;
				}
			}
			return null;
		}

		#endregion

		#region Channel Viewer UI

		/// <summary>
		/// Updates the selected channel or channel descriptor details.
		/// </summary>
		/// <param name="channel">Channel which's descriptors will be displayed. If a descriptor is specified, it will be selected in end result.</param>
		/// <param name="channelDescriptor">Optionally specified channel descriptor to view.</param>
		private void UpdateChannelView(Channel channel, IChannelDescriptor channelDescriptor)
		{
			// Skipping an unchanged pair avoids restarting playback; callers that changed the
			// shown channel must refresh name and logo themselves.
			if(_currentChannel == channel && _currentChannelDescriptor == channelDescriptor)
			{
				return;
			}

			// Current playback stops before switching; the new selection is played at the end of
			// this method.
			PlayerProcess.Instance.CloseActivePlayer();

			// Set current channel.
			_currentChannel				= channel;
			_currentChannelDescriptor	= channelDescriptor;

			if(channel == null)
			{
				this.pcleButtonChannelName.Text				= "";
				pcleButtonStationLogo.Enabled				= false;
				this.pcleButtonStationLogo.Text				= "";
				PlayerProcess.Instance.CloseActivePlayer();
				this.pcleButtonPreview.Text					= Global.Translated("Channel.Editor.pcleButtonPreview.Text");
			}
			else
			{
				// Set station logo.
				if((channel.StationLogoFilename == null) || (channel.StationLogoFilename == ""))
				{
					// The guessed logo is committed immediately, so merely viewing a channel
					// without a logo can store one.
					AutoAssignStationLogo(channel);
					channel.Commit();
				}
				// Audio channels use the "Listen" caption, everything else the preview caption.
				this.pcleButtonPreview.Text = (channel.MediaType == MediaItemType.Audio) ? Global.Translated("Channel.Editor.pcleButtonListen.Text") : Global.Translated("Channel.Editor.pcleButtonPreview.Text");
				this.pcleButtonChannelName.Text				= channel.Name;
			}

			// Update details panel.
			UpdateDetailsPanel(channel, channelDescriptor);

			// Update preview.
			UpdateStationLogo(GetStationLogo(channel));
			// The wait cursor stays while the automatic preview starts for the new selection.
			Cursor.Current	= Cursors.WaitCursor;
			pcleButtonPreview_Click(null, null);
		}

		/// <summary>
		/// Updates the channel details for the specified channel or channel descriptor.
		/// </summary>
		/// <param name="channel">Channel which's channel descriptor detailss will be displayed. If a descriptor is specified, it will be selected in end result.</param>
		/// <param name="channelDescriptor">Optionally specified channel descriptor to view.</param>
		private void UpdateDetailsPanel(Channel channel, IChannelDescriptor channelDescriptor)
		{
			// Remove all controls except button.
			int i = 0;
			// The index advances only past the kept edit button, because RemoveAt shifts the later
			// controls down.
			while(i < this.pclePanelChannelDetails.Controls.Count)
			{
				if(this.pclePanelChannelDetails.Controls[i] != this.pcleButtonEditChannel)
				{
					this.pclePanelChannelDetails.Controls.RemoveAt(i);
				}
				else
				{
					i++;
				}
			}

			// Same rule as GetChannelDescriptorForEditing: a channel with exactly one descriptor
			// shows that descriptor's details.
			if(channel != null && channelDescriptor == null && channel.ChannelDescriptors.Count == 1)
			{
				channelDescriptor = channel.ChannelDescriptors[0] as IChannelDescriptor;
			}

			if(channelDescriptor != null)
			{
				// When the factory returns no control, the panel keeps only the edit button;
				// otherwise the initial size is later replaced by EditorPanel_Layout.
				Control control = UIComponentFactory.CreateControl(channelDescriptor);
				if(control != null)
				{
					control.Location	= new Point(10, 20);
					control.Size		= new Size(pclePanelChannelDetails.Width - 20, pclePanelChannelDetails.Height - 30);
					pclePanelChannelDetails.Controls.Add(control);
				}
			}
		}

		/// <summary>
		/// Plays the specified object (using the player process).
		/// </summary>
		/// <param name="obj">An object that the player process can play.</param>
		/// <returns>True if the object was played, false if not.</returns>
		private bool Play(object obj)
		{
			// Any exception from either call is swallowed and reported as false, which lets the
			// preview handler fall back to the whole channel.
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

		/// <summary>
		/// Callback invoked when the user modifies the name textbox.
		/// </summary>
		private void pcleButtonChannelName_TextChanged(object sender, System.EventArgs e)
		{
			// Writes the button text into the current channel's name without committing it.
			if(_currentChannel != null)
			{
				_currentChannel.Name	= this.pcleButtonChannelName.Text;
			}
		}

		/// <summary>
		/// Updates the channel alias UI.
		/// </summary>
		private void UpdateChannelAliases()
		{
		}

		/// <summary>
		/// Returns the station logo for the specified channel.
		/// </summary>
		/// <param name="channel">Channel that the station logo is needed for.</param>
		/// <returns>A channel logo image, or null if the channel doesn't exist or no station logo is specified.</returns>
		private Image GetStationLogo(Channel channel)
		{
			// Loads the logo lazily into StationLogoCache; a failed load leaves the cache null, so
			// the next call tries the file again. A cached value that is not an Image is returned
			// as null.
			if(channel == null)
			{
				return null;
			}

			if((channel.StationLogoCache == null) && (channel.StationLogoFilename != null))
			{
				try
				{
					channel.StationLogoCache	= GetStationLogo( channel.StationLogoFilename );
				}
				catch
				{
					// Station logo cannot be loaded.
				}
			}
			return channel.StationLogoCache as Image;
		}

		/// <summary>
		/// Relative paths are resolved against Application.StartupPath, e.g. logos\a.png becomes
		/// StartupPath\logos\a.png; Image.FromFile throws for missing or invalid files and keeps
		/// the file open while the image is alive.
		/// </summary>
		private Image GetStationLogo(string filename)
		{
			if(!Path.IsPathRooted( filename ) )
			{
				filename = Path.Combine(Application.StartupPath, filename);
			}
			return Image.FromFile(filename);
		}

		/// <summary>
		/// Updates the pcleButtonStationLogo Image.
		/// </summary>
		private void UpdateStationLogo(Image image)
		{
			// With no image the caption "..." shows that no logo is set.
			if(image == null)
			{
				this.pcleButtonStationLogo.Text	= "...";
				this.pcleButtonStationLogo.Image	= null;
				return;
			}
			this.pcleButtonStationLogo.Text			= "";
			this.pcleButtonStationLogo.Image			= image;
		}
		#endregion

		#region Station logo guessing
		/// <summary>
		/// Only sets StationLogoFilename when a file is found and never commits; callers commit.
		/// The last dialog folder is searched first when it differs from the configured logo
		/// folder.
		/// </summary>
		private void AutoAssignStationLogo(Channel channel)
		{
			string dir				= Global.SM.GetProperty("General.StationLogoPath");
			string station_logo_file = null;
			if(_lastDirName != dir)
			{
				station_logo_file = GetStationLogoFilename(channel.Name, _lastDirName);
			}
			if(station_logo_file == null)
			{
				station_logo_file = GetStationLogoFilename(channel.Name, dir);
			}
			if(station_logo_file != null)
			{
				channel.StationLogoFilename = station_logo_file;
			}
		}

		/// <summary>
		/// Tries three patterns with any extension: the name as is, with spaces removed, and with
		/// spaces replaced by underscores; for "Radio One" that is "Radio One.*", "RadioOne.*",
		/// "Radio_One.*". The first file Directory.GetFiles returns wins, and a missing folder or
		/// invalid name yields null.
		/// </summary>
		private string GetStationLogoFilename(string name, string dir)
		{
			try
			{
				string[] station_logos = Directory.GetFiles(dir, name + ".*");
				if(station_logos.Length > 0)
				{
					return station_logos[0];
				}
				station_logos = Directory.GetFiles(dir, name.Replace(" ", "") + ".*");
				if(station_logos.Length > 0)
				{
					return station_logos[0];
				}
				station_logos = Directory.GetFiles(dir, name.Replace(" ", "_") + ".*");
				if(station_logos.Length > 0)
				{
					return station_logos[0];
				}
			}
			catch
			{
			}
			return null;
		}
		#endregion
	}
}

/*
 * Lets the user join and split channels using two tree views: the left lists all channels, channel
 * lists, devices and inactive channels, and the right shows channels with their descriptors. Join
 * merges the left selection into the channel of the right selection, and Split moves one
 * descriptor out into a new channel. After either action, both trees reload and the button states
 * are recomputed; a change of selection in either tree also recomputes them. Activation
 * initializes Global before the trees first load. The layout handler recalculates every position
 * on each layout pass, so the designer coordinates only apply until the first layout.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.MediaItems.Queries;
using BraviVia.PMC.Settings.Controls;
using BraviVia.PMC.Settings.Base.Controls;

namespace BraviVia.PMC.Settings.Channel.Matching
{
	using Channel = BraviVia.PMC.Base.MediaItems.Channel;
	/// <summary>
	/// Settings panel for channel matching
	/// </summary>
	public class MatchingPanel : SettingsPanel
	{
		private PageHeaderControl panelGeneral;
		private Elreno.Spezi.Controls.GalrozaPanel pclePanel1;
		private Elreno.Spezi.Controls.GalrozaButton pcleButtonJoin;
		private Elreno.Spezi.Controls.GalrozaButton pcleButtonSplit;
		private Elreno.Spezi.Controls.GalrozaPanel pclePanel2;
		private Elreno.Spezi.Controls.GalrozaPanel pclePanel3;
		private ChannelTreeView destList;
		private ChannelTreeView sourceList;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Constructor
		/// </summary>
		public MatchingPanel()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Designer components are released only on explicit disposal, but the base class is
			// disposed on both paths.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region ISettingsImpl Implementation
		public override void OnActivated()
		{
			base.OnActivated();

			// Global is initialized on every activation, ahead of the tree reload that follows.
			Global.Initialize();
			UpdateChannels();
			UpdateButtonStates();
			Translate();
		}
		#endregion

		#region Translation
		/// <summary>
		/// Translate the control
		/// </summary>
		private void Translate()
		{
			panelGeneral.Translate("Channel.Favourites.");
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(MatchingPanel));
            this.panelGeneral = new PageHeaderControl();
            this.pclePanel1 = new Elreno.Spezi.Controls.GalrozaPanel();
            this.pcleButtonSplit = new Elreno.Spezi.Controls.GalrozaButton(this.components);
            this.pcleButtonJoin = new Elreno.Spezi.Controls.GalrozaButton(this.components);
            this.destList = new BraviVia.PMC.Settings.Controls.ChannelTreeView();
            this.sourceList = new BraviVia.PMC.Settings.Controls.ChannelTreeView();
            this.pclePanel2 = new Elreno.Spezi.Controls.GalrozaPanel();
            this.pclePanel3 = new Elreno.Spezi.Controls.GalrozaPanel();
            this.panelGeneral.SuspendLayout();
            this.pclePanel1.SuspendLayout();
            this.pclePanel2.SuspendLayout();
            this.pclePanel3.SuspendLayout();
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
            // pclePanel1
            // 
            this.pclePanel1.ControlID = "";
            this.pclePanel1.Controls.Add(this.pclePanel3);
            this.pclePanel1.Controls.Add(this.pclePanel2);
            this.pclePanel1.Controls.Add(this.pcleButtonSplit);
            this.pclePanel1.Controls.Add(this.pcleButtonJoin);
            this.pclePanel1.GroupBoxCaption = "";
            this.pclePanel1.Location = new System.Drawing.Point(24, 88);
            this.pclePanel1.Name = "pclePanel1";
            this.pclePanel1.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
            this.pclePanel1.OutlineWidth = 1F;
            this.pclePanel1.RescaleMode = false;
            this.pclePanel1.Size = new System.Drawing.Size(520, 320);
            this.pclePanel1.TabIndex = 5;
            this.pclePanel1.Transparency = 1;
            // 
            // pcleButtonSplit
            // 
            this.pcleButtonSplit.BackColor = System.Drawing.Color.Transparent;
            this.pcleButtonSplit.ClickSound = "";
            this.pcleButtonSplit.ControlID = null;
            this.pcleButtonSplit.DoubleBuffer = false;
            this.pcleButtonSplit.GotFocusSound = "";
            this.pcleButtonSplit.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleButtonSplit.ImageDisabled")));
            this.pcleButtonSplit.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleButtonSplit.ImageDown")));
            this.pcleButtonSplit.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleButtonSplit.ImageMouseOver")));
            this.pcleButtonSplit.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleButtonSplit.ImageNormal")));
            this.pcleButtonSplit.ImageStretch = true;
            this.pcleButtonSplit.Location = new System.Drawing.Point(240, 168);
            this.pcleButtonSplit.LostFocusSound = "";
            this.pcleButtonSplit.Name = "pcleButtonSplit";
            this.pcleButtonSplit.Size = new System.Drawing.Size(64, 29);
            this.pcleButtonSplit.TabIndex = 3;
            this.pcleButtonSplit.Text = "Split";
            this.pcleButtonSplit.Click += new System.EventHandler(this.pcleButtonSplit_Click);
            // 
            // pcleButtonJoin
            // 
            this.pcleButtonJoin.BackColor = System.Drawing.Color.Transparent;
            this.pcleButtonJoin.ClickSound = "";
            this.pcleButtonJoin.ControlID = null;
            this.pcleButtonJoin.DoubleBuffer = false;
            this.pcleButtonJoin.GotFocusSound = "";
            this.pcleButtonJoin.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleButtonJoin.ImageDisabled")));
            this.pcleButtonJoin.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleButtonJoin.ImageDown")));
            this.pcleButtonJoin.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleButtonJoin.ImageMouseOver")));
            this.pcleButtonJoin.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleButtonJoin.ImageNormal")));
            this.pcleButtonJoin.ImageStretch = true;
            this.pcleButtonJoin.Location = new System.Drawing.Point(232, 120);
            this.pcleButtonJoin.LostFocusSound = "";
            this.pcleButtonJoin.Name = "pcleButtonJoin";
            this.pcleButtonJoin.Size = new System.Drawing.Size(64, 29);
            this.pcleButtonJoin.TabIndex = 2;
            this.pcleButtonJoin.Text = "Join";
            this.pcleButtonJoin.Click += new System.EventHandler(this.pcleButtonJoin_Click);
            // 
            // destList
            // 
            this.destList.Content.AddRange(new object[] {
                                                            "AllDetails"});
            this.destList.Location = new System.Drawing.Point(16, 16);
            this.destList.Name = "destList";
            this.destList.Size = new System.Drawing.Size(128, 104);
            this.destList.TabIndex = 1;
            this.destList.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.destList_AfterSelect);
            // 
            // sourceList
            // 
            this.sourceList.Content.AddRange(new object[] {
                                                              "All",
                                                              "AllChannelLists",
                                                              "AllDevices",
                                                              "AllInactive"});
            this.sourceList.Location = new System.Drawing.Point(16, 24);
            this.sourceList.Name = "sourceList";
            this.sourceList.TabIndex = 0;
            this.sourceList.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.sourceList_AfterSelect);
            // 
            // pclePanel2
            // 
            this.pclePanel2.ControlID = "";
            this.pclePanel2.Controls.Add(this.sourceList);
            this.pclePanel2.GroupBoxCaption = "Available Channels and Devices";
            this.pclePanel2.HasOutline = true;
            this.pclePanel2.Location = new System.Drawing.Point(16, 16);
            this.pclePanel2.Name = "pclePanel2";
            this.pclePanel2.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
            this.pclePanel2.OutlineWidth = 1F;
            this.pclePanel2.RescaleMode = false;
            this.pclePanel2.Size = new System.Drawing.Size(176, 200);
            this.pclePanel2.TabIndex = 4;
            this.pclePanel2.Text = "Available Channels and Devices";
            this.pclePanel2.Transparency = 1;
            // 
            // pclePanel3
            // 
            this.pclePanel3.ControlID = "";
            this.pclePanel3.Controls.Add(this.destList);
            this.pclePanel3.GroupBoxCaption = "Channels";
            this.pclePanel3.HasOutline = true;
            this.pclePanel3.Location = new System.Drawing.Point(304, 24);
            this.pclePanel3.Name = "pclePanel3";
            this.pclePanel3.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
            this.pclePanel3.OutlineWidth = 1F;
            this.pclePanel3.RescaleMode = false;
            this.pclePanel3.Size = new System.Drawing.Size(200, 128);
            this.pclePanel3.TabIndex = 5;
            this.pclePanel3.Text = "Channels";
            this.pclePanel3.Transparency = 1;
            // 
            // MatchingPanel
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
            this.Controls.Add(this.pclePanel1);
            this.Controls.Add(this.panelGeneral);
            this.Font = new System.Drawing.Font("Arial", 9.75F);
            this.Name = "MatchingPanel";
            this.Size = new System.Drawing.Size(616, 424);
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.MatchingPanel_Layout);
            this.panelGeneral.ResumeLayout(false);
            this.pclePanel1.ResumeLayout(false);
            this.pclePanel2.ResumeLayout(false);
            this.pclePanel3.ResumeLayout(false);
            this.ResumeLayout(false);

        }

		private void MatchingPanel_Layout(object sender, LayoutEventArgs e)
		{
			// With zero, the header and main panel fill the client area edge to edge; a positive
			// value insets both by that amount.
			int BORDER = 0;

			this.panelGeneral.Location = new Point(BORDER, BORDER);
			this.panelGeneral.Size = new Size(ClientSize.Width - (2 * BORDER), this.panelGeneral.Height);
			pclePanel1.Location = new Point(BORDER, this.panelGeneral.Bottom + BORDER);
			pclePanel1.Size = new Size(this.panelGeneral.Width, this.ClientSize.Height - pclePanel1.Top);

			// Each tree panel gets half the width left after a 10-pixel margin on each side, a
			// 10-pixel gap on each side of the buttons, and one button width; at a width of 616
			// with 64-pixel buttons this gives (616-40-64)/2 = 256.
			int panelWidth = (pclePanel1.Width - 40 - pcleButtonJoin.Width) / 2;
			int panelHeight = pclePanel1.Height - 20;

			pclePanel2.Location = new Point(10, 10);
			pclePanel2.Size = new Size(panelWidth, panelHeight);

			sourceList.Location = new Point(10, 20);
			sourceList.Size = new Size(pclePanel2.Width - 20, pclePanel2.Height - 30);

			// The right panel is aligned to the right edge, so at width 616 it starts at
			// 616-10-256 = 350.
			pclePanel3.Location = new Point(pclePanel1.Width - 10 - panelWidth, 10);
			pclePanel3.Size = new Size(panelWidth, panelHeight);

			destList.Location = new Point(10, 20);
			destList.Size = new Size(pclePanel3.Width - 20, pclePanel3.Height - 30);

			// The buttons are centred horizontally and sit 5 pixels above and below the vertical
			// midpoint; with a panel height of 336 and buttons 29 pixels high, Join lands at y 134
			// and Split at y 173.
			pcleButtonJoin.Location = new Point((pclePanel1.Width - pcleButtonJoin.Width) / 2, panelHeight / 2 - pcleButtonJoin.Height - 5 );
			pcleButtonSplit.Location = new Point((pclePanel1.Width - pcleButtonSplit.Width) / 2, panelHeight / 2 + 5);
		}
		#endregion

		#region Event Handler
		private void pcleButtonJoin_Click(object sender, EventArgs e)
		{
			// The left channel's descriptors and their aliases move to the channel picked on the
			// right; a channel left without any goes as the channel editor removes one.
			Channel channel = sourceList.SelectedItem.Channel;
			(destList.SelectedNode as ChannelTreeView.ChannelTreeNode).Channel.Merge(channel);
			// Before the emptied channel is deleted, it is removed from every list so that no list
			// still refers to it.
			if (channel.ChannelDescriptors.Count == 0)
			{
				Editor.EditorPanel.RemoveChannelFromAllLists(channel);
				channel.Delete();
				channel.Commit();
			}
			UpdateChannels();
			UpdateButtonStates();
		}

		private void pcleButtonSplit_Click(object sender, EventArgs e)
		{
			// The picked descriptor leaves its channel for a new one of the same media type, named
			// after the descriptor, so that the channel scan at the next start finds it there too.
			ChannelTreeView.ChannelTreeNode node = destList.SelectedItem;
			IChannelDescriptor channelDescriptor = node.ChannelDescriptor;
			Channel channel = new Channel();
			channel.Name = channelDescriptor.Name;
			channel.MediaType = node.Channel.MediaType;
			// The new channel is created before it takes the descriptor and alias, and both
			// channels are committed only after the move.
			channel.Create();
			// The alias is dropped for the old owner first and re-added for the new channel once
			// the descriptor has moved.
			ChannelAliasManager.Instance.Remove(channelDescriptor);
			node.Channel.RemoveChannelDescriptor(channelDescriptor);
			channel.AddChannelDescriptor(channelDescriptor);
			ChannelAliasManager.Instance.Add(channel, channelDescriptor);
			channel.Commit();
			node.Channel.Commit();
			UpdateChannels();
			UpdateButtonStates();
		}

		private void destList_AfterSelect(object sender, TreeViewEventArgs e)
		{
			UpdateButtonStates();
		}

		private void sourceList_AfterSelect(object sender, TreeViewEventArgs e)
		{
			UpdateButtonStates();
		}
		#endregion

		#region Private Provider
		private void UpdateChannels()
		{
			destList.UpdateChannels();
			sourceList.UpdateChannels();
		}

		private void UpdateButtonStates()
		{
			ChannelTreeView.ChannelTreeNode selectedSourceNode = sourceList.SelectedItem;
			ChannelTreeView.ChannelTreeNode selectedDestNode = destList.SelectedItem;

			// Join needs a selection in both trees; Split needs the right-hand selection to be a
			// descriptor node, because that descriptor is what moves.
			pcleButtonJoin.Enabled = selectedSourceNode != null && destList.SelectedNode != null;
			pcleButtonSplit.Enabled = selectedDestNode != null && selectedDestNode.ChannelDescriptor != null;
		}
		#endregion
	}
}

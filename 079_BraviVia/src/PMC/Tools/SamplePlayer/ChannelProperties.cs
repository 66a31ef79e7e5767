/*
 * A dialog for editing one Channel: its name, its station logo file and which channel descriptors
 * belong to it. Assigning Channel fills the controls. The browse button and drag-and-drop onto the
 * list change only the dialog's pending state (_stationLogoFile and the list items). Ok writes
 * that state back: it stores the logo path, moves each listed descriptor from whichever channel
 * owns it to this one, re-registers aliases with ChannelAliasManager on a rename, then commits and
 * closes. Cancel only closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

using BraviVia.LORRETOR.Tools.SamplePlayer.Channels;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Player;
using BraviVia.LORRETOR.Base.Player;
using BraviVia.OOF;
using BraviVia.PMC.Base.MediaItems.Queries;

namespace BraviVia.PMC.Tools.SamplePlayer
{
	public class ChannelProperties : CustomizableToolbox
	{
		/// <summary>
		/// List row that keeps the descriptor it shows, so Ok and duplicate checks can get back
		/// from a row to its descriptor.
		/// </summary>
		private class ChannelDescriptorListViewItem : ListViewItem
		{
			private IChannelDescriptor _channelDescriptor;

			public ChannelDescriptorListViewItem(IChannelDescriptor channelDescriptor) 
			{
				_channelDescriptor = channelDescriptor;

				Text = channelDescriptor.Name;

				// The device name is read by property name, so descriptors without it, or whose
				// lookup throws, get a row with only the name column.
				try
				{
					object deviceName = BraviVia.PMC.Base.PropertyHelper.GetValue(channelDescriptor, "DeviceName");

					if (deviceName != null)
						SubItems.Add(deviceName.ToString());
				}
				catch{}
			}

			public IChannelDescriptor ChannelDescriptor 
			{
				get { return _channelDescriptor; }
			}
		}
		private System.Windows.Forms.Label labelName;
		private System.Windows.Forms.Label labelStationLogo;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.Button buttonBrowseStationLogo;
		private System.Windows.Forms.PictureBox pictureBoxStationLogo;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ListView listViewChannelDescriptors;
		private System.Windows.Forms.ColumnHeader columnHeaderName;
		private System.Windows.Forms.ColumnHeader columnHeaderDevice;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOk;
		private Channel _channel;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Static, so every instance of this dialog in the process opens the file browser in the
		/// folder last picked.
		/// </summary>
		private static string _lastDirName = @"C:\";
		/// <summary>
		/// Pending logo path. It is compared with Channel.StationLogoFilename on Ok to decide
		/// whether the channel's logo must change.
		/// </summary>
		private string _stationLogoFile = null;

		public ChannelProperties()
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
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		public Channel Channel 
		{
			get { return _channel; }

			set 
			{
				// Assigning the channel that is already set does not refresh the controls.
				if (value != _channel) 
				{
					_channel = value;
					UpdateView();
				}
			}
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.labelName = new System.Windows.Forms.Label();
			this.labelStationLogo = new System.Windows.Forms.Label();
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.buttonBrowseStationLogo = new BraviVia.PMC.Tools.SamplePlayer.Controls.ActionButton();
			this.pictureBoxStationLogo = new System.Windows.Forms.PictureBox();
			this.label1 = new System.Windows.Forms.Label();
			this.listViewChannelDescriptors = new System.Windows.Forms.ListView();
			this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderDevice = new System.Windows.Forms.ColumnHeader();
			this.buttonCancel = new BraviVia.PMC.Tools.SamplePlayer.Controls.ActionButton();
			this.buttonOk = new BraviVia.PMC.Tools.SamplePlayer.Controls.ActionButton();
			this.SuspendLayout();
			// 
			// labelName
			// 
			this.labelName.Location = new System.Drawing.Point(8, 8);
			this.labelName.Name = "labelName";
			this.labelName.Size = new System.Drawing.Size(104, 20);
			this.labelName.TabIndex = 0;
			this.labelName.Text = "Name:";
			this.labelName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// labelStationLogo
			// 
			this.labelStationLogo.Location = new System.Drawing.Point(8, 40);
			this.labelStationLogo.Name = "labelStationLogo";
			this.labelStationLogo.TabIndex = 1;
			this.labelStationLogo.Text = "StationLogo:";
			this.labelStationLogo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textBoxName
			// 
			this.textBoxName.Location = new System.Drawing.Point(112, 8);
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.Size = new System.Drawing.Size(168, 20);
			this.textBoxName.TabIndex = 2;
			this.textBoxName.Text = "";
			// 
			// buttonBrowseStationLogo
			// 
			this.buttonBrowseStationLogo.Location = new System.Drawing.Point(184, 40);
			this.buttonBrowseStationLogo.Name = "buttonBrowseStationLogo";
			this.buttonBrowseStationLogo.Size = new System.Drawing.Size(24, 23);
			this.buttonBrowseStationLogo.TabIndex = 3;
			this.buttonBrowseStationLogo.Text = "...";
			this.buttonBrowseStationLogo.Click += new System.EventHandler(this.buttonBrowseStationLogo_Click);
			// 
			// pictureBoxStationLogo
			// 
			this.pictureBoxStationLogo.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pictureBoxStationLogo.Location = new System.Drawing.Point(112, 40);
			this.pictureBoxStationLogo.Name = "pictureBoxStationLogo";
			this.pictureBoxStationLogo.Size = new System.Drawing.Size(64, 23);
			this.pictureBoxStationLogo.TabIndex = 4;
			this.pictureBoxStationLogo.TabStop = false;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 80);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(296, 23);
			this.label1.TabIndex = 5;
			this.label1.Text = "Channel Descriptors assigned";
			// 
			// listViewChannelDescriptors
			// 
			this.listViewChannelDescriptors.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
                                                                                                          this.columnHeaderName,
                                                                                                          this.columnHeaderDevice});
			this.listViewChannelDescriptors.Location = new System.Drawing.Point(8, 104);
			this.listViewChannelDescriptors.Name = "listViewChannelDescriptors";
			this.listViewChannelDescriptors.Size = new System.Drawing.Size(304, 97);
			this.listViewChannelDescriptors.TabIndex = 6;
			this.listViewChannelDescriptors.View = System.Windows.Forms.View.Details;
			this.listViewChannelDescriptors.AllowDrop = true;
			this.listViewChannelDescriptors.DragOver += new System.Windows.Forms.DragEventHandler(this.listViewChannelDescriptors_DragOver);
			this.listViewChannelDescriptors.DragDrop += new System.Windows.Forms.DragEventHandler(this.listViewChannelDescriptors_DragDrop);
			// 
			// columnHeaderName
			// 
			this.columnHeaderName.Text = "Name";
			this.columnHeaderName.Width = 100;
			// 
			// columnHeaderDevice
			// 
			this.columnHeaderDevice.Text = "Device";
			this.columnHeaderDevice.Width = 200;
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(240, 232);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.TabIndex = 7;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonOk
			// 
			this.buttonOk.Location = new System.Drawing.Point(152, 232);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.TabIndex = 8;
			this.buttonOk.Text = "Ok";
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// ChannelProperties
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(320, 264);
			this.Controls.Add(this.buttonOk);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.listViewChannelDescriptors);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.pictureBoxStationLogo);
			this.Controls.Add(this.buttonBrowseStationLogo);
			this.Controls.Add(this.textBoxName);
			this.Controls.Add(this.labelStationLogo);
			this.Controls.Add(this.labelName);
			this.Name = "ChannelProperties";
			this.Text = "ChannelProperties";
			this.ResumeLayout(false);

		}
		
		private void UpdateView() 
		{
			textBoxName.Text = Channel.Name;
			_stationLogoFile = Channel.StationLogoFilename;

			// Loads the logo into the channel's cache only when nothing is cached yet. A relative
			// name such as "logos\a.bmp" is resolved against the application's startup folder.
			// After a successful load, _stationLogoFile holds that resolved path, so Ok sees it
			// differ from the stored relative name and writes the full path back. Load failures
			// are ignored and leave the picture empty.
			if (Channel.StationLogoCache == null && Channel.StationLogoFilename != null) 
			{
				string stationLogoFile = Channel.StationLogoFilename;

				if (!Path.IsPathRooted(stationLogoFile))
					stationLogoFile = Path.Combine(Application.StartupPath, Channel.StationLogoFilename);

				try 
				{
					Channel.StationLogoCache = Image.FromFile(stationLogoFile);
					_stationLogoFile = stationLogoFile;
				}
				catch{}
			}

			pictureBoxStationLogo.Image = Channel.StationLogoCache as Image;

			foreach (IChannelDescriptor channelDescriptor in Channel.ChannelDescriptors)
				listViewChannelDescriptors.Items.Add(new ChannelDescriptorListViewItem(channelDescriptor));
		}

		private void buttonBrowseStationLogo_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();

			openFileDialog.CheckFileExists = true;
			openFileDialog.InitialDirectory = _lastDirName;
			openFileDialog.Filter = "Bitmap (*.bmp)|*.bmp|Graphic Interchange Format (*.gif)|*.gif|All files (*.*)|*.*";
			openFileDialog.Multiselect = false;
			openFileDialog.Title = "Select Station Logo for Channel " + Channel.Name;
		
			if ( openFileDialog.ShowDialog(this) == DialogResult.OK ) 
			{
				string fileName = openFileDialog.FileName;

				// The folder is remembered even if the chosen file then fails to load.
				_lastDirName = Path.GetDirectoryName(fileName);

				try 
				{
					// The picked image is only shown, not cached. Ok clears the channel's cache
					// when the path changed.
					Image image = Image.FromFile(fileName);
					
					pictureBoxStationLogo.Image = image;
					_stationLogoFile = fileName;
				}
				catch 
				{
					MessageBox.Show(this,
						"Cannot load station logo",
						"Error",
						MessageBoxButtons.OK,
						MessageBoxIcon.Error);
				}
			}		
		}

		private void buttonOk_Click(object sender, System.EventArgs e)
		{
			// String comparison is by value, so re-picking the same file leaves the cache intact.
			if (Channel.StationLogoFilename != _stationLogoFile) 
			{
				Channel.StationLogoFilename = _stationLogoFile;
				Channel.StationLogoCache = null;
			}

            // Only rows whose descriptor is owned by another channel, or by none, are moved. Each
            // move drops the old alias, detaches the descriptor from its former owner, then
            // attaches it and registers it under this channel.
            foreach (ChannelDescriptorListViewItem item in listViewChannelDescriptors.Items)
            {
                IChannelDescriptor channelDescriptor = item.ChannelDescriptor;
                Channel channelOwner = GetChannel(channelDescriptor);

                if (channelOwner != Channel)
                {
                    ChannelAliasManager.Instance.Remove(channelDescriptor);

                    if (channelOwner != null)
                        channelOwner.RemoveChannelDescriptor(channelDescriptor);

                    Channel.AddChannelDescriptor(channelDescriptor);
                    ChannelAliasManager.Instance.Add(Channel, channelDescriptor);
                }
            }

			// After a rename, every descriptor is removed and re-added with the channel so the
			// alias manager sees the new name.
			if (Channel.Name != textBoxName.Text) 
			{
				Channel.Name = textBoxName.Text;
	
				foreach (IChannelDescriptor cd in Channel.ChannelDescriptors) 
				{
					ChannelAliasManager.Instance.Remove(cd);
					ChannelAliasManager.Instance.Add(Channel, cd);
				}
			}

			// Commit runs only after the logo, descriptor and name changes are all applied.
			Channel.Commit();
			Close();
		}

        /// <summary>
        /// Finds the owner of a descriptor: first this dialog's channel, then every channel from
        /// the all-video query. Returns null if none holds it.
        /// </summary>
        private Channel GetChannel(IChannelDescriptor cd)
        {
            if (Channel.ChannelDescriptors.Contains(cd))
                return Channel;

        
            IQuery query = new ChannelQuery_AllVideo();
            IQueryResult queryResult = query.Execute();

            if (queryResult != null && queryResult.Count > 0)
            {
                foreach (Channel channel in queryResult)
                    if (channel.ChannelDescriptors.Contains(cd))
                        return channel;
            }

            return null;
        }


        private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void listViewChannelDescriptors_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// A drop is allowed only for a tree node or a channel, and only as a move. Anything
			// else shows no drop effect.
			if (e.Data.GetDataPresent(typeof(ChannelTreeNode)) ||
				e.Data.GetDataPresent(typeof(Channel)))
				if ((e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move) 
				{
					e.Effect = DragDropEffects.Move;
					return;
				}

			e.Effect = DragDropEffects.None;
		}

		private void listViewChannelDescriptors_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// A tree node carrying a descriptor adds just that descriptor. Otherwise all
			// descriptors of the node's channel are added.
			if (e.Data.GetDataPresent(typeof(ChannelTreeNode))) 
			{
				ChannelTreeNode node = (ChannelTreeNode)e.Data.GetData(typeof(ChannelTreeNode));

				if (node.ChannelDescriptor != null) 
				{
					IChannelDescriptor cd = node.ChannelDescriptor as IChannelDescriptor;

					AddChannelDescriptor(cd);
				}
				else 
				{
					foreach (IChannelDescriptor cd in node.Channel.ChannelDescriptors) 
						AddChannelDescriptor(cd);
				}
			}
			else if (e.Data.GetDataPresent(typeof(Channel)))
			{
				Channel channel = (Channel)e.Data.GetData(typeof(Channel));

				foreach (IChannelDescriptor cd in channel.ChannelDescriptors) 
					AddChannelDescriptor(cd);
			}
		}
		
		/// <summary>
		/// Rows are matched by descriptor reference, so dropping the same descriptor twice gives
		/// one row.
		/// </summary>
		private void AddChannelDescriptor(IChannelDescriptor cd) 
		{
			foreach (ChannelDescriptorListViewItem item in listViewChannelDescriptors.Items)
				if (item.ChannelDescriptor == cd)
					return;

			listViewChannelDescriptors.Items.Add(new ChannelDescriptorListViewItem(cd));
		}

	}
}

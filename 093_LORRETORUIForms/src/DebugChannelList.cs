/*
 * Shows a debug list of the channel items in one folder, one row per channel with its active state
 * and its channel descriptor count. The list is rebuilt each time the form is activated. Each row
 * keeps its channel item in Tag, so hovering over a row can show that channel's descriptor
 * description as a tooltip.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using LORRETOR.Typedefs;

namespace LORRETOR.UI.Forms
{
	public class DebugChannelList : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListView channelsListView;
		private System.Windows.Forms.ColumnHeader ChName;
		private System.Windows.Forms.ColumnHeader State;
		private System.Windows.Forms.ColumnHeader CDs;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public DebugChannelList(IFolder aFolder)
		{
			InitializeComponent();

			// The folder is only read on activation, so changes to it show up the next time the
			// form is activated.
			channelsFolder = aFolder;

			toolTip = new ToolTip();
			channelsListView.MouseMove += new MouseEventHandler(OnChannelListMouseMove);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}

			// Removing a freshly made delegate works because delegates compare equal by target and
			// method.
			channelsListView.MouseMove -= new MouseEventHandler(OnChannelListMouseMove);

			base.Dispose( disposing );
		}

		#region Private properties

		private IFolder channelsFolder;
		private ToolTip toolTip;

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.channelsListView = new System.Windows.Forms.ListView();
			this.ChName = new System.Windows.Forms.ColumnHeader();
			this.State = new System.Windows.Forms.ColumnHeader();
			this.CDs = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// channelsListView
			// 
			this.channelsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																								this.ChName,
																								this.State,
																								this.CDs});
			this.channelsListView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.channelsListView.FullRowSelect = true;
			this.channelsListView.GridLines = true;
			this.channelsListView.Location = new System.Drawing.Point(0, 0);
			this.channelsListView.Name = "channelsListView";
			this.channelsListView.Size = new System.Drawing.Size(192, 373);
			this.channelsListView.TabIndex = 0;
			this.channelsListView.View = System.Windows.Forms.View.Details;
			// 
			// ChName
			// 
			this.ChName.Text = "Name";
			this.ChName.Width = 80;
			// 
			// State
			// 
			this.State.Text = "State";
			// 
			// CDs
			// 
			this.CDs.Text = "Channel Descriptors";
			this.CDs.Width = 40;
			// 
			// DebugChannelList
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(192, 373);
			this.Controls.Add(this.channelsListView);
			this.Name = "DebugChannelList";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "DebugChannelList";
			this.Activated += new System.EventHandler(this.OnDebugChannelListActivated);
			this.ResumeLayout(false);

		}
		#endregion

		#region Private methods

		private void OnDebugChannelListActivated(object sender, System.EventArgs e)
		{
			// A missing or empty folder returns early and leaves the rows from the last activation
			// in place.
			if ( (channelsFolder == null) || (channelsFolder.Subitems == null) ||
				 (channelsFolder.Subitems.Count < 1) )
			{
				return;
			}

			channelsListView.BeginUpdate();
			try
			{
				channelsListView.Items.Clear();

				// Items that are not channel items are skipped and get no row.
				foreach(IItem item in channelsFolder.Subitems)
				{
					if (item is IChannelItem)
					{
						IChannelItem chItem = item as IChannelItem;
						ListViewItem lvi = new ListViewItem(chItem.DisplayName);
						lvi.SubItems.Add((chItem._ActiveChannel_ ? "active" : "not active"));
						lvi.SubItems.Add(chItem._ChannelDescriptorsCount_.ToString());
						// Tag is what OnChannelListMouseMove reads back to find the tooltip text.
						lvi.Tag = chItem;
						channelsListView.Items.Add(lvi);
					}
				}
			}
			finally
			{
				channelsListView.EndUpdate();
			}
		}

		private void OnChannelListMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			string sToolTip = string.Empty;
			ListViewItem lvi = channelsListView.GetItemAt(e.X, e.Y);
			if (lvi != null)
			{
				IChannelItem chItem = lvi.Tag as IChannelItem;
				if (chItem != null)
				{
					sToolTip = chItem._ChannelDescriptorsDescription_;
				}
			}

			// This is set on every mouse move; when the pointer is not over a channel row, the
			// empty string clears the tooltip.
			toolTip.SetToolTip(channelsListView, sToolTip);
		}

		#endregion
	}
}

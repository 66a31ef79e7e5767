/*
 * Edits a ChannelList in a tool window. Setting ChannelList fills the name box and the list view.
 * Dropping a Channel or ChannelTreeNode adds a channel that is not yet in the list. Remove and
 * Compact change the list and refill the view, and OK or Cancel end the edit. The view is always
 * rebuilt from _channelList.Channels in ascending key order. ChannelList must be set before any
 * button or drop is handled, because every handler uses _channelList.
 */
using System;
using System.Windows.Forms;

using BraviVia.OOF;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.LORRETOR.Tools.SamplePlayer.Channels;

namespace BraviVia.PMC.Tools.SamplePlayer
{
	/// <summary>
	/// Tool window beside the browser editing a channel list: its name and its channels, which are
	/// dragged in from the browser tree. A list opened CompactOnly (the default lists) can only be
	/// renumbered.
	/// </summary>
	public class ChannelListEditorWindow : CustomizableToolbox
	{
		private TextBox textBoxName;
		private ListView listViewChannels;
		private Button buttonRemove;
		private Button buttonCompact;
		private Button buttonOk;
		private Button buttonCancel;
		private ChannelList _channelList;
		private bool _compactOnly;

		public ChannelListEditorWindow()
		{
			textBoxName = new TextBox();
			textBoxName.SetBounds(8, 8, 224, 20);
			listViewChannels = new ListView();
			listViewChannels.SetBounds(8, 36, 224, 240);
			listViewChannels.View = View.Details;
			listViewChannels.Columns.Add("No.", 40, HorizontalAlignment.Left);
			listViewChannels.Columns.Add("Channel", 160, HorizontalAlignment.Left);
			listViewChannels.AllowDrop = true;
			listViewChannels.DragEnter += new DragEventHandler(listViewChannels_DragEnter);
			listViewChannels.DragDrop += new DragEventHandler(listViewChannels_DragDrop);
			buttonRemove = NewButton("Remove", 8, 284);
			buttonCompact = NewButton("Compact", 84, 284);
			buttonOk = NewButton("OK", 84, 312);
			buttonCancel = NewButton("Cancel", 160, 312);
			ClientSize = new System.Drawing.Size(240, 344);
			// NewButton has already added the four buttons to Controls, so only the text box and
			// the list view are added here.
			Controls.AddRange(new Control[] { textBoxName, listViewChannels });
			Name = "ChannelListEditorWindow";
			ControlBox = true;
		}

		private Button NewButton(string text, int x, int y)
		{
			Button button = new Button();
			button.Text = text;
			button.SetBounds(x, y, 72, 24);
			button.Click += new EventHandler(button_Click);
			Controls.Add(button);
			return button;
		}

		public ChannelList ChannelList
		{
			get { return _channelList; }
			set
			{
				_channelList = value;
				// A null list is not accepted: value.Name throws before the view is filled.
				textBoxName.Text = value.Name;
				UpdateChannels();
			}
		}

		public bool CompactOnly
		{
			get { return _compactOnly; }
			set
			{
				_compactOnly = value;
				textBoxName.Enabled = !value;
				buttonRemove.Enabled = !value;
				// With AllowDrop off, the list view raises no DragEnter or DragDrop, so no channel
				// can be added. Compact, OK and Cancel stay usable.
				listViewChannels.AllowDrop = !value;
			}
		}

		private void UpdateChannels()
		{
			listViewChannels.Items.Clear();
			// Channels is copied into a SortedList so rows come out by ascending integer key; for
			// example, keys 5, 1, 3 give rows 1, 3, 5. Each key is handed to the item as its
			// index.
			foreach (int index in new System.Collections.SortedList(_channelList.Channels).Keys)
				listViewChannels.Items.Add(new ChannelListViewItem((Channel)_channelList.Channels[index], index));
		}

		private void listViewChannels_DragEnter(object sender, DragEventArgs e)
		{
			// When neither type is offered, Effect keeps its default of None and the drop is
			// refused.
			if (e.Data.GetDataPresent(typeof(ChannelTreeNode)) || e.Data.GetDataPresent(typeof(Channel)))
				e.Effect = DragDropEffects.Copy;
		}

		private void listViewChannels_DragDrop(object sender, DragEventArgs e)
		{
			// A Channel dragged directly wins; otherwise the channel is taken from a dragged tree
			// node.
			Channel channel = e.Data.GetData(typeof(Channel)) as Channel;
			if (channel == null && e.Data.GetDataPresent(typeof(ChannelTreeNode)))
				channel = ((ChannelTreeNode)e.Data.GetData(typeof(ChannelTreeNode))).Channel;
			// A channel already in the list (IndexOf is not negative) is ignored, so the list
			// never gets duplicates from dropping.
			if (channel != null && _channelList.IndexOf(channel) < 0)
			{
				_channelList.Add(channel);
				UpdateChannels();
			}
		}

		private void button_Click(object sender, EventArgs e)
		{
			if (sender == buttonRemove)
			{
				// Every selected channel is removed first, and then the view is rebuilt once.
				foreach (ChannelListViewItem item in listViewChannels.SelectedItems)
					_channelList.Remove(item.Channel);
				UpdateChannels();
			}
			else if (sender == buttonCompact)
			{
				_channelList.Compact();
				UpdateChannels();
			}
			else if (sender == buttonOk)
			{
				_channelList.Name = textBoxName.Text;
				// A list whose ObjectID is null is created first. Commit then runs for both new
				// and existing lists.
				if (_channelList.ObjectID == null)
					_channelList.Create();
				_channelList.Commit();
				Close();
			}
			else
			{
				// Rollback runs only for a list that has an ObjectID. Any sender other than
				// Remove, Compact or OK ends up here.
				if (_channelList.ObjectID != null)
					_channelList.Rollback();
				Close();
			}
		}
	}
}

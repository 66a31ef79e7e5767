/*
 * Packages channel mapping as a self-contained list control. ChannelMappingListView fills itself
 * with one row per video channel, sorted by name, and edits the second column through a drop-down
 * of GIST channels that is hosted inside the list. ChannelMappingListViewItem holds a Channel and
 * its mapped GistChannel and keeps the row's second column in step with them.
 * ChannelMappingListViewPickerItem wraps a GistChannel, or null, as a drop-down entry. Callers
 * fill the list with UpdateListView and can open the first row's editor with InitialEdit; a pick
 * ends the edit, updates the selected row and saves the pair through GistChannelMapper.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;

using BraviVia.OOF;
using BraviVia.PMC;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Settings;
using BraviVia.PMC.Settings.Base.Controls;

namespace BraviVia.PMC.Plugins.EPG.GIST.Settings
{
	/// <summary>
	/// Summary description for ChannelMappingListView.
	/// </summary>
	public class ChannelMappingListView : ListViewInPlaceEdit
    {
        #region Designer variables
        private System.Windows.Forms.ColumnHeader columnHeaderPMCChannel;
        private System.Windows.Forms.ColumnHeader columnHeaderGistChannel;
        /// <summary>
        /// Created on first use by GetChannelPickerControl and added to this list's own Controls.
        /// </summary>
        private System.Windows.Forms.ComboBox channelPicker;
        #endregion

        /// <summary>
        /// Row whose GIST cell was last opened by a click or by InitialEdit. It is cleared once a
        /// pick has been handled.
        /// </summary>
        private ChannelMappingListViewItem _lastEditedItem;
		
		private System.ComponentModel.Container components = null;

		public ChannelMappingListView()
		{
			InitializeComponent();

			// The list handles its own SubItemClicked, so whoever owns the control does not need
			// to hook it.
			this.SubItemClicked+=new SubItemClickEventHandler(OnSubItemClicked);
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
        /// <summary>
        /// Replaces the column header texts with translated strings looked up by key.
        /// </summary>
        public void Translate()
        {
            this.columnHeaderPMCChannel.Text = Translator.Translated("ChannelMappingListView.columnHeaderPMCChannel.Text");
            this.columnHeaderGistChannel.Text = Translator.Translated("ChannelMappingListView.columnHeaderGistChannel.Text");
        }
		#region Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.columnHeaderPMCChannel = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderGistChannel = new System.Windows.Forms.ColumnHeader();
            this.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderPMCChannel,
            this.columnHeaderGistChannel});
            this.GridLines = true;
            this.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.MultiSelect = false;
            this.FullRowSelect = true;
            this.HideSelection = false;
            this.View = System.Windows.Forms.View.Details;
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.ChannelMappingListView_Layout);

        }

        /// <summary>
        /// Splits Width less 20 pixels evenly between the columns; a Width of 500 with two columns
        /// gives 240 each. While the picker is visible it is also moved back over column 1 of the
        /// selected row, so it follows the new widths.
        /// </summary>
        private void ChannelMappingListView_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
        {
            int _width = (this.Width - 20) / Columns.Count;

            foreach (ColumnHeader _column in Columns)
            {
                _column.Width = _width;
            }

            if (channelPicker != null && this.channelPicker.Visible)
            {
                if (this.SelectedItems.Count > 0)
                {
                    this.PlaceControl(channelPicker, this.SelectedItems[0], 1);
                }
            }
        }

        #endregion


        /// <summary>
        /// Clears the rows, then lists Channel items whose MediaType is Video, sorted by channel
        /// name through CompareTo.
        /// </summary>
        public void UpdateListView()
        {
            this.Items.Clear();

            // Any exception from the query or from building rows is ignored. Rows are only added
            // after sorting, so a failure before that point leaves the list empty.
            try
            {
                IQuery query = new Query(typeof(Channel));
                query.And(new QueryExpressionEqual("MediaType", MediaItemType.Video.ToString()));

                IQueryResult result = query.Execute();

                if (result != null && result.Count > 0)
                {
                    ArrayList sublist = new ArrayList();
                    foreach (Channel channel in result)
                    {
                        sublist.Add(new ChannelMappingListViewItem(channel));
                    }

                    sublist.Sort();

                    foreach (ListViewItem item in sublist)
                    {
                        this.Items.Add(item);
                    }
                }
            }
            catch
            {
            }
        }


        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp (e);
        }

        /// <summary>
        /// A click on another row while an edit is recorded makes the recorded row redraw its cell
        /// from its stored mapping through the setter. A click on column 1 then opens the picker
        /// preselected with that row's mapping, which needs a selected row.
        /// </summary>
        private void OnSubItemClicked(object sender, SubItemClickEventArgs e)
        {
            // Deal with editing of other item
            if (_lastEditedItem != null && _lastEditedItem != e.Item)
            {
                _lastEditedItem.GistChannel = _lastEditedItem.GistChannel;
            }

            // Actually clicked on an enabled item!
            if (e.SubItem == 1)
            {
                this.EnsureVisible(this.SelectedIndices[0]);
                BeginEdit(GetChannelPicker((e.Item as ChannelMappingListViewItem).GistChannel), e.Item, e.SubItem);
                _lastEditedItem = e.Item as ChannelMappingListViewItem;
            }
        }

        private ComboBox GetChannelPickerControl()
        {
            if(channelPicker == null)
            {
                channelPicker = new ComboBox();
                channelPicker.DropDownStyle = ComboBoxStyle.DropDownList;
                channelPicker.Sorted = true;
                channelPicker.Visible = false;
                channelPicker.SelectedValueChanged += new EventHandler(channelPicker_SelectedValueChanged);
                Controls.Add(channelPicker);

                // Add null item
                channelPicker.Items.Add(new ChannelMappingListViewPickerItem(null));

                // Get channel list from GIST
                foreach (GistChannel channel in Gist.Channels)
                {
                    channelPicker.Items.Add(new ChannelMappingListViewPickerItem(channel));
                }
            }
            return channelPicker;
        }

        private ComboBox GetChannelPicker(GistChannel selectedChannel)
        {
            GetChannelPickerControl();

            foreach (ChannelMappingListViewPickerItem item in channelPicker.Items)
            {
                if (item.GistChannel == selectedChannel)
                {
                    channelPicker.SelectedItem = item;
                    break;
                }
            }

            return channelPicker;
        }

        /// <summary>
        /// EndEdit(true) copies the picked text into the cell, and focus then returns to the list.
        /// With no row selected, nothing is saved and the recorded row is cleared.
        /// </summary>
        private void channelPicker_SelectedValueChanged(object sender, EventArgs e)
        {
            this.EndEdit(true);

            this.Focus();

            if (this.SelectedItems.Count == 0)
            {
                _lastEditedItem = null;
                return;
            }

            ChannelMappingListViewPickerItem pickerItem = (channelPicker.SelectedItem) as ChannelMappingListViewPickerItem;
            if (pickerItem != null)
            {
                (this.SelectedItems[0] as ChannelMappingListViewItem).GistChannel = pickerItem.GistChannel;
                GistChannelMapper.SaveGistChannelMapping((this.SelectedItems[0] as ChannelMappingListViewItem).Channel, pickerItem.GistChannel);
            }

            _lastEditedItem = null;
        }

        /// <summary>
        /// Selects the first row and opens the picker on its GIST column without a click. An empty
        /// list is left untouched.
        /// </summary>
        public void InitialEdit()
        {
            // Handle first item as a special case
            if (Items.Count == 0) return;
            Items[0].Selected = true;

            ListViewItem toBeEditedItem = Items[0];
            BeginEdit(GetChannelPicker((toBeEditedItem as ChannelMappingListViewItem).GistChannel), toBeEditedItem, 1);
            _lastEditedItem = toBeEditedItem as ChannelMappingListViewItem;
        }


    }

    #region ChannelMappingListViewItem class
    /// <summary>
    /// Row for one Channel. Column 0 shows the channel's name and column 1 the mapped GIST
    /// channel's name, or "" when there is none.
    /// </summary>
    public class ChannelMappingListViewItem : ListViewItem, IComparable
    {
        private Channel _channel = null;
        private GistChannel _gistchannel = null;

        public ChannelMappingListViewItem(Channel channel)
        {
            _channel = channel;
            // The mapping is read from GistChannelMapper when the row is built. Later changes go
            // through the GistChannel setter.
            _gistchannel = GistChannelMapper.GetGistChannelFromMapping(channel);

            this.Text = channel.Name;

            if (_gistchannel != null)
            {
                this.SubItems.Add(_gistchannel.Name);
            }
            else
            {
                this.SubItems.Add("");
            }
        }

        public override string ToString()
        {
            return this.Text;
        }

        public Channel Channel
        {
            get
            {
                return _channel;
            }
        }

        /// <summary>
        /// Replacing index 1 keeps the row at two columns: the old GIST name is removed and the new
        /// one, or "", is appended. Assigning the current value again only refreshes the text.
        /// </summary>
        public GistChannel GistChannel
        {
            set
            {
                _gistchannel = value;
                
                if(SubItems.Count > 1)
                {
                    SubItems.RemoveAt(1);
                }

                if (_gistchannel != null)
                {
                    SubItems.Add(_gistchannel.Name);
                }
                else
                {
                    SubItems.Add("");
                }

            }
            get
            {
                return _gistchannel;
            }
        }

        #region IComparable Members

        /// <summary>
        /// Orders rows by channel name using string.CompareTo, which is culture-sensitive. It
        /// expects obj to be another ChannelMappingListViewItem and this row's channel name to be
        /// non-null.
        /// </summary>
        public int CompareTo(object obj)
        {
            return this.Channel.Name.CompareTo((obj as ChannelMappingListViewItem).Channel.Name);
        }

        #endregion
    }
    #endregion

    /// <summary>
    /// Drop-down entry used by ChannelMappingListView. It wraps a GistChannel, or null for the "no
    /// mapping" entry.
    /// </summary>
    public class ChannelMappingListViewPickerItem
    {
        private bool _enableCheck;

        private GistChannel _gistChannel;

        public ChannelMappingListViewPickerItem(GistChannel gistChannel)
        {
            _enableCheck = (_gistChannel != null);
            _gistChannel = gistChannel;
        }

        public override string ToString()
        {
            if (_enableCheck)
            {
                if (_gistChannel == null)
                    throw new Exception("Gist Channel is null");

                if (_gistChannel.Name == null || _gistChannel.Name == string.Empty)
                    throw new Exception("Gist CHannel name is null");
            }
            return _gistChannel != null ? _gistChannel.Name : "<none>";
        }

        /// <summary>
        /// Access the GIST channel associated with this item.
        /// </summary>
        public GistChannel GistChannel
        {
            get { return _gistChannel; }
        }
    }
}

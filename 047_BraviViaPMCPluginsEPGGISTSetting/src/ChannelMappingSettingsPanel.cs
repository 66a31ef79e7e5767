/*
 * Shows a settings page where the user pairs each video TV channel with a GIST channel. Each time
 * the page is activated it translates its texts and rebuilds the list from a query over Channel
 * items, with one row per channel sorted by name. Clicking the second column of a row lays a
 * shared drop-down of GIST channels over that cell through the list's in-place edit support,
 * preselected with the row's current mapping. Choosing an entry ends the edit, updates the row's
 * displayed mapping and stores the pair through GistChannelMapper. _lastEditedItem links a click
 * to the later pick, so a row left without a pick can redraw its cell from the stored mapping.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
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
    /// Settings entry for the GIST channel mapping page.
    /// </summary>
    public class GISTChannelMappingSettingsImpl : SettingsImpl
    {
        /// <summary>
        /// Registers the page under the key "GIST.ChannelMapping", with
        /// GISTChannelMappingSettingsPanel as the panel type shown for it.
        /// </summary>
        public GISTChannelMappingSettingsImpl()
            : base("GIST.ChannelMapping", typeof(GISTChannelMappingSettingsPanel))
        {
        }
    }

    /// <summary>
    /// Summary description for ChannelMappingSettingsPanel.
    /// </summary>
    public class GISTChannelMappingSettingsPanel : SettingsPanel
    {
        #region Designer variables
        private PageHeaderControl panelGeneral;
        private ListViewInPlaceEdit listviewMapEpg;
        private ColumnHeader ChannelNameEPG;
        private ColumnHeader ChannelEPG;
        /// <summary>
        /// Drop-down shared by all rows. GetChannelPicker creates it on first use and then reuses
        /// it, so its GIST channel entries are read from Gist.Channels once per panel.
        /// </summary>
        private System.Windows.Forms.ComboBox channelPicker;
        private System.Windows.Forms.Label labelInfo;
        #endregion

        private Container components;
        public GISTChannelMappingSettingsPanel()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // Subscribed after InitializeComponent, because listviewMapEpg only exists once that
            // call has run.
            listviewMapEpg.SubItemClicked += new SubItemClickEventHandler(listviewMapEpg_SubItemClicked);
        }
        #region Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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

        #endregion
        #region Base class overrides
        /// <summary>
        /// Runs on every activation, so the rows are rebuilt from the current channel data each
        /// time the page is shown.
        /// </summary>
        public override void OnActivated()
        {
            base.OnActivated();
            Translate();
            PerformLayout();
            UpdateUI();
        }
        /// <summary>
        /// Row whose GIST cell was last opened for editing. A pick clears it; a click on another
        /// row while it is set makes this row redraw its cell from the stored mapping.
        /// </summary>
        private ChannelMappingListViewItem _lastEditedItem;
        #endregion
        #region Implementation
        private void Translate()
        {
            panelGeneral.Translate("GIST.ChannelMapping.");
        labelInfo.Text = Translator.Translated("GIST.ChannelMapping.labelInfo.Text");
        }

        #region Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GISTChannelMappingSettingsPanel));
            this.panelGeneral = new BraviVia.PMC.Settings.Base.Controls.PageHeaderControl();
            this.ChannelNameEPG = new System.Windows.Forms.ColumnHeader();
            this.ChannelEPG = new System.Windows.Forms.ColumnHeader();
            this.labelInfo = new System.Windows.Forms.Label();
            this.listviewMapEpg = new ListViewInPlaceEdit();
            this.SuspendLayout();
            // 
            // panelGeneral
            // 
            this.panelGeneral.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.panelGeneral.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
            this.panelGeneral.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelGeneral.BackgroundImage")));
            this.panelGeneral.Location = new System.Drawing.Point(0, 0);
            this.panelGeneral.Name = "panelGeneral";
            this.panelGeneral.Size = new System.Drawing.Size(704, 68);
            this.panelGeneral.TabIndex = 8;
            // 
            // ChannelNameEPG
            // 
            this.ChannelNameEPG.Text = "TV channel name";
            this.ChannelNameEPG.Width = 223;
            // 
            // ChannelEPG
            // 
            this.ChannelEPG.Text = "GIST channel name";
            this.ChannelEPG.Width = 257;
            // 
            // labelInfo
            // 
            this.labelInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
            this.labelInfo.Location = new System.Drawing.Point(8, 24);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Size = new System.Drawing.Size(528, 48);
            this.labelInfo.TabIndex = 12;
            this.labelInfo.Text = "labelInfo";
            // 
            // listviewMapEpg (missing from this designer half: the list the page fills, two columns)
            // 
            this.listviewMapEpg.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.listviewMapEpg.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.ChannelNameEPG, this.ChannelEPG });
            this.listviewMapEpg.FullRowSelect = true;
            this.listviewMapEpg.Location = new System.Drawing.Point(8, 120);
            this.listviewMapEpg.Name = "listviewMapEpg";
            this.listviewMapEpg.Size = new System.Drawing.Size(688, 296);
            this.listviewMapEpg.TabIndex = 13;
            this.listviewMapEpg.View = System.Windows.Forms.View.Details;
            this.listviewMapEpg.Layout += new System.Windows.Forms.LayoutEventHandler(this.listviewMapEpg_Layout);
            // 
            // ChannelMappingSettingsPanel
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
            this.Controls.Add(this.listviewMapEpg);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.panelGeneral);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Name = "GISTChannelMappingSettingsPanel";
            this.Size = new System.Drawing.Size(704, 424);
            this.ResumeLayout(false);

        }
        #endregion

        private void listviewMapEpg_Layout(object sender, LayoutEventArgs e)
        {
            // Splits the client width evenly between the columns, less 2 pixels each. With a
            // client width of 684 and the two designer columns, each gets 684 / 2 - 2 = 340.
            int _width = listviewMapEpg.ClientSize.Width / listviewMapEpg.Columns.Count;
            _width -= 2;

            foreach (ColumnHeader _column in listviewMapEpg.Columns)
            {
                _column.Width = _width;
            }
        }

        /// <summary>
        /// Rebuilds the rows from a query for Channel items whose MediaType equals the name of the
        /// Video media type.
        /// </summary>
        private void UpdateUI()
        {
            IQuery query = new Query(typeof(Channel));
            query.And(new QueryExpressionEqual("MediaType", MediaItemType.Video.ToString()));
            IQueryResult result = query.Execute();

            // The list is cleared before the result is checked, so a null or empty result leaves
            // an empty list instead of the old rows.
            listviewMapEpg.Items.Clear();
            if (result != null && result.Count > 0)
            {
                ArrayList sublist = new ArrayList();
                foreach (Channel channel in result)
                {
                    sublist.Add(new ChannelMappingListViewItem(channel));
                }
                // ArrayList.Sort uses ChannelMappingListViewItem.CompareTo, so rows are ordered by
                // channel name before they are added.
                sublist.Sort();
                foreach (ListViewItem item in sublist)
                {
                    listviewMapEpg.Items.Add(item);
                }
            }
        }

        private void listviewMapEpg_SubItemClicked(object sender, SubItemClickEventArgs e)
        {
            // Deal with editing of other item
            if (_lastEditedItem != null && _lastEditedItem != e.Item)
            {
                // Assigning the same value runs the setter, which rebuilds the second column from
                // the stored GistChannel. Any text the edit left in that cell is replaced by the
                // saved mapping.
                _lastEditedItem.GistChannel = _lastEditedItem.GistChannel;
            }

            // Actually clicked on an enabled item!
            if (e.SubItem == 1)
            {
                // Reads the first selected index, so the clicked row is expected to be selected by
                // the time mouse-up is raised.
                listviewMapEpg.EnsureVisible(listviewMapEpg.SelectedIndices[0]);
                // Only column 1, the GIST channel, is editable. The picker is preselected with the
                // row's current mapping before BeginEdit places it over that cell.
                listviewMapEpg.BeginEdit(GetChannelPicker((e.Item as ChannelMappingListViewItem).GistChannel), e.Item, e.SubItem);
                _lastEditedItem = e.Item as ChannelMappingListViewItem;
            }
        }

        private ComboBox GetChannelPicker(GistChannel selectedChannel)
        {
            if (channelPicker == null)
            {
                channelPicker = new ComboBox();
                // DropDownList limits the choice to listed entries. Sorted orders the entries by
                // the text from ChannelPickerItem.ToString.
                channelPicker.DropDownStyle = ComboBoxStyle.DropDownList;
                channelPicker.Sorted = true;
                channelPicker.Visible = false;
                channelPicker.SelectedValueChanged += new EventHandler(channelPicker_SelectedValueChanged);
                // Added to the panel beside the list. PlaceControl shifts the cell's position from
                // the list's parent to this control's parent, and here both are the panel, so the
                // shift is zero.
                Controls.Add(channelPicker);

                // Add null item
                channelPicker.Items.Add(new ChannelPickerItem(null));

                // Get channel list from GIST
                foreach (GistChannel channel in Gist.Channels)
                {
                    channelPicker.Items.Add(new ChannelPickerItem(channel));
                }
            }

            foreach (ChannelPickerItem item in channelPicker.Items)
            {
                if (item.GistChannel == selectedChannel)
                {
                    channelPicker.SelectedItem = item;
                    break;
                }
            }

            return channelPicker;
        }

        private void channelPicker_SelectedValueChanged(object sender, EventArgs e)
        {
            listviewMapEpg.EndEdit(true);

            ChannelPickerItem pickerItem = (channelPicker.SelectedItem) as ChannelPickerItem;
            if (pickerItem != null)
            {
                (listviewMapEpg.SelectedItems[0] as ChannelMappingListViewItem).GistChannel = pickerItem.GistChannel;
                GistChannelMapper.SaveGistChannelMapping((listviewMapEpg.SelectedItems[0] as ChannelMappingListViewItem).Channel, pickerItem.GistChannel);
            }

            // Cleared so that a later click on another row does not redraw this one.
            _lastEditedItem = null;
        }

        #region nested classes

        /// <summary>
        /// Drop-down entry that wraps a GistChannel, or null for the "no mapping" entry.
        /// </summary>
        private class ChannelPickerItem
        {
            private bool _enableCheck;

            private GistChannel _gistChannel;

            public ChannelPickerItem(GistChannel gistChannel)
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

        #endregion
        #endregion
    }
}

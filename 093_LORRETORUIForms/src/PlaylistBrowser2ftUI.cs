/*
 * A floating 2-ft form that lists the items of a PlaylistController. It marks the playlist's
 * current item and lets the user pick another with the SELECT key or a click. The picked row index
 * is only stored when chosen; Uninitialize applies it through ResetCurrentIndex, after unhooking
 * the playlist events. Items the playlist adds while the form is open are appended to the list.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using LORRETOR.Controller;
using LORRETOR.Controller.Base;
using LORRETOR.Controller.Browser;
using LORRETOR.Controller.Media;
using LORRETOR.Logging;
using LORRETOR.Typedefs;

namespace LORRETOR.UI.Forms
{
	/// <summary>
	/// Summary description for PlaylistBrowser2ftUI.
	/// </summary>
	public class PlaylistBrowser2ftUI : BaseForm
	{
		protected WinListView lstPlaylist;
		protected System.Windows.Forms.ColumnHeader columnHeader1;

		/// <summary>
		/// Stays -1 until the user picks a row; -1 leaves the playlist's current index untouched
		/// when the form closes.
		/// </summary>
		private int indexToSelect;
		PlaylistController playlist = null;

		public PlaylistBrowser2ftUI(PlaylistController aPlaylist)
		{
			InitializeComponent();
			playlist = aPlaylist;
		}

		protected virtual void OnKeyDown(object sender, KeyEventArgs e)
		{
			if (MappedKey.SELECT.IsEqual(e))
			{
				SelectItem(sender, null);
			}

			// PARENT closes without a pick, so indexToSelect keeps its value and the current index
			// is not reset on close.
			if (MappedKey.PARENT.IsEqual(e))
			{
				OnClosedForm(sender, e);
			}
		}

		public override void Initialize()
		{									
			base.Initialize();

			// Reset on every Initialize so a pick from an earlier session is not applied again.
			indexToSelect = -1;

			// fill items list
			FillItemsList();
			
			// hook the events for selection
			playlist.ItemAdded += new ItemAddedHandler(NewPlaylistItemAdded);
			playlist.CurrentItemChanged += new EmptyHandler(SelectCurrentItem);
		}

		public override void Uninitialize()
		{			
			// unhook the events
			playlist.ItemAdded -= new ItemAddedHandler(NewPlaylistItemAdded);
			playlist.CurrentItemChanged -= new EmptyHandler(SelectCurrentItem);

			if (indexToSelect != -1)
			{
				playlist.ResetCurrentIndex(indexToSelect);
			}

			base.Uninitialize();
		}

		#region *** BaseForm implementation ***
		protected override BaseFormTopology CreateTopology()
		{
			return new FloatingFormTopology(this);
		}

		protected override FormMode GetMode()
		{
			return FormMode.TwoFt;
		}
		#endregion
		
		private void FillItemsList()
		{
			for (int i = 0; i < playlist.Count; i++)
			{
				IItem item = playlist[i];

				// Chapter items keep their title and chapter numbers. Title items get chapter 0
				// and are shown in bold when their title is not -1. Any other item is a plain text
				// row.
				if (item is IChapterItem)
				{
					IChapterItem chapterItem = (IChapterItem)item;
					lstPlaylist.Items.Add(new TitledListViewItem(item.DisplayName, chapterItem.Title, chapterItem.Chapter));
				}
				else if (item is TitleItem)
				{
					ITitleItem titleItem = (ITitleItem)item;
					System.Windows.Forms.ListViewItem lvi = lstPlaylist.Items.Add(new TitledListViewItem(item.DisplayName, titleItem.Title, 0));					
					if (titleItem.Title != -1)
					{
						lvi.Font = new Font(lvi.Font, FontStyle.Bold);
					}
				}
				else
				{
					lstPlaylist.Items.Add(item.DisplayName);
				}
			}

			SelectCurrentItem();
		}		

		private class TitledListViewItem : System.Windows.Forms.ListViewItem
		{
			private int title;
			private int chapter;

			public TitledListViewItem(string aLabel, int aTitle, int aChapter) : base(aLabel)
			{
				this.title = aTitle;
				this.chapter = aChapter;
			}

			public int Title { get { return title; } }
			public int Chapter { get { return chapter; } }
		}		

		private void SelectItem(object sender, EventArgs e)
		{			
			// An empty list, or one with no selection, has no selected index, so reading index 0 would throw.
			if (lstPlaylist.SelectedIndices.Count <= 0)
			{
				Logger.GetLogger().Debug("An item was selected in the PlayListBrowser2ftUI.SelectItem but no item is selected.");
				return;
			}
			// MultiSelect is false, so the first selected index is the only one.
			indexToSelect = lstPlaylist.SelectedIndices[0];
			OnClosedForm(sender, e);
		}

		private void SelectCurrentItem()
		{
			if (!playlist.ExistsCurrentItem)
			{
				Logger.GetLogger().Debug("The current item doesn't exist in Playlist.");
				return;
			}
	
			if (lstPlaylist != null && lstPlaylist.Items.Count > 0)
			{
				// Uses the playlist index directly as the row index, which relies on rows being in
				// playlist order, one per item.
				System.Windows.Forms.ListViewItem lvi = lstPlaylist.Items[playlist.CurrentIndex];
				lvi.Selected = true;
			}
		}

		// make sure that the highlight item is seen
		private void HighlightSelection()
		{			
			if (lstPlaylist.SelectedItems.Count == 0)
			{
				Logger.GetLogger().Debug("The highlight of the selected playlist item failed because no current item is selected");
				return;
			}
			ListViewItem lvi = lstPlaylist.SelectedItems[0];
			lvi.EnsureVisible();

			// Focuses the list after scrolling, so key presses reach OnKeyDown.
			lvi.ListView.Select();
		}

		private void OnPanelVisibleChanged(object sender, EventArgs e)
		{
			if (panel.Visible)
			{
				HighlightSelection();
			}
		}

		private void NewPlaylistItemAdded(IItem newItem)
		{			
			// Added items are always appended as plain rows, without title or chapter data.
			lstPlaylist.Items.Add(newItem.DisplayName);
		}

		private void OnPlaylistResize(object sender, EventArgs e)
		{
			// Keeps the single header-less column as wide as the list.
			this.columnHeader1.Width = this.lstPlaylist.Width;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lstPlaylist = new WinListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.panel.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel
			// 
			this.panel.BackColor = System.Drawing.SystemColors.Control;
			this.panel.Controls.Add(this.lstPlaylist);
			this.panel.Location = new System.Drawing.Point(8, 8);
			this.panel.Name = "panel";
			this.panel.Size = new System.Drawing.Size(160, 352);
			this.panel.VisibleChanged += new System.EventHandler(this.OnPanelVisibleChanged);
			// 
			// lstPlaylist
			// 
			this.lstPlaylist.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.lstPlaylist.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						  this.columnHeader1});
			this.lstPlaylist.ControlID = "21";
			this.lstPlaylist.FullRowSelect = true;
			this.lstPlaylist.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.lstPlaylist.LastColumnFitsWidth = false;
			this.lstPlaylist.Location = new System.Drawing.Point(8, 40);
			this.lstPlaylist.MultiSelect = false;
			this.lstPlaylist.Name = "lstPlaylist";
			this.lstPlaylist.Size = new System.Drawing.Size(144, 224);
			this.lstPlaylist.TabIndex = 0;
			this.lstPlaylist.View = System.Windows.Forms.View.Details;
			this.lstPlaylist.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
			this.lstPlaylist.Resize += new System.EventHandler(this.OnPlaylistResize);
			this.lstPlaylist.Click += new System.EventHandler(this.SelectItem);
			// 
			// PlaylistBrowser2ftUI
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(176, 365);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.Name = "PlaylistBrowser2ftUI";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.panel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}

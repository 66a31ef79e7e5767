using System;
using System.Windows.Forms;
using System.Drawing;

namespace LORRETOR.UI.Forms
{
	/// <summary>
	/// Provide accessors for extra functionality (AFA the MRU interface
	/// is concerned.
	/// </summary>
	public class WinListView: System.Windows.Forms.ListView
	{
		string controlID = null;
		protected bool lastColumnFitsWidth = false;

		public WinListView()
		{
		}

		public string ControlID
		{
			get{ return controlID; }
			set{ controlID = value; }
		}

		/// <summary>
		/// Describe what to do when an images array is set. Clear the
		/// smallImageList, allocate a new one if need be, and draw all
		/// the images into it.
		/// </summary>
		public Image[] SkinImages
		{
			set
			{
				if (value == null)
					return;
				if (SmallImageList == null)
					SmallImageList = new ImageList();
				// The old images are cleared before the empty check, so an empty array leaves the
				// list empty.
				SmallImageList.Images.Clear();

				// set the size of the image adaptively,
				// HACKS galore! Just for testing the concept.
				if (value.Length == 0)
					return;
				// Every image is sized to the first one; ImageSize must be set before adding.
				SmallImageList.ImageSize = value[0].Size;

				for (int i = 0; i < value.Length; i++)
				{
					SmallImageList.Images.Add(value[i]);
				}
			}
		}

		public bool LastColumnFitsWidth
		{
			get { return lastColumnFitsWidth; }
			set { lastColumnFitsWidth = value; }
		}

		/// <summary>
		/// Provide a method for selecting the correct index.
		/// </summary>
		/// <param name="anIndex"></param>
		public void SelectIndex(int anIndex)
		{
			// Out-of-range indices are ignored; other selected items stay selected.
			if (0 <= anIndex && anIndex < Items.Count) {
				Items[anIndex].Selected = true;
			}
		}
		
		public int GetSelectedIndex()
		{
			// With several items selected, only the first selected index is returned.
			if (SelectedIndices.Count > 0)
				return SelectedIndices[0];
			else
				return -1;
		}

		/// <summary>
		/// When the size of the control changes adjust width of last column,
		/// as necessary.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);

			// Only acts when enabled and there is at least one column to stretch.
			if (LastColumnFitsWidth == false || Columns.Count < 1)
				return;

			int width = 2; // 2 for borders
			int i;

			// Sums every column but the last, which receives the remaining width.
			for (i = 0; i < Columns.Count - 1; i++)
				width += Columns[i].Width;

			int newWidth = ClientSize.Width - width;
			// When the other columns already overflow, -1 sizes the last column to its content
			// rather than a negative width.
			if (newWidth < 0)
				newWidth = -1;

			this.BeginUpdate();
			Columns[Columns.Count-1].Width = newWidth;
			this.EndUpdate();
		}
	}
}

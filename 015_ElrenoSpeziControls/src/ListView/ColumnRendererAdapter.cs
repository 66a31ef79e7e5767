using System;
using System.Drawing;

using Elreno.Spezi.Controls.ListBox;

namespace Elreno.Spezi.Controls.ListView
{
	/// <summary>
	/// ColumnRendererAdapter is an implementation of the
	/// IListItemRenderer interface that allows us to utilize
	/// the implementation of cell rendering (provided by
	/// the outer list view class) in the render cycle
	/// of the internal implementation of the list box.
	/// <p>
	/// Keep in mind that this implementation has to rewrite the
	/// list index based upon the list view's column count.
	/// </p>
	/// </summary>
	internal class ColumnRendererAdapter : IListItemRenderer
	{
		/// <summary>
		/// Constructs a column renderer adapter with the specified
		/// view renderer and list view to adapt.
		/// </summary>
		/// <param name="listViewRenderer">The view item renderer to relegate to.</param>
		/// <param name="listView">The list view that hosts the inner list box.</param>
		public ColumnRendererAdapter(IListItemRenderer listViewRenderer, ThumbnailList listView)
		{
			this.listView = listView;
			this.listViewRenderer = listViewRenderer;
		}

		/// <summary>
		/// This operation renders the appropriate list item. We convert the arguments
		/// to list view indices and then delegate it.
		/// </summary>
		/// <param name="sender">The sender of the event that wants to render the item.</param>
		/// <param name="args">The even arguments describing the over all goal of the rendering.</param>
		public void RenderItem(Object sender, RenderItemArgs args)
		{
			// First, convert the list box to a list view index.
			GalrozaListBox listBox = (GalrozaListBox)sender;
			// The sender must be a GalrozaListBox, or the cast throws. With MaxColumns 4, row 3 of
			// column 2 becomes 4 * 3 + 2 = 14.
			int listViewIndex = listView.MaxColumns * args.Index + listView.GetColumnIndex(listBox);

			RenderItemArgs newArgs = new RenderItemArgs(args.Graphics, listViewIndex, args.StateContext, args.Bounds);
			// The list view is passed as the sender, so the outer renderer never sees the inner
			// list box.
			listViewRenderer.RenderItem(listView, newArgs);
		}

		public Size GetItemSize(Object sender, ItemSizeArgs args)
		{
		  // Size requests pass the row index through unchanged, without converting it to a list
		  // view index.
		  return listViewRenderer.GetItemSize(listView, args);
		}

		private ThumbnailList listView;

		private IListItemRenderer listViewRenderer;
	}
}

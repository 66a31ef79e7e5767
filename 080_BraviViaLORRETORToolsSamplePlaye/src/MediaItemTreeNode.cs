/*
 * Wraps a media item as a tree node, refusing items whose storage location is invalid and
 * labelling it with the first non-empty of display name, title and storage path.
 */
using BraviVia.PMC.Base.MediaItems;
using System;
using System.Windows.Forms;

namespace BraviVia.LORRETOR.Tools.SamplePlayer.Channels
{
	public class MediaItemTreeNode : TreeNode
	{
		BaseMediaItem _mediaItem;

		public MediaItemTreeNode(BaseMediaItem mediaItem)
		{
			if (!mediaItem.StorageLocationValid)
				throw new Exception("Invalid File");

			Text = mediaItem.DisplayName;
			if (Text == "")
				Text = mediaItem.Title;
			if (Text == "")
				Text = mediaItem.StoragePath;
			// When all three are empty there is no label, so construction fails.
			if (Text == "")
				throw new Exception("Unkown item");

			_mediaItem = mediaItem;
		}

		public BaseMediaItem MediaItem { get { return _mediaItem; } }
	}
}

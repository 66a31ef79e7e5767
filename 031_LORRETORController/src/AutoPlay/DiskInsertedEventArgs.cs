/*
 * Payload for the disc-inserted event: the disc type from QueryDisk and the content flags from the
 * directory scan, set only in the constructor and exposed through read-only properties.
 */
using System;
using Navigator = LORRETOR.Controller.Browser;

namespace LORRETOR.Controller.AutoPlay
{
	public class DiskInsertedEventArgs : EventArgs
	{
		private Navigator.RemovableItemType removableItemType = Navigator.RemovableItemType.itNone;
		private DiskContents discContent = DiskContents.Unknown;

		public DiskInsertedEventArgs(Navigator.RemovableItemType aRemovableItemType, DiskContents aDiscContent)
		{
			this.removableItemType = aRemovableItemType;
			this.discContent = aDiscContent;
		}

		public Navigator.RemovableItemType RemovableItemType
		{
			get
			{
				return this.removableItemType;
			}
		}

		public DiskContents DiscContent
		{
			get
			{
				return this.discContent;
			}
		}

	}
}

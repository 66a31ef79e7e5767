/*
 * Receives media database change notifications through HasChanged. It maps each reported item's
 * type and ID to a BaseMediaItemObjectIDMS2, then branches on whether the item was added, changed
 * or deleted. The wrapper given to the constructor is kept and exposed through Wrapper, and Enable
 * reports a flag that starts false.
 */
using System;
using System.Collections;

using BraviVia.QUASL;
using BraviVia.OOF;
using BraviVia.MediaServer;

namespace BraviVia.PMC.Base.MediaItems
{
	public class BaseMediaItemObjectPersistencyWatcher : BraviVia.OOF.IObjectPersistencyWatcher
																	,MediaServer.IPMediaDatabaseSink
	{
		private IWrapper _wrapper;

		private bool _enable = false;

		public BaseMediaItemObjectPersistencyWatcher(IWrapper wrapper)
		{
			_wrapper = wrapper;

		}

		public IWrapper Wrapper
		{
			get { return _wrapper; }
		}

		public bool Enable
		{
			get { return _enable; }
			set 
			{
				if (value != _enable)
				{
					if (value == true)
					{
					}
				}
			}
		}

		public event ObjectPersistencyEventHandler ObjectCreateDetected;
		public event ObjectPersistencyEventHandler ObjectChangeDetected;
		public event ObjectPersistencyEventHandler ObjectDeleteDetected;

		public void HasChanged(IList items)
		{
			// A null list is ignored.
			if (items == null)
			{
				return;
			}

			foreach (IPMediaDatabaseSinkItem item in items)
			{
				// An exception while handling one item, such as an unmappable item type, skips
				// that item only, and the loop goes on.
				try
				{
					MediaItemType type  = MediaServerConnector.GetMediaItemType(item.ItemType);
					BaseMediaItemObjectIDMS2 oid = new BaseMediaItemObjectIDMS2(type, (long)item.ItemID);

					switch (item.Action)
					{
						case MediaDatabaseAction.Add:
							break;
						case MediaDatabaseAction.Change:
							break;
						case MediaDatabaseAction.Delete:
							break;
					}
				}
				catch
				{
					continue;
				}
			}
		}
	}
}

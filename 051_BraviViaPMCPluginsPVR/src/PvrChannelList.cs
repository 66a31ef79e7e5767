/*
 * Wraps one tuner channel list, tagged with an antenna index, and keeps the component's shared
 * ChannelDescriptors cache in step with it. Channel items are COM objects read and written through
 * IGetSetParamDisp, and the component's Configuration turns each one into a descriptor.
 * AddOrUpdateChannel and RemoveChannel wrap their writes in the base edit session: Lock obtains a
 * cookie, Commit imports the list and Unlock releases it. RemoveChannelDirect writes without that
 * session. Lookups search the shared cache by list id and object id, not the COM list.
 */
namespace BraviVia.PMC.Plugins.PVR
{
	using System;
	using System.Collections;
    using System.Threading;
    
	using PPTT = BraviVia.PMC.Plugins.PVR.PTraceConfig;

	//using BraviVia.MCE.AddInCommon.Tuners; // declared nowhere, and nothing in this file uses it
	//using BraviVia.MCE.Views.Plugins.PVR; // declared nowhere, and nothing in this file uses it

	using Interop.TaldeVel;

	public class PvrChannelList : PvrChannelManagerList
	{
		/// <summary>
		/// Stored at construction and exposed through AntennaIndex; no other member here reads it.
		/// </summary>
		private int _antennaIndex;
		
        /// <summary>
        /// Passes cookie and id to the base, which treats a non-negative cookie as an already open
        /// edit session and replaces the list id read from COM with id when they differ.
        /// </summary>
        public PvrChannelList(PvrComponent pvrComponent, int antennaIndex, IChannelManager3 channelManager, IChannelList4 channelList, int cookie, int id) :
			base(pvrComponent, channelManager, channelList, cookie, id)
		{
			_antennaIndex = antennaIndex;
		}

		public PvrChannelList(PvrComponent pvrComponent, int antennaIndex, IChannelManager3 channelManager, IChannelList4 channelList, int cookie) :
			base(pvrComponent, channelManager, channelList, cookie)
		{
			_antennaIndex = antennaIndex;
		}

		public PvrChannelList(PvrComponent pvrComponent, int antennaIndex, IChannelManager3 channelManager, IChannelList4 channelList) :
			base(pvrComponent, channelManager, channelList)
		{
			_antennaIndex = antennaIndex;
		}

		public int AntennaIndex
		{
			get
			{
				return _antennaIndex;
			}
		}
		/// <summary>
		/// Create adds the new item to the COM list before the descriptor is built; any exception
		/// while building or caching the descriptor yields null.
		/// </summary>
		public IPvrChannelDescriptor CreateChannel()
		{
            PPTT.DefaultTraceModule.D2("Use ChannelList (Thread=" + Thread.CurrentThread.Name + ")");

			IGetSetParamDisp paramDisp = Create();

			if (paramDisp == null)
            {
				return null;
            }
			try
			{
				IPvrChannelDescriptor descriptor = _pvrComponent.Configuration.CreateChannelDescriptor(_pvrComponent, paramDisp, PvrTunerScanMode.Normal);
				// But, we have to mark it as in the MCE layer in case somebody was waiting for it...
				_pvrComponent.ChannelDescriptors.Add(descriptor);
                return descriptor;
			}
			catch
			{
                return null;
			}
		}

		/// <summary>
		/// Fills the shared cache from this list when it holds no entry for this list, then returns
		/// just the entries whose list id matches this list.
		/// </summary>
		public ArrayList GetChannels()
		{
			if (_pvrComponent.ChannelDescriptors == null)
			{
                return null;
			}
            ArrayList ret = new ArrayList();
            foreach (IPvrChannelDescriptor icd in _pvrComponent.ChannelDescriptors)
            {
                if(icd.PvrId.ListId == Id)
                    ret.Add(icd);
            }
			// No cached entry for this Id means the list has not been read yet, so all its items
			// are converted and appended to the cache; a list that holds no channels is therefore
			// read again on every call. For example, with a cache holding only list 2 entries and
			// Id 5, ret starts empty and is filled from the COM list.
			if(ret.Count == 0)
			{
                PPTT.DefaultTraceModule.D2("Use ChannelListr (Thread=" + Thread.CurrentThread.Name + ")");

                GetChannels(ret);
                _pvrComponent.ChannelDescriptors.AddRange(ret);
            }
            return ret;
		}

		/// <summary>
		/// Converts every item of the COM list without reading or changing the shared cache; a null
		/// destination is replaced by a new ArrayList, which is then returned.
		/// </summary>
		public ArrayList GetChannels(ArrayList destination)
		{
			if (destination == null)
			{
				destination = new ArrayList();
			}
			int count = ChannelList.Count;
            // The COM collection is indexed from 1 to Count inclusive.
            for (int nIndex = 1; nIndex <= count; nIndex++)
			{
				IGetSetParamDisp paramDisp = ChannelList[nIndex] as IGetSetParamDisp;
				if (paramDisp != null)
				{
                    // An item the Configuration cannot convert is skipped silently, so the result
                    // may hold fewer entries than Count.
                    try
					{
						IPvrChannelDescriptor descriptor = _pvrComponent.Configuration.CreateChannelDescriptor(_pvrComponent, paramDisp, PvrTunerScanMode.Normal);
                        destination.Add(descriptor);
                    }
                    catch
					{
                    }
				}
			}
			return destination;
		}

		public IPvrChannelDescriptor GetChannel(PvrChannelManagerListItemObjectID id)
		{
			return GetChannel(id.ListId, id.ObjectId);
		}

		public IPvrChannelDescriptor GetChannel(int id)
		{
			return GetChannel(_id, id);
		}

		/// <summary>
		/// Returns the first cached descriptor that matches both ids, or null when the cache is
		/// null or has no match; the COM list is not consulted.
		/// </summary>
		public IPvrChannelDescriptor GetChannel(int listId, int objectId)
		{
			if (_pvrComponent.ChannelDescriptors != null)
			{
				foreach (IPvrChannelDescriptor descriptor in _pvrComponent.ChannelDescriptors)
				{
					if (descriptor.PvrId.ListId == listId && descriptor.PvrId.ObjectId == objectId)
					{
						return descriptor;
					}
				}
			}
			return null;
		}

        public void AddOrUpdateChannel(IPvrChannelDescriptor cd)
        {
            AddOrUpdateChannel(cd, true);
        }
        /// <summary>
        /// Only PvrChannelDescriptor instances are written; any other descriptor is ignored without
        /// error.
        /// </summary>
        public void AddOrUpdateChannel(IPvrChannelDescriptor cd, bool autoCommit)
        {
            if (cd is PvrChannelDescriptor)
            {
                PvrChannelDescriptor pcd = cd as PvrChannelDescriptor;
                Lock();

                // Any exception while finding or updating the existing item, keyed by the
                // descriptor's object id, falls through to creating a new item.
                try
                {
                    object item = null;
                    ChannelList.FindItem(pcd.PvrId.ObjectId, ref item);
                    pcd.CopyTo(item as IGetSetParamDisp);
                    if(autoCommit) Commit();
                }
                catch
                {
                    try
                    {
                        object item = null;
                        ChannelList.Create(ref item);
                        pcd.CopyTo(item as IGetSetParamDisp);
                        ChannelList.Add(item);
                        // The list assigns the channel id to the added item; it is read back and
                        // combined with this list's id into the descriptor's new PvrId.
                        int objId = 0;
                        (item as IGetSetParamDisp).GetLongParam((int)_ChannelProperty.propChannelId, ref objId);
                        pcd.PvrId = pcd.CreateObjectID(_id, objId);

                        if (autoCommit) Commit();
                    }
                    catch
                    {
                    }
                }

                // Both exception paths are caught, so Unlock is always reached, and the shared
                // cache is not changed here. With autoCommit false, no Import happens before the
                // edit session is released.
                Unlock();
            }
        }

		public void RemoveChannel(IPvrChannelDescriptor cd)
		{
            RemoveChannel(cd, true);
        }

        /// <summary>
        /// The cached descriptor is removed only after RemoveById and, when requested, Commit
        /// succeed; any failure is swallowed and leaves the cache unchanged.
        /// </summary>
        public void RemoveChannel(IPvrChannelDescriptor cd, bool autoCommit)
        {
            Lock();
            try
            {
                ChannelList.RemoveById(cd.PvrId.ObjectId);
                if(autoCommit) Commit();
                _pvrComponent.ChannelDescriptors.Remove(cd);
            }
            catch
            {
            }
            Unlock();
        }


        /// <summary>
        /// Removes, but does not commit/cascade to other channel lists 
        /// </summary>
        /// <param name="cd"></param>
        public void RemoveChannelDirect(IPvrChannelDescriptor cd)
        {
            // As in RemoveChannel, the cache entry is dropped only if RemoveById did not throw,
            // and errors are swallowed.
            try
            {
                ChannelList.RemoveById(cd.PvrId.ObjectId);
                _pvrComponent.ChannelDescriptors.Remove(cd);
            }
            catch
            {
            }
        }

		/// <summary>
		/// Returns the descriptor's 1-based position in the COM list, or 0 when its object id is
		/// absent.
		/// </summary>
		protected int IndexOf(IPvrChannelDescriptor cd)
		{
			return base.IndexOf(cd.PvrId);
		}
	}
}

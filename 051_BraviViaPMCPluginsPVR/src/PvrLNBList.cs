/*
 * Wraps a channel-manager list whose items describe LNB receivers. It fills the component's shared
 * LNBs cache from this list, and through GetChannels it fills the ChannelDescriptors cache. Each
 * COM item is wrapped in an LNB built from its IGetSetParamDisp interface. Writes run inside the
 * base edit session of Lock, Commit and Unlock. GetChannels walks every cached LNB, fetches its
 * channel list from PvrChannelManager and tags each channel descriptor with that LNB's satellite
 * name.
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

	using BraviVia.PMC.Plugins.PVR;


	public class PvrLNBList : PvrChannelManagerList
	{
        public PvrLNBList(PvrComponent pvrComponent, IChannelManager3 channelManager, IChannelList4 channelList, int cookie, int id) :
            base(pvrComponent, channelManager, channelList, cookie, id)
        {
        }

        public PvrLNBList(PvrComponent pvrComponent, IChannelManager3 channelManager, IChannelList4 channelList, int cookie) :
            base(pvrComponent, channelManager, channelList, cookie)
		{
        }

        public PvrLNBList(PvrComponent pvrComponent, IChannelManager3 channelManager, IChannelList4 channelList) :
            base(pvrComponent, channelManager, channelList)
		{
        }

        /// <summary>
        /// Create adds the item to the COM list before the LNB is built; any exception while
        /// building or caching the LNB yields null.
        /// </summary>
        public LNB CreateLNB()
        {
            PPTT.DefaultTraceModule.D2("Use ChannelList (Thread=" + Thread.CurrentThread.Name + ")");

            IGetSetParamDisp paramDisp = Create();

            if (paramDisp == null)
            {
                return null;
            }
            try
            {
                LNB lnb = new LNB(_pvrComponent, paramDisp);
                // But, we have to mark it as in the MCE layer in case somebody was waiting for it...
                _pvrComponent.LNBs.Add(lnb);
                return lnb;
            }
            catch
            {
                return null;
            }
        }

		/// <summary>
		/// Fills the shared cache from every item of this list only when the cache is empty, then
		/// returns the cache itself rather than a copy, unfiltered by list id.
		/// </summary>
		public ArrayList GetLNBs()
		{
			if (_pvrComponent.LNBs == null)
			{
                return null;
			}
            if (_pvrComponent.LNBs.Count == 0)
			{
                PPTT.DefaultTraceModule.D2("Use ChannelListr (Thread=" + Thread.CurrentThread.Name + ")");

                int count = ChannelList.Count;
                // COM positions run from 1 to Count; items that are not IGetSetParamDisp, or that
                // the LNB constructor rejects, are skipped.
                for (int nIndex = 1; nIndex <= count; nIndex++)
                {
                    IGetSetParamDisp paramDisp = ChannelList[nIndex] as IGetSetParamDisp;
                    if (paramDisp != null)
                    {
                        try
                        {
                            LNB lnb = new LNB(_pvrComponent,paramDisp);
                            _pvrComponent.LNBs.Add(lnb);
                        }
                        catch
                        {
                        }
                    }
                }
            }
			return _pvrComponent.LNBs;
		}

        public LNB GetLNB(PvrChannelManagerListItemObjectID id)
		{
            return GetLNB(id.ListId, id.ObjectId);
		}

        public LNB GetLNB(int id)
		{
            return GetLNB(_id, id);
		}

        /// <summary>
        /// Returns the first cached LNB that matches both ids, or null; the COM list is not
        /// consulted.
        /// </summary>
        public LNB GetLNB(int listId, int objectId)
		{
            if (_pvrComponent.LNBs != null)
            {
                foreach (LNB lnb in _pvrComponent.LNBs)
                {
                    if (lnb.Id.ListId == listId && lnb.Id.ObjectId == objectId)
                    {
                        return lnb;
                    }
                }
            }
			return null;
		}

        /// <summary>
        /// Commits the receiver; an update failure falls back to creating a new item and giving the
        /// receiver a new id, and the error is passed on if that also fails.
        /// </summary>
        public void AddOrUpdate(LNB lnb)
        {
            // The session stays open across both attempts, so the fallback can add and commit
            // under the same cookie.
            Lock();

            try
            {
                object item = null;
                ChannelList.FindItem(lnb.Id.ObjectId, ref item);
                lnb.CopyTo(item as IGetSetParamDisp);
                Commit();
            }
            catch
            {
                try
                {
                    object item = null;
                    ChannelList.Create(ref item);
                    lnb.CopyTo(item as IGetSetParamDisp);
                    ChannelList.Add(item);
                    // The channel id the list assigns to the new item is read back and becomes the
                    // LNB's object id under this list's id.
                    int objId = 0;
                    (item as IGetSetParamDisp).GetLongParam((int)_ChannelProperty.propChannelId, ref objId);
                    lnb.Id = new PvrChannelManagerListItemObjectID(_id, objId);
                    Commit();
                }
                catch
                {
                    // Unlock runs before rethrowing, so a failed fallback does not leave the list
                    // in an edit session.
                    Unlock();
                    throw;
                }
            }

            // Neither path adds the LNB to the shared cache.
            Unlock();
        }

        /// <summary>
        /// IndexOf returns a 1-based position, so 0 means the LNB is not in the COM list and
        /// nothing is removed. The cache entry is dropped only after Remove and Commit succeed, and
        /// any exception is swallowed.
        /// </summary>
        public void RemoveLNB(LNB lnb)
        {
            Lock();
            try
            {
                int index = IndexOf(lnb);
                if (index > 0)
                {
                    ChannelList.Remove(index);
                    Commit();
                    _pvrComponent.LNBs.Remove(lnb);
                }
            }
            catch
            {
            }
            Unlock();
        }

        protected int IndexOf(LNB lnb)
		{
			return IndexOf(lnb.Id);
		}

        public ArrayList GetChannels()
        {
            if (_pvrComponent.ChannelDescriptors == null)
            {
                return null;
            }
            // Only an empty cache is filled, from every LNB rather than from this list alone, and
            // the whole cache is returned.
            if (_pvrComponent.ChannelDescriptors.Count == 0)
            {
                PPTT.DefaultTraceModule.D2("Use ChannelListr (Thread=" + Thread.CurrentThread.Name + ")");

                ArrayList lnbs = GetLNBs();
                foreach (LNB lnb in lnbs)
                {
                    PvrChannelList cl = PvrChannelManager.Instance.GetChannelList(_pvrComponent, lnb) as PvrChannelList;
                    // Unlock ends any edit session the fetched list holds and does nothing
                    // otherwise.
                    cl.Unlock();
                    string satName = PMC.Plugins.PVR.Properties.Satellite.Get(lnb.SatelliteCode).Name;
                    ArrayList list = cl.GetChannels(null);
                    // The typed foreach casts each descriptor, so every one must be a
                    // DVBSPvrChannelDescriptor; otherwise an InvalidCastException stops the fill
                    // part-way.
                    foreach (DVBSPvrChannelDescriptor cd in list)
                    {
                        cd.SatelliteName = satName;
                        _pvrComponent.ChannelDescriptors.Add(cd);
                    }
                }
            }
            return _pvrComponent.ChannelDescriptors;
        }
	}
}

/*
 * Base for wrappers around one list held by a COM channel manager; it holds the list, its manager,
 * the list id read from the list and the edit cookie. The cookie drives an edit session: -1 means
 * unlocked, Lock asks the manager to Edit the list and stores the returned cookie, Commit imports
 * the list under that cookie, and Unlock calls Unedit and resets the cookie to -1. Subclasses
 * create items through Create, read exported items through GetObject and find items by position
 * with IndexOf. A static debug list records the construction stack trace of each instance until it
 * is finalized.
 */
namespace BraviVia.PMC.Plugins.PVR
{
	using System;
    using System.Collections;
    using System.Diagnostics;

	using PPTT = BraviVia.PMC.Plugins.PVR.PTraceConfig;

	//using BraviVia.MCE.AddInCommon.Tuners; // declared nowhere, and nothing in this file uses it

	using BraviVia.PMC.Plugins.PVR;

	using Interop.TaldeVel;
    using System.Threading;

    public abstract class PvrChannelManagerList
	{
        /// <summary>
        /// Shared by all instances; DumpDebug traces the stack traces of instances not yet
        /// finalized, since the finalizer removes each entry.
        /// </summary>
        private static ArrayList _debugInstances = new ArrayList();
        private IChannelManager3 _channelManager = null;
		private IChannelList4 _channelList = null;
		/// <summary>
		/// Edit-session cookie; -1 means no session is open, and IsLocked treats any value of 0 or
		/// more as open.
		/// </summary>
		private int _cookie = -1;
		/// <summary>
		/// List id, read from the COM list at construction and possibly overridden by the
		/// five-argument constructor.
		/// </summary>
		protected int _id = 0;
        protected PvrComponent _pvrComponent;
        private _TunerType _tunerType;
        private string _debugMessage;

        public static void DumpDebug()
        {
            foreach (string s in _debugInstances)
            {
                BraviVia.QUASL.PTrace.DW("channellist left: " + s);
            }
        }
		/// <summary>
		/// After the base constructor has read the id from the COM list, a differing id argument is
		/// logged as an error and wins. For example, id 4 against a read id of 3 leaves _id at 4.
		/// </summary>
		public PvrChannelManagerList(PvrComponent pvrComponent, IChannelManager3 channelManager, IChannelList4 channelList, int cookie, int id) :
			this(pvrComponent, channelManager, channelList, cookie)
		{
			if (id != _id)
			{
				PPTT.DefaultTraceModule.DERR("ERROR: Invalid ID reread for channel list: " + id + " != " + _id);
				PPTT.DefaultTraceModule.DW("WARNING: using known channel list id");
				_id = id;
			}
		}

		/// <summary>
		/// A cookie of 0 or more makes the new instance start locked, so Lock will not request
		/// another session and Unlock will end this one.
		/// </summary>
		public PvrChannelManagerList(PvrComponent pvrComponent, IChannelManager3 channelManager, IChannelList4 channelList, int cookie) :
			this(pvrComponent, channelManager, channelList)
		{
			_cookie = cookie;
		}

		public PvrChannelManagerList(PvrComponent pvrComponent, IChannelManager3 channelManager, IChannelList4 channelList)
		{
            _cookie = -1;
            _id = 0;
			_cookie = -1;
			_channelList = channelList;
			_channelManager = channelManager;
            _pvrComponent = pvrComponent;

            PPTT.DefaultTraceModule.D2("Create ChannelList (Thread=" + Thread.CurrentThread.Name + ")");

			// The list object must also implement IGetSetParamDisp; its list id and tuner type
			// properties are read here.
			IGetSetParamDisp getSetParamDisp = channelList as IGetSetParamDisp;

			getSetParamDisp.GetLongParam(
				(int)_ChannelListProperty.propChannelListId,
				ref _id);
            int tp = 0;
            getSetParamDisp.GetLongParam((int)_ChannelListProperty.propChannelListTunerType, ref tp);
            _tunerType = (Interop.TaldeVel._TunerType)tp;
            PPTT.DefaultTraceModule.D2(pvrComponent.FullName + " has channel list index " + _id + " with type " + _tunerType.ToString());
            
        
            // The construction stack trace is kept so that DumpDebug can show where instances not
            // yet finalized were created.
            _debugMessage = new StackTrace().ToString();
            _debugInstances.Add(_debugMessage);
		}
        /// <summary>
        /// Removes this instance's entry from the static debug list; ArrayList.Remove drops the
        /// first equal string.
        /// </summary>
        ~PvrChannelManagerList()
        {
            _channelList = null;
            _channelManager = null;
            _debugInstances.Remove(_debugMessage);
        }

		public IChannelList4 ChannelList
		{
			get { return _channelList; }
		}

        public int Cookie
        {
        	get
        	{
        		return _cookie;
        	}
        }

        public int Id
        {
        	get
        	{
        		return _id;
        	}
        }

		public bool IsLocked
		{
			get { return _cookie >= 0; }
		}

		private IChannelManager3 ChannelManager
		{
			get { return _channelManager; }
		}

        /// <summary>
        /// Does nothing unless a session is open; errors from Import are traced and rethrown.
        /// </summary>
        public void Commit()
        {
            if (IsLocked)
            {
                try
                {
                    PPTT.DefaultTraceModule.D2("Use ChannelManager (Thread=" + Thread.CurrentThread.Name + ")");
                    ChannelManager.Import(Cookie, ChannelList);
                }
                catch (Exception e)
                {
                    PPTT.DefaultTraceModule.DERR(e);
                    throw e;
                }
            }
        }

        /// <summary>
        /// A second Lock while locked does nothing, so nested callers share one cookie and the
        /// first Unlock ends the session for all of them.
        /// </summary>
        public void Lock()
        {
            if (!IsLocked)
            {
                try
                {
                    PPTT.DefaultTraceModule.D2("Use ChannelManager (Thread=" + Thread.CurrentThread.Name + ")");
                    _cookie = ChannelManager.Edit(Id);
                }
                catch (Exception e)
                {
                    PPTT.DefaultTraceModule.DERR(e);
                    throw e;
                }
            }
        }

        /// <summary>
        /// The cookie is reset only after Unedit succeeds; if Unedit throws, the instance stays
        /// locked.
        /// </summary>
        public void Unlock()
        {
            if (IsLocked)
            {
                try
                {
                    PPTT.DefaultTraceModule.D2("Use ChannelManager (Thread=" + Thread.CurrentThread.Name + ")");
                    ChannelManager.Unedit(Id, Cookie);
                    _cookie = -1;
                }
                catch (Exception e)
                {
                    PPTT.DefaultTraceModule.DERR(e);
                    throw e;
                }
            }
        }

		/// <summary>
		/// An item that does not implement IGetSetParamDisp is reported as null and is not added to
		/// the list; otherwise it is added before being returned.
		/// </summary>
		protected IGetSetParamDisp Create()
		{
			object channel = null;
			ChannelList.Create(ref channel);
			IGetSetParamDisp paramDisp = channel as IGetSetParamDisp;
			if(paramDisp == null)
			{
				// The object in the list is not to be processed!!!
				return null;
			}
			ChannelList.Add(channel);
			return paramDisp;
		}

        public object GetObject(PvrChannelManagerListItemObjectID id)
        {
            return GetObject(id.ListId, id.ObjectId);
        }

        public object GetObject(int id)
        {
            return GetObject(_id, id);
        }

        /// <summary>
        /// Asks the manager to export the item with the given ids; any exception yields null.
        /// </summary>
        public object GetObject(int listId, int objectId)
        {
            object item = null;
            try
            {
                ChannelManager.ExportChannel(listId, objectId, ref item);
                return item;
            }
            catch
            {
            }
            return null;
        }

		/// <summary>
		/// Scans positions 1 to Count for an item whose channel id equals id.ObjectId and returns
		/// that position, or 0 when none matches; id.ListId is not compared.
		/// </summary>
		protected int IndexOf(PvrChannelManagerListItemObjectID id)
		{
			IGetSetParamDisp paramDisp;
			int count = ChannelList.Count;
			for(int nIndex = 1; nIndex <= count; nIndex++)
			{
				paramDisp = ChannelList[nIndex] as IGetSetParamDisp;
				int nObjectId = 0;
				paramDisp.GetLongParam((int)_ChannelProperty.propChannelId, ref nObjectId);
				if(nObjectId == id.ObjectId)
				{
					return nIndex;
				}
			}
			return 0;
		}
	}
}

/*
 * Adapts one stored channel record to the IChannel interface for outside clients. Every property
 * is read-only and reads through to the wrapped record on each call, with no caching. ChannelList
 * builds these wrappers and supplies their Index, and Task builds a new one each time its channel
 * is read.
 */
using System;
using System.Runtime.InteropServices;
using BraviVia.OOF;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Schedule;

namespace BraviVia.PMC.COMInterop
{
    /// <summary>
    /// With ClassInterfaceType.None, clients see only the members of IChannel, never an interface
    /// generated from this class.
    /// </summary>
    [
        Guid("789F30CA-6763-41c3-8B90-B52417F630C0"),
        ComSourceInterfaces(typeof(IChannelEvents)),
        ClassInterface(ClassInterfaceType.None)
    ]
    
    public class Channel : IChannel
    {
        private BraviVia.PMC.Base.MediaItems.Channel _channel;
        /// <summary>
        /// Stays 0 when built without an index.
        /// </summary>
        private int _index; // index in a query result 
        public Channel(BraviVia.PMC.Base.MediaItems.Channel channel)
        {
            _channel = channel;
            _index = 0;
        }
        public Channel(BraviVia.PMC.Base.MediaItems.Channel channel, int index)
        {
            _channel = channel;
            _index = index;
        }
        #region IChannel Members

        /// <summary>
        /// Task's Channel setter reads this to store the underlying record, so only this class, not
        /// any other IChannel, can be assigned to a task.
        /// </summary>
        public BraviVia.PMC.Base.MediaItems.Channel InternalChannel
        {
            get
            {
                return _channel;
            }
        }

        public string Name
        {
            get { return InternalChannel.Name; }
        }

        public string Type
        {
            get { return ChannelType; }
        }

        public string ChannelType
        {
            get
            {
                return "Analog";// not supported
            }
        }

        public string Id
        {
            get
            {
                // Returns null rather than throwing when the record has not been given an object
                // ID yet.
                if (InternalChannel.ObjectID != null)
                {
                    return InternalChannel.ObjectID.IDToString();
                }
                return null;
            }
        }

        public int Index
        {
            get { return _index; }
        }

        public string MediaType
        {
            get { return InternalChannel.MediaType.ToString(); }
        }

        public string DisplayName
        {
            get 
            {
                return Name;
            }
        }

        public bool Active
        {
            get { return InternalChannel.Active; }
        }
        #endregion
    }
}

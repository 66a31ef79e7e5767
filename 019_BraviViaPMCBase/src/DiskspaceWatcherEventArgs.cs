/*
 * Event arguments carrying a path and the free space value reported for it.
 */
using System;
namespace BraviVia.PMC.Base
{
    public class DiskspaceWatcherEventArgs : EventArgs
    {
        private string _path;
        private ulong _freespace;

        public DiskspaceWatcherEventArgs(string path, ulong freespace)
        {
            _path = path;
            _freespace = freespace;
        }

        public string Path{get{return _path;}}
        public ulong FreeSpace{get{return _freespace;}}
    }
}

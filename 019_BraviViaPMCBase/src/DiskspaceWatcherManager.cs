/*
 * Creates one DiskspaceWatcher per logical drive and keeps only those whose Start succeeds, so
 * Stop can later stop and discard every kept watcher.
 */
using System.Collections;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace BraviVia.PMC.Base
{
	public class DiskspaceWatcherManager
    {
        private ArrayList _watchers;

        public DiskspaceWatcherManager()
        {
            _watchers = new ArrayList();
		}

		public void Start()
		{
			string[] drives = Directory.GetLogicalDrives();
			DiskspaceWatcher w;
			foreach(string drive in drives)
			{
				w = new DiskspaceWatcher();
				// Drives where Start returns false are dropped and never stopped later.
				if (w.Start(drive))
					_watchers.Add(w);
			}
		}

		/// <summary>
		/// start watching on a given path.&nbsp;
		/// </summary>
		/// <remarks>not yet implemented.&nbsp;</remarks>
		/// <param name="path"></param>
		public void Start(string path)
		{}

        public void Stop()
        {
            // Stops the first watcher and then removes it until none remain, leaving the list
            // empty.
            while (_watchers.Count>0)
            {
                (_watchers[0] as DiskspaceWatcher).Stop();
                _watchers.RemoveAt(0);
            }
        }
    }
}

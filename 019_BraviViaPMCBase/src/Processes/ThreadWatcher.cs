using System;
using System.Collections;
using System.Threading;

namespace BraviVia.PMC.Base.Processes
{
	/// <summary>
	/// Keeps the worker threads of the processes until they have ended.
	/// </summary>
	public class ThreadWatcher
	{
		private static ThreadWatcher _instance = null;

		private ArrayList _threads = new ArrayList();

		public static ThreadWatcher CreateThreadWatcher()
		{
			if (_instance == null)
				_instance = new ThreadWatcher();
			return _instance;
		}

		public void Add(Thread thread)
		{
			lock (_threads)
			{
				_threads.Add(thread);
			}
		}

		/// <summary>
		/// Drops the threads that have ended; returns how many still run.
		/// </summary>
		public int RunOnce()
		{
			lock (_threads)
			{
				for (int i = _threads.Count - 1; i >= 0; i--)
				{
					if (!((Thread)_threads[i]).IsAlive)
						_threads.RemoveAt(i);
				}
				return _threads.Count;
			}
		}

		/// <summary>
		/// Waits until every watched thread has ended.
		/// </summary>
		public void Run()
		{
			while (RunOnce() > 0)
				Thread.Sleep(100);
		}
	}

	/// <summary>
	/// Names the thread an event of the thread watcher is about.
	/// </summary>
	public class ThreadWatcherEventArgs : EventArgs
	{
		private Thread _thread;

		public ThreadWatcherEventArgs(Thread thread)
		{
			_thread = thread;
		}

		public Thread Thread
		{
			get { return _thread; }
		}
	}
}

/*
 * Wraps a named mutex, so instances that use the same name, in this process or another, exclude
 * each other. Each Lock attempt waits up to 200 ms. _lockCount records how many times this
 * instance holds the mutex, so Unlock releases once for each successful Lock.
 */
using System;
using System.Threading;
using System.Diagnostics;
using System.IO;

using BraviVia.QUASL;

namespace BraviVia.OOF
{
	public class MutexLock : ILock
	{
		private Mutex _mutex = null;
		/// <summary>
		/// Nesting depth; Locked is true while it is above zero.
		/// </summary>
		private int _lockCount = 0;

		public MutexLock(string name)
		{
			bool createdNew;
			_mutex = new Mutex(false, name, out createdNew);
			if(_mutex == null)
				throw new Exception("failed to create mutex");
		}

		public bool Locked
		{
			get { return (_lockCount > 0) ? true : false; }
		}

		public bool Lock(bool waitUntilLocked)
		{
			if(waitUntilLocked)
			{
				bool ret = false;
				do
				{
					// Repeats 200 ms attempts with no limit, so this returns only once the mutex
					// is held.
					ret = Lock();
				}
				while(ret == false);
				return true;
			}
			else
			{
				return Lock();
			}
		}

		public bool Lock()
		{
			// Every Lock waits for the mutex; the owning thread may lock again, as the mutex counts recursion.
			{
				bool ret = _mutex.WaitOne(200, false);
				if(ret == false)
					return false;
			}
			_lockCount++;
			return true;
		}

		public bool Unlock()
		{
			if(_lockCount > 0)
			{
				// Each Unlock releases the mutex once, matching the wait done by each Lock.
				_lockCount--;
				if(_lockCount == 0)
				{
					// Deletes the lock log file once the last nested lock is released; file errors
					// are ignored.
					ClearLog();
				}
				_mutex.ReleaseMutex();
			}
			return true;
		}

		private void WriteLog()
		{
			try
			{
				StreamWriter writer = new StreamWriter("C:\\OOF_lock.txt");
				if(writer != null)
				{
					writer.WriteLine("CommandLine:"+Environment.CommandLine);
					writer.WriteLine((new StackTrace()).ToString());
					writer.Close();
				}
			}
			catch
			{
			}
		}

		private void ClearLog()
		{
			try
			{
				if(File.Exists("C:\\OOF_lock.txt"))
					File.Delete("C:\\OOF_lock.txt");
			}
			catch
			{
			}
		}
	}
}

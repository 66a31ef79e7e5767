/*
 * Lock that never blocks: Lock always succeeds and only counts, and Unlock lowers the count but
 * never below zero.
 */
namespace BraviVia.OOF
{
	public class NullLock : ILock
	{
		private int _lockCount = 0;

		public NullLock(string name)
		{
		}

		public bool Locked
		{
			get { return (_lockCount > 0) ? true : false; }
		}

		public bool Lock()
		{
			_lockCount++;
			return true;
		}

		bool ILock.Lock(bool waitUntilLocked)
		{
			return Lock();
		}

		public bool Unlock()
		{
			if(_lockCount > 0)
				_lockCount--;
			return true;
		}
	}
}

namespace BraviVia.OOF
{
	#region public delegates                               
	#endregion public delegates


	/// <summary>
	/// A lock held by this user. Lock() blocks, and Lock(false) tries once without blocking.
	/// </summary>
	public interface ILock
	{
		///<summary>
		/// tells if this lock is locked 
		///</summary>
		bool Locked {get;}

		///<summary>
		/// method if empty blocks until lock has been succesfully created
		///</summary>
		bool Lock();
		///<summary>
		/// locking without blocking, returns false if lock 
		///	couln't be placed
		///</summary>
		bool Lock(bool waitUntilLocked);
		///<summary>
		/// releases that lock if set, return false if 
		/// the user doesnt hold that lock
		///</summary>
		bool Unlock();
	}
}

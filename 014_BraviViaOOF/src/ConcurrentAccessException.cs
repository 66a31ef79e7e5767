/*
 * Exception that carries both sides of a conflict: the object already held internally, the
 * incoming external one, and the kind of conflict as a ConcurrentAccessType, so a handler can
 * inspect or reconcile them.
 */
using System;

namespace BraviVia.OOF
{
	public class ConcurrentAccessException : Exception
	{
		private IPersistentObject _internalObject = null;
		private IPersistentObject _externalObject = null;
		private ConcurrentAccessType _accessTpye;

		public ConcurrentAccessException(string message, IPersistentObject internalObject, IPersistentObject externalObject, ConcurrentAccessType accessType) : base(message)
		{
			_internalObject = internalObject;
			_externalObject = externalObject;
			_accessTpye = accessType;
		}

		public IPersistentObject InternalObject { get {return _internalObject;} }
		public IPersistentObject ExternalObject { get {return _externalObject;} }
		public ConcurrentAccessType AccessType { get {return _accessTpye;} }
	}
}

/*
 * Event data that holds either a whole object or, for deletions reported by id, only the id.
 * ObjectID returns the object's id when an object is present.
 */
using System;

namespace BraviVia.OOF
{
    public class ObjectPersistencyEventArgs : EventArgs
    {
			private IPersistentObject _object = null;
			private IObjectID _objectid = null;

			public ObjectPersistencyEventArgs(IPersistentObject obj)
			{
				_object = obj;
			}

			public ObjectPersistencyEventArgs(IObjectID oid)
			{
				_objectid = oid;
			}

			public IPersistentObject Object
			{
				get { return _object; }
			}

			public IObjectID ObjectID
			{
				get
				{
					if(_object != null)
						return _object.ObjectID;
					else
						return _objectid;
				}
			}
    }
}

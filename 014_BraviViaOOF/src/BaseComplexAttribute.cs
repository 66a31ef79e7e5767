namespace BraviVia.OOF
{
	/// <summary>
	/// A reference from a persistent object (the parent) to another one (the child). The child's
	/// ObjectID is what is stored; the child itself is loaded on first use through
	/// PersistenceManager, or through the manager of its id type when none is set.
	/// </summary>
	public class BaseComplexAttribute : IComplexAttribute
	{
		private IPersistentObject _parent = null;
		private IPersistenceManager _persistenceManager = null;
		private IObjectID _childObjectID = null;
		private IPersistentObject _childObject = null;
		private bool _ownsChild = false;

		public BaseComplexAttribute()
		{
		}

		/// <summary>
		/// An owned child is part of its parent: Delete deletes it with the parent.
		/// </summary>
		public BaseComplexAttribute(IPersistentObject parent, bool ownsChild)
		{
			_parent = parent;
			_ownsChild = ownsChild;
		}

		public IPersistentObject Parent
		{
			set { _parent = value; }
			get { return _parent; }
		}

		public IPersistenceManager PersistenceManager
		{
			set { _persistenceManager = value; }
			get { return _persistenceManager; }
		}

		/// <summary>
		/// A loaded child whose id differs from the new one is dropped.
		/// </summary>
		public IObjectID ChildObjectID
		{
			set
			{
				if (_childObject != null && (value == null || !value.IsEqual(_childObject.ObjectID)))
					_childObject = null;
				_childObjectID = value;
			}
			get { return _childObjectID; }
		}

		public IPersistentObject ChildObject
		{
			set
			{
				_childObject = value;
				_childObjectID = (value == null) ? null : value.ObjectID;
			}
			get
			{
				if (_childObject == null && _childObjectID != null)
				{
					if (_persistenceManager != null)
						_childObject = _persistenceManager.SelectWithObjectID(_childObjectID);
					else
						_childObject = Query.GetSingleInstance(_childObjectID);
				}
				return _childObject;
			}
		}

		/// <summary>
		/// Marks an owned child as deleted; its parent's commit then removes it from storage.
		/// </summary>
		public virtual void Delete()
		{
			if (_ownsChild && ChildObject != null)
				ChildObject.Delete();
		}

		/// <summary>
		/// Commits the loaded child with its parent, when this attribute has a persistence manager.
		/// </summary>
		public virtual void Commit()
		{
			if (_childObject != null && _persistenceManager != null)
				_childObject.Commit();
		}

		public virtual void Rollback()
		{
			if (_childObject != null && _persistenceManager != null)
				_childObject.Rollback();
		}
	}
}

using System;
using System.Collections;
using System.Reflection;


namespace BraviVia.OOF
{
	public abstract class BaseWrapper : IWrapper
	{
		protected IObjectID _lastObjectID = null;
		private Type _objectIDType = null;
		private Type _objectType = null;
		protected IObjectPersistencyWatcher _watcher = null;
		protected bool _readOnlyWrapper = false;

		/// <summary>
		/// Without an oid type, ObjectIDType falls back to DefaultObjectID.
		/// </summary>
		public BaseWrapper(Type objectType)
		{
			_objectType = objectType;
		}

		public BaseWrapper(Type objectType, Type oidType)
		{
			_objectType = objectType;
			_objectIDType = oidType;
		}

		public Type ObjectType
		{
			get { return _objectType; }
		}

		public Type ObjectIDType 
		{
			get { return (_objectIDType == null) ? typeof(DefaultObjectID) : _objectIDType; }
			set { _objectIDType = value; }
		}

		public virtual bool ReadOnly
		{
			get { return _readOnlyWrapper;  }
			set { _readOnlyWrapper = value; }
		}

		/// <summary>
		/// Returns an empty object id
		/// </summary>
		public IObjectID CreateObjectID()
		{
			return Activator.CreateInstance(ObjectIDType) as IObjectID;
		}

		/// <summary>
		/// Returns the id for a new object
		/// </summary>
		public abstract IObjectID GetNewObjectID();

		/// <summary>
		/// Fully means an exact type match; Subclass means obj derives from ObjectType.
		/// </summary>
		public virtual WrapperObjectHandleMethod CanHandleObject(IPersistentObject obj)
		{
			if (obj.GetType() == ObjectType)
				return WrapperObjectHandleMethod.Fully;
			else if (ObjectType.IsInstanceOfType(obj))
				return WrapperObjectHandleMethod.Subclass;
			else
				return WrapperObjectHandleMethod.None;
		}

		/// <summary>
		/// Subclass is returned in both directions of inheritance, so a base type also counts as
		/// handled.
		/// </summary>
		public virtual WrapperObjectHandleMethod CanHandleObjectType(Type objType)
		{
			if (objType == ObjectType)
				return WrapperObjectHandleMethod.Fully;
			else if (ObjectType.IsSubclassOf(objType))
				return WrapperObjectHandleMethod.Subclass;
			else if (objType.IsSubclassOf(ObjectType))
				return WrapperObjectHandleMethod.Subclass;
			else
				return WrapperObjectHandleMethod.None;
		}

		/// <summary>
		/// Stamps the object with DateTime.Now ticks; the watcher compares these values to detect
		/// changes.
		/// </summary>
		protected void AdjustUpdateTime(IPersistentObject obj) 
		{
			if (obj is AbstractPersistentObject)
				(obj as AbstractPersistentObject).ObjectUpdateTime = DateTime.Now.Ticks;
		}



		/// <summary>
		/// Returns a specific Watcher that is associated to the specific Wrapper,
		/// to watch and manage the persistency of the Wrapper specific watched objects.
		/// </summary>
		/// <remarks>
		/// Should be overriden in a Wrapper subclass
		/// </remarks>
		public virtual IObjectPersistencyWatcher GetWatcher()
		{
			if (_watcher == null)
				_watcher = new BaseObjectPersistencyWatcher(this);
			return _watcher;
		}


		public virtual void PrepareStorage()
		{
		}


		public abstract IPersistentObject SelectWithObjectID(IObjectID id);

		/// <summary>
		/// Returns all objects managed by this wrapper in an ArrayList.
		/// </summary>
		public abstract ArrayList SelectAll();

		/// <summary>
		/// Execute a query managed by this wrapper. All objects and their
		/// associated attributes are retrieved from persistent storage and
		/// returned in an ArrayList.
		/// </summary>
		public virtual ArrayList SelectWithQuery(IQuery query)
		{
			throw new Exception("SelectWithQuery not implemented");
		}

		/// <summary>
		/// Stores the object and all associated attributes to persistent storage.
		/// </summary>
		public virtual void Update(IPersistentObject obj)
		{
			throw new Exception("Update not implemented");
		}

		/// <summary>
		/// Creates an object and all its attibute in persistent storage.
		/// </summary>
		public virtual void Create(IPersistentObject obj)
		{
			throw new Exception("Create not implemented");
		}

		public virtual void Delete(IPersistentObject obj) 
		{
			throw new Exception("Delete not implemented");
		}

		public virtual void Delete(IObjectID oid)
		{
			throw new Exception("Delete not implemented");
		}

		public virtual void Delete(IQuery query)
		{
			throw new Exception("Delete not implemented");
		}

		public virtual IPersistentAttribute[] GetAttributes()
		{
			return null;
		}

		/// <summary>
		/// Returns the attributes of type objectType found on the public properties of ObjectType,
		/// not of the type passed in. Each PersistentAttribute found is bound to its property
		/// before it is returned.
		/// </summary>
		public IPersistentAttribute[] GetAttributes(System.Type objectType)
		{
			ArrayList retArray = new ArrayList();
			PropertyInfo[] info = ObjectType.GetProperties();
			for (int i=0;i<info.Length;i++)
			{
				// With inherit set to true, attributes declared on base-class properties are also
				// found.
				object[] customAttributes = info[i].GetCustomAttributes(true);
				if (customAttributes.Length > 0)
				{
					for (int j=0;j<customAttributes.Length;j++)
					{
						if (objectType.IsInstanceOfType(customAttributes[j]))
						{
							PersistentAttribute pa = customAttributes[j] as PersistentAttribute;
							if (pa != null)
								pa.Initialize(info[i]);
							retArray.Add(customAttributes[j]);
						}
					}
				}
			}
			IPersistentAttribute[] attributes = new IPersistentAttribute[retArray.Count];
			for (int i=0;i<retArray.Count;i++)
			{
				attributes[i] = retArray[i] as IPersistentAttribute;
			}
			return attributes;
		}

		public override bool Equals(object obj)
		{
			return base.Equals (obj);
		}

	}
}

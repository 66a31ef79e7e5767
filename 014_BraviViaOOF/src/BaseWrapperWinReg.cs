using System;
using System.Collections;
using Microsoft.Win32;

namespace BraviVia.OOF
{
	/// <summary>
	/// Registry persistency: under RegKey\KeyName each object type has a key named after its full
	/// type name (FullKeyName), which holds one subkey per object, named by its ObjectID, with one
	/// value per PersistentAttributeWinReg. The type key's LastUpdateTime value tells the watcher
	/// when anything was written. Each object key also keeps its ObjectID as a value, because
	/// Mono's registry gives key names back in lower case.
	/// </summary>
	public class BaseWrapperWinReg : BaseWrapper
	{
		private RegistryKey _regKey = null;
		private string _keyName = null;
		private bool _skipEmptyValueWriting = false;
		private IPersistentAttribute[] _attributes = null;

		/// <summary>
		/// Mono's registry gives the keys opened on one path one shared handle, and closing any of
		/// them closes them all: the store's registry work (its watchers' scans too) runs one thread
		/// at a time, so that no thread closes the key another is reading. Code that opens the store's
		/// keys itself takes it too.
		/// </summary>
		public static readonly object Sync = new object();

		/// <summary>
		/// Keeps the objects under HKEY_LOCAL_MACHINE.
		/// </summary>
		public BaseWrapperWinReg(Type classType, Type oidType, string keyName)
			: this(classType, oidType, keyName, Registry.LocalMachine)
		{
		}

		public BaseWrapperWinReg(Type classType, Type oidType, string keyName, RegistryKey regKey)
			: this(classType, oidType, keyName, regKey, false)
		{
		}

		/// <summary>
		/// With skipEmptyValueWriting, empty strings are not written either, as null values are
		/// not (compare BaseWrapperFile.SkipEmptyTagWritting).
		/// </summary>
		public BaseWrapperWinReg(Type classType, Type oidType, string keyName, RegistryKey regKey, bool skipEmptyValueWriting)
			: base(classType, oidType)
		{
			_keyName = keyName;
			_regKey = regKey;
			_skipEmptyValueWriting = skipEmptyValueWriting;
		}

		public RegistryKey RegKey
		{
			get { return _regKey; }
		}

		public string FullKeyName
		{
			get { return _keyName + "\\" + ObjectType.FullName; }
		}

		/// <summary>
		/// The names of the object keys, or null when the type key does not exist.
		/// </summary>
		public string[] GetSubKeyNames()
		{
			lock (Sync)
			{
				RegistryKey key = _regKey.OpenSubKey(FullKeyName);
				if (key == null)
					return null;
				string[] names = key.GetSubKeyNames();
				key.Close();
				return names;
			}
		}

		/// <summary>
		/// Moves an object key, with its values and subkeys, to a new name, i.e. a new ObjectID.
		/// </summary>
		public void ConvertKey(string oldName, string newName)
		{
			lock (Sync)
			{
				RegistryKey key = _regKey.OpenSubKey(FullKeyName, true);
				if (key == null)
					return;
				RegistryKey oldKey = key.OpenSubKey(oldName);
				if (oldKey != null)
				{
					CopyKey(oldKey, key.CreateSubKey(newName));
					oldKey.Close();
					key.DeleteSubKeyTree(oldName);
				}
				key.Close();
				SetLastUpdateTime();
			}
		}

		private static void CopyKey(RegistryKey from, RegistryKey to)
		{
			foreach (string name in from.GetValueNames())
				to.SetValue(name, from.GetValue(name), from.GetValueKind(name));
			foreach (string name in from.GetSubKeyNames())
				CopyKey(from.OpenSubKey(name), to.CreateSubKey(name));
			to.Close();
		}

		public override IPersistentAttribute[] GetAttributes()
		{
			if (_attributes == null)
				_attributes = GetAttributes(typeof(PersistentAttributeWinReg));
			return _attributes;
		}

		/// <summary>
		/// Only GUID-based id types get a value; other ids (names) are set by their objects.
		/// </summary>
		public override IObjectID GetNewObjectID()
		{
			IObjectID id = CreateObjectID();
			if (ObjectIDType == typeof(GuidObjectID) || ObjectIDType.IsSubclassOf(typeof(GuidObjectID)))
				id.IDFromString(Guid.NewGuid().ToString());
			return id;
		}

		public override IPersistentObject SelectWithObjectID(IObjectID id)
		{
			lock (Sync)
			{
				RegistryKey key = _regKey.OpenSubKey(FullKeyName + "\\" + id.IDToString());
				if (key == null)
					return null;
				IPersistentObject obj = ObjectFromKey(key, id.IDToString());
				key.Close();
				return obj;
			}
		}

		public override ArrayList SelectAll()
		{
			lock (Sync)
			{
				ArrayList list = new ArrayList();
				RegistryKey key = _regKey.OpenSubKey(FullKeyName);
				if (key == null)
					return list;
				foreach (string name in key.GetSubKeyNames())
				{
					RegistryKey objKey = key.OpenSubKey(name);
					list.Add(ObjectFromKey(objKey, name));
					objKey.Close();
				}
				key.Close();
				return list;
			}
		}

		private IPersistentObject ObjectFromKey(RegistryKey key, string name)
		{
			IPersistentObject obj = Activator.CreateInstance(ObjectType) as IPersistentObject;
			AbstractPersistentObject apo = obj as AbstractPersistentObject;
			// setting the stored values is no change of the object
			if (apo != null)
				apo.EnablePropertyChangeVerification = false;
			string storedName = key.GetValue("ObjectID") as string;
			if (storedName != null && string.Compare(storedName, name, true) == 0)
				name = storedName;
			IObjectID id = CreateObjectID();
			id.IDFromString(name);
			obj.ObjectID = id;
			foreach (PersistentAttributeWinReg attribute in GetAttributes())
			{
				if (attribute.Type == PersistentAttributeType.Array)
					PersistentAttributeFileArray.GetArray(obj, attribute, key);
				else if (attribute.Type == PersistentAttributeType.IndexedArray)
					PersistentAttributeFileIndexedArray.GetArray(obj, attribute, key);
				else
					attribute.SetValue(obj, key.GetValue(attribute.Name));
			}
			obj.State = ObjectState.StatePersistent;
			if (apo != null)
				apo.EnablePropertyChangeVerification = true;
			return obj;
		}

		public override void Create(IPersistentObject obj)
		{
			if (obj.ObjectID == null)
				obj.ObjectID = GetNewObjectID();
			Update(obj);
		}

		public override void Update(IPersistentObject obj)
		{
			AdjustUpdateTime(obj);
			lock (Sync)
			{
				RegistryKey key = _regKey.CreateSubKey(FullKeyName + "\\" + obj.ObjectID.IDToString());
				foreach (PersistentAttributeWinReg attribute in GetAttributes())
				{
					if (attribute.Type == PersistentAttributeType.Array)
						PersistentAttributeFileArray.SetArray(obj, attribute, key);
					else if (attribute.Type == PersistentAttributeType.IndexedArray)
						PersistentAttributeFileIndexedArray.SetArray(obj, attribute, key);
					else
					{
						string val = attribute.GetValue(obj);
						// a value not written must not keep an older one
						if (val == null || (_skipEmptyValueWriting && val.Length == 0))
							key.DeleteValue(attribute.Name, false);
						else
							key.SetValue(attribute.Name, val);
					}
				}
				key.SetValue("ObjectID", obj.ObjectID.IDToString());
				key.Close();
				SetLastUpdateTime();
			}
		}

		public override void Delete(IPersistentObject obj)
		{
			Delete(obj.ObjectID);
		}

		public override void Delete(IObjectID oid)
		{
			lock (Sync)
			{
				RegistryKey key = _regKey.OpenSubKey(FullKeyName, true);
				if (key == null)
					return;
				key.DeleteSubKeyTree(oid.IDToString(), false);
				key.Close();
				SetLastUpdateTime();
			}
		}

		private void SetLastUpdateTime()
		{
			RegistryKey key = _regKey.CreateSubKey(FullKeyName);
			key.SetValue("LastUpdateTime", DateTime.Now.Ticks.ToString());
			key.Close();
		}

		public override IObjectPersistencyWatcher GetWatcher()
		{
			if (_watcher == null)
				_watcher = new BaseObjectPersistencyWatcherWinReg(this);
			return _watcher;
		}
	}
}

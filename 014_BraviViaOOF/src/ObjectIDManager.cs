/*
 * Process-wide registry that converts object ids to strings of the form type full name, colon, id
 * text, and back again. A type must be registered with AddType before its ids can be parsed.
 * Parsed ids are cached by their full string.
 */
using System;
using System.Collections;

namespace BraviVia.OOF
{
	public class ObjectIDManager
	{
		private static ObjectIDManager _oidManager = null;
		private Hashtable _oidTypes = null;
		private Hashtable _oids = null;

		/// <summary>
		/// 
		/// For backward compatibility only. 
		/// Use instance property instead - this is a singleton instance
		/// 
		/// </summary>
		public static ObjectIDManager CreateObjectIDManager()
		{
			BraviVia.QUASL.PTrace.DW(PTraceConfig.DefaultTraceModule, "Using old method for instance access. Use Instance property instead");
			return Instance;
		}

		public static ObjectIDManager Instance
		{
		    get 
			{
				// Created on first access.
				if (_oidManager == null)
				{
					_oidManager = new ObjectIDManager();
				}
				return _oidManager;
		    }
		}

		protected ObjectIDManager()
		{
			_oidTypes = new Hashtable();
			_oids = new Hashtable();
		}

		public void AddType(Type type)
		{
			if(_oidTypes.ContainsKey(type.FullName) == false)
			{
				_oidTypes.Add(type.FullName, type);
			}
		}

		public IObjectID CreateOID(string type)
		{
			if(_oidTypes.ContainsKey(type))
			{
				try
				{
					// The type needs a public parameterless constructor; any failure returns null.
					return Activator.CreateInstance(_oidTypes[type] as Type) as IObjectID;
				}
				catch(Exception){}
			}
			return null;
		}

		public string OIDToString(IObjectID oid)
		{
			return oid.GetType().FullName+":"+oid.IDToString();
		}

		public IObjectID OIDFromString(string str)
		{
			//
			// First let's see if there is an entry in our cache ...
			//
			IObjectID oid = GetFromCache(str);
			// A cache hit returns the same instance to every caller, so a change to it is seen by
			// all of them.
			if(oid != null)
				return oid;
			//
			// Oh well, have to do it myself
			//
			int pos = str.IndexOf(":");
			// The string is split at the first colon, so the id text may itself contain colons. A
			// missing colon, a colon at the start, or an unregistered type returns null.
			if(pos > 0)
			{
				try
				{
					oid = Instance.CreateOID(str.Substring(0, pos));
					if(oid != null)
					{
						oid.IDFromString(str.Substring(pos+1));
						AddToCache(str, oid);
						return oid;
					}
				}
				catch
				{
				}
			}
			return null;
		}

		private IObjectID GetFromCache(string str)
		{
			if(_oids != null && _oids.ContainsKey(str))
				return _oids[str] as IObjectID;
			else
				return null;
		}

		private void AddToCache(string str, IObjectID oid)
		{
			if(_oids.ContainsKey(str) == false)
				_oids.Add(str, oid);
		}
	}
}

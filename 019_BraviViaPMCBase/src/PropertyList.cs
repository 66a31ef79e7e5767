using System;
using System.Collections;

namespace BraviVia.PMC.Base
{
	/// <summary>
	/// A list of settings (IProperty objects, and other lists of them), as a device hands it to
	/// the settings pages; CreateList picks properties out by name.
	/// </summary>
	public class PropertyList : ArrayList
	{
		/// <summary>
		/// How CreateList compares a property's name with the name given.
		/// </summary>
		public enum CreateListMatchMode
		{
			/// <summary>The property name begins with the name given.</summary>
			StartsWith,
			/// <summary>The property name is the name given.</summary>
			FullMatch
		}

		public PropertyList()
		{
		}

		/// <summary>
		/// The properties of this list whose names begin with name, e.g. "Device.Audio.".
		/// </summary>
		public PropertyList CreateList(string name)
		{
			return CreateList(name, CreateListMatchMode.StartsWith);
		}

		/// <summary>
		/// A new list of the properties of this list that match name; entries that are not
		/// IProperty are left out.
		/// </summary>
		public PropertyList CreateList(string name, CreateListMatchMode matchMode)
		{
			PropertyList list = new PropertyList();
			foreach (object o in this)
			{
				IProperty property = o as IProperty;
				if (property == null || property.Name == null)
					continue;
				if (matchMode == CreateListMatchMode.FullMatch ? property.Name == name : property.Name.StartsWith(name))
					list.Add(property);
			}
			return list;
		}

		/// <summary>
		/// Apply, Reset and Restore call the item's own public method of that name, where it has
		/// one, as the settings pages call them on a list of a device's settings (properties keep
		/// their values in the settings store); an item whose method throws is skipped, the others
		/// are still called.
		/// </summary>
		public virtual void Apply() { CallItems("Apply"); }
		public virtual void Reset() { CallItems("Reset"); }
		public virtual void Restore() { CallItems("Restore"); }

		private void CallItems(string methodName)
		{
			foreach (object o in ToArray())
			{
				System.Reflection.MethodInfo method = o.GetType().GetMethod(methodName, Type.EmptyTypes);
				if (method == null)
					continue;
				try
				{
					method.Invoke(o, null);
				}
				catch (Exception e)
				{
					BraviVia.QUASL.PTrace.DERR(PTraceConfig.DefaultTraceModule, e);
				}
			}
		}
	}
}

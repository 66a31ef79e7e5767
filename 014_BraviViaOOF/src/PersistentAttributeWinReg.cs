using System;
using System.Globalization;
using BraviVia.QUASL;

namespace BraviVia.OOF
{
	/// <summary>
	/// Marks a property that BaseWrapperWinReg keeps as a string value, named after the property,
	/// in the registry key of its object. The ObjectID is the name of that key; arrays are subkeys
	/// (see PersistentAttributeFileArray).
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple=false, Inherited=true)]
	public class PersistentAttributeWinReg : PersistentAttribute
	{
		private object[] _paramArray;

		public PersistentAttributeWinReg(string nameInDataObject, PersistentAttributeType type)
			: base(nameInDataObject, type)
		{
			_paramArray = new object[1];
		}

		public PersistentAttributeWinReg() : this(null, PersistentAttributeType.Unknown)
		{
		}

		/// <summary>
		/// The value to write, or null when there is none (a null property, the ObjectID, arrays
		/// and unknown types). Numbers are invariant, DateTime and TimeSpan are ticks.
		/// </summary>
		public string GetValue(IPersistentObject obj)
		{
			object val = GetGetter(obj).Invoke(obj, null);
			if (val == null)
				return null;
			switch (Type)
			{
				case PersistentAttributeType.DateTime:
					return ((DateTime)val).Ticks.ToString();
				case PersistentAttributeType.TimeSpan:
					return ((TimeSpan)val).Ticks.ToString();
				case PersistentAttributeType.ObjectReference:
					return ObjectIDManager.Instance.OIDToString(val as IObjectID);
				case PersistentAttributeType.ObjectID:
				case PersistentAttributeType.Array:
				case PersistentAttributeType.IndexedArray:
				case PersistentAttributeType.Unknown:
					return null;
				default:
					return Convert.ToString(val, CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// Sets the property from a registry value; a missing value leaves it unchanged, and so do
		/// parse or setter failures, which are traced.
		/// </summary>
		public void SetValue(IPersistentObject obj, object regValue)
		{
			if (regValue == null)
				return;
			string val = regValue.ToString();
			try
			{
				switch (Type)
				{
					case PersistentAttributeType.Integer:
						_paramArray[0] = int.Parse(val, CultureInfo.InvariantCulture);
						break;
					case PersistentAttributeType.LongInteger:
						_paramArray[0] = long.Parse(val, CultureInfo.InvariantCulture);
						break;
					case PersistentAttributeType.Float:
						_paramArray[0] = float.Parse(val, CultureInfo.InvariantCulture);
						break;
					case PersistentAttributeType.Double:
						_paramArray[0] = double.Parse(val, CultureInfo.InvariantCulture);
						break;
					case PersistentAttributeType.Boolean:
						_paramArray[0] = bool.Parse(val);
						break;
					case PersistentAttributeType.DateTime:
						_paramArray[0] = new DateTime(long.Parse(val));
						break;
					case PersistentAttributeType.TimeSpan:
						_paramArray[0] = new TimeSpan(long.Parse(val));
						break;
					case PersistentAttributeType.String:
						_paramArray[0] = val;
						break;
					case PersistentAttributeType.Enum:
						_paramArray[0] = Enum.Parse(GetProperty(obj).PropertyType, val);
						break;
					case PersistentAttributeType.ObjectReference:
						_paramArray[0] = (val.Length == 0) ? null : ObjectIDManager.Instance.OIDFromString(val);
						break;
					default:
						return;
				}
				GetSetter(obj).Invoke(obj, _paramArray);
			}
			catch (Exception ex)
			{
				PTrace.DERR(PTraceConfig.DefaultTraceModule, "cannot set " + Name + " from registry: " + ex.Message);
			}
		}
	}
}

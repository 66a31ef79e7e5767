/*
 * Converts property values of persistent objects to and from text for file storage. At Initialize,
 * PersistentAttributeFile picks a pair of delegates from its declared type: one turns the property
 * value into text, and the other parses text back. Strings and object IDs pass through XML name
 * encoding, and dates and time spans are stored as tick counts. The two array classes store list
 * or indexed-table properties of child references under a registry subkey, with one value per
 * child ID whose data is empty or the child's position.
 */
using System;
using BraviVia.QUASL;
using System.Xml;
using System.Reflection;
using System.Collections;
using Microsoft.Win32;
using System.Data;

namespace BraviVia.OOF
{
  /// <summary>
  /// Summary description for PersistentAttributeFile.
  /// </summary>
  [AttributeUsage(AttributeTargets.All & ~AttributeTargets.GenericParameter)]
  public class PersistentAttributeFile : PersistentAttribute
  {
    /// <summary>
    /// A null ID gives an empty string, which the array writers below skip.
    /// </summary>
    public static string ObjectIDToString(IObjectID oid)
    {
      if (oid == null)
        return "";
      ObjectIDManager mgr = ObjectIDManager.Instance;
      return mgr.OIDToString(oid); 
    }
    public static IObjectID ObjectIDFromString(string val)
    { 
      return ObjectIDManager.Instance.OIDFromString(val); 
    }

    public PersistentAttributeFile(string nameInDataObject, PersistentAttributeType type)
      : base (nameInDataObject, type)
    {
      // One argument slot, reused by every SetValue call on this instance.
      _paramArray = new object[1];
    }
    public PersistentAttributeFile()
      : this (null, PersistentAttributeType.Unknown)
    {}

    #region PersistentAttribute Member

    /// <summary>
    /// Must run before GetValue or SetValue, because until then both delegates are null and those
    /// methods do nothing. ObjectID gets only a getter, so it is written but never set back.
    /// Unlisted types get neither delegate.
    /// </summary>
    public override void Initialize(PropertyInfo propInfo)
    {
      base.Initialize (propInfo);

      _setNullValue = false;
      _propInfo = propInfo;
      switch (this.Type)
      {
      case PersistentAttributeType.Integer:
        _setValueMethod = new SetValueMethod(SetValueInteger);
        _getValueMethod = new GetValueMethod(GetValueDefault);
        return;
      case PersistentAttributeType.LongInteger:
        _setValueMethod = new SetValueMethod(SetValueLongInteger);
        _getValueMethod = new GetValueMethod(GetValueDefault);
        return;
      case PersistentAttributeType.Float:
        _setValueMethod = new SetValueMethod(SetValueFloat);
        _getValueMethod = new GetValueMethod(GetValueDefault);
        return;
      case PersistentAttributeType.Double:
        _setValueMethod = new SetValueMethod(SetValueDouble);
        _getValueMethod = new GetValueMethod(GetValueDefault);
        return;
      case PersistentAttributeType.ObjectID:
        _getValueMethod = new GetValueMethod(GetValueObjectID);
        return;
      case PersistentAttributeType.ObjectReference:
        // Only object references accept empty text, which SetValueObjectID turns into a null
        // reference.
        _setNullValue = true;
        _setValueMethod = new SetValueMethod(SetValueObjectID);
        _getValueMethod = new GetValueMethod(GetValueObjectID);
        return;
      case PersistentAttributeType.Boolean:
        _setValueMethod = new SetValueMethod(SetValueBoolean);
        _getValueMethod = new GetValueMethod(GetValueDefault);
        return;
      case PersistentAttributeType.DateTime:
        _setValueMethod = new SetValueMethod(SetValueDateTime);
        _getValueMethod = new GetValueMethod(GetValueDateTime);
        return;
      case PersistentAttributeType.TimeSpan:
        _setValueMethod = new SetValueMethod(SetValueTimeSpan);
        _getValueMethod = new GetValueMethod(GetValueTimeSpan);
        return;
      case PersistentAttributeType.String:
        _setValueMethod = new SetValueMethod(SetValueString);
        _getValueMethod = new GetValueMethod(GetValueString);
        return;
      case PersistentAttributeType.Enum:
        _setValueMethod = new SetValueMethod(SetValueEnum);
        _getValueMethod = new GetValueMethod(GetValueDefault);
        return;
      }
    }

    /// <summary>
    /// A missing converter or a null property value yields an empty string.
    /// </summary>
    public string GetValue(IPersistentObject obj)
    {
      if (_getValueMethod == null)
        return "";
      object val = GetGetter(obj).Invoke(obj, null);
      if (val == null)
        return "";
      return _getValueMethod(val);
    }

    private string GetValueObjectID(object val)
    {
      // Encoding makes the text a valid XML name; for example, a space becomes _x0020_.
      return System.Xml.XmlConvert.EncodeLocalName(PersistentAttributeFile.ObjectIDToString(val as IObjectID));
    }

    private string GetValueDateTime(object val)
    {
      return ((DateTime)val).Ticks.ToString();
    }
    private string GetValueTimeSpan(object val)
    {
      // Raw ticks are stored, so one second is written as 10000000. For DateTime, the Kind is not
      // kept on the way back.
      return ((TimeSpan)val).Ticks.ToString();
    }
    private string GetValueString(object val)
    {
      return System.Xml.XmlConvert.EncodeLocalName(val.ToString());
    }

    private string GetValueDefault(object val)
    {
      // ToString here and the Parse calls below both use the current culture, so numbers must be
      // read under the culture they were written in (1.5 may appear as 1,5).
      return val.ToString();
    }

    /// <summary>
    /// Empty text leaves the property unchanged, except for object references. A parse or setter
    /// exception is swallowed and also leaves it unchanged.
    /// </summary>
    public void SetValue(IPersistentObject obj, string val)
    {
      if (_setValueMethod == null)
        return;
      if (_setNullValue == false)
        if (val == null || val.Length == 0)
          return;
      try
      {
        // Set setters value.
        _paramArray[0] = _setValueMethod(val);
        GetSetter(obj).Invoke(obj, _paramArray);
      }
      catch
      {}
    }

    private object SetValueInteger(string val)
    {
      return int.Parse(val);
    }
    private object SetValueLongInteger(string val)
    {
      return long.Parse(val);
    }
    private object SetValueFloat(string val)
    {
      return float.Parse(val);
    }
    private object SetValueDouble(string val)
    {
      return double.Parse(val);
    }
    private object SetValueObjectID(string val)
    {
      // DecodeName reverses GetValueObjectID's encoding, and empty text gives a null reference
      // without a lookup.
      val = System.Xml.XmlConvert.DecodeName(val);
      if (val == null || val.Length == 0)
        return null;
      return PersistentAttributeFile.ObjectIDFromString(val);
    }
    private object SetValueBoolean(string val)
    {
      return bool.Parse(val);
    }
    private object SetValueDateTime(string val)
    {
      return new DateTime(long.Parse(val));
    }
    private object SetValueTimeSpan(string val)
    {
      return new TimeSpan(long.Parse(val));
    }
    private object SetValueString(string val)
    {
      return System.Xml.XmlConvert.DecodeName(val);
    }
    /// <summary>
    /// The decoded name is parsed against the property's own enum type. A failure is traced and
    /// rethrown, and SetValue then swallows it.
    /// </summary>
    private object SetValueEnum(string val)
    {
      try
      {
        // The following could through an exception if objType is an ordinary string .
        return System.Enum.Parse(_propInfo.PropertyType, System.Xml.XmlConvert.DecodeName(val));
      }
      catch (Exception ex)
      {
        PTrace.DERR(PTraceConfig.DefaultTraceModule, "Cannot create Enum type." + ex.Message + "  Stack: " + ex.StackTrace );
        throw (ex);
      }
    }

    delegate string GetValueMethod(object value);
    private GetValueMethod _getValueMethod;
    delegate object SetValueMethod(string value);
    private SetValueMethod _setValueMethod;
    private bool _setNullValue;
    private object[] _paramArray;
    private PropertyInfo _propInfo;
    #endregion
  }
  public class PersistentAttributeFileArray
  {
    /// <summary>
    /// Each value name under the attribute's subkey is parsed as an object ID and wrapped in a
    /// BaseComplexAttribute holding only that ID; names that give a null ID are skipped. A missing
    /// subkey gives an empty list, and the setter is called either way.
    /// </summary>
    public static void GetArray(object obj, PersistentAttribute attribute, RegistryKey key)
    {
      SmartArrayList values = new SmartArrayList();
      string[] names;
      Object[] setterparams;
      RegistryKey subKey;

      setterparams = new Object[] {values};
      subKey = key.OpenSubKey(attribute.Name);
      if (subKey != null)
      {
        names = subKey.GetValueNames();
        for (int i = 0; i < names.Length; i++)
        {
          IObjectID childOID = PersistentAttributeFile.ObjectIDFromString( names[i] );
          if (childOID != null)
          {
            BaseComplexAttribute child = new BaseComplexAttribute();
            child.ChildObjectID = childOID;
            values.Add(child);
          }
        }
      }

      attribute.GetSetter(obj).Invoke(obj, setterparams);
    }

    /// <summary>
    /// Deleting and recreating the subkey keeps removed IDs from lingering, and a null list leaves
    /// no subkey. Each child ID becomes a value name with empty data, so duplicates collapse into
    /// one and no position is stored.
    /// </summary>
    public static void SetArray(object obj, PersistentAttribute attribute, RegistryKey key)
    {
      key.DeleteSubKey(attribute.Name, false);
      ArrayList values = attribute.GetGetter(obj).Invoke(obj, null) as ArrayList;
      if (values == null)
        return;
      RegistryKey subKey = key.CreateSubKey(attribute.Name);
      // A SmartArrayList is written through GetObject in SetSmartArray, and only other ArrayLists
      // reach the loop below. Items that are neither kind of reference are skipped.
      if (SetSmartArray(obj, values as SmartArrayList, subKey))
        return;
      foreach (object val in values)
      {
        string idstr = null;
        if (val is BaseComplexAttribute)
        {
          idstr         = PersistentAttributeFile.ObjectIDToString((val as BaseComplexAttribute).ChildObjectID);
        }
        else if (val is IPersistentObject)
        {
          idstr         =  PersistentAttributeFile.ObjectIDToString((val as IPersistentObject).ObjectID);
        }
        if (idstr != null && idstr.Length > 0)
          subKey.SetValue(idstr, "");
      }
    }
    public static bool SetSmartArray(object obj, SmartArrayList list, RegistryKey key)
    {
      if (list == null)
        return false;
      for (int i = 0; i < list.Count; i++)
      {
        object val = list.GetObject(i);
        string idstr = null;
        if (val is BaseComplexAttribute)
        {
          idstr         = PersistentAttributeFile.ObjectIDToString((val as BaseComplexAttribute).ChildObjectID);
        }
        else if (val is IPersistentObject)
        {
          idstr         = PersistentAttributeFile.ObjectIDToString((val as IPersistentObject).ObjectID);
        }
        if (idstr != null && idstr.Length > 0)
          key.SetValue(idstr, "");
      }
      return true;
    }
  }
  public class PersistentAttributeFileIndexedArray
  {
    /// <summary>
    /// Each value's data is the child's integer position and becomes its key; for example, value
    /// name "17" with data "2" puts child 17 at key 2. Unparsable or missing data is skipped by the
    /// catch.
    /// </summary>
    public static void GetArray(object obj, PersistentAttribute attribute, RegistryKey key)
    {
      SmartHashtable values = new SmartHashtable();
      string[] names;
      Object[] setterparams;
      RegistryKey subKey;

      setterparams = new Object[] {values};
      subKey = key.OpenSubKey(attribute.Name);
      if (subKey != null)
      {
        names = subKey.GetValueNames();
        for (int i = 0; i < names.Length; i++)
        {
          try
          {
            int ipos = int.Parse(subKey.GetValue(names[i]).ToString());
            IObjectID childOID = PersistentAttributeFile.ObjectIDFromString( names[i] );
            if (childOID != null)
            {
              BaseComplexAttribute child = new BaseComplexAttribute();
              child.ChildObjectID = childOID;
              values.Add(ipos, child);
            }
          }catch{}
        }
      }

      attribute.GetSetter(obj).Invoke(obj, setterparams);
    }

    /// <summary>
    /// Each entry's key is written as the value data. Because the ID is the value name, a child
    /// stored under two keys keeps only the last key written.
    /// </summary>
    public static void SetArray(object obj, PersistentAttribute attribute, RegistryKey key)
    {
      key.DeleteSubKey(attribute.Name, false);
      Hashtable values = attribute.GetGetter(obj).Invoke(obj, null) as Hashtable;
      if (values == null)
        return;
      RegistryKey subKey = key.CreateSubKey(attribute.Name);
      if (SetSmartArray(obj, values as SmartHashtable, subKey))
        return;
      foreach (DictionaryEntry entry in values)
      {
        string idstr = null;
        object val = entry.Value;
        if (val is BaseComplexAttribute)
        {
          idstr         = PersistentAttributeFile.ObjectIDToString((val as BaseComplexAttribute).ChildObjectID);
        }
        else if (val is IPersistentObject)
        {
          idstr         =  PersistentAttributeFile.ObjectIDToString((val as IPersistentObject).ObjectID);
        }
        if (idstr != null && idstr.Length > 0)
          subKey.SetValue(idstr, entry.Key.ToString());
      }
    }
    /// <summary>
    /// Returns true for any non-null table, so the loop in SetArray handles only plain Hashtables.
    /// </summary>
    public static bool SetSmartArray(object obj, SmartHashtable list, RegistryKey key)
    {
      if (list == null)
        return false;
      string idstr = null;
      foreach (object ipos in list.Keys)
      {
        object val = list.GetObject(ipos);
        idstr = null;
        if (val is BaseComplexAttribute)
        {
          idstr = PersistentAttributeFile.ObjectIDToString((val as BaseComplexAttribute).ChildObjectID);
        }
        else if (val is IPersistentObject)
        {
          idstr = PersistentAttributeFile.ObjectIDToString((val as IPersistentObject).ObjectID);
        }
        if (idstr != null && idstr.Length > 0)
          key.SetValue(idstr, ipos.ToString());
      }
      return true;
    }
  }
}

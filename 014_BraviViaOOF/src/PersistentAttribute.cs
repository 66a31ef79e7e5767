/*
 * Base attribute that marks a property as persistent and records the name it is stored under and
 * its storage kind. The kind is either given in the constructor or worked out in Initialize from
 * the property's .NET type, using a shared table of type-to-kind entries. Reflection helpers then
 * fetch the property, getter and setter from any object by that stored name.
 */
namespace BraviVia.OOF
{
  using System;
  using System.Reflection;
  using System.Runtime.CompilerServices;
  using System.Collections;
  using BraviVia.QUASL;

  public abstract class PersistentAttribute : Attribute, IPersistentAttribute
  {
    #region Type Mapping
    class AttributeTypeMapEntry
    {
      public PersistentAttributeType attributeType = PersistentAttributeType.Unknown;
      public Type propertyType = null;

      public AttributeTypeMapEntry(PersistentAttributeType attributeType, Type propertyType)
      {
        this.attributeType = attributeType;
        this.propertyType = propertyType;
      }
    }
    /// <summary>
    /// Built by the first attribute constructed and shared by all attributes. Entry order matters
    /// because GetAttributeType takes the first entry whose type is assignable from the property
    /// type.
    /// </summary>
    private static AttributeTypeMapEntry[] _typeMap; 
    #endregion

    private string _nameInDataObject = null;
    private PersistentAttributeType _type = PersistentAttributeType.Unknown;
    #region Constructor
    public PersistentAttribute()
    {
      // Two threads constructing attributes at the same moment can both build the table. Both
      // versions have the same contents.
      if (_typeMap==null)
      {
        _typeMap = new PersistentAttribute.AttributeTypeMapEntry[]
        {
          new AttributeTypeMapEntry(PersistentAttributeType.Integer, typeof(int)),
          new AttributeTypeMapEntry(PersistentAttributeType.LongInteger, typeof(long)),
          new AttributeTypeMapEntry(PersistentAttributeType.Float, typeof(float)),
          new AttributeTypeMapEntry(PersistentAttributeType.Double, typeof(double)),
          new AttributeTypeMapEntry(PersistentAttributeType.String, typeof(string)),
          new AttributeTypeMapEntry(PersistentAttributeType.Boolean, typeof(bool)),
          new AttributeTypeMapEntry(PersistentAttributeType.DateTime, typeof(DateTime)),
          new AttributeTypeMapEntry(PersistentAttributeType.TimeSpan, typeof(TimeSpan)),
          new AttributeTypeMapEntry(PersistentAttributeType.Enum, typeof(Enum)),
          new AttributeTypeMapEntry(PersistentAttributeType.Array, typeof(ArrayList)),
          new AttributeTypeMapEntry(PersistentAttributeType.Array, typeof(SmartArrayList)),
          new AttributeTypeMapEntry(PersistentAttributeType.IndexedArray, typeof(Hashtable)),
          new AttributeTypeMapEntry(PersistentAttributeType.IndexedArray, typeof(SmartHashtable)),
          new AttributeTypeMapEntry(PersistentAttributeType.ObjectReference, typeof(IObjectID))
        };
      }
    }

    public PersistentAttribute ( string nameInDataObject, PersistentAttributeType type) : this()
    {
      _nameInDataObject = nameInDataObject;
      _type = type;
    }
    #endregion

    #region Initialize
    /// <summary>
    /// A name given to the two-argument constructor takes priority, and the given type is kept.
    /// Otherwise the name and the type both come from the property.
    /// </summary>
    public virtual void Initialize ( PropertyInfo propInfo )
    {
      if (_nameInDataObject != null)
        return;

      _nameInDataObject = propInfo.Name;
      _type = GetAttributeType(propInfo);
    }

    /// <summary>
    /// A property named ObjectID whose type implements IObjectID maps to ObjectID, and any other
    /// IObjectID property becomes ObjectReference through the table. Example: an enum property
    /// matches the Enum entry because typeof(Enum) is assignable from every enum type. An int?
    /// property matches nothing and gives Unknown.
    /// </summary>
    protected PersistentAttributeType GetAttributeType ( PropertyInfo propInfo )
    {
      if (propInfo.Name=="ObjectID")
      {
        if (propInfo.PropertyType==typeof(IObjectID) || typeof(IObjectID).IsAssignableFrom(propInfo.PropertyType))
        {
          return PersistentAttributeType.ObjectID;
        }
      }
      foreach (AttributeTypeMapEntry be in _typeMap)
      {
        if (propInfo.PropertyType==be.propertyType
          || be.propertyType.IsAssignableFrom(propInfo.PropertyType))
        {
          return be.attributeType;
        }
      }
      return PersistentAttributeType.Unknown;
    }
    #endregion

    #region Public Properties

    /// <summary>
    /// Looks up a public property with the stored name on the object's runtime type. GetProperty
    /// returns null when none exists. An exception, such as an ambiguous match or a null name, is
    /// traced and turned into null.
    /// </summary>
    public PropertyInfo GetProperty ( object obj )
    {
      try
      {
         return obj.GetType().GetProperty(_nameInDataObject);
      }
      catch (Exception ex)
      {
        PTrace.DERR(PTraceConfig.DefaultTraceModule,"cannot get property for "+_nameInDataObject+" property");
        PTrace.DERR(PTraceConfig.DefaultTraceModule, ex);
        return null;
      }
    }

    /// <summary>
    /// GetGetMethod(false) returns only a public getter, so it gives null when the getter is not
    /// public.
    /// </summary>
    public MethodInfo GetGetter ( object obj ) 
    {
      return GetProperty(obj).GetGetMethod(false);
    }

    /// <summary>
    /// GetSetMethod(false) returns only a public setter, so it gives null for a read-only or
    /// non-public setter.
    /// </summary>
    public MethodInfo GetSetter ( object obj ) 
    {
      return GetProperty(obj).GetSetMethod(false);
    }

    public string Name 
    { 
      get { return _nameInDataObject; } 
    }

    public PersistentAttributeType Type 
    { 
      get { return _type; } 
    }

    #endregion


  }
}

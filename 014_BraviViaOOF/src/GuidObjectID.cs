/*
 * Object IDs holding a Guid, whose standard string form is the text used for keys and storage;
 * IsEqual matches only another GuidObjectID with the same Guid. CreateNewObjectID needs a concrete
 * IObjectID type with a public parameterless constructor, and it gives the new instance a fresh
 * random Guid.
 */
using System;
using BraviVia.QUASL;
using System.ComponentModel;

namespace BraviVia.OOF
{
  /// <summary>
  /// Summary description for GuidObjectID.
  /// </summary>
  public abstract partial class GuidObjectID : Component, IObjectID
  {
    public GuidObjectID()
    {}
    public GuidObjectID(System.Guid val)
    {
      _guidObjectID = val;
    }
    public GuidObjectID(string val)
    {
      IDFromString(val);
    }

    public static IObjectID CreateNewObjectID(System.Type type)
    {
      IObjectID oid = Activator.CreateInstance(type) as IObjectID;
      oid.IDFromString(System.Guid.NewGuid().ToString());
      return oid;
    }

    protected System.Guid _guidObjectID = System.Guid.Empty;

    #region IObjectID Members

    public bool IsEqual(IObjectID id)
    {
      return (id is GuidObjectID && (id as GuidObjectID)._guidObjectID == _guidObjectID);
    }

    public string IDToString()
    {
      return _guidObjectID.ToString();
    }

    public void IDFromString(string str)
    {
      // Text that is not a valid Guid makes the Guid constructor throw FormatException.
      _guidObjectID = new System.Guid(str);
    }

    #endregion
  }
}

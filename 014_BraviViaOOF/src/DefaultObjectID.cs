using BraviVia.QUASL;
using System.ComponentModel;

namespace BraviVia.OOF
{
  /// <summary>
  /// Summary description for DefaultObjectID.
  /// </summary>
  public abstract class DefaultObjectID : Component, IObjectID
  {
    public DefaultObjectID()
    {}
    public DefaultObjectID(string val)
    {
      IDFromString(val);
    }
    public DefaultObjectID(IObjectID id)
    {
      if (id != null && id is DefaultObjectID)
      {
        // Built from another ID, the new ID is one greater; e.g. from 41 it becomes 42. A null or
        // other kind of ID gives 0.
        _objectID = (id as DefaultObjectID)._objectID + 1;
      }
    }
    
    protected long _objectID = 0;

    #region IObjectID Members

    public bool IsEqual(IObjectID id)
    {
      return (id is DefaultObjectID && (id as DefaultObjectID)._objectID == _objectID);
    }

    public string IDToString()
    {
      return _objectID.ToString();
    }

    public void IDFromString(string str)
    {
      // long.Parse throws on null, empty or non-numeric text.
      _objectID = long.Parse(str);
    }

    #endregion
  }
}

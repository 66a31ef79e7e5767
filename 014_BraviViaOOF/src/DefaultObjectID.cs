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
        // Built from another ID, the new ID has the same value; e.g. from 41 it becomes 41. A null or
        // other kind of ID gives 0.
        _objectID = (id as DefaultObjectID)._objectID;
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

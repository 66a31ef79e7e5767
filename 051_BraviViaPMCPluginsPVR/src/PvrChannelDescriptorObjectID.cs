/*
 * Base class for channel descriptor ids: a list number and an object number, with the text form
 * list:object. Ids are compared by those two numbers.
 */
using System.ComponentModel;
using BraviVia.OOF;

namespace BraviVia.PMC.Plugins.PVR
{
  /// <summary>
  /// PvrChannelDescriptorObjectID is a base class for for PvrChannelDescriptorObjectIDs
  /// </summary>
  public abstract class PvrChannelDescriptorObjectID : PvrChannelManagerListItemObjectID, IObjectID, IComponent
  {
    #region IObjectID members

    public bool IsEqual(IObjectID id)
    {
      // The cast is to this base class, so ids of different descriptor subtypes with the same
      // numbers, such as 3:7, compare equal. Any other id type gives false.
      PvrChannelDescriptorObjectID item = id as PvrChannelDescriptorObjectID;
			if (item != null)
				return (item.ListId == ListId && item.ObjectId == ObjectId);

      return false;
    }

		public PvrChannelDescriptorObjectID() {}
    public PvrChannelDescriptorObjectID(int listId, int objectId) : base(listId, objectId) {}
    public void IDFromString(string str)
    {
      // For 3:7, pos is 1, which gives list 3 and object 7. Text without a colon makes Substring
      // throw, and non-numeric parts make int.Parse throw.
      int pos = str.IndexOf(":");
      _listId = int.Parse(str.Substring(0, pos));
      _objectId = int.Parse(str.Substring(pos+1));
    }

    public string IDToString()
    {
      return ListId.ToString() + ":" + ObjectId.ToString();
    }

    #endregion

    #region IComponent members

    /// <summary>See base class.</summary>
    public event System.EventHandler Disposed;

    /// <summary>See base class.</summary>
    public ISite Site { get { return null; } set { } } 

    /// <summary>See base class.</summary>
    public void Dispose()
    {
      // Nothing to dispose in this object.
    }

    #endregion
  }
}

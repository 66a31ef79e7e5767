/*
 * Identifies an analog TV channel descriptor by a list number and an object number. The first time
 * an instance of the type is constructed, through either constructor, it registers the type with
 * ObjectIDManager.
 */
using BraviVia.OOF; 
using BraviVia.PMC.Base; 

namespace BraviVia.PMC.Plugins.PVR
{
  ///<summary>
  ///AnalogTVPvrChannelDescriptorObjectID
  /// 
  ///</summary>
  public class AnalogTVPvrChannelDescriptorObjectID : PvrChannelDescriptorObjectID
  {
		#region data members

    /// <summary>
    /// Static, so it is shared by every instance of this type; once it is set, later constructions
    /// skip the AddType call.
    /// </summary>
    private static bool _registered = false;

		#endregion data members

		#region Construction, destruction

    public AnalogTVPvrChannelDescriptorObjectID() : base()
    {
      if (!_registered)
      {
        _registered = true;
        ObjectIDManager.Instance.AddType(this.GetType());
      }      
    }


		public AnalogTVPvrChannelDescriptorObjectID(int listId, int objectId) : base(listId, objectId)
    {
      if (!_registered)
      {
        _registered = true;
        ObjectIDManager.Instance.AddType(this.GetType());
      }      
    }

		#endregion Construction, destruction
  }
}

/*
 * Identifies an FM radio channel descriptor by a list number and an object number. Its type is
 * registered with ObjectIDManager the first time either constructor runs.
 */
using BraviVia.OOF; 
using BraviVia.PMC.Base; 

namespace BraviVia.PMC.Plugins.PVR
{
  ///<summary>
  ///FMRadioPvrChannelDescriptorObjectID
  /// 
  ///</summary>
  public class FMRadioPvrChannelDescriptorObjectID : PvrChannelDescriptorObjectID
  {
		#region data members

    /// <summary>
    /// Static and shared by every instance of this type; after the first construction sets it,
    /// AddType is not called again.
    /// </summary>
    private static bool _registered = false;

		#endregion data members

		#region Construction, destruction

    public FMRadioPvrChannelDescriptorObjectID() : base()
    {
      if (!_registered)
      {
        _registered = true;
        ObjectIDManager.Instance.AddType(this.GetType());
      }      
    }


		public FMRadioPvrChannelDescriptorObjectID(int listId, int objectId) : base(listId, objectId)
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

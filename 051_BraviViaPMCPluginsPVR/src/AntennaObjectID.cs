/*
 * Identifies an Antenna by a string id and registers its type with ObjectIDManager on first
 * construction.
 */
using BraviVia.OOF; 
using BraviVia.PMC.Base; 

namespace BraviVia.PMC.Plugins.PVR
{
  ///<summary>
  ///AntennaObjectID
  /// 
  ///eg 01232123123:001
  ///</summary>
  public class AntennaObjectID : StringObjectID
  {
		#region data members

    /// <summary>
    /// Static, so the AddType call runs once for this type, not once per instance.
    /// </summary>
    private static bool _registered = false;

		#endregion data members

		#region Construction, destruction

    public AntennaObjectID() : base()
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

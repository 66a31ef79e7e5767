/*
 * Identifies an AntennaConnector by a string id and registers its type with ObjectIDManager on
 * first construction.
 */
using BraviVia.OOF; 
using BraviVia.PMC.Base; 

namespace BraviVia.PMC.Plugins.PVR
{
  ///<summary>
  ///AntennaConnectorObjectID
  /// 
  ///eg 01232123123:001
  ///</summary>
  public class AntennaConnectorObjectID : StringObjectID
  {
		#region data members

    /// <summary>
    /// Static, so registration happens once for this type rather than once per instance.
    /// </summary>
    private static bool _registered = false;

		#endregion data members

		#region Construction, destruction

    public AntennaConnectorObjectID() : base()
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

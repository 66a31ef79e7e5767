/*
 * Loads the AntennaConnector objects of a PVR component, one per antenna slot in its
 * configuration. Any connector that is not stored yet is created and committed.
 */
using System.Collections;
using BraviVia.OOF; 
using BraviVia.PMC.Base;

namespace BraviVia.PMC.Plugins.PVR
{
	/// <summary>
	/// Helper class to manage AntennaConnector objects.
	/// </summary>
	public class AntennaConnectorHelper
	{
		public static ICollection GetAntennaConnectors(PvrComponent pvrComponent)
		{
      // Get all antenna connectors of the pvr component.
      ArrayList antennaConnectors = new ArrayList();
			string _pvrComponentID = pvrComponent.DeviceName;
			for(int i=0; i < pvrComponent.Configuration.AntennaCount; i++)
			{
        // Ids are the device name, a colon and the slot index. For example, a device named tuner
        // with AntennaCount 2 queries tuner:0 and tuner:1.
        string _objectID = _pvrComponentID + ":" + i;
        AntennaConnectorObjectID id = new AntennaConnectorObjectID();
        id.IDFromString(_objectID);
        IPersistentObject o = BraviVia.OOF.Query.GetSingleInstance(id);
        if (o != null) 
        {
          antennaConnectors.Add(o);          
        }
        else
        {
          // Create missing object.
          AntennaConnector pAntennaConnector = new AntennaConnector();
          pAntennaConnector.ObjectID = id;
          pAntennaConnector.AntennaID = id;             
          // A connector created here is stored but not added to the returned list, so it shows up
          // only from the next call on. A zero count returns an empty list.
          pAntennaConnector.Create();
					pAntennaConnector.Commit();
        }
			}
			return antennaConnectors;
		}
		
    public static void UpdatePvr(PvrHook pvrHook, AntennaConnector connector)
    {
    }
	}
}

using System;
using BraviVia.OOF;
using BraviVia.PMC.Base; 

namespace BraviVia.PMC.Plugins.PVR
{
  /// <summary>
  /// Queries for persitent AntennaConnector objects.
  /// </summary>
  public class AntennaConnectorPersistenceManager : BasePersistenceManager
  {
    /// <summary>Initializes a new instance of the AntennaConnectorPersistenceManager class.</summary>
    public AntennaConnectorPersistenceManager() : base(typeof(AntennaConnector))
    {
      // The object store is turned off, so reads and writes go through the file wrapper added
      // next.
      ObjectStore.Enable = false;
    	AddWrapper(new BaseWrapperFileWithCaching(typeof(AntennaConnector), 
				typeof(AntennaConnectorObjectID), PMC.Base.Environment.DataPath));
    }  
  }
}

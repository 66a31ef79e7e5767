using System;
using BraviVia.OOF;
using BraviVia.PMC.Base; 

namespace BraviVia.PMC.Plugins.PVR
{
  /// <summary>
  /// Queries for persitent Antenna objects.
  /// </summary>
  public class AntennaPersistenceManager : BasePersistenceManager
  {
    /// <summary>Initializes a new instance of the AntennaPersistenceManager class.</summary>
    public AntennaPersistenceManager() : base(typeof(Antenna))
    {
			// With the object store disabled, storage is handled by the cached file wrapper under
			// the data path.
			ObjectStore.Enable = false;
    	AddWrapper(new BaseWrapperFileWithCaching(typeof(Antenna), 
				typeof(AntennaObjectID), PMC.Base.Environment.DataPath));
    }  
  }
}

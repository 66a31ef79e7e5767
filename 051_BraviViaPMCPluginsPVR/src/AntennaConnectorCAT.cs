/*
 * Complex attribute whose child object is an AntennaConnector. Every instance shares the one
 * persistence manager looked up for AntennaConnector.
 */
using BraviVia.OOF;
using BraviVia.PMC.Base;


namespace BraviVia.PMC.Plugins.PVR
{
	/// <summary>
	/// Summary description for AntennaConnectorCAT.
	/// </summary>
	public class AntennaConnectorCAT: BaseComplexAttribute
	{

		#region Data section
    private static IPersistenceManager _pm = null;
    #endregion


		#region Constructors 

    public AntennaConnectorCAT() : base() 
    {
			// The lookup runs only while the cached manager is still null, so a failed lookup is
			// retried by the next constructor call.
			if (_pm == null)
			{
	      _pm = BasePersistenceManager.GetPersistenceManagerForObject(typeof(AntennaConnector));
			}
      base.PersistenceManager = _pm;       
    }

		#endregion


		#region Public methods 

    /// <summary>
    /// Get AntennaConnector object.
    /// </summary>
    /// <returns>AntennaConnector object.</returns>
    public AntennaConnector GetAntennaConnector()
    {
      // Returns null when there is no child or when the child is not an AntennaConnector.
      return base.ChildObject as AntennaConnector;
    }

		#endregion 







	}
}

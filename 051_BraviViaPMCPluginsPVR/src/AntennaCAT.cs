/*
 * Complex attribute whose child object is an Antenna. Every instance is wired to the one
 * persistence manager looked up for the Antenna type.
 */
using BraviVia.OOF;
using BraviVia.PMC.Base;


namespace BraviVia.PMC.Plugins.PVR
{
	/// <summary>
	/// Summary description for AntennaCAT.
	/// </summary>
	public class AntennaCAT: BaseComplexAttribute
	{

		#region Data section
    private static IPersistenceManager _pm = null;
    #endregion


		#region Constructors 

    public AntennaCAT() : base() 
    {
			// The lookup runs only while the cached manager is null, so a null result is retried
			// at the next construction.
			if (_pm == null)
			{
	      _pm = BasePersistenceManager.GetPersistenceManagerForObject(typeof(Antenna));
			}
      base.PersistenceManager = _pm;       
    }

		#endregion


		#region Public methods 

    /// <summary>
    /// Get Antenna object.
    /// </summary>
    /// <returns>Antenna object.</returns>
    public Antenna GetAntenna()
    {
      // Returns null when there is no child or when the child is not an Antenna.
      return base.ChildObject as Antenna;
    }

		#endregion 







	}
}

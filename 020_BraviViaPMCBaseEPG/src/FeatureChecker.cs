namespace BraviVia.PMC.Base.EPG
{
	/// <summary>
	/// Decides which guide features the licence unlocks.
	/// </summary>
	public class FeatureChecker
	{
    public enum FeatureType
    {
      //Summary descriptions of the individual epg entries 
      //are displayed on the basic guide page (no more need for an EPG info page)
      FullEPG,
    }

    static public bool HasFeature(FeatureType feature)
    {
      // Every feature except FullEPG is always available. FullEPG depends on the licence.
      if (feature != FeatureType.FullEPG || BraviVia.PMC.Licensing.License.GetLicense().IsEpgAvailable())
        return true;
      else
        return false;
    }
	}
}

namespace BraviVia.PMC.Base.EPG
{
	/// <summary>
	/// Default EPGEntryDescription.
	/// </summary>
	public class DefaultEPGEntryDescription : EPGEntryDescription
	{
		/// <summary>
		/// Create a default EPGEntryDescription.
		/// </summary>
		public DefaultEPGEntryDescription()
		{
		}
	}
}

namespace BraviVia.PMC.Base.EPG
{
	/// <summary>
	/// The default EPGEntry.
	/// </summary>
	public class DefaultEPGEntry : EPGEntry
	{
		/// <summary>
		/// Create a default EPGEntry.
		/// </summary>
		public DefaultEPGEntry()
		{
		}

		/// <summary>
		/// Returns an EPGEntryDescription from a provider plugin.
		/// </summary>
		/// <param name="allocate">Indicates whether the object shoul be created</param>
		/// <returns>An EPGEntryDescription from a provider plugin</returns>
		protected override EPGEntryDescription GetEPTEntryDescription(bool allocate)
		{
			// An existing description is returned whatever the value of allocate.
			EPGEntryDescription desc = EPGEntryDescription;
			if(desc != null)
			{
				return desc;
			}
            
			if(allocate)
			{
				desc = new DefaultEPGEntryDescription();
				// The new description shares the entry's ObjectID, the same pairing Create relies
				// on.
				desc.ObjectID = ObjectID;
				this.EPGEntryDescription = desc;
			}
			return desc;
        }
	}
}

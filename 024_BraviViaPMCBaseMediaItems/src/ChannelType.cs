namespace BraviVia.PMC.Base.MediaItems 
{
	// An enum for a channel type  
	public enum ChannelType 
	{
		/// <summary>
		/// Unknown is the zero value, so it is the default for an unset channel type.
		/// </summary>
		Unknown = 0,
		Analog  = 1,
		Digital = 2
	}
}

namespace BraviVia.PMC.Settings.Channel.Matching
{
    /// <summary>
    /// Settings implementation for channel matching.
    /// </summary>
    public class MatchingSettingsImpl : BraviVia.PMC.Settings.SettingsImpl 
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public MatchingSettingsImpl() 
            : base ("Channels.Matching", typeof(MatchingPanel))
        {
        }
    }
}

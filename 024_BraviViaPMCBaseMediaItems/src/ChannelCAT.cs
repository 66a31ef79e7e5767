using BraviVia.OOF;

namespace BraviVia.PMC.Base.MediaItems
{
	/// <summary>
	/// Summary description for ChannelCAT.
	/// </summary>
	public class ChannelCAT : BaseComplexAttribute
	{
		static private IPersistenceManager _pm = null;

		/// <summary>
		/// Constructor.
		/// </summary>
		public ChannelCAT() : base()
		{
            // if _pm isnt initialized here
            // changes made to a Channel-object while encaspulated
            // in a ChannelCAT will not be stored in database! So 
            // place it here for certain!
            if (_pm == null)			
            {                    
                _pm = BasePersistenceManager.GetPersistenceManagerForObject(typeof(Channel));
            }
			// Every ChannelCAT shares the one manager resolved at the first construction.
			PersistenceManager = _pm;
		}

		/// <summary>
		/// Get the channel.
		/// </summary>
		/// <returns></returns>
		public Channel GetChannel()
		{			
			// Returns null when the child object is not a Channel.
			return ChildObject as Channel;
		}
	}
}

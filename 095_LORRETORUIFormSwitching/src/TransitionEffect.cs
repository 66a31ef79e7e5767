namespace LORRETOR.UI.FormSwitching
{	
	/// <summary>
	/// Describing a transition effect on the destination.
	/// </summary>
	public class TransitionEffect
	{
		/// <summary>
		/// Held unparsed as read from the map file; this class only carries the values.
		/// </summary>
		private string script;
		private string originID;
		/// <summary>
		/// Shared by the forward and backward effect of the same map entry.
		/// </summary>
		private string staticList;

		/// <summary>
		/// Constructs a new transition effect.
		/// </summary>
		/// <param name="aScript">A script that can be used to play the transition.</param>
		/// <param name="anOriginID">Id of the control used as origin
		/// for the transition.</param>
		/// <param name="aStaticList">The list of the controls that need to
		/// be static during the transition.</param>
		public TransitionEffect(string aScript, string anOriginID, string aStaticList)
		{
			script = aScript;
			originID = anOriginID;
			staticList = aStaticList;
		}

		/// <summary>
		/// Get the script.
		/// </summary>
		public string Script
		{
			get
			{
				return script;
			}
		}

		/// <summary>
		/// Get origin ID if it exists.
		/// </summary>
		public string OriginID
		{
			get
			{
				return originID;
			}
		}

		/// <summary>
		/// Get the static control list if it exits.
		/// </summary>
		public string StaticList
		{
			get
			{
				return staticList;
			}
		}
	}
}

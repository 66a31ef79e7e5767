using BraviVia.OOF;

namespace BraviVia.PMC.Plugins.EPG.GIST
{
    /// <summary>
    /// GistChannelObjectID implements the IObjectID interface for the 
    /// GistChannel object class.
    /// </summary>
    public class GistChannelObjectID : StringObjectID
    {
        #region private members
        /// <summary>
        /// Static flag, so the type is registered with ObjectIDManager only once per process, by
        /// the first parameterless construction.
        /// </summary>
        private static bool _registered = false;
        #endregion

        #region public members

        /// <summary>
        /// Initializes a new instance of the GistChannelObjectID class.
        /// </summary>
        public GistChannelObjectID() : base()
        {
            if( ! _registered )
            {
                _registered = true;
                ObjectIDManager.Instance.AddType(this.GetType());
            }
        }

        /// <summary>
        /// Initializes a new instance of the GistChannelObjectID class.
        /// </summary>
        /// <param name="id">ID, represented as a string object.</param>
        public GistChannelObjectID(string id)
        {
            // This constructor does not register the type; registration depends on the
            // parameterless constructor having run once.
            IDFromString(id);
        }
        #endregion
    }
}

using BraviVia.QUASL;

#region BraviVia.OOF

namespace BraviVia.OOF
{
    #region DbConnectionObjectID
    /// <summary>
    /// Represents object ids for database connections that will be persisted in the
    /// registry.
    /// </summary>
    public class DbConnectionObjectID : StringObjectID
    {
        /// <summary>
        /// Initializes the id.
        /// </summary>
        public DbConnectionObjectID()
        {
            // Registers the type with ObjectIDManager on the first construction only.
            if (_registered == false)
            {
                _registered = true;
                ObjectIDManager.Instance.AddType(GetType());
            }
        }
        private static bool _registered = false;
    }
    #endregion
}
#endregion

using System;
using System.ComponentModel;
using BraviVia.QUASL;

namespace BraviVia.OOF
{
    #region StringObjectID
    /// <summary>
    /// Represents object ids that are string based.
    /// </summary>
    public abstract class StringObjectID : Component, IObjectID
    {
        /// <summary>
        /// Initializes the id.
        /// </summary>
        public StringObjectID()
        {
        }
        /// <summary>
        /// Initializes the id.
        /// </summary>
        #region
        /// <param name="val">
        /// Initial value for the oid.
        /// </param>
        #endregion
        public StringObjectID(string val)
        {
            _objectID = val;
        }
        /// <summary>
        /// Initializes the ID from another ID.
        /// </summary>
        /// <param name="id">
        /// ID whose string representation will be used.
        /// </param>
        public StringObjectID(IObjectID id)
        {
            // Always throws, so an id cannot be built from another IObjectID with this
            // constructor.
            throw(new Exception("method not supported"));
        }
        #region
        /// <summary>
        /// Checks if this object is equal to the one passed.
        /// </summary>
        #region
        /// <param name="id">
        /// Object ID to check against.
        /// </param>
        /// <returns>
        /// true if both objects are identically.
        /// </returns>
        #endregion
        #endregion
        public bool IsEqual(IObjectID id)
        {
            // Equal only to another StringObjectID with the same string, compared ordinally and
            // case-sensitively. Different subclasses with the same string compare equal, and two
            // ids whose strings are both null are equal.
            return(
                id is StringObjectID && 
                ((StringObjectID) id)._objectID == _objectID);
        }
        #region
        /// <summary>
        /// Converts object ID to String
        /// </summary>
        /// <returns>
        /// Returns the object id as string.
        /// </returns>
        #endregion
        public virtual string IDToString()
        {
            return(_objectID);
        }
        #region
        /// <summary>
        /// Converts a String to object ID
        /// </summary>
        #region
        /// <param name="str">
        /// String that contains a string representation of the id.
        /// </param>
        #endregion
        #endregion
        public virtual void IDFromString(string str)
        {
            _objectID = str;
        }

        /// <summary>
        /// Null until set; IDToString then returns null.
        /// </summary>
        protected string                _objectID = null;

    }
    #endregion

}

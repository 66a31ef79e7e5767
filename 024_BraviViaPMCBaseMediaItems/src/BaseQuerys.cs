/*
 * Query base classes. NamedQuery attaches a changeable name to a Query, NamedPropertyQuery
 * requires subclasses to turn a property value into a further query, and
 * BaseMediaItemPropertyQuery adds a media type.
 */
using System;
using BraviVia.OOF;

using BraviVia.PMC.Base.MediaItems;


namespace BraviVia.PMC.Base.MediaItems
{
    public class NamedQuery : Query
    {
        private string _name = null;

        public NamedQuery(string name, System.Type type) : base(type)
        {
            _name = name;
        }

        public string Name {get {return _name;} set {_name = value;}}

    }


    public abstract class NamedPropertyQuery : NamedQuery
    {
        public abstract IQuery CreateQueryFromPropertyValue(object propertyValue);

        public NamedPropertyQuery(string name, System.Type type) : base(name, type)
        {
        }
    }

    public abstract class BaseMediaItemPropertyQuery : NamedPropertyQuery
    {
        private MediaItemType _msItemType = MediaItemType.Unknown;

        /// <summary>
        /// The property type, such as Album, becomes this query's own object type. The queries
        /// built from a value, as in AlbumQuery, target media items instead.
        /// </summary>
        public BaseMediaItemPropertyQuery(string name, System.Type propertyType, MediaItemType mediaItemType) : base(name, propertyType)
        {
            _msItemType = mediaItemType;
        }

        public MediaItemType MediaItemType {get {return _msItemType;} set {_msItemType = value;}}

    }
}

/*
 * Property query over BaseMediaItem for one named property. The base receives only the type and
 * the property name, while a display name and a media type are kept here alongside it.
 */
using BraviVia.OOF;


namespace BraviVia.PMC.Base.MediaItems
{
    public class BaseMediaItemPropertyValueQuery : PropertyQuery
    {
        private string _name;
        private MediaItemType _msItemType = MediaItemType.Unknown;

        public BaseMediaItemPropertyValueQuery(string name, string propertyName, MediaItemType mediaItemType) : base(typeof(BaseMediaItem),propertyName)
        {
            _name = name;
            _msItemType = mediaItemType;
        }

        public MediaItemType MediaItemType {get {return _msItemType;} set {_msItemType = value;}}

        public string Name
        {
            get {return _name;}
            set {_name = value;}
        }

    }
}

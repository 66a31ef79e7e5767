/*
 * Named query carrying a media type. The two-argument constructor targets BaseMediaItem; the
 * three-argument one lets a caller query another object type.
 */
using System;

using BraviVia.OOF;


namespace BraviVia.PMC.Base.MediaItems
{
    public class BaseMediaItemQuery : NamedQuery
    {
        private MediaItemType _msItemType = MediaItemType.Unknown;

        public BaseMediaItemQuery(string name, MediaItemType mediaItemType, System.Type objectType) : base(name, objectType)
        {            
            _msItemType = mediaItemType;
        }

        public BaseMediaItemQuery(string name, MediaItemType mediaItemType) : this(name, mediaItemType, typeof(BaseMediaItem))
        {            
        }

        public MediaItemType MediaItemType {get {return _msItemType;} set {_msItemType = value;}}
    }
}

/*
 * Media item holding an ordered list of media items or complex attributes. Its type is derived
 * from its members, its storage check is disabled, and a sync replaces the list. Album adds public
 * access to the list and an exact media type test.
 */
using System;

using System.ComponentModel;
using System.Collections;

using BraviVia.OOF;

namespace BraviVia.PMC.Base.MediaItems
{
    public class Playlist : BaseMediaItem, IEnumerable
    {
        private string _name = null;

        protected ArrayList _items = null;

        public Playlist()
        {
            _items = new ArrayList();
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Starts from the Playlist flag and ORs in each member's type, skipping entries that are
        /// not IMediaItem. Members of types A and B give Playlist|A|B.
        /// </summary>
        protected override MediaItemType GetMediaItemType()
        {
            MediaItemType type = MediaItemType.Playlist;
            foreach(object o in _items)
            {
                IMediaItem itm = o as IMediaItem;
                if(itm != null)
                {
                    type |= itm.MediaType;
                }
            }
            return type;
        }

        /// <summary>
        /// Empty, so StorageLocationValid keeps its stored value instead of checking a file.
        /// </summary>
        protected override void VerifyStorageLocation()
        {
        }

        public int Count
        {
            get {return _items.Count;}
        }
        
        /// <summary>
        /// Returns the new index; any other argument type throws. The indexer reads entries back as
        /// BaseMediaItem, which gives null for a complex attribute.
        /// </summary>
        public int Add(object o)
        {
            if(  o is IComplexAttribute || o is BaseMediaItem)
            {
                return _items.Add(o);
            }
            else
                throw new Exception("invalid argument type. Accepts only IComplexAttribute or BaseMediaItem");
        }
        
        public void Remove(BaseMediaItem o)
        {
            _items.Remove(o);
        }
        
        public BaseMediaItem this[int index] 
        {
            get { return _items[index] as BaseMediaItem;}
            set { _items[index] = value;}
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        /// <summary>
        /// Items are copied by reference after the base sync. A source that is not a Playlist
        /// leaves the list untouched.
        /// </summary>
        public override void SyncFromObject ( IPersistentObject o )
        {
            base.SyncFromObject(o);
            Playlist playlist = o as Playlist;
            if(playlist == null)
                return;
            _items.Clear();
            for(int i = 0;i<playlist.Count;i++)
            {
                _items.Add(playlist[i]);
            }
        }


        [PersistentAttributeADO]
        public string Name
        {
            get 
            {
                if(_name != null)
                    return _name;
                return "";
            }
            // There is no equality check, so every assignment fires "Name", even with the same
            // value.
            set 
            {
                string old = _name;
                _name = value;
                FirePropertyChange("Name", old, value);
            }
        }

        public string DisplayName
        {
            get {return Name;}
            set {Name = value;}
        }
    }

    public class Album : Playlist
    {
        public Album()
        {
        }

        public ArrayList MediaItems {get {return _items;}}

        public bool ProvidesMediaType(MediaItemType mediaType)
        {
            if(MediaItems == null)
                return false;

            foreach(IMediaItem itm in MediaItems)
            {
                if(itm.MediaType == mediaType)
                    return true;

            }
            return false;
        }
    }
}

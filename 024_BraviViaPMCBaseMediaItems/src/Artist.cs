/*
 * Persistent artist record with a name that raises change events and an in-memory list of media
 * items. It answers whether any listed item has a given media type.
 */
using System.Collections;

using BraviVia.OOF;

namespace BraviVia.PMC.Base.MediaItems
{
    public class Artist : BraviVia.OOF.AbstractPersistentObject
    {
        private string _name = null;
        private ArrayList _items;

        public Artist()
        {
        }

        public override string ToString()
        {
            return Name;
        }

        [PersistentAttributeADO]
        public string Name
        {
            // Never returns null: an unset name reads as "", and ToString returns the same.
            get 
            {
                if(_name != null)
                    return _name;
                return "";
            }
            set 
            {
                // Compares against the getter, so assigning "" while the field is null changes
                // nothing and fires no event.
                if(Name != value)
                {
                    string old = _name;
                    _name = value;
                    FirePropertyChange("Name", old, value);
                }
            }
        }

        public ArrayList MediaItems 
        {
            get 
            {
                if(_items == null)
                    _items = new ArrayList(); 
                
                return _items;
            }
        }

        public bool ProvidesMediaType(MediaItemType mediaType)
        {
            foreach(IMediaItem itm in MediaItems)
            {
                if(itm.MediaType == mediaType)
                    return true;
            }
            return false;
        }
    }
}

/*
 * Persistent media item. Its setters store a value and raise a property change carrying the old
 * value, mostly only when the value differs. Album, artist, album artist and genre are each held
 * in a complex attribute object and exposed two ways: as an object ID, which carries the
 * persistence attributes, and as the resolved object. Both forms raise the same change event name.
 * Cover art is found by probing image files beside the storage path and then cached, and storage
 * validity is re-checked against the file system on each read. Subclasses can supply the media
 * type and the storage check through virtual hooks.
 */
using System;
using System.IO;

using System.ComponentModel;

using BraviVia.OOF;

namespace BraviVia.PMC.Base.MediaItems
{
    public class BaseMediaItem : BraviVia.OOF.AbstractPersistentObject, IMediaItem, IMediaItemPlaybackInfo, IMediaItemFileInfo
    {
        /// <summary>
        /// Stays null until a non-null genre or genre ID is assigned, so both genre getters return
        /// null before then and the setters create it lazily.
        /// </summary>
        private GenreCAT _genreCAT = null;
        private AlbumCAT _albumCAT = null;
        private ArtistCAT _artistCAT = null;
        /// <summary>
        /// Kept separate from _artistCAT so the album artist and the track artist are stored and
        /// changed independently.
        /// </summary>
        private ArtistCAT _albumArtistCAT = null;
        private MediaItemType _mediaType = MediaItemType.Unknown;
        private long _duration = 0;
        private string _displayName = null;
        private string _storagePath = null;
        private string _coverArtFilename = null;
        private string _comment = null;
        private string _description = null;
        private string _sourceType = null;
        private string _sourceSubtype = null;

        /// <summary>
        /// A default DateTime holds the same value as DateTime.MinValue, so both dates and
        /// _playdate start at that minimum.
        /// </summary>
        private DateTime _creationDate = new DateTime(); 
        private DateTime _recordingDate = new DateTime(); 
        private DateTime _playdate = DateTime.MinValue;
        private object _thumbnail = null;
        private int _playcount = 0;
        private int _imageRotation = 0;

        private bool _storageInProgress = false;
        private bool _storageLocationValid = true;
        private bool _encrypted = false;
        private bool _updateFromFile = false;

        /// <summary>
        /// CoverArtFilename probes these in this order and the first existing file wins, so a .jpg
        /// beats a .bmp of the same name.
        /// </summary>
        private readonly string[] _extensions = new string[] { ".jpg", ".bmp", ".gif" };
        /// <summary>
        /// The album, album artist and artist attributes are created and registered here, so their
        /// accessors use them without null checks. The genre attribute is not created until a genre
        /// is set.
        /// </summary>
        public BaseMediaItem()
        {
            _albumCAT = new AlbumCAT();
            AddComplexAttribute(_albumCAT);

            _albumArtistCAT = new ArtistCAT();
            AddComplexAttribute( _albumArtistCAT);

            _artistCAT = new ArtistCAT();
            AddComplexAttribute( _artistCAT);
        }

        /// <summary>
        /// Goes through the virtual hooks so a subclass such as Playlist can compute the type on
        /// read. The setter still stores into _mediaType.
        /// </summary>
        [PersistentAttributeWinReg]
        public MediaItemType MediaType 
        {
            get {return GetMediaItemType();}
            set {SetMediaItemType(value);}       
        }

        protected virtual MediaItemType GetMediaItemType()
        {
            return _mediaType;
        }
        /// <summary>
        /// Fires only on an actual change, comparing against the stored field rather than the
        /// possibly overridden getter.
        /// </summary>
        protected virtual void SetMediaItemType(MediaItemType type)
        {
            if(type != _mediaType)
            {
                MediaItemType old = _mediaType;
                _mediaType = type;
                FirePropertyChange("MediaType", old, type);
            }
        }

        /// <summary>
        /// The only complex attribute ID that also carries the ADO and file persistence attributes,
        /// not just the registry one.
        /// </summary>
        [Category("Complex Attributes")]
        [PersistentAttributeWinReg]
        [PersistentAttributeADO]
        [PersistentAttributeFile]
        public IObjectID GenreID 
        {
        get 
            {
            if (_genreCAT == null)
                {
                    return null;
                }
                return _genreCAT.ChildObjectID;
            }
            // While no attribute exists, null is ignored. A non-null ID creates and registers the
            // attribute, sets the ID, and fires "Genre" with null as the old value. After that,
            // only a differing ID is stored and announced.
            set 
            {
                if(_genreCAT == null)
                {
                    if(value == null)
                        return;
                    _genreCAT = new GenreCAT();
                    AddComplexAttribute(_genreCAT);
                    _genreCAT.ChildObjectID = value;
                    FirePropertyChange("Genre",null,value);
                    return;
                }
                IObjectID oidOld = _genreCAT.ChildObjectID;
                if(value != oidOld)
                {
                    _genreCAT.ChildObjectID = value;
                    FirePropertyChange("Genre",oidOld,value);
                }
            }
        }

        [Category("Complex Attributes")]
        public Genre Genre 
        {
        get 
            {
            if(_genreCAT == null)
                {
                    return null;
                }
                return _genreCAT.GetGenre();
            }
            // The first assignment reports the Genre object itself as the new value. Later
            // assignments report the child IDs read from the attribute before and after the
            // change.
            set 
            {
                if(_genreCAT == null)
                {
                    if(value == null)
                        return;
                    _genreCAT = new GenreCAT();
                    AddComplexAttribute(_genreCAT);
                    _genreCAT.ChildObject = value;
                    FirePropertyChange("Genre",null,value);
                    return;
                }

                IObjectID oidOld = _genreCAT.ChildObjectID;
                if(value != oidOld)
                {
                    _genreCAT.ChildObject = value;
                    FirePropertyChange("Genre",oidOld,_genreCAT.ChildObjectID);
                }
            }
        }

        /// <summary>
        /// The persistence attribute sits on the ID, not on the Album object, so the album link is
        /// saved as its ID.
        /// </summary>
        [Category("Complex Attributes")]
        [PersistentAttributeWinReg]
        public IObjectID AlbumID 
        {
            get 
            {
                return _albumCAT.ChildObjectID;
            }
            set 
            {
                IObjectID oidOld = _albumCAT.ChildObjectID;
                if(value != oidOld)
                {
                    _albumCAT.ChildObjectID = value;
                    FirePropertyChange("Album",oidOld,value);
                }
            }
        }

        [Category("Complex Attributes")]
        public Album Album
        {
            get
            {
                return _albumCAT.GetAlbum();
            }
            // Unlike AlbumID, there is no equality check: assigning the same album still fires
            // "Album", with the old and new child IDs.
            set
            {
                IObjectID oidOld = _albumCAT.ChildObjectID;
                _albumCAT.ChildObject = value;
                FirePropertyChange("Album", oidOld, _albumCAT.ChildObjectID);
            }
        }

        [Category("Complex Attributes")]
        [PersistentAttributeWinReg]
        public IObjectID AlbumArtistID 
        {
            get 
            {
                return _albumArtistCAT.ChildObjectID;
            }
            // Fires "AlbumArtist" on every assignment, including one that repeats the current ID.
            set 
            {
                IObjectID oidOld = _albumArtistCAT.ChildObjectID;
                _albumArtistCAT.ChildObjectID = value;
                FirePropertyChange("AlbumArtist",oidOld,value);
            }
        }

        [Category("Complex Attributes")]
        public Artist AlbumArtist
        {
            get
            {
                return _albumArtistCAT.GetArtist();
            }
            set
            {
                IObjectID oidOld = _albumArtistCAT.ChildObjectID;
                if(value != oidOld)
                {
                    _albumArtistCAT.ChildObject = value;
                    FirePropertyChange("AlbumArtist", oidOld, _albumArtistCAT.ChildObjectID);
                }
            }
        }


        //Artist
        [Category("Complex Attributes")]
        [PersistentAttributeWinReg]
        public IObjectID ArtistID 
        {
            get 
            {
                return _artistCAT.ChildObjectID;
            }
            // Only a differing ID is stored and announced as "Artist". AlbumID behaves the same
            // way; AlbumArtistID does not.
            set 
            {
                IObjectID oidOld = _artistCAT.ChildObjectID;
                if(value != oidOld)
                {
                    _artistCAT.ChildObjectID = value;
                    FirePropertyChange("Artist",oidOld,value);
                }
            }
        }


        [Category("Complex Attributes")]
        public Artist Artist
        {
            get
            {
                return _artistCAT.GetArtist();
            }
            // Like the Album setter, fires "Artist" on every assignment and reports IDs rather
            // than Artist objects.
            set
            {
                IObjectID oidOld = _artistCAT.ChildObjectID;
                _artistCAT.ChildObject = value;
                FirePropertyChange("Artist",oidOld,_artistCAT.ChildObjectID);
            }
        }

        /// <summary>
        /// Duration, like PlayCount and PlayDate below, raises change events but has no persistence
        /// attribute. Thumbnail has neither.
        /// </summary>
        public long Duration
        {
            get 
            {
                return _duration;
            }
            set 
            {
                if(value != _duration)
                {
                    long old = _duration;
                    _duration = value;
                    FirePropertyChange("Duration", old, value);
                }
            }
        }
        
        [PersistentAttributeWinReg]
        public string DisplayName
        {
            get {return _displayName;}
            set 
            {
                if(value != _displayName)
                {
                    string old = _displayName;
                    _displayName = value;
                    FirePropertyChange("DisplayName", old, value);
                }
            }
        }
        
        /// <summary>
        /// Alias for DisplayName, so a write raises "DisplayName", not "Title". DisplayName is not
        /// virtual, so Title binds to this class's field even on a Playlist, whose own DisplayName
        /// hides it.
        /// </summary>
        [PersistentAttributeWinReg]
        public string Title
        {
            get {return DisplayName;}
            set { DisplayName = value; }
        }
        
        [PersistentAttributeWinReg]
        public string StoragePath
        {
            get {return _storagePath;}
            set 
            {
                // Changing the path does not clear a cached CoverArtFilename. StorageLocationValid
                // is only re-checked when it is next read.
                if(value != _storagePath)
                {
                    string old = _storagePath;
                    _storagePath = value;
                    FirePropertyChange("StoragePath", old, value);
                }
            }
        }

        #region cover art
        [PersistentAttributeWinReg]
        public string CoverArtFilename
        {
            // Probes only while no filename is stored and an album is set. A found path is cached
            // without a change event; a miss returns null and probes again on the next read.
            get 
            {
                if(_coverArtFilename == null)
                {
                    if(Album != null)
                    {
                        // Directory and album name are joined with a separator, e.g. "C:\Music" +
                        // "Blue" gives "C:\Music\Blue.jpg".
                        string basePath = Path.GetDirectoryName(StoragePath) + Path.DirectorySeparatorChar + Album.Name;
                        foreach(string extension in _extensions)
                        {
                            string path = basePath + extension;
                            if(File.Exists(path) )
                            {
                                _coverArtFilename = path;
                                return path;
                            }
                        }
                    }
                }
                return _coverArtFilename;
            }
            // Assigning null clears the cache, so the next read searches the album directory
            // again.
            set 
            {
                if(value != _coverArtFilename)
                {
                    string old = _coverArtFilename;
                    _coverArtFilename = value;
                    FirePropertyChange("CoverArtFilename", old, value);
                }
            }
        }

        [PersistentAttributeWinReg]
        public string Comment
        {
            get {return _comment;}
            set 
            {
                if(value != _comment)
                {
                    string old = _comment;
                    _comment = value;
                    FirePropertyChange("Comment", old, value);
                }
            }
        }

        [PersistentAttributeWinReg]
        public int ImageRotation
        {
            get {return _imageRotation;}
            set 
            {
                if(_imageRotation != value)
                {
                    int old = _imageRotation;
                    _imageRotation = value;
                    FirePropertyChange("ImageRotation", old, value);
                }
            }
        }

        [PersistentAttributeWinReg]
        public string Description
        {
            get {return _description;}
            set 
            {
                if(value != _description)
                {
                    string old = _description;
                    _description = value;
                    FirePropertyChange("Description", old, value);
                }
            }
        }

        [PersistentAttributeWinReg]
        public string SourceType
        {
            get {return _sourceType;}
            set 
            {
                if(value != _sourceType)
                {
                    string old = _sourceType;
                    _sourceType = value;
                    FirePropertyChange("SourceType", old, value);
                }
            }
        }

        [PersistentAttributeWinReg]
        public string SourceSubtype
        {
            get {return _sourceSubtype;}
            set 
            {
                if(value != _sourceSubtype)
                {
                    string old = _sourceSubtype;
                    _sourceSubtype = value;
                    FirePropertyChange("SourceSubtype", old, value);
                }
            }
        }

        [PersistentAttributeWinReg]
        public DateTime CreationDate
        {
            get {return _creationDate;}
            set 
            {
                if(value != _creationDate)
                {
                    DateTime old = _creationDate;
                    _creationDate = value;
                    FirePropertyChange("CreationDate", old, value);
                }
            }
        }

        [PersistentAttributeWinReg]
        public DateTime RecordingDate
        {
            get {return _recordingDate;}
            set 
            {
                if(value != _recordingDate)
                {
                    DateTime old = _recordingDate;
                    _recordingDate = value;
                    FirePropertyChange("RecordingDate", old, value);
                }
            }
        }
        #endregion

        /// <summary>
        /// A bool that changed must have held the opposite value, so !value is passed as the old
        /// value. The other bool setters below do the same.
        /// </summary>
        [PersistentAttributeWinReg]
        public bool Encrypted
        {
            get {return _encrypted;}
            set 
            {
                if(value != _encrypted)
                {
                    _encrypted = value;
                    FirePropertyChange("Encrypted", !value, value); 
                }
            }
        }

        [PersistentAttributeWinReg]
        public bool StorageInProgress
        {
            get {return _storageInProgress;}
            set 
            {
                if(value != _storageInProgress)
                {
                    _storageInProgress = value;
                    FirePropertyChange("StorageInProgress", !value, value); 
                }
            }
        }
        
        [PersistentAttributeWinReg]
        public bool StorageLocationValid
        {
            // Each read calls VerifyStorageLocation, which writes through the setter. Reading can
            // therefore raise a StorageLocationValid change when the file has appeared or
            // vanished.
            get 
            {
                VerifyStorageLocation(); 
                return _storageLocationValid;
            }
            set 
            {
                if(value != _storageLocationValid)
                {
                    _storageLocationValid = value;
                    FirePropertyChange("StorageLocationValid", !value, value); 
                }
            }
        }

        /// <summary>
        /// With no StoragePath the stored flag is left alone and keeps its last value, which starts
        /// as true. Playlist overrides this to do nothing.
        /// </summary>
        protected virtual void VerifyStorageLocation()
        {
            if(StoragePath != null)
            {
                StorageLocationValid = File.Exists(StoragePath);
            }
        }

        public object Thumbnail 
        {
            get {return _thumbnail;}
            set {_thumbnail = value;}
        }

        [PersistentAttributeWinReg]
        public bool UpdateFromFile
        {
            get {return _updateFromFile;}
            set 
            {
                if(value != _updateFromFile)
                {
                    _updateFromFile = value;
                    FirePropertyChange("UpdateFromFile", !value, value); 
                }
            }
        }

        public int PlayCount
        {
            get {return _playcount;}
            set 
            {
                if(value != _playcount)
                {
                    int old = _playcount;
                    _playcount = value;
                    FirePropertyChange("PlayCount",old,value);
                }
            }
        }
        public DateTime PlayDate
        {
            get {return _playdate;}
            set 
            {
                if(value != _playdate)
                {
                    DateTime old = _playdate;
                    _playdate = value;
                    FirePropertyChange("PlayDate",old,value);
                }
            }
        }

//IMediaItemFileInfo

        public string[] MediaItemDataFiles 
        {
            // Always a one-element array holding StoragePath, which is null while no path is set.
            get {string[] files = {StoragePath}; return files;}
        }
    }
}

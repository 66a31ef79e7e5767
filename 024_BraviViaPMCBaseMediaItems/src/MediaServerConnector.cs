/*
 * Wraps one shared connection to the media server and offers lookups, imports, queries and item
 * changes on top of it. CreateMediaServerConnector builds the instance on first use. The
 * constructor connects the proxy, subscribes to the restart and shutdown events, and fetches the
 * media context and database. It throws if no context results, and the factory then logs the error
 * and returns null. Most public methods check MediaContext first and throw when the server is
 * gone; a shutdown event clears the context and database, and a restart event fetches them again.
 */
#region Using directives

using System;
using System.IO;

using BraviVia.QUASL;
using BraviVia.MediaServer;
using BraviVia.OOF;

#endregion

namespace BraviVia.PMC.Base.MediaItems
{
  public class MediaServerConnector : IDisposable
  {

    #region Singleton
    /// <summary>
    /// Stays null after a failed construction, so every later call to the factory tries to connect
    /// again.
    /// </summary>
    static MediaServerConnector _mediaServerConnector = null;

    // creates instance of singleton
    public static MediaServerConnector CreateMediaServerConnector()
    {
      if (_mediaServerConnector == null)
      {
        try
        {
          _mediaServerConnector = new MediaServerConnector();
        }
        catch (Exception e)
        {
          // some error occurred
          PTrace.DERR(e.Message);
          PTrace.D2(e.StackTrace);
          return null;
        }
      }

      return _mediaServerConnector;
    }
    #endregion


    #region Properties

    /// <summary>
    /// Set by InitMediaServer; the context and database are replaced on restart and cleared on
    /// shutdown, while the proxy is released only by DisposeMediaServer.
    /// </summary>
    IPMediaServerProxy _mediaServerProxy = null;
    IPMediaContext     _mediaContext     = null;
    IPMediaDatabase    _mediaDatabase    = null;

    public IPMediaServerProxy ServerProxy
    {
      get { return _mediaServerProxy; }
    }
    public IPMediaContext MediaContext
    {
      get { return _mediaContext; }
    }

    public IPMediaDatabase MediaDatabase
    {
      get { return _mediaDatabase; }
    }

    #endregion

    #region IPertinacle data access
    /// <summary>
    /// Searches Video, then Audio, then Image and returns the first hit; null when no type holds
    /// the file.
    /// </summary>
    public IPMediaItem QueryItemFromFilename(string filename)
    {
      // try to load the clip from media server database first, all time is wasted for import checking clips
      // that are registered in media server are anyway checked

      // query from all types
      IPMediaItem i;
      i = QueryItemFromFilename(filename, MediaItemType.Video);
      if (i != null)
        return i;

      i = QueryItemFromFilename(filename, MediaItemType.Audio);
      if (i != null)
        return i;

      i = QueryItemFromFilename(filename, MediaItemType.Image);
      if (i != null)
        return i;

      return null;
    }

    /// <summary>
    /// Returns an item only when exactly one record's storage path matches; zero or several
    /// matches, or any exception (including the not-connected one from CreateQuery), give null.
    /// </summary>
    public IPMediaItem QueryItemFromFilename(string filename, MediaItemType type)
    {
      try
      {
        IPMediaQuery query = CreateQuery(type);

        query.ExtendedCondition = "(PropertiesBase.StoragePath LIKE '" + EscapeQueryLiteral(filename) + "')";
        query.Execute();

        if (query.Count == 1)
          return query[0] as IPMediaItem;
      }
      catch (Exception)
      {
      }

      return null;
    }

    /// <summary>
    /// Doubles single quotes so the value can sit inside a quoted literal: rock'n'roll becomes
    /// rock''n''roll; null passes through as null.
    /// </summary>
    internal static string EscapeQueryLiteral(string value)
    {
      if (value == null)
        return null;

      return value.Replace("'", "''");
    }

    /// <summary>
    /// Reuses an item the server already knows; otherwise creates one from the file and inserts it
    /// in its own transaction. Null means the file is not media, there is no connection, or the
    /// failure was logged.
    /// </summary>
    public IPMediaItem ImportFromFile(string filename)
    {
      try
      {
        IPMediaItem i = QueryItemFromFilename(filename);
        if (i != null)
          return i;

        if (MediaContext == null)
          throw new Exception("not connected to MediaServer");

        i = MediaContext.CreateMediaFromFile(filename);
        // maybe file is no media file
        if (i != null)
        {
          // import instantly
          MediaDatabaseTransaction trans = new MediaDatabaseTransaction();
          trans.AddMedia(i, TransactionFlags.InsertDB);

          MediaDatabase.ExecuteTransaction(trans, ExecuteTransactionFlags.None);

          return i;
        }
      }
      catch (Exception e)
      {
        PTrace.DERR(e.Message);
        PTrace.D2(e.StackTrace);
      }

      return null;
    }

    /// <summary>
    /// The importer is configured but not started here, and it is bound to whatever the current
    /// context is, which is null after a shutdown event.
    /// </summary>
    public FolderImporter CreateImporter(string pathname, bool recursive)
    {
      FolderImporter import = new FolderImporter(MediaContext);

      import.Path = pathname;
      import.IncludeSubdirectories = recursive;

      return import;
    }

    /// <summary>
    /// Throws when not connected; returns null if the context yields no query or the type has no
    /// mapping, because the mapping exception is swallowed.
    /// </summary>
    public IPMediaQuery CreateQuery(MediaItemType mediaItemType)
    {
      if (MediaContext == null)
        throw new Exception("not connected to MediaServer");

      // create query instance
      IPMediaQuery query = MediaContext.CreateItem(ItemTypes.Query) as IPMediaQuery;
      if (query == null)
        return null;

      try
      {
        // set item type
        query.QueryItemType = GetMediaServerItemType(mediaItemType);

        return query;
      }
      catch (Exception)
      {
        return null;
      }
    }

    /// <summary>
    /// Unlike GetMediaItemType, an unmapped value throws instead of falling back.
    /// </summary>
    private ItemTypes GetMediaServerItemType(MediaItemType mediaItemType)
    {
      switch (mediaItemType)
      {
        case MediaItemType.Audio:
          return ItemTypes.AudioTypes;
        case MediaItemType.Video:
          return ItemTypes.VideoTypes;
        case MediaItemType.Image:
          return ItemTypes.ImageTypes;
        case MediaItemType.AudioPlaylist:
          return ItemTypes.AudioPlaylists;
        case MediaItemType.VideoPlaylist:
          return ItemTypes.VideoPlaylists;
        case MediaItemType.ImagePlaylist:
          return ItemTypes.ImagePlaylists;
        default:
          throw new Exception("unknown item type");
      }
    }

    /// <summary>
    /// Only Audio, Video and Image are accepted; playlists and other types return null. The
    /// property name is translated by GetPropertyName.
    /// </summary>
    public IPMediaPropertyQuery CreatePropertyQuery(MediaItemType mediaItemType, string propertyName)
    {
      if (MediaContext == null)
        throw new Exception("not connected to MediaServer");

      // create query instance
      IPMediaPropertyQuery query = MediaContext.CreateItem(ItemTypes.PropertyQuery) as IPMediaPropertyQuery;
      if (query == null)
        return null;

      switch (mediaItemType)
      {
        case MediaItemType.Audio:
          query.QueryItemType = ItemTypes.AudioTypes;
          query.PropertyName = GetPropertyName(propertyName);
          return query;
        case MediaItemType.Video:
          query.QueryItemType = ItemTypes.VideoTypes;
          query.PropertyName = GetPropertyName(propertyName);
          return query;
        case MediaItemType.Image:
          query.QueryItemType = ItemTypes.ImageTypes;
          query.PropertyName = GetPropertyName(propertyName);
          return query;
        default:
          return null;
      }
    }

    /// <summary>
    /// Prefixes the tag table and turns date parts into functions: Genre becomes
    /// $IPPropertiesTags.Genre, while Date.Year becomes $IPPropertiesTags.Date.Year and then
    /// Year($IPPropertiesTags.Date).
    /// </summary>
    private string GetPropertyName(string name)
    {
      string n = "$IPPropertiesTags." + name;

      if (n.EndsWith(".Year"))
        return ConvertPropertyName(n, "Year");
      else if (n.EndsWith(".Month"))
        return ConvertPropertyName(n, "Month");
      else if (n.EndsWith(".Day"))
        return ConvertPropertyName(n, "Day");
      else
        return n;
    }

    private string ConvertPropertyName(string name, string attribute)
    {
      // Cuts off the attribute plus its leading dot: for $IPPropertiesTags.Date.Year and Year, l
      // is the length minus 5.
      int l = name.Length - attribute.Length - 1;
      return attribute + "(" + name.Substring(0, l) + ")";
    }

    /// <summary>
    /// Builds an empty item of the mapped type and fills it from the database by ID; an unmapped
    /// type throws.
    /// </summary>
    public IPMediaItem GetMediaItem(MediaItemType type, int id)
    {
      if (MediaContext == null)
        throw new Exception("not connected to MediaServer");

      IPMediaItem item = MediaContext.CreateItem(GetMediaServerItemType(type)) as IPMediaItem;
      if (item == null)
        return null;

      item.ID = id;
      item.UpdateFromDB();

      return item;
    }

    public static MediaItemType GetMediaItemType(IPMediaItem item)
    {
      return GetMediaItemType(item.ItemType);
    }

    /// <summary>
    /// Unmapped server types fall back to Unknown instead of throwing.
    /// </summary>
    public static MediaItemType GetMediaItemType(ItemTypes itemType)
    {
      switch (itemType)
      {
        case ItemTypes.AudioTypes:
          return MediaItemType.Audio;
        case ItemTypes.VideoTypes:
          return MediaItemType.Video;
        case ItemTypes.ImageTypes:
          return MediaItemType.Image;
        case ItemTypes.AudioPlaylists:
          return MediaItemType.AudioPlaylist;
        case ItemTypes.VideoPlaylists:
          return MediaItemType.VideoPlaylist;
        case ItemTypes.ImagePlaylists:
          return MediaItemType.ImagePlaylist;
        default:
          return MediaItemType.Unknown;
      }
    }


    /// <summary>
    /// Any exception, including an unsupported type or a missing context, yields null.
    /// </summary>
    public IPMediaItem Create(MediaItemType type)
    {
      try
      {
        // try to get the type; if it fails the mediatype isn't supported and the exception should be catched
        GetMediaServerItemType(type);

        // type supported
        IPMediaItem item = MediaContext.CreateItem(GetMediaServerItemType(type)) as IPMediaItem;
        if (item == null)
          return null;

        return item;
      }
      catch
      {
        return null;
      }
    }

    /// <summary>
    /// Inserts through a transaction obtained from the context, whereas Delete and ImportFromFile
    /// construct MediaDatabaseTransaction directly.
    /// </summary>
    public void CommitChanges(IPMediaItem item)
    {
      // commit changes to mediaserver
      if (MediaContext == null)
        throw new Exception("not connected to MediaServer");

      IPMediaTransaction trans = MediaContext.CreateItem(ItemTypes.Transaction) as IPMediaTransaction;
      trans.AddMedia(item, TransactionFlags.InsertDB);

      MediaDatabase.ExecuteTransaction(trans, ExecuteTransactionFlags.None);
    }

    public void Update(IPMediaItem item)
    {
      item.UpdateDB(false);
    }

    public void Delete(IPMediaItem item)
    {
      // remove item from mediaserver and commit the changes
      if (MediaContext == null)
        throw new Exception("not connected to MediaServer");

      MediaDatabaseTransaction trans = new MediaDatabaseTransaction();
      trans.RemoveMedia(item, 0);

      MediaDatabase.ExecuteTransaction(trans, ExecuteTransactionFlags.None);
    }

    public void UpdateFromFile(IPMediaItem item)
    {
      // re-import the metadata of the file
      if (MediaContext == null)
        throw new Exception("not connected to MediaServer");

      // Reloads the item's metadata from its file after confirming a connection.
      MediaItemHelper.UpdateFromFile(item, true);
    }
    #endregion


    #region Mediaserver handling
    protected void StartMediaServer()
		{
		}
    /// <summary>
    /// Connecting happens during construction, so a failure here surfaces as the exception the
    /// factory catches.
    /// </summary>
    protected MediaServerConnector()
		{
			StartMediaServer();
			InitMediaServer();
		}

    /// <summary>
    /// Tries the local config file first and uses the default connection only if the proxy is still
    /// disconnected. Connection exceptions are swallowed, and success is judged by IsConnected.
    /// Events are hooked and the context fetched only once connected. The final check throws
    /// whenever no context was obtained, including when the proxy could not be created.
    /// </summary>
    protected void InitMediaServer()
    {
      // try to get MediaServerProxy and connect
      if (_mediaServerProxy == null)
      {
        _mediaServerProxy = MediaServerProxy.CreateProxy();
        if (_mediaServerProxy != null)
        {
          try
          {
            _mediaServerProxy.Connect(".\\PMC.exe.config");
          }
          catch (MediaServerException)
          {}

          // we only can connect to global MediaServer in case of exceptions due to mismatching media server
          // version, so we can avoid errors while supporting multiple parallel media servers if both have same version 
          if (!_mediaServerProxy.IsConnected)
          {
            try
            {
              _mediaServerProxy.Connect();
            }
            catch (MediaServerException)
            { }
          }

          // test connect
          if (_mediaServerProxy.IsConnected)
          {
            // media server restarted and shutdown events
            _mediaServerProxy.MediaServerRestartedEvent += new MediaServerRestarted(_mediaServerProxy_MediaServerRestartedEvent);
            _mediaServerProxy.MediaServerShutdownEvent += new MediaServerShutdown(_mediaServerProxy_MediaServerShutdownEvent);

            InitializeMediaServerContext();
          }
        }
      }
      if (MediaContext == null)
        throw new Exception("not connected to MediaServer");
    }

    /// <summary>
    /// The database is requested only when a context came back; otherwise the database field keeps
    /// its previous value.
    /// </summary>
    private void InitializeMediaServerContext()
    {
      _mediaContext = _mediaServerProxy.GetMediaContext(null);
      if(_mediaContext != null)
        _mediaDatabase = MediaContext.GetDatabase();
    }

    /// <summary>
    /// Drops the context and database references and disconnects the proxy; a second call finds
    /// every field null and does nothing.
    /// </summary>
    protected void DisposeMediaServer()
    {
      if (_mediaDatabase != null)
      {
        _mediaDatabase = null;
      }
      if (_mediaContext != null)
      {
        _mediaContext = null;
      }
      if (_mediaServerProxy != null)
      {
        _mediaServerProxy.Disconnect();
        _mediaServerProxy = null;
      }
    }

    private void _mediaServerProxy_MediaServerRestartedEvent()
    {
      InitializeMediaServerContext();
    }

    /// <summary>
    /// After this, methods guarded by MediaContext throw until a restart event restores the
    /// context.
    /// </summary>
    private void _mediaServerProxy_MediaServerShutdownEvent()
    {
      _mediaDatabase = null;
      _mediaContext = null;
    }

    #endregion



    #region MediaItem handling
    public void Dispose()
    {
      Dispose(true);
    }

    /// <summary>
    /// Releases the server connection only when called with true.
    /// </summary>
    protected void Dispose(bool disposing)
    {
      if (disposing)
      {
        DisposeMediaServer();
      }
    }

    #endregion

  }
}

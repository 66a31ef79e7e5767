using BraviVia.QUASL;
using BraviVia.OOF;
using BraviVia.PMC.Base.EPG;
using BraviVia.PMC.Base.MediaItems;
using System;
using System.Collections;
using System.Xml;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using PTraceConfig = BraviVia.PMC.Base.EPG.PTraceConfig;

namespace BraviVia.PMC.Plugins.EPG.GIST
{
    /// <summary>
    /// Parser to parse the xml-Files that provide us the DisplayGist Data.
    /// </summary>
    public class GistDataParser
    {
        #region private members
        
        // hashtable from genre Id to genre object
        private Hashtable _genres;
        // hashtable from category Id to category object
        private Hashtable _categories;
        // hashtable from channel Id to channel object
        private Hashtable _gistChannels;
        // hashtable form pmc Id to channel object
        private Hashtable _pmcChannels;
        // hashtable from epg Id to epg entry object
        private Hashtable _epgEntires;

        /// <summary>
        /// Collects every create and delete during Execute; it is committed only when no stop was
        /// requested, otherwise the changes are dropped.
        /// </summary>
        TransactionContext _transaction = null;
        /// <summary>
        /// Checked between steps and inside each loop, so Stop ends work early at the next check
        /// instead of at once.
        /// </summary>
        private bool _stopping = false;
        
        /// <summary>
        /// Each clear flag makes the first merge of its kind delete the stored objects once per
        /// parser instance; a second Execute on the same instance clears nothing.
        /// </summary>
        private bool _clearChannels = true;
        private bool _clearGenres = true;
        private bool _clearCategories = true;
        private bool _clearEPGEntries = true;

        private bool _enableDescriptions = true;

        #endregion 
        #region public
        
        /// <summary>
        /// Constructor.
        /// </summary>
        public GistDataParser()
        {
        }

        /// <summary>
        /// Requests to stop DataParser thread.
        /// </summary>
        public void Stop()
        {
            _stopping = true;
        }

        /// <summary>
        /// Control whether descriptions of EPG entries shall be parsed.
        /// </summary>
        public bool EnableDescriptions
        {
            set
            { 
                _enableDescriptions = value;
            }
            get
            {
                return _enableDescriptions;
            }
        }


        /// <summary>
        /// Executes the data parser. action is performed on the indicated dir.
        /// </summary>
        /// <returns>true on success</returns>
        public bool Execute( String path )
        {
            // GetDirectoryName on "C:\\a\\" gives "C:\\a", which removes the trailing separator.
            if(path.EndsWith( "\\" ))
            {
                path = Path.GetDirectoryName( path ); // strip trailing backslash
            }

            PTrace.D2( PTraceConfig.DefaultTraceModule, "Parse at path: " + path );
            try
            { 
                // unzip all conent
                if(!_stopping)
                {
                    // Unzip errors are rethrown by UncompressData, which ends Execute with false
                    // before any parsing.
                    UncompressData( path );
                }

                _transaction = new TransactionContext();

                // parse categories
                if( !_stopping )
                {
                    try
                    {
                        // Categories and genres are optional: their errors are logged and parsing
                        // goes on, while channel and EPG errors abort the whole run.
                        ParseCategories( path );
                    }
                    catch ( Exception e )
                    {
                        PTrace.DERR( PTraceConfig.DefaultTraceModule, e );
                    }
                }

                // parse genres
                if( !_stopping )
                {
                    try
                    {
                        ParseGenres( path );
                    }
                    catch ( Exception e )
                    {
                        PTrace.DERR( PTraceConfig.DefaultTraceModule, e );
                    }
                }

                // parse channels
                if( !_stopping )
                {
                    // Channels must be parsed before EPG entries because GistEPGEntry resolves its
                    // channel through _gistChannels.
                    ParseChannels( path );
                }

                // parse epg data
                if(!_stopping)
                {
                    ParseEPGEntries( path );
                }

                if( !_stopping )
                {
                    // Skipped on stop, so a run stopped part way writes nothing from the
                    // transaction; the EPG table was already cleared separately by
                    // InitializeEPGEntries.
                    _transaction.Commit();
                }
                _transaction = null;

                PTrace.D2( PTraceConfig.DefaultTraceModule, "Summary of success: " + GistDataParserSummary.Instance.ToString() );

                return true;
            }
            catch(Exception e)
            {
                PTrace.DERR( PTraceConfig.DefaultTraceModule, e );

                _transaction = null;

                PTrace.D2( PTraceConfig.DefaultTraceModule, "Summary of failure: " + GistDataParserSummary.Instance.ToString() );

                return false;
            }
        }
        #endregion

        #region category parsing

        /// <summary>
        /// Parses categories form given dir.
        /// </summary>
        /// <param name="path">path in which categories shall be searched.</param>
        private void ParseCategories( String path )
        {
            // Initialize categories
            InitializeCategories();

            string xml_file = Path.Combine( path, "category.xml" );
            PTrace.D2( PTraceConfig.DefaultTraceModule, "Parse file: " + xml_file );

            // parse category file:
            if(! File.Exists( xml_file ))
            {
                return;
            }

            // Open category file for reading
            XmlDocument xmldoc = new XmlDocument();
            // A null resolver keeps external entities and DTDs from being fetched while loading.
            xmldoc.XmlResolver = null;

            xmldoc.Load( xml_file );

            // Locate the root node of the document
            // get everything for the root path
            XmlNode root = xmldoc.GetElementsByTagName( "category" )[0];
            
            if (root != null)
            {
                for(XmlNode node = root.FirstChild; node != null ; node = node.NextSibling )
                {
                    if(_stopping ) { break; }

                    if (node.Name == "data")
                    {
                        GistCategory category = new GistCategory( node );

                        MergeCategory( category );
                    }
                }
            }
        }

        /// <summary>
        /// Initializes data structures for category management.
        /// </summary>
        void InitializeCategories()
        {
        }

        /// <summary>
        /// Merges given category with existing ones.
        /// </summary>
        /// <param name="category">category to merge.</param>
        void MergeCategory( GistCategory category )
        {
            // Runs only on the first merged category, so the old ones are deleted just when the
            // file has at least one data node.
            ClearCategories();

            // Duplicate ids within the file are ignored; the first occurrence is kept.
            if(!_categories.ContainsKey( category.Id ))
            {
                _categories.Add(category.Id,category);
            }
        }

        /// <summary>
        /// Clears categories form persistence.
        /// </summary>
        void ClearCategories()
        {
            // Deleting from _categories is a no-op on a fresh parser, since the table is null
            // until this first call creates it.
            if(_clearCategories)
            {
                _clearCategories = false;
                if(_categories != null )
                {
                    DeleteObjects( _categories.Values );
                }
                _categories = new Hashtable();
            }
        }
        #endregion

        #region genre parsing

        /// <summary>
        /// Parses genres from given dir.
        /// </summary>
        /// <param name="path">path in which genres shall be searched.</param>
        private void ParseGenres( String path )
        {
            // Initialize genres
            InitializeGenres();

            string xml_file = Path.Combine( path, "genre.xml" );
            PTrace.D2( PTraceConfig.DefaultTraceModule, "Parse file: " + xml_file );
            
            // parse genre file:
            if(! File.Exists( xml_file ))
            {
                return;
            }

            // Open genre file for reading
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.XmlResolver = null;
            
            xmldoc.Load( xml_file );
            
            // Locate the root node of the document
            // get everything for the root path
            XmlNode root = xmldoc.GetElementsByTagName( "genre" )[0];
            
            if (root != null)
            {
                for(XmlNode node = root.FirstChild; node != null ; node = node.NextSibling )
                {
                    if( _stopping ) { break; }

                    if (node.Name == "data")
                    {
                        GistGenre genre = new GistGenre( node );
                        
                        MergeGenre( genre );
                    }
                }
            }
        }

        /// <summary>
        /// Initializes data structures for genre management.
        /// </summary>
        void InitializeGenres()
        {
        }

        /// <summary>
        /// Merges given genre with existing ones.
        /// </summary>
        /// <param name="genre">genre to merge.</param>
        void MergeGenre( GistGenre genre )
        {
            // Runs only on the first merged genre, so a missing or empty genre.xml leaves the
            // stored genres untouched.
            ClearGenres();

            if(!_genres.ContainsKey( genre.Id) )
            {
                _genres.Add(genre.Id,genre);
            }
        }

        /// <summary>
        /// Clears genres form persistence.
        /// </summary>
        void ClearGenres()
        {
            if(_clearGenres)
            {
                _clearGenres = false;
                if(_genres != null )
                {
                    DeleteObjects( _genres.Values );
                }
                _genres = new Hashtable();
            }
        }
        #endregion
        #region channel parser - parses the channel data

        /// <summary>
        /// Parses channels from given dir.
        /// </summary>
        /// <param name="path">path in which channels shall be searched.</param>
        private void ParseChannels( String path )
        {
            PTrace.D2( PTraceConfig.DefaultTraceModule, "parse channels: " + path );

            // Initialize channels
            InitializeChannels();

            // the channel files start with "channel", ignore payload files
            string[] files = Directory.GetFiles( path, "channel*.xml");
            
            if( files == null || files.Length == 0 )
            {
                PTrace.D2( PTraceConfig.DefaultTraceModule, "no files found" );
                return;
            }
            
            foreach( string channelFile in files )
            {
                // Returns before ResolveChannels and the statistics when stopped.
                if( _stopping ) { return; }

                ParseSingleChannelFile( channelFile );
                PTrace.D2( PTraceConfig.DefaultTraceModule, "channels: "+_gistChannels.Count );
            }

            // resolve PMC channels with Gist channels 
            ResolveChannels();

            // update statistics
            try
            {
                // statistic
                foreach(GistChannel gistChannel in _gistChannels.Values )
                {
                    GistDataParserSummary.Instance.IncreaseChannelCheckedCount();

                    if(gistChannel.State == ObjectState.StateCreated)
                    {
                        GistDataParserSummary.Instance.IncreaseChannelAddedCount();
                    }
                    else if ((gistChannel.State == ObjectState.StateDeleted) ||
                             (gistChannel.State == ObjectState.StateDeletedChanged))
                    {
                        GistDataParserSummary.Instance.IncreaseChannelRemovedCount();
                    }
                    else
                    {
                        GistDataParserSummary.Instance.IncreaseChannelUpdateCount();
                    }
                }
            }
            catch( Exception e)
            {
                PTrace.DERR( PTraceConfig.DefaultTraceModule, e );
            }
        }

        /// <summary>
        /// Parses the given xml file as a channel file.
        /// </summary>
        /// <param name="filename">name of a channel file (xml)</param>
        private void ParseSingleChannelFile( string filename )
        {
            PTrace.D2( PTraceConfig.DefaultTraceModule, "Parse file: " + filename );
            // Open channel file for reading

            XmlDocument xmldoc = new XmlDocument();
            xmldoc.XmlResolver = null;
            xmldoc.Load( filename );

            // Locate the root node of the document
            XmlNode root = xmldoc.GetElementsByTagName( "channel" )[0];
            if (root != null)
            {
                for(XmlNode node = root.FirstChild; node != null ; node = node.NextSibling )
                {
                    if( _stopping ) { break; }

                    if (node.Name == "data")
                    {
                        try
                        { 
                            GistChannel channel = new GistChannel(node); 

                            MergeChannel(channel); 
                        } 
                        catch ( GistChannelNotSupportedException ) {} 
                    }
                }
            }
        }

        /// <summary>
        /// Initializes data structures for channel management.
        /// Collects the Gist channels already available in persistence.
        /// </summary>
        void InitializeChannels()
        {
            // Preloads the persisted channels, so ids already stored are not created again.
            _gistChannels = new Hashtable();
        
            // Collect available Gist Channels from Persistence
            IQuery query = new Query(typeof(GistChannel));
            IQueryResult result = query.Execute();
            if( result != null && result.Count > 0 )
            {
                foreach( GistChannel gistChannel in result )
                {
                    _gistChannels.Add( gistChannel.Id, gistChannel );
                }
            }
        }

        /// <summary>
        /// Merges given channel with existing ones.
        /// </summary>
        /// <param name="channel">Channel to merge.</param>
        void MergeChannel(GistChannel channel)
        {
            // Marks every preloaded channel deleted once; channels found again in the files are
            // revived below, and the rest stay deleted.
            ClearChannels();

            if(!_gistChannels.ContainsKey( channel.Id ))
            {
                _gistChannels.Add(channel.Id,channel);
                channel.ObjectID = new GistChannelObjectID(channel.Id);
                channel.Create();
                _transaction.Add( channel );
            }
            else
            {
                GistChannel storedChannel = _gistChannels[channel.Id] as GistChannel;
                // A channel that is known and not deleted is left unchanged, so later data for the
                // same id is ignored.
                if(storedChannel.State == ObjectState.StateDeleted ) // in this case overwrite old (deleted) channel and update state
                {
                    // The incoming channel takes the stored object id, so the revived record keeps
                    // the same identity.
                    channel.ObjectID = storedChannel.ObjectID; // use old objectid
                    storedChannel.Create();
                    storedChannel.SyncFromObject( channel ); // update old channel its data with new channel data
                    // Set after Create so the stored record counts as updated rather than added in
                    // the statistics.
                    storedChannel.State = ObjectState.StateChanged; // set state to changed
                }
            }      
        }
        
        /// <summary>
        /// Clears channels form persistence.
        /// </summary>
        void ClearChannels()
        {
            if(_clearChannels)
            {
                _clearChannels = false;
                if(_gistChannels != null )
                {
                    DeleteObjects( _gistChannels.Values );
                }
            }
        }

        /// <summary>
        /// Resolves channel connections between PMC and Gist.
        /// </summary>
        private void ResolveChannels()
        {
            IQuery query = new Query(typeof(Channel));
            IQueryResult result = query.Execute();
            if( result == null || result.Count == 0 )
            {
                return;
            }
            foreach( Channel channel in result )
            {
                // Uses the parser's own collection, which includes channels marked deleted; the
                // cached id table may still hold an earlier collection.
                GistChannel gistChannel = GistChannelMapper.GetGistChannel( channel, _gistChannels.Values );

                if( gistChannel != null )
                {
                    // Every PMC channel that matches is linked, and if several match the same Gist
                    // channel the last one wins.
                    gistChannel.Channel = channel;
                    GistChannelMapper.SaveGistChannelMapping( channel, gistChannel );
                }
            }
        }
        #endregion
        #region epg parser - parses the epg data

        /// <summary>
        /// Parses EPG entries from given dir.
        /// </summary>
        /// <param name="path">path in which EPG data shall be searched.</param>
        private void ParseEPGEntries( String path )
        {
            PTrace.D2( PTraceConfig.DefaultTraceModule, "parse epg data: " + path );

            // Initialize epg handling
            InitializeEPGEntries();

            // the epg files are p0.xml p1.xml p2.xml ... pn.xml
            string[] files = Directory.GetFiles( path, "*.xml");
            if( files == null || files.Length == 0 )
            {
                PTrace.D2( PTraceConfig.DefaultTraceModule, "no files found" );
                return;
            }
            
            foreach( string epgFile in files )
            {
                if( _stopping ) { return; }

                ParseSingleEPGEntryFile( epgFile );
            }

            // Does nothing; kept as the last step of the EPG phase.
            ResolveEPGEntries();
        }

        /// <summary>
        /// Parse gived xml file as an epg file.
        /// </summary>
        /// <param name="filename">name of the epg file</param>
        private void ParseSingleEPGEntryFile( string filename )
        {
            PTrace.D2( PTraceConfig.DefaultTraceModule, "Parse file: " + filename );
            // Logged because entries whose channel is missing from _gistChannels are skipped.
            PTrace.D2( PTraceConfig.DefaultTraceModule, "channels: "+_gistChannels.Count );
            // Open channel file for reading
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.XmlResolver = null;
            xmldoc.Load( filename );
       
            // Locate the root node of the document
            XmlNode root = xmldoc.GetElementsByTagName( "pack" )[0];
            if (root != null)
            {
                for(XmlNode node = root.FirstChild; node != null ; node = node.NextSibling )
                {
                    if( _stopping ) { break; }

                    if (node.Name == "data")
                    {
                        // Counted before conversion, so found minus converted gives the number of
                        // entries dropped for unsupported channels.
                        GistDataParserSummary.Instance.IncreaseEPGFoundCount();
                        try
                        { 
                            GistEPGEntry epgEntry = new GistEPGEntry( node, _gistChannels, EnableDescriptions);
                            GistDataParserSummary.Instance.IncreaseEPGConvertedCount();

                            MergeEPGEntry(epgEntry); 
                        } catch (GistChannelNotSupportedException ) {
                            // channel not supported  by pmc, skip this epg ---> no problem
                            GistDataParserSummary.Instance.IncreaseEPGNoChannelCount();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Merges given EPG entry with present ones.
        /// </summary>
        /// <param name="epgEntry">EPG entry to merge.</param>
        void MergeEPGEntry(GistEPGEntry epgEntry)
        {
            ClearEPGEntries();

            if(!_epgEntires.ContainsKey( epgEntry.Id ))
            {
                // The first entry with a given id wins; later ones only add to the skipped count.
                _epgEntires.Add(epgEntry.Id,epgEntry);
                epgEntry.ObjectID = new GistEPGEntryObjectID(epgEntry.Id);
                epgEntry.Create();
                _transaction.Add( epgEntry );
                GistDataParserSummary.Instance.IncreaseEPGUsedCount();
            }
            else // entry already there, skip it
            {
                GistDataParserSummary.Instance.IncreaseEPGSkippedCount();
            }
        }

        /// <summary>
        /// Initializes EPG data structures.
        /// Clears EPG-Table on startup.
        /// </summary>
        void InitializeEPGEntries( )
        {
            // cleanup epg-Table on startup
            Query query = new Query( typeof(GistEPGEntry) );
            // Deletes and commits at once, outside the transaction, so old EPG data is gone even
            // if the run later fails or is stopped.
            query.DeleteAndCommit();

            // Reassigned in ClearEPGEntries on the first merge too, so only the first call there
            // deletes, and the table starts empty.
            _epgEntires = new Hashtable();
        }

        /// <summary>
        /// Clears EPG entries from persistence.
        /// </summary>
        void ClearEPGEntries()
        {
            if(_clearEPGEntries)
            {
                _clearEPGEntries = false;
                if(_epgEntires != null )
                {
                    DeleteObjects( _epgEntires.Values );
                }
                _epgEntires = new Hashtable();
            }
        }

        /// <summary>
        /// Resolves links between PMC EPG entries and Gist EPG entries.
        /// </summary>
        void ResolveEPGEntries()
        {
            // since we stopped the usage of an EPG-Mapping, we must not map channel data
        }
        #endregion        
        #region utility functions

        /// <summary>
        /// Called to delete persistent objects.
        /// </summary>
        void DeleteObjects( ICollection collection )
        {
            foreach(object obj in collection)
            {
                IPersistentObject pobj = obj as IPersistentObject; 
                if( pobj != null )
                {
                    pobj.Delete();
                    // Deletions join the shared transaction and take effect only when Execute
                    // commits it.
                    _transaction.Add( pobj );
                }
            }
        }

        /// <summary>
        /// Uncompresses zip files that were downloaded via ftp
        /// </summary>
        void UncompressData( String path )
        {
            // collect all zip files in the given dir
            string[] files = Directory.GetFiles( path, "*.zip");

            if( files == null || files.Length == 0 )
            {
                PTrace.D2( PTraceConfig.DefaultTraceModule, "no files to unzip" );
                return;
            }
            
            foreach( string filename in files )
            {
                if( _stopping ) { break; }

                try
                {
                    UncompressFile( filename );
                }
                catch ( Exception e )
                {
                    PTrace.DERR( PTraceConfig.DefaultTraceModule, e );
                    // Rethrown so one broken archive aborts the whole run; this rethrow resets the
                    // stack trace, but the original was logged above.
                    throw e;
                }
            }
        }

        /// <summary>
        /// Uncompresses a single zip file.
        /// </summary>
        /// <param name="filename">file to unzip</param>
        private void UncompressFile( string filename )
        {
            PTrace.D2( PTraceConfig.DefaultTraceModule, "unzip " +  filename );

            string path = Path.GetDirectoryName( filename );
            
            // The stream is not in a using block, so an exception while reading leaves the file
            // handle open until it is collected.
            ZipInputStream s = new ZipInputStream( File.OpenRead( filename ) );
            
            ZipEntry entry;
            while ((entry = s.GetNextEntry()) != null) 
            {
                string directoryName = Path.Combine( path, Path.GetDirectoryName(entry.Name) );
                string fileName      = Path.GetFileName(entry.Name);

                // Entries whose path, after adding the target folder, resolves outside it, for
                // example through "..\\" parts, are not written.
                if( !IsInsideFolder( path, directoryName ) )
                {
                    PTrace.DERR( PTraceConfig.DefaultTraceModule, "skipping zip entry outside of target dir: " + entry.Name );
                    continue;
                }
                
                PTrace.D2( PTraceConfig.DefaultTraceModule, "file:"+ fileName );
                PTrace.D2( PTraceConfig.DefaultTraceModule, "dir :"+ directoryName );
                
                // create directory
                Directory.CreateDirectory(directoryName);
                
                // Entries without a file name are folders; only the directory is created for them.
                if( fileName != String.Empty ) 
                {
                    // Overwrites an existing file with the same name.
                    FileStream streamWriter = File.Create(Path.Combine( directoryName, fileName ));
                    
                    int size = 2048;
                    byte[] data = new byte[2048];
                    while (true) 
                    {
                        // Read returns 0 at the end of the current entry, which ends the copy.
                        size = s.Read(data, 0, data.Length);
                        if (size > 0) 
                        {
                            streamWriter.Write(data, 0, size);
                        } 
                        else 
                        {
                            break;
                        }
                    }
                    
                    streamWriter.Close();
                }
            }
            s.Close();
        }

        /// <summary>
        /// Checks whether the given directory lies within the given base folder.
        /// </summary>
        private static bool IsInsideFolder( string baseFolder, string directory )
        {
            // Trailing separators are trimmed so "C:\\a\\" and "C:\\a" compare equal.
            string fullBase = Path.GetFullPath( baseFolder ).TrimEnd( Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar );
            string fullDir  = Path.GetFullPath( directory ).TrimEnd( Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar );

            if( String.Equals( fullDir, fullBase, StringComparison.OrdinalIgnoreCase ) )
            {
                return true;
            }
            // The separator is appended so that a sibling such as "C:\\ab" is not taken to be
            // inside "C:\\a".
            return fullDir.StartsWith( fullBase + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase );
        }
        #endregion
    }
}

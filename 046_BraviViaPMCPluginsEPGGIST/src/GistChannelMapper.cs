using System;
using System.Collections;
using System.Reflection;

using BraviVia.OOF;

using BraviVia.PMC.Base.MediaItems;

namespace BraviVia.PMC.Plugins.EPG.GIST
{
    /// <summary>
    /// GistChannelMapper maps a channel object in PMC to a channel object from Gist.
    /// </summary>
    public class GistChannelMapper
    {
        #region private members
        /// <summary>
        /// Built lazily from the channel collection first passed in; later calls reuse it even if a
        /// different collection is passed, until ResetGistChannelMapping sets it to null.
        /// </summary>
        private static Hashtable _gistChannelMappingHashtableByID; // store mapped channels by GistID
        /// <summary>
        /// Not read or written by the shown methods.
        /// </summary>
        private static Hashtable _gistChannelMappingHashtableByName; // store mapped channels by channel name

        /// <summary>
        /// A key may map to null, which caches a miss so the query is not repeated for that Gist
        /// id.
        /// </summary>
        private static Hashtable _channelMappingHashtable; // maps a gist channel id (String GistID) to a Channel object (ICollection)
        #endregion

        #region Channel Mapping

        /// <summary>
        /// Returns the Channels from PMC that belong to the given Gist Channel
        /// Returns null if the query yields no result
        /// </summary>
        public static ICollection GetChannels(GistChannel channel)
        {
            // Created on first use; entries are only dropped by SaveGistChannelMapping when a link
            // changes.
            if ( _channelMappingHashtable == null )
            {
                _channelMappingHashtable = new Hashtable();
            }

            // look-up in cache if possible
            if ( _channelMappingHashtable.ContainsKey( channel.Id ) )
            {
                // A cached null is returned as null as well, so a cached miss and a fresh miss
                // look the same to callers.
                return _channelMappingHashtable[ channel.Id ] as ICollection;
            }

            // since its not in the cache query for it
            IQuery ch_query = new Query( typeof( BraviVia.PMC.Base.MediaItems.Channel ) );
            // Finds every PMC channel whose saved GISTID equals this Gist id, so several PMC
            // channels can share one Gist channel.
            ch_query.And( new QueryExpressionEqual( "GISTID", channel.Id ) );
            IQueryResult ch_queryres = ch_query.Execute();

            if ( ch_queryres != null )
            // add to cache
            {
                // Hashtable.Add throws on a duplicate key, which the ContainsKey check above rules
                // out.
                _channelMappingHashtable.Add( channel.Id, ch_queryres.Items );
                return ch_queryres.Items;
            }
            else 
            {
                _channelMappingHashtable.Add( channel.Id, null );
            }
            
            return null;
        }

        /// <summary>
        /// Returns the GistChannel from Gist that belongs to the given PMC channel.
        /// Returns null in any other case.
        /// </summary>
        public static GistChannel GetGistChannel(Channel channel)
        {
            // "none" marks a channel that must never be matched, so all lookups, including the
            // name match, are skipped.
            if(channel.GISTID == "none")
            {
                return null;
            }
            return GetGistChannel( channel, Gist.Channels );
        }
        

        
        /// <summary>
        /// Returns the GistChannel from Gist that belongs to the given PMC channel.
        /// Returns null in any other case.
        /// </summary>
        public static GistChannel GetGistChannel(Channel channel, ICollection channels)
        {
            // Checked again here because callers such as the parser call this overload directly
            // with their own collection.
            if(channel.GISTID == "none")
            {
                return null;
            }
            GistChannel gistChannel = null;
            
            // 1. try the saved mapping
            gistChannel = GetGistChannelFromMapping( channel, channels );
            if ( gistChannel != null )
            {
                return gistChannel;
            }
            
                        
            // 2. we cant get the gist channel by now, try CNID
            // try to get cnid from descriptors
            try 
            {
                // GetCNID throws when no descriptor has a positive id; the empty catch below lets
                // the name match run instead.
                int cnid = GetCNID( channel );
            
                // 2. Now try CNID
                gistChannel = GetGistChannel( cnid, channels );
                if ( gistChannel != null )
                {
                    return gistChannel;
                }
            }
            catch
            {
            }
            // 3. try to find by name
            gistChannel = GetGistChannel( channel.Name.ToLower(), channels );
            if ( gistChannel != null )
            {
                return gistChannel;
            }
            
            return null;
        }

        /// <summary>
        /// Returns the GistChannel with the given name.
        /// Returns null, if no appropriate GistChannel can be found.
        /// </summary>
        private static GistChannel GetGistChannel( string name, ICollection channels )
        {
            // First match wins, so with duplicate names the order of the collection decides which
            // channel is returned.
            foreach(GistChannel channel in channels )
            {
                if( channel.Name.ToLower() == name )
                {
                    return channel;
                }
                // The DVBLoator value is a second name to match against and may be null.
                if ( ( channel.DVBLoator != null ) && ( channel.DVBLoator.ToLower() == name ) )
                {
                    return channel;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Returns the GistChannel with the given Country Network Id.
        /// Returns null, if no appropriate GistChannel can be found.
        /// </summary>
        private static GistChannel GetGistChannel(int cnid, ICollection channels)
        {
            foreach(GistChannel channel in channels )
            {
                if( channel.CountryNetworkId == cnid )
                {
                    return channel;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the CountryNetworkId (CNID) to the given PMC Channel object. 
        /// A CNID is a triple value that is used by DVB to identify a certain
        /// television transmitter globally.
        /// </summary>
        private static int GetCNID(Channel channel)
        {
            // Each descriptor is probed by reflection, first for CountryAndNetworkId and then for
            // CNID; a missing property makes GetProperty return null, and calling GetValue on it
            // throws, which moves on to the next name.
            foreach(object desc in channel.ChannelDescriptors )
            {   
                try
                {
                    // gist plugin descriptor
                    int cnid = GetIntValueFromProperty( desc, "CountryAndNetworkId" );
                    // Zero and negative values count as not set, so the search goes on to the next
                    // descriptor.
                    if ( cnid > 0 )
                    {
                        return cnid;
                    }
                }
                catch
                {
                    try 
                    {
                        // GenericPvrChannelDescriptor
                        int cnid = GetIntValueFromProperty( desc, "CNID" );
                        if ( cnid > 0 )
                        {
                            return cnid;
                        }
                    }
                    catch 
                    {
                    }
                }
            }
            // Thrown rather than returning 0, so callers must catch it; GetGistChannel does this
            // to fall back to name matching.
            throw new Exception( "no CNID available for channel" );
        }

        /// <summary>
        /// Tries to reflect a property from the given object with the given name.
        /// If this property is found, the method returns its int value. Throws an
        /// exception, if the property isn't available or cannot be converted to
        /// an int.
        /// </summary>
        private static int GetIntValueFromProperty(Object obj, string propertyName)
        {
            PropertyInfo pi = obj.GetType().GetProperty(propertyName);
            // The cast throws InvalidCastException when the property is not a boxed int, for
            // example a long or a string.
            return (int) pi.GetValue( obj, null );
        }

        #endregion
        #region Mapping Access

        /// <summary>
        /// Resets the Hashtable maintained for chached Gist Channel Mappings.
        /// </summary>
        public static void ResetGistChannelMapping()
        {
            // Only the by-id table is reset; _channelMappingHashtable keeps its cached results.
            _gistChannelMappingHashtableByID = null;
        }

        /// <summary>
        /// Retrieves the GistChannel that is referenced within the given channel object.
        /// </summary>
        public static GistChannel GetGistChannelFromMapping(Channel channel)
        {
            if( (channel.GISTID != null ) && (channel.GISTID != "none"))
            {
                return GetGistChannelFromMapping( channel, Gist.Channels );
            }
            else
            {
                return null;
            }
        }
        
        /// <summary>
        /// Retrieves the GistChannel that is referenced within the given channel object.
        /// </summary>
        public static GistChannel GetGistChannelFromMapping(Channel channel, ICollection channels)
        {
            if ( channel.GISTID != null && channel.GISTID != "none" )
            {
                if( _gistChannelMappingHashtableByID == null )
                {
                    _gistChannelMappingHashtableByID = new Hashtable();
                    
                    // this can be very slow when the channelcollection is big
                    foreach( GistChannel gistChannel in channels )
                    {
                        // Add throws on duplicate Gist ids, which leaves the table partly filled
                        // and non-null, so later lookups see an incomplete table.
                        _gistChannelMappingHashtableByID.Add( gistChannel.Id, gistChannel );
                    }
                }
                if(_gistChannelMappingHashtableByID.ContainsKey(channel.GISTID))
                {
                    return _gistChannelMappingHashtableByID[channel.GISTID] as GistChannel;
                }
            }
            
            return null;
        }

        /// <summary>
        /// Saves the mapping between the given Gist Channel and the given PMC channel.
        /// </summary>
        public static void SaveGistChannelMapping(Channel channel, GistChannel gistChannel)
        {	
            // Writes only when the link really changes, so unchanged channels cause no Commit.
            if(((gistChannel == null) && (channel.GISTID != null)) || ((gistChannel != null) && gistChannel.Id != channel.GISTID))
            {
                // Both the old and the new Gist id are evicted, so GetChannels queries again and
                // sees the new link.
                if ( _channelMappingHashtable != null )
                // remove the old gistChannel to channel link from the cache
                {
                    if ( ( channel.GISTID != null ) && (_channelMappingHashtable.ContainsKey( channel.GISTID ) ) )
                    {
                        _channelMappingHashtable.Remove( channel.GISTID );
                    }
                    if ( ( gistChannel != null ) && ( _channelMappingHashtable.ContainsKey( gistChannel.Id ) ) )
                    {
                        _channelMappingHashtable.Remove( gistChannel.Id );
                    }
                }

                if (gistChannel == null)
                {
                    channel.GISTID = null;
                }
                else
                {
                    channel.GISTID = gistChannel.Id;
                }
                // Commits the single PMC channel at once, outside the parser's transaction.
                channel.Commit();
            }
        }
        #endregion

        #region Mapping Validation

        /// <summary>
        /// Validates the saved channel mappings.
        /// </summary>
        public static void ValidateMapping()
        {
            // retrieve all channels from channel DB
            IQuery chanQuery = new Query(typeof(Channel));
            IQueryResult chanResult = chanQuery.Execute();

            // Null and empty results are both treated as nothing to check.
            if(chanResult == null || chanResult.Count == 0)
                // there are no mappings to validate...
                return;

            // for all channels
            foreach(Channel channel in chanResult)
            {
                // An empty string counts as unmapped here, but GetGistChannelFromMapping only
                // excludes null and "none".
                if(channel.GISTID != null && channel.GISTID != string.Empty && channel.GISTID != "none" )
                {
                    GistDataParserSummary.Instance.IncreaseChannelMapperCheckedCount();

                    // validate mapping
                    GistChannel gistChannel = GistChannelMapper.GetGistChannelFromMapping(channel);
                    // A stored id that is no longer among Gist.Channels is a stale link, so the
                    // channel is reset to unmapped with a null GISTID.
                    if(gistChannel == null)
                    {
                        // remove mapping
                        GistChannelMapper.SaveGistChannelMapping(channel, null);
                        GistDataParserSummary.Instance.IncreaseChannelMapperRemovedCount();
                    }
                }
            }
        }

        #endregion
    }
}  

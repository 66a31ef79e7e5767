using System;
using System.Collections;

using LORRETOR.PVR.Facade;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base;
using BraviVia.OOF;
using BraviVia.PMC.Base.EPG;
using LORRETOR.Logging;
using LORRETOR.Typedefs;

namespace LORRETOR.PVR.Facade
{
	/// <summary>
	/// Implementation for IEpgFacade
	/// </summary>
	public class EpgFacade
	{
		#region Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		public EpgFacade() 
		{	
		}
		#endregion

		#region Public
		public static void SubscribeToEpgChanges(EventHandler aHandler)
		{
			// Subscribes to the decoder singleton; handlers stay attached until
			// UnsubscribeFromEpgChanges is called with the same delegate.
			LiveStreamEPGDecoderProcess.Instance.EPGEntryAvailable += aHandler;				
		}

		public static void UnsubscribeFromEpgChanges(EventHandler aHandler)
		{
			LiveStreamEPGDecoderProcess.Instance.EPGEntryAvailable -= aHandler;
		}

		/// <summary>
		/// Retrieves PMCEpgEntry for a specified channel's EPG schedule data between two specific times.
		/// </summary>
		/// <param name="aChannel">The channel to retrieve EPG data for.</param>
		/// <param name="aStartTime">The start of the EPG time range.</param>
		/// <param name="anEndTime">The end of the EPG time range.</param>
		/// <param name="aChannelType">Specifies whether to retrieve only TV or radio EPG entries.</param>
		/// <returns>The EPG entries for the specified channel between the specified times.</returns>
		public static PMCEpgEntry[] GetChannelSchedules(Channel aChannel, DateTime aStartTime, DateTime anEndTime, ChannelMediaType aChannelType)
		{
			return LoadEntries(aChannel, aStartTime, anEndTime, aChannelType);
		}

		public static PMCEpgEntry GetEntryByID(IObjectID anID, Channel aChannel)
		{
			// A found entry counts only if the channel is its main Channel or appears in its
			// Channels list; otherwise null, the same as not found. Asked of the entries' manager: the
			// descriptions' manager keys its objects by the same ID type, so the ID alone finds a description.
			EPGEntry entry = BasePersistenceManager.GetPersistenceManagerForObject(typeof(EPGEntry)).SelectWithObjectID(anID) as EPGEntry;
			if (entry != null)
			{
				// Reference equality on Channel unless Channel overloads ==, so the caller must
				// pass the same instance the entry holds.
				if (entry.Channel == aChannel)
					return new PMCEpgEntry(entry, aChannel);
				if (entry.Channels != null)
				{
					foreach(Channel chan in entry.Channels)
					{
						if (chan == aChannel)
							return new PMCEpgEntry(entry, aChannel);
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Retrieves PMCEpgEntry for all channels between two specific times, with optional sorting
		/// </summary>
		/// <param name="aStartTime">The start of the EPG time range to retrieve.</param>
		/// <param name="anEndTime">The end of the EPG time range to retrieve.</param>
		/// <param name="aChannelType">Specifies whether to retrieve only TV or radio EPG entries.</param>
		/// <returns>ICollection of EPG entries for all channels between the specified time range.</returns>
		public static PMCEpgEntry[] GetAllSchedules(DateTime aStartTime, DateTime anEndTime, ChannelMediaType aChannelType)
		{
			// A null channel selects the all-channels query, filtered by type and channel-list
			// membership.
			return LoadEntries(null, aStartTime, anEndTime, aChannelType);
		}

		/// <summary>
		/// Retrieves the EPG that is showing on a specific channel at a specific time.
		/// If no show was found <c>Null</c> is returned.
		/// <c>AvailableInformation</c> will be <c>FullInformation</c> unless the data
		/// did not contain a specific section and then it will be marked accordingly.
		///
		/// </summary>
		/// <param name="aChannel">The channel to retrieve the show for.</param>
		/// <param name="aDateTime">The specific time to retrieve.
		/// <para>For example DateTime.Now will retrieve the show currently playing.</para></param>
		/// <param name="aChannelType">Specifies whether to retrieve only a TV or radio EPG entry.</param>
		/// <returns><c>Null</c> if no show was found, otherwise the EPG entry.</returns>
		public static PMCEpgEntry GetShowAt(Channel aChannel, DateTime aDateTime, ChannelMediaType aChannelType)
		{
			// Start and end are equal, so the overlap query returns entries with StartTime <= t <=
			// EndTime; the first one after merging is returned.
			PMCEpgEntry[] entries = LoadEntries(aChannel, aDateTime, aDateTime, aChannelType);
			// LoadEntries returns null on type mismatch or query failure and an empty array on no
			// match; both give null here.
			if(entries == null || entries.GetLength(0) == 0) return null;
			return entries[0];
		}

		/// <summary>
		/// Return <c>true</c> if an EPG decoder exists in the current pmc configuration - regardless of the implementation of the decoder.
		/// </summary>
		/// <returns><c>true</c> if an EPG decoder is found.</returns>
		public static bool IsEpgAvailable()
		{
			ArrayList epgDecoders = PluginManager.Instance.FindComponents(typeof(IEPGDecoder));
			if (epgDecoders == null || epgDecoders.Count == 0)
				return false;

			return true;
		}

		/// <summary>
		/// Return the oldest EPG date defined in the currently loaded database and the newest date defined in the currently loaded database.
		/// </summary>
		/// <param name="startTime">Out param with the starting time.</param>
		/// <param name="endTime">Out param with the end time.</param>
		/// <returns><c>true</c> if the query succeeds.</returns>
		public static bool GetEpgInterval(Channel aChannel, out DateTime startTime, out DateTime endTime)
		{
			// The out params must be assigned before the try, because the catch path returns
			// without setting them.
			startTime = new DateTime();
			endTime = new DateTime();
			try
			{
				// find out the start time for the oldest entry
				startTime = GetAggregateDateTime("StartTime", PropertyQueryModifier.Min, aChannel);

				// find out the end time for the newest entry
				endTime = GetAggregateDateTime("EndTime", PropertyQueryModifier.Max, aChannel);
			}
			catch (Exception e)
			{
				Logger.GetLogger().Error("Failed to query for EPG interval.", e);
				return false;
			}

			return true;
		}
	    #endregion

		#region PrivateMethods

		private static PMCEpgEntry[] LoadEntries(Channel aChannel, DateTime aStartTime, DateTime anEndTime, ChannelMediaType aChannelType)
		{
			if (aChannel != null)
			{
				// A channel of the wrong media type yields null, not an empty array, so callers
				// must check for null.
				if ((aChannelType == ChannelMediaType.videoChannel && !TvFacade.IsTvChannel(aChannel)) ||
					(aChannelType == ChannelMediaType.audioChannel && !RadioFacade.IsRadioChannel(aChannel)))
					return null;
			}

			// Search not by channel / time and not by keyword - so we need to get all entries in the requested period
			try
			{
				// The channel path skips the channel-list membership check that the all-channels
				// path applies.
				if (aChannel != null)
					return GetEPGDataByChannel(aChannel, aStartTime, anEndTime);
				
				return GetEPGDataByTime(aStartTime, anEndTime, aChannelType);
			}
			catch(Exception e)
			{
				Logger.GetLogger().Error("Failed to query for EPG data.", e);
			}

			return null;
		}

		/// <summary>
		/// Returns EPG entries for specified channel between given start and end time.
		/// </summary>
		/// <param name="aChannel">The channel to return the EPG entries for</param>
		/// <param name="aStartTime">The start of the EPG range to return these entries for</param>
		/// <param name="anEndTime">The end of the EPG range to return these entries for</param>
		/// <returns>A <see cref="PMCEpgEntry"> collection of EPG entries</see></returns>
		private static PMCEpgEntry[] GetEPGDataByChannel(Channel aChannel, DateTime aStartTime, DateTime anEndTime)
		{
			PMCEpgEntry[] epgEntries;
			ArrayList ret = new ArrayList();

			IQuery query = new Query(typeof(EPGEntry));
			query.And(new QueryExpressionEqual("ChannelID", aChannel.ObjectID));
			// Overlap test in UTC: an entry is kept if it starts no later than the range end and
			// ends no earlier than the range start, e.g. a 20:00–21:00 show matches a 20:30–22:00
			// range.
			query.And(new QueryExpressionLesserEqual("StartTime", anEndTime.ToUniversalTime()));
			query.And(new QueryExpressionGreaterEqual("EndTime", aStartTime.ToUniversalTime()));
			IQueryResult queryResult = query.Execute();
			if (queryResult == null)
			    return null;

            
            EPGEntryMerger merger = new EPGEntryMerger();
            // Removes entries with equal timing before wrapping, so duplicates from several
            // sources appear once.
            ArrayList allEntries = merger.RemoveEqualTimedEvents(queryResult.Items);

			foreach(EPGEntry epgEntry in allEntries)
			{
				ret.Add(new PMCEpgEntry(epgEntry, aChannel));
			}

			epgEntries = (PMCEpgEntry[])ret.ToArray(typeof(PMCEpgEntry));

			return epgEntries;
		}

		/// <summary>
		/// Returns EPG entries of all channels between given start and end time.
		/// </summary>
		/// <param name="aStartTime">The start of the EPG range to return these entries for</param>
		/// <param name="anEndTime">The end of the EPG range to return these entries for</param>
        /// <param name="aChannelType">Channel type</param>
        /// <returns>A <see cref="PMCEpgEntry"> collection of EPG entries</see></returns>
		private static PMCEpgEntry[] GetEPGDataByTime(DateTime aStartTime, DateTime anEndTime, ChannelMediaType aChannelType)
		{
		    System.Collections.ArrayList ret = new System.Collections.ArrayList();

			IQuery query = new Query(typeof(EPGEntry));
			query.And(new QueryExpressionGreaterEqual("EndTime", aStartTime.ToUniversalTime()));
			query.And(new QueryExpressionLesserEqual("StartTime", anEndTime.ToUniversalTime()));
			IQueryResult queryResult = query.Execute();
			if (queryResult == null)
			    return null;
            
            EPGEntryMerger merger = new EPGEntryMerger();
            // The merger drops one channel's duplicates: each channel's entries are merged apart,
            // then all are ordered by start time again.
            Hashtable channelEntries = new Hashtable();
            foreach(EPGEntry epgEntry in queryResult.Items)
            {
                string channelID = epgEntry.ChannelID == null ? "" : epgEntry.ChannelID.IDToString();
                if (channelEntries[channelID] == null)
                    channelEntries[channelID] = new ArrayList();
                ((ArrayList)channelEntries[channelID]).Add(epgEntry);
            }
            ArrayList allEntries = new ArrayList();
            foreach(ArrayList entries in channelEntries.Values)
                allEntries.AddRange(merger.RemoveEqualTimedEvents(entries));
            allEntries.Sort(new EPGEntryComparer(EPGEntryCompareMethod.StartTime));

		    foreach(EPGEntry epgEntry in allEntries)
			{
                // An entry either has one Channel or a Channels list; a list entry gives one
                // PMCEpgEntry per valid channel, so the result can hold the same EPGEntry several
                // times.
                if (epgEntry.Channel != null)
                {
                    if (IsValidChannel(epgEntry.Channel, aChannelType))
                    {
                        ret.Add(new PMCEpgEntry(epgEntry, epgEntry.Channel));
                    }
                }
                else
                {
                    ICollection channels = epgEntry.Channels;
                    if (channels != null)
                    {
                        foreach(Channel channel in channels)
                        {
                            if (IsValidChannel(channel, aChannelType))
                            {
                                ret.Add(new PMCEpgEntry(epgEntry, channel));
                            }
                        }
                    }
                }
			}

            return (PMCEpgEntry[])ret.ToArray(typeof(PMCEpgEntry));
		}

        /// <summary>
        /// Checks whether the channel passed is valid
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="aChannelType"></param>
        /// <returns>true if channel passed is valid</returns>
        private static bool IsValidChannel(Channel channel, ChannelMediaType aChannelType)
        {
            // Keeps the channel only if its type matches the requested type; any other
            // ChannelMediaType value rejects every channel.
            if (!(aChannelType == ChannelMediaType.videoChannel && TvFacade.IsTvChannel(channel)) &&
                !(aChannelType == ChannelMediaType.audioChannel && RadioFacade.IsRadioChannel(channel)))
                return false;

            // Drops channels that are not in the TV facade's channel list, even for radio
            // requests.
            if (PlayerManager.Instance.TvFacade.ChannelList.GetIndexOf(channel) == -1)
                return false;

            return true;
        }


		private static DateTime GetAggregateDateTime(string aFieldName, PropertyQueryModifier aModifier, Channel aChannel)
		{
			IPropertyQuery query = new PropertyQuery(typeof(EPGEntry), aFieldName);
			if (aChannel != null)
				query.And(new QueryExpressionEqual("ChannelID", aChannel.ObjectID));

			query.Modifier = aModifier;

			IQueryResult res = query.Execute();
			// An empty result throws, so GetEpgInterval reports false when the database has no
			// matching entries.
			if(res != null && res.Count > 0)
			{
				// With Min or Max set, the single result item is taken as the aggregated DateTime.
				return (DateTime)res.Items[0];
			}

			throw new Exception("Failed to retrieve data.");
		}
	    #endregion
	}

}

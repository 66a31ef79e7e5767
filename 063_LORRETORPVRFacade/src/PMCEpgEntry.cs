/*
 * Wraps one programme-guide entry and its channel so the facade can show it and schedule its
 * recording. Display properties read through to the wrapped entry, with start and end times
 * converted to local time. Recording state is not stored here: every status or scheduled check
 * scans the facade's current task list for a task whose EPGEntryID matches this entry's ObjectID.
 * CreateRecordingTaskItem sets that same ID, which links the two sides.
 */
using System;
using BraviVia.PMC.Base.EPG;
using BraviVia.PMC.Base.MediaItems;

namespace LORRETOR.PVR.Facade
{
    public class PMCEpgEntry : LORRETOR.Typedefs.IPMCEpgEntry
    {
        private LORRETOR.PVR.Facade.ChannelItem channelItem;
        /// <summary>
        /// Only set through the Quality property; until then it holds the enum's default value,
        /// which CreateRecordingTaskItem copies as is.
        /// </summary>
        private LORRETOR.Typedefs.LORRETORRecordingQuality quality;

        private BraviVia.PMC.Base.EPG.EPGEntry _entry;

        public PMCEpgEntry(EPGEntry anEPGEntry, Channel aChannel)
        {
            _entry = anEPGEntry;
            // The raw channel is wrapped at once, so the ChannelItem property is set from
            // construction on.
            this.ChannelItem = new ChannelItem(aChannel);
        }

        #region IPMCEpgEntry Members

        public LORRETOR.Typedefs.IChannelItem ChannelItem
        {
            get
            {
                return channelItem;
            }
            set
            {
                // The `as` cast means any IChannelItem that is not this facade's ChannelItem is
                // stored as null.
                channelItem = value as ChannelItem;
            }
        }

        public bool ScheduledForRecording
        {
            get
            {
                // Non-null only while the facade's task list holds a task linked to this entry, so
                // the answer can change between calls without this object changing.
                return null != GetCorrespondentRecordingTask();
            }
        }

        #endregion

        #region Internally used props, conveniently encapsulating PMC framework
        public BraviVia.PMC.Base.EPG.EPGEntry EPGEntry { get { return _entry; } }
        #endregion

        #region IPMCEpgEntry Members

        public DateTime StartTime
        {
            get
            {
                // Local time is needed because GetShowProgress compares StartTime with
                // DateTime.Now.
                return EPGEntry.StartTime.ToLocalTime();
            }
        }

        public DateTime EndTime
        {
            get
            {
                return EPGEntry.EndTime.ToLocalTime();
            }
        }

        public string ExtendedDescription
        {
            get
            {
                return EPGEntry.ExtendedDescription;
            }
        }

        public string ShortDescription
        {
            get
            {
                return EPGEntry.ShortDescription;
            }
        }

        public string Title
        {
            get
            {
                return EPGEntry.Title;
            }
        }

        #endregion

        #region IPMCEpgEntry Members

        public LORRETOR.Typedefs.LORRETORRecordingQuality Quality
        {
            get
            {
                return quality;
            }
            set
            {
                quality = value;
            }
        }

        #endregion

        #region IPMCEpgEntry Members

        public LORRETOR.Typedefs.LORRETORRecordingTaskStatus RecordingStatus
        {
            get
            {
                return GetRecordingStatus();
            }
        }

        #endregion

        #region IPMCEpgEntry Members

        public bool IsScheduledForRecording
        {
            get
            {
                return null != GetCorrespondentRecordingTask();
            }
        }

        #endregion

        #region IPMCEpgEntry Members

        public bool IsEqual(LORRETOR.Typedefs.IPMCEpgEntry anEntry)
        {
            PMCEpgEntry pmcEntry = anEntry as PMCEpgEntry;
            // Null, or an entry of another IPMCEpgEntry implementation, is never equal; matching
            // goes by guide ObjectID alone.
            if (null == pmcEntry) return false;
            return ObjectID.IsEqual(pmcEntry.ObjectID);
        }

        #endregion

        #region IPMCEpgEntry Members

        /// <summary>
        /// Percentage of the show elapsed, computed in ticks. For a 60-minute show checked 15
        /// minutes after start: 15*100/60 = 25. It is 0 before the start or for a zero duration,
        /// and it is not capped at 100, so 90 minutes into the same show gives 150.
        /// </summary>
        public int GetShowProgress()
        {
            long total = this.Duration.Ticks;
            long left = (DateTime.Now.Ticks - this.StartTime.Ticks);

            if(left<0) return 0;
            if (total == 0) return 0;

            return (int)((left * 100) / total);
        }

        #endregion

        #region IPMCEpgEntry Members

        /// <summary>
        /// Builds a one-off task from this entry's current values, including Quality at the time of
        /// the call. EPGEntryID is the key GetCorrespondentRecordingTask later matches on.
        /// </summary>
        public LORRETOR.Typedefs.IPMCRecordingTaskItem CreateRecordingTaskItem()
        {
            PMCRecordingTaskItem pmcRecordingTaskItem = new PMCRecordingTaskItem();
            pmcRecordingTaskItem.ChannelItem = this.channelItem;
            pmcRecordingTaskItem.StartTime = this.StartTime;
            pmcRecordingTaskItem.Duration = this.Duration;
            pmcRecordingTaskItem.Title = this.Title;
            pmcRecordingTaskItem.Quality = this.quality;
            pmcRecordingTaskItem.Type = LORRETOR.Typedefs.LORRETORScheduledRecordingType.RunOnce;
            // Both sync flags are set, so the task is marked to follow guide data for its time.
            pmcRecordingTaskItem.SyncFromEPG = true;
            pmcRecordingTaskItem.SyncTimeFromEPG = true;
            pmcRecordingTaskItem.EPGEntryID = this.EPGEntry.ObjectID;
            return pmcRecordingTaskItem;
        }

        #endregion

        #region IPMCEpgEntry Members

        /// <summary>
        /// Returns true only when a linked task was found and CancelRecording was called on it.
        /// </summary>
        public bool DeleteRecordingSchedule()
        {
            LORRETOR.Typedefs.IPMCRecordingTaskItem correspondentRecordingTask = this.GetCorrespondentRecordingTask();
            if (correspondentRecordingTask != null)
            {
                correspondentRecordingTask.CancelRecording();
                return true;
            }
            return false;
        }

        public LORRETOR.Typedefs.IPMCRecordingTaskItem GetCorrespondentRecordingTask()
        {
            // The list is read again on each call. A null list or no matching ID yields null, and
            // the first match wins.
            PMCRecordingTaskItem[] itemArray = RecordingFacade.RecordingTaskItems;
            if (itemArray == null)
            {
                return null;
            }
            foreach (PMCRecordingTaskItem item in itemArray)
            {
                if (this.EPGEntry.ObjectID.IsEqual(item.EPGEntryID))
                {
                    return item;
                }
            }
            return null;
        }

        #endregion

        #region IPMCEpgEntry Members

        public BraviVia.OOF.IObjectID ObjectID
        {
            get
            {
                return this.EPGEntry.ObjectID;
            }
        }
        #endregion

        #region IPMCEpgEntry Members

        public TimeSpan Duration
        {
            get
            {
                return this.EPGEntry.Duration;
            }
        }
        #endregion

        #region Helpers
        private LORRETOR.Typedefs.LORRETORRecordingTaskStatus GetRecordingStatus()
        {
            LORRETOR.Typedefs.IPMCRecordingTaskItem recTask = GetCorrespondentRecordingTask();
            // An entry with no linked task reports None rather than null.
            if (null == recTask) return LORRETOR.Typedefs.LORRETORRecordingTaskStatus.None;

            return recTask.Status;
        }
        #endregion
    }
}

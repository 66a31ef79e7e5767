/*
 * Fetches program guide entries from EpgFacade for a time window and replays them to subscribers
 * through custom item events. In TimeMode the window is a short span from the selected time with
 * no channel; in ChannelMode it is a long span from the selected day for the current channel.
 * GetNextSchedules is the single refresh path. It derives the window, queries again only when the
 * window or channel differs from the stored last query, and then replays the cached list as
 * ClearItems, BeginUpdate, one AddItem per entry, and EndUpdate. Mode, ChannelType and the time
 * steppers call it, and the EPG and recording callbacks reset the stored query first so that it
 * queries again.
 */
using System;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.PMCSettingsManager;
using LORRETOR.Controller.Base;
using LORRETOR.PVR.Facade;
using LORRETOR.Typedefs;
using BraviVia.OOF;

namespace LORRETOR.Controller.ChannelPlayer
{
    public class EpgController : BaseController
    {
        /// <summary>
        /// Set while GetNextSchedules runs, so a nested call made by a handler during the event
        /// replay returns at once instead of rebuilding the list.
        /// </summary>
        private bool _isInGetNextSchedules = false;

        /// <summary>
        /// ResetLastUsedParams sets the stored start to MinValue, so the first GetNextSchedules
        /// always queries. The controller starts in TimeMode at the current time for video
        /// channels, with an empty list. The three subscriptions made here are undone in Dispose.
        /// </summary>
        public EpgController()
        {
            ResetLastUsedParams();

            selectedIPMCEpgEntry = null;
            currentlySelectedTime = DateTime.Now;
            mode = EpgMode.TimeMode;
            channelType = ChannelMediaType.videoChannel;
            pmcEpgEntriesList = new PMCEpgEntry[0];

            if (PlayerManager.Instance.TvFacade.StoredChannel != null)
            {
                // Assigning through the ChannelItem property rather than the field also selects
                // the show airing now on that channel.
                ChannelItem = new ChannelItem(PlayerManager.Instance.TvFacade.StoredChannel);
            }

            PlayerManager.Instance.TvFacade.CurrentChannelChanged += OnTvFacadeCurrentChannelChanged;
            ChannelPlayerFacade.ScheduledRecordingChanged += OnScheduledRecordingTasksChanged;
            EpgFacade.SubscribeToEpgChanges(OnEpgChanged);
        }

        #region EpgController - Private Fields

        /// <summary>
        /// Backing delegates for the custom events below; FireChangedEvents, FireShowChanged and
        /// the callbacks raise them directly after a null check.
        /// </summary>
        private AddItemHandler addItemEventHandler;
        private UpdateItemHandler updateItemEventHandler;
        private ClearItemsHandler clearItemsEventHandler;
        private System.EventHandler beginUpdateEventHandler;
        private System.EventHandler endUpdateEventHandler;
        private System.EventHandler selectedShowChangedEventHandler;
        private ChannelItem currentChannelItem;
        private DateTime currentlySelectedTime;
        private PMCEpgEntry[] pmcEpgEntriesList;
        private EpgMode mode;
        private ChannelMediaType channelType;
        private PMCEpgEntry selectedIPMCEpgEntry;
        /// <summary>
        /// Step in minutes for IncreaseTime and DecreaseTime; 60 until TimeStep is set.
        /// </summary>
        private int timeIncrement = 60;
        /// <summary>
        /// Parameters of the last completed query, compared by ParamsChanged; MinValue and null
        /// after a reset force the next refresh to query.
        /// </summary>
        private DateTime lastStartTime;
        private DateTime lastEndTime;
        private Channel lastUsedChannel;

        #endregion

        #region EpgController - Events

        public event AddItemHandler AddItem
        {
            // Synchronized on an instance accessor locks this instance, the same lock
            // GetNextSchedules takes, so subscribing waits while a refresh is replaying events.
            [System.Runtime.CompilerServices.MethodImpl(System.
                Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { addItemEventHandler += value; }

            [System.Runtime.CompilerServices.MethodImpl(System.
                Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { addItemEventHandler -= value; }
        }

        public event UpdateItemHandler UpdateItem
        {
            [System.Runtime.CompilerServices.MethodImpl(System.
                 Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { updateItemEventHandler += value; }

            [System.Runtime.CompilerServices.MethodImpl(System.
                 Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { updateItemEventHandler -= value; }
        }

        public event ClearItemsHandler ClearItems
        {
            [System.Runtime.CompilerServices.MethodImpl(System.
                 Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { clearItemsEventHandler += value; }

            [System.Runtime.CompilerServices.MethodImpl(System.
                 Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { clearItemsEventHandler -= value; }
        }

        public event System.EventHandler BeginUpdate
        {
            [System.Runtime.CompilerServices.MethodImpl(System.
                Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { beginUpdateEventHandler += value; }

            [System.Runtime.CompilerServices.MethodImpl(System.
                 Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { beginUpdateEventHandler -= value; }
        }

        public event System.EventHandler EndUpdate
        {
            [System.Runtime.CompilerServices.MethodImpl(System.
                Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { endUpdateEventHandler += value; }

            [System.Runtime.CompilerServices.MethodImpl(System.
                 Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { endUpdateEventHandler -= value; }
        }

        public event System.EventHandler SelectedShowChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.
                Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { selectedShowChangedEventHandler += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.
                 Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { selectedShowChangedEventHandler -= value; }
        }

        #endregion

        public IChannelItem ChannelItem
        {
            get
            {
                return currentChannelItem;
            }
            set
            {
                // Null and equal items are ignored, so setting the same channel again keeps the
                // current selection. Otherwise the selection becomes the show airing now, and
                // SelectedShowChanged is not raised.
                if (value == null || value.IsEqual(currentChannelItem))
                {
                    return;
                }

                currentChannelItem = value as ChannelItem;
                selectedIPMCEpgEntry = this.GetShowAt(currentChannelItem, DateTime.Now) as PMCEpgEntry;
            }
        }

        public DateTime Time
        {
            get
            {
                return currentlySelectedTime;
            }
            // Only stores the value; the listing follows on the next GetNextSchedules call.
            set
            {
                currentlySelectedTime = value;
            }
        }

        public EpgMode Mode
        {
            get
            {
                return mode;
            }
            set
            {
                // Assigning the same mode does not trigger a refresh.
                if (mode == value)
                {
                    return;
                }

                mode = value;

                GetNextSchedules();
            }
        }

        public ChannelMediaType ChannelType
        {
            get
            {
                return channelType;
            }
            set
            {
                if (channelType == value)
                {
                    return;
                }

                channelType = value;

                GetNextSchedules();
            }
        }

        public TimeIncrementMode TimeStep
        {
            // Write-only. It always reads the large step first (default 60 minutes) and replaces
            // it with the small step (default 30) only for Small.
            set
            {
                timeIncrement =
                    PmcSettingsManager.GetInstance().GetPropertyAsInt("General.EPGTimeLarge", 60);
                if (value == TimeIncrementMode.Small)
                {
                    timeIncrement =
                        PmcSettingsManager.GetInstance().GetPropertyAsInt("General.EPGTimeSmall", 30);
                }
            }
        }

        public IPMCEpgEntry SelectedPMCEpgEntry
        {
            get
            {
                return selectedIPMCEpgEntry;
            }
            set
            {
                // Unlike the ChannelItem setter, this raises SelectedShowChanged; a value that is
                // not a PMCEpgEntry is stored as null.
                selectedIPMCEpgEntry = value as PMCEpgEntry;

                this.FireShowChanged();
            }
        }

        public IPMCEpgEntry GetCurrentShow(IChannelItem aChannelItem)
        {
            return this.GetShowAt(aChannelItem, DateTime.Now);
        }

        public void GetNextSchedules()
        {
            if (_isInGetNextSchedules)
            {
                return; // Prevent re-entering if it is already called from elsewhere (for example via being in AssignList)
            }
            // ChannelMode needs a channel; without one the call returns without raising any event,
            // so subscribers keep their current listing.
            if (Mode == EpgMode.ChannelMode && currentChannelItem == null)
            {
                return;
            }

            // The lock serializes refreshes. The flag is set inside try so that finally clears it
            // even if the facade or a handler throws.
            lock (this)
            {
                try
                {
                    _isInGetNextSchedules = true;

                    Channel channel = null;

                    DateTime startTime;
                    if (Mode == EpgMode.ChannelMode)
                    {
                        // ChannelMode starts at midnight of the selected day, and TimeMode starts
                        // at the exact selected time.
                        startTime = Time.Date;
                    }
                    else
                    {
                        startTime = currentlySelectedTime;
                    }

                    DateTime endTime = startTime;
                    if (Mode == EpgMode.ChannelMode)
                    {
                        channel = currentChannelItem.ItemChannel;
                        // The end is computed from the unclamped start. With Time today and
                        // LongEPG 24, the window is today 00:00 to tomorrow 00:00, which the clamp
                        // below narrows to now until midnight. In TimeMode, with 20:00 selected,
                        // now 20:40 and ShortEPG 1, the window becomes 20:40 to 21:00.
                        endTime = endTime.AddHours(PmcSettingsManager.GetInstance().GetPropertyAsInt("General.LongEPG", 24));
                    }
                    else if (Mode == EpgMode.TimeMode)
                    {
                        channel = null;
                        endTime = endTime.AddHours(PmcSettingsManager.GetInstance().GetPropertyAsInt("General.ShortEPG", 1));
                    }

                    // A start in the past is raised to now. A clamped start comes from
                    // DateTime.Now and so usually differs between calls, which makes such calls
                    // query again.
                    if (startTime < DateTime.Now)
                    {
                        startTime = DateTime.Now;
                    }

                    // The cached list is reused when nothing changed. A null result is stored as
                    // an empty array so that FireChangedEvents can index it.
                    if (ParamsChanged(startTime, endTime, channel))
                    {
                        PMCEpgEntry[] entries =
                            EpgFacade.GetChannelSchedules(channel, startTime, endTime, channelType);
                        if (entries == null)
                        {
                            pmcEpgEntriesList = new PMCEpgEntry[0];
                        }
                        else
                        {
                            pmcEpgEntriesList = entries;
                        }

                        // Stored only after the query returns; if GetChannelSchedules throws, the
                        // previous parameters stay.
                        StoreLastUsedParams(startTime, endTime, channel);
                    }

                    // Raised whether or not a query ran, so every call rebuilds the subscribers'
                    // view from the cached list.
                    FireChangedEvents();
                }
                finally
                {
                    _isInGetNextSchedules = false;
                }
            }
        }

        public bool IsBroadcasting(IPMCEpgEntry anIPMCEpgEntry)
        {
            if (anIPMCEpgEntry.ChannelItem == null)
            {
                return false;
            }

            // Half-open interval: an entry from 20:00 to 21:00 is broadcasting at 20:00 but not at
            // 21:00.
            return anIPMCEpgEntry.StartTime <= DateTime.Now && anIPMCEpgEntry.EndTime > DateTime.Now;
        }

        public bool IsRecording(IPMCEpgEntry anIPMCEpgEntry)
        {
            if (anIPMCEpgEntry == null)
            {
                return false;
            }

            // Only Preparing and Running count; a scheduled task that has not started yet returns
            // false.
            return anIPMCEpgEntry.RecordingStatus == LORRETORRecordingTaskStatus.Preparing ||
                   anIPMCEpgEntry.RecordingStatus == LORRETORRecordingTaskStatus.Running;
        }

        public bool IsScheduledForRecording(IPMCEpgEntry anIPMCEpgEntry)
        {
            if (anIPMCEpgEntry == null)
            {
                return false;
            }

            // An entry with a task counts unless the task was missed, so entries that are recording
            // or pending recording also return true, and so does a task the scheduler has not taken up yet.
            return anIPMCEpgEntry.IsScheduledForRecording &&
                   !(anIPMCEpgEntry.RecordingStatus == LORRETORRecordingTaskStatus.Missed);
        }

        public bool CancelRecording(IPMCEpgEntry anIPMCEpgEntry)
        {
            if (anIPMCEpgEntry == null)
            {
                return false;
            }

            // Removing the schedule is left to the entry; a null entry gives false.
            return anIPMCEpgEntry.DeleteRecordingSchedule();
        }

        public IPMCRecordingTaskItem GetCorrespondingRecordingTask(IPMCEpgEntry anIPMCEpgEntry)
        {
            if (anIPMCEpgEntry == null)
            {
                return null;
            }

            return anIPMCEpgEntry.GetCorrespondentRecordingTask();
        }

        public void IncreaseTime()
        {
            // With a Small step of 30 minutes, 20:00 becomes 20:30, and the listing refreshes at
            // once.
            currentlySelectedTime = currentlySelectedTime.AddMinutes(timeIncrement);

            GetNextSchedules();
        }

        public void DecreaseTime()
        {
            currentlySelectedTime = currentlySelectedTime.AddMinutes(-timeIncrement);

            GetNextSchedules();
        }

        public bool GetAvailabilityInterval(out DateTime aStartTime, out DateTime anEndTime)
        {
            // With no current channel the facade is asked with a null channel; the out values are
            // whatever it sets.
            Channel channel = (currentChannelItem != null ? currentChannelItem.ItemChannel : null);
            return EpgFacade.GetEpgInterval(channel, out aStartTime, out anEndTime);
        }

        public static bool HasEpg()
        {
            return EpgFacade.IsEpgAvailable();
        }

        public override void Dispose()
        {
            // Undoes the three subscriptions made in the constructor, so the facades stop calling
            // into a disposed controller.
            EpgFacade.UnsubscribeFromEpgChanges(OnEpgChanged);
            PlayerManager.Instance.TvFacade.CurrentChannelChanged -= OnTvFacadeCurrentChannelChanged;
            ChannelPlayerFacade.ScheduledRecordingChanged -= OnScheduledRecordingTasksChanged;

            base.Dispose();
        }

        #region EpgController - Private Methods

        private void OnEpgChanged(object aSender, EventArgs anArg)
        {
            // Clearing the stored query makes the refresh fetch again even when the window and
            // channel are unchanged.
            ResetLastUsedParams();
            GetNextSchedules();
        }

        private void OnTvFacadeCurrentChannelChanged(string aNewChannelName, bool realSwitch)
        {
            // Acts only on a real switch to a non-null channel. In ChannelMode it clears the
            // listing but does not call GetNextSchedules, so the new channel's entries appear only
            // after a later refresh.
            if (PlayerManager.Instance.TvFacade.PlaybackFacade.CurrentChannel != null)
            {
                if (realSwitch)
                {
                    ChannelItem = new ChannelItem(PlayerManager.Instance.TvFacade.PlaybackFacade.CurrentChannel);
                    if (Mode == EpgMode.ChannelMode && clearItemsEventHandler != null)
                    {
                        clearItemsEventHandler();
                    }
                }
            }
        }

        private void OnScheduledRecordingTasksChanged(IObjectID aTaskId, IObjectID anEpgEntryId)
        {
            // A null task id is taken as a general change and triggers a full query. Otherwise
            // only the matching cached entry is re-sent through UpdateItem, and ids outside the
            // cached list are ignored.
            if (aTaskId == null)
            {
                ResetLastUsedParams();
                GetNextSchedules();
            }
            else if (anEpgEntryId != null && updateItemEventHandler != null)
            {
                IPMCEpgEntry epgEntry = GetShowWithId(anEpgEntryId);
                if (epgEntry != null)
                {
                    updateItemEventHandler(epgEntry);
                }
            }
        }

        /// <summary>
        /// ClearItems is raised first whenever it has a subscriber. BeginUpdate and EndUpdate
        /// bracket the adds only when AddItem has a subscriber and the list is non-empty, so an
        /// empty list gives subscribers just ClearItems.
        /// </summary>
        private void FireChangedEvents()
        {
            if (clearItemsEventHandler != null)
            {
                clearItemsEventHandler();    
            }

            if (addItemEventHandler == null)
            {
                return;
            }
            int itemCount = pmcEpgEntriesList.GetLength(0);

            if (itemCount > 0 && beginUpdateEventHandler != null)
            {
                beginUpdateEventHandler(this, null);
            }

            for (int i = 0; i < itemCount; i++)
            {
                addItemEventHandler(pmcEpgEntriesList[i]);
            }

            if (itemCount > 0 && endUpdateEventHandler != null)
            {
                endUpdateEventHandler(this, null);
            }
        }

        private void FireShowChanged()
        {
            if (selectedShowChangedEventHandler != null)
            {
                selectedShowChangedEventHandler(this, null);
            }
        }

        public IPMCEpgEntry GetShowAt(IChannelItem aChannelItem, DateTime aDateTime)
        {
            // Other IChannelItem implementations give null; the lookup uses the current
            // ChannelType.
            if (aChannelItem is ChannelItem)
            {
                return EpgFacade.GetShowAt((aChannelItem as ChannelItem).ItemChannel, aDateTime, channelType);
            }

            return null;
        }

        private DateTime RoundDownToHalfAnHour(DateTime aDateTime)
        {
            // 10:29:59 becomes 10:00:00 and 10:45 becomes 10:30:00; seconds and milliseconds are
            // dropped, and the new DateTime has Unspecified kind.
            int minutes = aDateTime.Minute;
            if (minutes <= 29)
            {
                minutes = 0;
            }
            else
            {
                minutes = 30;
            }

            return new DateTime(aDateTime.Year, aDateTime.Month, aDateTime.Day, aDateTime.Hour, minutes, 0, 0);
        }

        private void StoreLastUsedParams(DateTime aStartTime, DateTime anEndTime, Channel aChannel)
        {
            lastStartTime = aStartTime;
            lastEndTime = anEndTime;
            lastUsedChannel = aChannel;
        }

        private void ResetLastUsedParams()
        {
            lastStartTime = DateTime.MinValue;
            lastEndTime = DateTime.MinValue;
            lastUsedChannel = null;
        }

        private bool ParamsChanged(DateTime aStartTime, DateTime anEndTime, Channel aChannel)
        {
            // With no stored channel, any non-null channel counts as a change; otherwise
            // IsIdentically decides. Repeating TimeMode with the same future time and a null
            // channel returns false.
            if (lastUsedChannel == null)
            {
                return (aStartTime != lastStartTime || anEndTime != lastEndTime || aChannel != null);
            }

            return (aStartTime != lastStartTime || anEndTime != lastEndTime ||
                    !lastUsedChannel.IsIdentically(aChannel));
        }

        private IPMCEpgEntry GetShowWithId(IObjectID anEpgEntryId)
        {
            PMCEpgEntry epgEntry = null;
            // Linear search of the cached list, returning the first match; an entry outside the
            // current window yields null.
            foreach (PMCEpgEntry entry in pmcEpgEntriesList)
            {
                if (entry.ObjectID.IsEqual(anEpgEntryId))
                {
                    epgEntry = entry;
                    break;
                }
            }
            return epgEntry;
        }

        #endregion
    }
}

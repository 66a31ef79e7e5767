/*
 * Keeps a folder of copies of the recording tasks, filtered by media type and sorted by channel
 * and start time. It subscribes to recording changes on construction, rebuilds the whole list on
 * each change and then raises FolderChanged. Dispose ends the subscription.
 */
using System;
using LORRETOR.Controller.Browser;
using LORRETOR.Logging;
using LORRETOR.PVR.Facade;
using LORRETOR.Typedefs;
using BraviVia.OOF;

namespace LORRETOR.Controller.ChannelPlayer
{
    public class PMCRecordingTaskFolder : FolderList
    {
        /// <summary>
        /// A public delegate field rather than an event, so any holder can replace or invoke it; it
        /// is raised after each rebuild.
        /// </summary>
        public EventHandler FolderChanged;

        public PMCRecordingTaskFolder(ChannelMediaType aMediaType)
            : base(null, string.Empty, string.Empty)
        {
            ChannelPlayerFacade.ScheduledRecordingChanged += OnScheduledRecordingsChanged;
            // By default the filter keeps tasks of this media type that are upcoming or running.
            Filter = new ScheduledRecordingsFilter(aMediaType);
        }

        public void Dispose()
        {
            ChannelPlayerFacade.ScheduledRecordingChanged -= OnScheduledRecordingsChanged;
        }

        public override bool IsPlayable
        {
            get { return false; }
        }

        protected override void FillSubitems()
        {
            PMCRecordingTaskItem[] items = RecordingFacade.RecordingTaskItems;
            if (items == null)
            {
                return;
            }

            foreach (PMCRecordingTaskItem recordingTask in items)
            {
                // Yep, clone that task to avoid the changes in the original one,
                // which may not get to db.
                //
                if (recordingTask != null)
                {
                    PMCRecordingTaskItem copy = new PMCRecordingTaskItem(null, null, recordingTask);
                    try
                    {
                        // The copy must be reloaded before filtering; a failed reload is logged
                        // and only that task is skipped.
                        copy.ReloadInternalTask();
                        if (Filter == null || Filter.Check(copy))
                        {
                            Add(copy);
                        }
                    }
                    catch (ReloadInternalTaskFailedException)
                    {
                        Logger.GetLogger()
                            .Error("Failed to load task while FillSubitems");
                    }
                }
            }

            // Sorted by channel display name, then by start time.
            InnerList.Sort(new PMCRecordingTaskItemComparer());
        }

        public override bool IsValid()
        {
            return true;
        }

        #region PMCRecordingTaskFolder - Private Methods

        private void OnScheduledRecordingsChanged(IObjectID aTaskId, IObjectID anEpgEntryId)
        {
            // Any change, whichever task it concerns, rebuilds the list from scratch before
            // listeners are told.
            Refresh();
            ClearSubitems();
            FillSubitems();
            if (FolderChanged != null)
            {
                FolderChanged(this, EventArgs.Empty);
            }
        }

        #endregion
    }
}

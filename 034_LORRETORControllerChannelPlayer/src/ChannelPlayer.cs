/*
 * Declares the shared types of the channel player namespace: a mutable argument object that
 * carries one timeshifting status snapshot, the delegate signatures for player, recording,
 * scheduling and programme guide callbacks, and two enums for guide layout and time stepping. None
 * of it holds logic beyond plain property storage, except that assigning Playing also marks the
 * playing state as known.
 */
#region Using directives

using System;
using System.Windows.Forms;

using LORRETOR.Logging;

using LORRETOR.Controller.Browser;
using LORRETOR.PVR.Facade;
using LORRETOR.Typedefs;


#endregion

namespace LORRETOR.Controller.ChannelPlayer {
    /// <summary>
    /// Built by the code that raises TimeshiftingStatusUpdateEventHandler and read by its handlers.
    /// Every property is a plain read/write field except Playing, whose setter also records that it
    /// was set.
    /// </summary>
    public class TimeshiftingStatusUpdateEventArgs {

        private DateTime startTime;
        private string   textstate;
        private TimeSpan currentPosition;
        private TimeSpan seekIntervalLength;
        private TimeSpan maxDuration;
        private bool playing;

        /// <summary>
        /// Starts false and turns true on the first assignment to Playing. Nothing resets it, so
        /// once set, an instance reports a known playing state for the rest of its life.
        /// </summary>
        private bool validPlayingState = false;
        private bool timeshiftEnabled;
        private bool canTimeshift;

        public DateTime StartTime {
            get {
                return startTime;
            }
            set {
                startTime = value;
            }
        }

        public string TextState {
            get {
                return textstate;
            }
            set {
                textstate = value;
            }
        }

        public TimeSpan CurrentPosition {
            get {
                return currentPosition;
            }
            set {
                currentPosition = value;
            }
        }

        public TimeSpan SeekIntervalLength {
            get {
                return seekIntervalLength;
            }
            set {
                seekIntervalLength = value;
            }
        }

        public TimeSpan MaxDuration {
            get {
                return maxDuration;
            }
            set {
                maxDuration = value;
            }
        }

        public bool Playing {
            get {
                return playing;
            }
            set {
                playing = value;
                // Lets readers tell an explicit false from the default. If Playing was never
                // assigned, both Playing and IsPlayingState read false. After Playing = false,
                // IsPlayingState reads true.
                validPlayingState = true;
            }
        }

        public bool IsPlayingState {
            get {
                return validPlayingState;
            }
        }

        public bool TimeshiftEnabled {
            get {
                return timeshiftEnabled;
            }
            set {
                timeshiftEnabled = value;
            }
        }

        /// <summary>
        /// Backed by canTimeshift and stored apart from TimeshiftEnabled, so one update can report
        /// the two flags with different values.
        /// </summary>
        public bool CanEnterTimeshifting {
            get {
                return canTimeshift;
            }
            set {
                canTimeshift = value;
            }
        }

    }

    /// <summary>
    /// The bool-returning delegates let the raising code act on the handler's answer.
    /// AdjustDurationEventHandler also passes the time left until the first conflicting task.
    /// </summary>
    public delegate bool ConflictResolutionEventHandler();
    public delegate bool AdjustDurationEventHandler(TimeSpan timeToFirstConflictingTask);
    public delegate bool ValidateRecordingItemHandler(IPMCRecordingTaskItem anItem);
    public delegate void FailedSchedulingEventHandler();
    public delegate void FailedDeletionEventHandler();
    public delegate void LayoutPlayersUIHandler(Control aParent, ChannelPlayerTable aPlayersTable);
    public delegate void ActivePlayerChangedHandler(Control aPlayer);
    public delegate void ChannelChangedHandler(string aNewChannelName, bool realSwitch);
    public delegate bool ChannelChangedExternallyHandler(string aNewChannelName);
    public delegate void PlayFailedEventHandler(object aSender, string aMessage);
    public delegate void RecordingStoppedEventHandler(object sender, bool isExternalStop);
    public delegate void RecordingStoppingEventHandler(object sender, RecordingStoppingEventArgs e);
    public delegate void TimeshiftingStatusUpdateEventHandler(object sender, TimeshiftingStatusUpdateEventArgs e);

    public delegate void AddItemHandler(IPMCEpgEntry pmcEpgEntry);
    public delegate void UpdateItemHandler(IPMCEpgEntry pmcEpgEntry);
    public delegate void ClearItemsHandler();
    
    /// <summary>
    /// Selects how the programme guide view is laid out: by time or by channel. Recording is set
    /// by 094's TvRecord10ftUI before it opens the guide; the guide then waits for a choice of the two.
    /// </summary>
    public enum EpgMode {
        TimeMode,
        ChannelMode,
        Recording
    }

    /// <summary>
    /// Names three step sizes for moving through time. The enum itself fixes no durations, so the
    /// length of each step is up to the code that reads it.
    /// </summary>
    public enum TimeIncrementMode {
        Small,
        Large,
        Hour
    }
}

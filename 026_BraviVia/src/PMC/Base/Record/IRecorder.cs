using System;

using BraviVia.PMC.Base.Schedule;
using BraviVia.LORRETOR.Base.Record;

namespace BraviVia.PMC.Base.Record {
  /// <summary>
  /// The delegate used to handle the RecordingResultReady event.
  /// </summary>
  public delegate void RecordingResultEventHandler(object sender, RecordingResultEventArgs args);
  /// <summary>
  /// A recorder that can record objects and deliver the result of the recording.
  /// </summary>
  public interface IRecorder {
    /// <summary>
    /// The name of the recorder.
    /// </summary>
    string Name {
      // Implementations must return a name for each recorder.
      get;
    }

    /// <summary>
    /// The current task, can be null if no task is in place.
    /// </summary>
    SchedulerRecordTask Task { get; }

    /// <summary>
    /// Given a recordable object determines if this recorder can accept it.
    /// </summary>
    /// <param name="obj">The recordable object to check.</param>
    /// <returns>True if the recorder can accept the recordable object for recording, false otherwise.</returns>
    bool CanAcceptForRecording(object obj);

    /// <summary>
    /// Checks whether the given destination can take the recording of this object, to be asked
    /// alongside CanAcceptForRecording before recording begins.
    /// </summary>
    bool CanAcceptDeviceDestination(IRecordingDeviceDestination destination, object objectToRecord);
    
    /// <summary>
    /// Checks if the recorder is currently recording.
    /// </summary>
    /// <returns>True if the recorder is recording, false otherwise.</returns>
    bool IsRecording();

    /// <summary>
    /// Prepares the recorder to record the given object.
    /// </summary>
    /// <param name="obj">The object to record, must be one of the types supported by <see cref="CanAcceptForRecording"/>.</param>
    /// <param name="startTime">The time that the recording should start.</param>
    /// <param name="duration">The length of the recording.</param>
    /// <param name="task">The schedule for which this recording is made, null, if the recording is not due to a schedule</param>
    /// <remarks>This is a synchronous call.</remarks>
    void PrepareRecording(object obj, DateTime startTime, TimeSpan duration,SchedulerRecordTask task);

    /// <summary>
    /// Start recording the given object at the specified time and for the specified length of time.
    /// </summary>
    /// <param name="obj">The object to record.</param>
    /// <param name="starttime">The time in UTC when the recording should be started.</param>
    /// <param name="duration">The length of the recording.</param>
    /// <param name="task">The schedule for which this recording is made, null, if the recording is not due to a schedule</param>
    /// <remarks>This is an asynchronous call, once the <seealso cref="RecordingResultReady"/> event has been fired, <see cref="GetRecordingResult"/> will return the recording result.</remarks>
    void StartRecording(object obj, DateTime starttime, TimeSpan duration,SchedulerRecordTask task);

    /// <summary>
    /// Stop recording, if any recording is taking place.
    /// </summary>
    /// <remarks>This is a synchronous call.</remarks>
    void StopRecording();

    /// <summary>
    /// Returns the results of the recording made by the recorder.
    /// </summary>
    /// <returns>The result of the recording, can be log file, movie item, etc.</returns>
    object GetRecordingResult();

    /// <summary>
    /// Occurs when a recording has been interrupted.
    /// </summary>
    event EventHandler RecordingInterrupted;

    /// <summary>
    /// Occurs when a recording has been made.
    /// </summary>
    event RecordingResultEventHandler RecordingResultReady;

    /// <summary>
    /// Raised while a recording is in progress, separate from the interruption and result events.
    /// </summary>
    event EventHandler RecordingTick;

    /// <summary>
    /// Locks the recorder so that is cannot be used.
    /// </summary>
    /// <remarks>Call Recorder.Lock() before your plugin attempts to record using this recorder.</remarks>
    void Lock();
    /// <summary>
    /// Unlocks the recorder so that it may be used.
    /// </summary>
    void Unlock();

    /// <summary>
    /// The currently scheduled task.
    /// </summary>
    SchedulerRecordTask CurrentTask { get; }
  }
}

/*
 * Defines serializable messages that PVR components send to the other members of their group about
 * tuning, recording and graph state. Each message holds references to shared objects, but
 * serialization writes only a key for each, obtained through the inherited GetObjectKey. The
 * SerializationInfo constructor turns that key back into an object with GetObject. GetObjectData
 * and the deserializing constructor must use the same value names and types, and both chain to the
 * base first so the sender information travels too. Enum fields are written as integers and cast
 * back without a range check.
 */
using System;
using System.Runtime.Serialization;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Player;
using BraviVia.PMC.Base.Schedule;

namespace BraviVia.PMC.Plugins.PVR.ComponentMessages
{

   #region ChannelChangeRequest

   /// <summary>
   /// Asks the members of the group whether the sender may tune to a channel; a member refuses
   /// by throwing from Receive.
   /// </summary>
   [Serializable()]
   public class ChannelChangeRequest : PvrComponentMessage, ISerializable
   {
      /// <summary>
      /// Requested channel, its descriptor and the requester's priority; all are fixed at
      /// construction and exposed read-only.
      /// </summary>
      private Channel _channel;
      private IPvrChannelDescriptor _channelDescriptor;
      private PvrComponentPriority _priority;

      public ChannelChangeRequest(PvrComponent pvrComponent, Channel channel, IPvrChannelDescriptor channelDescriptor, PvrComponentPriority priority) : base(pvrComponent)
      {
         _channel = channel;
         _channelDescriptor = channelDescriptor;
         _priority = priority;
      }

      public ChannelChangeRequest(SerializationInfo si, StreamingContext context) : base(si, context)
      {
         // The key string is resolved through GetObject; the as cast yields null when the result
         // is not a Channel instead of throwing.
         _channel = GetObject(si.GetString("Channel")) as Channel;
         _channelDescriptor = GetObject(si.GetString("ChannelDescriptor")) as IPvrChannelDescriptor;
         // The priority travels as its integer value, so an unknown number becomes an unnamed
         // PvrComponentPriority.
         _priority = (PvrComponentPriority)si.GetInt32("Priority");
      }

      public override void GetObjectData(SerializationInfo si, StreamingContext context)
      {
         base.GetObjectData(si, context);
         // Only the key is written, not the channel itself, so the receiver must be able to
         // resolve the same key.
         si.AddValue("Channel", GetObjectKey(_channel));
         si.AddValue("ChannelDescriptor", GetObjectKey(_channelDescriptor));
         si.AddValue("Priority", (int)_priority);
      }

      public Channel Channel
      {
         get { return _channel; }
      }

      public IPvrChannelDescriptor ChannelDescriptor
      {
         get { return _channelDescriptor; }
      }

      public PvrComponentPriority Priority
      {
         get { return _priority; }
      }
   }

   #endregion


   #region ChannelChangeNotification

   /// <summary>
   /// Tells the group that the sender is now on another channel.
   /// </summary>
   [Serializable()]
   public class ChannelChangeNotification : PvrComponentMessage, ISerializable
   {
      private Channel _channel;

      public ChannelChangeNotification(PvrComponent pvrComponent, Channel channel) : base(pvrComponent)
      {
         _channel = channel;
      }

      public ChannelChangeNotification(SerializationInfo si, StreamingContext context) : base(si, context)
      {
         _channel = GetObject(si.GetString("Channel")) as Channel;
      }

      public override void GetObjectData(SerializationInfo si, StreamingContext context)
      {
         base.GetObjectData(si, context);
         si.AddValue("Channel", GetObjectKey(_channel));
      }

      public Channel Channel
      {
         get { return _channel; }
      }
   }

   #endregion


   #region RecordingNotification

   /// <summary>
   /// Tells the group that the sender started (with its task) or ended a recording.
   /// </summary>
   [Serializable()]
   public class RecordingNotification : PvrComponentMessage, ISerializable
   {
      private bool _recording;
      private SchedulerRecordTask _task;

      /// <summary>
      /// This overload carries no task, which suits a notification that a recording ended.
      /// </summary>
      public RecordingNotification(PvrComponent pvrComponent, bool recording) : this(pvrComponent, recording, null) {}

      public RecordingNotification(PvrComponent pvrComponent, bool recording, SchedulerRecordTask task) : base(pvrComponent)
      {
         _recording = recording;
         _task = task;
      }

      public RecordingNotification(SerializationInfo si, StreamingContext context) : base(si, context)
      {
         _recording = si.GetBoolean("Recording");
         // A key that does not resolve to a SchedulerRecordTask leaves Task null after
         // deserialization.
         _task = GetObject(si.GetString("Task")) as SchedulerRecordTask;
      }

      public override void GetObjectData(SerializationInfo si, StreamingContext context)
      {
         base.GetObjectData(si, context);
         si.AddValue("Recording", _recording);
         si.AddValue("Task", GetObjectKey(_task));
      }

      public bool Recording
      {
         get { return _recording; }
      }

      public SchedulerRecordTask Task
      {
         get { return _task; }
      }
   }

   #endregion


   #region OSDHackTriggerNotification

   /// <summary>
   /// Passes a change of the sender's graph state on to the players of the group, which raise
   /// it as their OSDChanged event.
   /// </summary>
   [Serializable()]
   public class OSDHackTriggerNotification : PvrComponentMessage, ISerializable
   {
      private OSDHackState _state;

      public OSDHackTriggerNotification(PvrComponent pvrComponent, OSDHackState state) : base(pvrComponent)
      {
         _state = state;
      }

      public OSDHackTriggerNotification(SerializationInfo si, StreamingContext context) : base(si, context)
      {
         // Stored as an int by GetObjectData, so the cast restores the same OSDHackState number.
         _state = (OSDHackState)si.GetInt32("State");
      }

      public override void GetObjectData(SerializationInfo si, StreamingContext context)
      {
         base.GetObjectData(si, context);
         si.AddValue("State", (int)_state);
      }

      public OSDHackState State
      {
         get { return _state; }
      }
   }

   #endregion

}

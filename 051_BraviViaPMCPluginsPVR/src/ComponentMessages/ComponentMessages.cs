using System;
using System.Runtime.Serialization;

namespace BraviVia.PMC.Plugins.PVR.ComponentMessages
{
  
   #region ActivationNotification

   /// <summary>
   /// Indicates that a component has become active.
   /// </summary>
   [Serializable()]
   public class ActivationNotification : PvrComponentMessage, ISerializable
   {
      public ActivationNotification(PvrComponent pvrComponent) : base(pvrComponent) {}
      /// <summary>
      /// The formatter calls this constructor to rebuild the message after it crosses a process
      /// boundary, and deserialization throws without it. This class adds no fields, so the base
      /// restores all state.
      /// </summary>
      public ActivationNotification(SerializationInfo si, StreamingContext context) : base(si, context) {}
   }

   #endregion


   #region StateChangeNotification

   /// <summary>
   /// Indicates that a component has changed its state.
   /// </summary>
   [Serializable()]
   public class StateChangeNotification : PvrComponentMessage, ISerializable
   {
      /// <summary>
      /// Only this message passes true as the base constructor's second argument.
      /// </summary>
      public StateChangeNotification(PvrComponent pvrComponent) : base(pvrComponent, true) {}
      public StateChangeNotification(SerializationInfo si, StreamingContext context) : base(si, context) {}
   }

   #endregion


   #region StopRequest


   /// <summary>
   /// Requests to stop the sender.
   /// </summary>
   [Serializable()]
   public class StopRequest : PvrComponentMessage, ISerializable
   {
      public StopRequest(PvrComponent pvrComponent) : base(pvrComponent) {}
      public StopRequest(SerializationInfo si, StreamingContext context) : base(si, context) {}
   }

   #endregion

}

using System;
using System.Collections;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.Player;

namespace BraviVia.LORRETOR.Base.Player {

   public class DefaultOverlayAllocator : IOverlayAllocator {
      public IOverlayPlayer AllocateOverlay(object o) {
         // Returns the first overlay plug-in, in FindComponents order, that accepts the item. Null
         // means none is registered or none can overlay it.
         ArrayList op = PluginManager.Instance.FindComponents(typeof(IOverlayPlayer));
         if (null == op || 0 == op.Count) {
            return null;
         }

         foreach(IOverlayPlayer p in op) {
            if (p.CanOverlay(o)) {
               return p;
            }
         }
         return null;
      }
   }

   public class DefaultPlayerAllocator : IPlayerAllocator {
      /// <summary>
      /// Returns every player that accepts the item, not just the first, so the caller can choose
      /// among them.
      /// </summary>
      public IPlayer[] AllocatePlayer(object o) {
         ArrayList op = PluginManager.Instance.FindComponents(typeof(IPlayer));
         // No registered players gives null rather than an empty array, so callers must check for
         // both.
         if (null == op || 0 == op.Count) {
            return null;

         }
         ArrayList lop2 = new ArrayList();
         foreach(IPlayer lp in op) {
            
            if (lp.CanAccept(o)) {
               lop2.Add(lp);
            }
         }
         // Players are returned in the order FindComponents lists them. If none accepts the item
         // the result is an empty array, not null.
         return (IPlayer[])lop2.ToArray(typeof(IPlayer));
      }

   }

   /// <summary>
   /// The arguments passed in the event of an OSD
   /// </summary>
   public class OSDHackEventArgs : EventArgs {
      private OSDHackState _state;
      public OSDHackEventArgs(OSDHackState state) {
         _state = state;
      }
      public OSDHackState State {
         get {
            return _state;
         }
      }
   }

   public class PlayerEventArgs : EventArgs {
      private object data;

      public PlayerEventArgs(object data) {
         this.data = data;
      }


      public object Data {
         get {
            return data;
         }
      }
   }

   /// <summary>
   /// Raised when the player tells us that the object to display should be changed.
   /// This property is set to the object to be changed.
   /// </summary>
   public class PlayerProcessObjectChangeRequestEventArgs : EventArgs {
      /// <summary>
      /// Holds the item the player asks to show next.
      /// </summary>
      private object _obj;
      public PlayerProcessObjectChangeRequestEventArgs(object obj) {
         _obj = obj;
      }
      public object Data {
         get {
            return _obj;
         }
      }
   }

   public class SnapshotEventArgs : EventArgs {
      private object _snapshot;
      public SnapshotEventArgs(object snapshot) {
         _snapshot = snapshot;
      }
      public object Snapshot {
         get {
            return _snapshot;
         }
      }
   }
   /// <summary>
   /// Thrown when no player is assigned but a value is expected
   /// </summary>
   public class PlayerProcessNoPlayerFoundException : Exception {
      public PlayerProcessNoPlayerFoundException() : base("no player found to display object") { }
   }
}

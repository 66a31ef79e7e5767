using System;
using System.Runtime.Serialization;
using BraviVia.OOF;
using BraviVia.PMC.Base;

namespace BraviVia.PMC.Plugins.PVR.ComponentMessages
{

   #region PvrComponentMessage

   /// <summary>
   /// Base of the messages the components of a PVR group send each other through the group. A
   /// message crosses a process boundary serialized: the sending component travels as its
   /// FullName and is looked up again among the receiving process's components; persistent
   /// objects travel as their type and object id and are selected again from their persistence
   /// manager.
   /// </summary>
   [Serializable()]
   public abstract class PvrComponentMessage : IComponentMessage, ISerializable
   {
      private PvrComponent _pvrComponent;
      private bool _noReply;

      public PvrComponentMessage(PvrComponent pvrComponent) : this(pvrComponent, false) {}

      public PvrComponentMessage(PvrComponent pvrComponent, bool noReply)
      {
         _pvrComponent = pvrComponent;
         _noReply = noReply;
      }

      /// <summary>
      /// Throws PvrComponentMessageUnknownComponentException when this process has no component
      /// of the sender's name.
      /// </summary>
      protected PvrComponentMessage(SerializationInfo si, StreamingContext context)
      {
         string name = si.GetString("PvrComponent");
         _noReply = si.GetBoolean("NoReply");
         if (name != null)
         {
            _pvrComponent = PvrComponent.GetPvrComponent(name);
            if (_pvrComponent == null)
               throw new PvrComponentMessageUnknownComponentException(name);
         }
      }

      public virtual void GetObjectData(SerializationInfo si, StreamingContext context)
      {
         si.AddValue("PvrComponent", _pvrComponent != null ? _pvrComponent.FullName : null);
         si.AddValue("NoReply", _noReply);
      }

      public PvrComponent PvrComponent
      {
         get { return _pvrComponent; }
      }

      public string SenderName
      {
         get { return _pvrComponent != null ? _pvrComponent.FullName : null; }
      }

      public string Header
      {
         get { return GetType().FullName; }
      }

      public bool NoReply
      {
         get { return _noReply; }
      }

      /// <summary>
      /// "type|object id" of a persistent object, or null.
      /// </summary>
      protected static string GetObjectKey(object obj)
      {
         IPersistentObject po = obj as IPersistentObject;
         if (po == null || po.ObjectID == null)
            return null;
         return po.GetType().AssemblyQualifiedName + "|" + ObjectIDManager.Instance.OIDToString(po.ObjectID);
      }

      /// <summary>
      /// The persistent object a key of GetObjectKey names, or null when it is not found.
      /// </summary>
      protected static object GetObject(string key)
      {
         if (key == null)
            return null;
         int pos = key.LastIndexOf('|');
         Type type = Type.GetType(key.Substring(0, pos));
         IPersistenceManager pm = type != null ? BasePersistenceManager.GetPersistenceManagerForObject(type) : null;
         if (pm == null)
            return null;
         return pm.SelectWithObjectID(ObjectIDManager.Instance.OIDFromString(key.Substring(pos + 1)));
      }
   }

   #endregion


   #region PvrComponentMessageUnknownComponentException

   /// <summary>
   /// Thrown while a message is deserialized when its sender is not a component of this process.
   /// </summary>
   [Serializable()]
   public class PvrComponentMessageUnknownComponentException : Exception
   {
      public PvrComponentMessageUnknownComponentException(string componentName) : base("Unknown PvrComponent " + componentName) {}
      public PvrComponentMessageUnknownComponentException(SerializationInfo si, StreamingContext context) : base(si, context) {}
   }

   #endregion

}

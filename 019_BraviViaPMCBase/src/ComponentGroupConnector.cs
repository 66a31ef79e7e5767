using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using BraviVia.PMC.Base.IPC;

namespace BraviVia.PMC.Base
{
	/// <summary>
	/// Carries component messages between processes: a message sent to a group travels as an
	/// IPC message headed "ComponentMessage." and the group's name, its data the serialized
	/// message (base64 text).
	/// </summary>
	public class ComponentGroupConnector
	{
		public const string HeaderPrefix = "ComponentMessage.";

		public static string GetHeader(ComponentGroup group)
		{
			return HeaderPrefix + group.Name;
		}

		public static IPCMessage Convert(ComponentGroup group, IComponentMessage message)
		{
			MemoryStream stream = new MemoryStream();
			new BinaryFormatter().Serialize(stream, message);
			return new IPCMessage(GetHeader(group), System.Convert.ToBase64String(stream.ToArray()));
		}

		/// <summary>
		/// The component message an IPC message carries. An exception the message's
		/// deserialization constructor throws comes out as it is (not wrapped in a
		/// TargetInvocationException), so callers can catch it by its type.
		/// </summary>
		public static IComponentMessage Convert(IPCMessage message)
		{
			MemoryStream stream = new MemoryStream(System.Convert.FromBase64String(message.Data));
			try
			{
				return (IComponentMessage)new BinaryFormatter().Deserialize(stream);
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException;
			}
		}
	}
}

using System;
using System.Collections;
using System.ComponentModel;
using BraviVia.PMC.Base.IPC;
using BraviVia.QUASL;

namespace BraviVia.PMC.Base
{
	/// <summary>
	/// The components of one device, grouped by name (one group per name in the process). A member
	/// is sited in the group, so its Site.Container is the group. Send passes a message to every
	/// member that is an IComponentMessageReceiver, in the caller's thread, so an exception thrown
	/// by a member (a refused request) reaches the sender; once ConnectToIPC was called, the message
	/// also goes to the group of that name in the other processes.
	/// </summary>
	public class ComponentGroup : Container
	{
		private static Hashtable _groups = new Hashtable();

		private string _name;
		private IPCMessageFilter _ipcFilter;

		/// <summary>
		/// The group of that name; if there is none, a new one (added and connected to IPC) when
		/// create is true, else null.
		/// </summary>
		public static ComponentGroup GetComponentGroup(string name, bool create)
		{
			ComponentGroup group = _groups[name] as ComponentGroup;
			if (group == null && create)
			{
				group = new ComponentGroup(name);
				AddGroup(group);
				group.ConnectToIPC();
			}
			return group;
		}

		protected static void AddGroup(ComponentGroup group)
		{
			_groups[group.Name] = group;
		}

		protected ComponentGroup(string name)
		{
			_name = name;
		}

		public string Name
		{
			get { return _name; }
		}

		/// <summary>
		/// Receives the messages the groups of this name in other processes send; the process's
		/// own messages, already delivered by Send, are skipped.
		/// </summary>
		public void ConnectToIPC()
		{
			_ipcFilter = new IPCMessageFilter(ComponentGroupConnector.GetHeader(this), new IPCMessageEventHandler(ReceiveIPCMessage));
			EventManager.Instance.AddFilter(_ipcFilter);
		}

		public void Send(IComponentMessage message)
		{
			Deliver(message);
			if (_ipcFilter == null)
				return;
			try
			{
				EventManager.Instance.SendMessage(ComponentGroupConnector.Convert(this, message));
			}
			catch (Exception e)
			{
				PTrace.DERR(PTraceConfig.DefaultTraceModule, e);
			}
		}

		private void Deliver(IComponentMessage message)
		{
			foreach (IComponent component in Components)
			{
				if (component is IComponentMessageReceiver)
					((IComponentMessageReceiver)component).Receive(message);
			}
		}

		private void ReceiveIPCMessage(object sender, IPCMessage message)
		{
			// The filter matches the header's start only, so "Tuner" would also get "Tuner 2".
			if (message.Header != ComponentGroupConnector.GetHeader(this) || message.Sender == IPCMessage.GetLocalSender())
				return;
			Deliver(ComponentGroupConnector.Convert(message));
		}
	}
}

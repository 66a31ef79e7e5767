using System;
using System.Reflection;
using BraviVia.PMC.Base;

namespace BraviVia.PMC.Plugins.PVR
{
	/// <summary>
	/// A settings list of a PVR device. Connect, Disconnect and ChannelChanged go to every
	/// IPvrProperty and every nested list; Apply, Reset and Restore call the item's own public
	/// method of that name, where it has one (properties keep their values in the settings store).
	/// </summary>
	public class PvrPropertyList : PropertyList
	{
		public PvrPropertyList()
		{
		}

		public void Connect(PvrHook pvrHook)
		{
			foreach (object o in ToArray())
			{
				if (o is IPvrProperty)
					(o as IPvrProperty).Connect(pvrHook);
				else if (o is PvrPropertyList)
					(o as PvrPropertyList).Connect(pvrHook);
			}
		}

		public void Disconnect()
		{
			foreach (object o in ToArray())
			{
				if (o is IPvrProperty)
					(o as IPvrProperty).Disconnect();
				else if (o is PvrPropertyList)
					(o as PvrPropertyList).Disconnect();
			}
		}

		public void ChannelChanged()
		{
			foreach (object o in ToArray())
			{
				if (o is IPvrProperty)
					(o as IPvrProperty).ChannelChanged();
				else if (o is PvrPropertyList)
					(o as PvrPropertyList).ChannelChanged();
			}
		}

		public override void Apply()
		{
			CallItems("Apply");
		}

		public override void Reset()
		{
			CallItems("Reset");
		}

		public override void Restore()
		{
			CallItems("Restore");
		}

		/// <summary>
		/// An item whose method throws is skipped; the others are still called.
		/// </summary>
		private void CallItems(string methodName)
		{
			foreach (object o in ToArray())
			{
				MethodInfo method = o.GetType().GetMethod(methodName, Type.EmptyTypes);
				if (method == null)
					continue;
				try
				{
					method.Invoke(o, null);
				}
				catch (Exception e)
				{
					BraviVia.QUASL.PTrace.DERR(PTraceConfig.DefaultTraceModule, e);
				}
			}
		}
	}
}

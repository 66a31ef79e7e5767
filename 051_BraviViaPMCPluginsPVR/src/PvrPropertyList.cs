using System;
using BraviVia.PMC.Base;

namespace BraviVia.PMC.Plugins.PVR
{
	/// <summary>
	/// A settings list of a PVR device. Connect, Disconnect and ChannelChanged go to every
	/// IPvrProperty and every nested list; Apply, Reset and Restore are PropertyList's.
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
	}
}

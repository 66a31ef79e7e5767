/*
 * Event arguments that carry a found object of any type, exposed read-only.
 */
using System;

namespace BraviVia.PMC.Base.Player
{
	public class ChannelFoundEventArgs : EventArgs
	{
		private object _object;

		public ChannelFoundEventArgs(object obj)
		{
			_object = obj;
		}

		public object ObjectFound
		{
			get { return _object; }
		}
	}
}

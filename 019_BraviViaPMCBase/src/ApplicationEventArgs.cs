/*
 * Event arguments that pair an ApplicationMessage with an optional data object; the one-argument
 * constructor leaves Data null.
 */
namespace BraviVia.PMC.Base
{
	using System;

	public class ApplicationEventArgs : EventArgs
	{
		public ApplicationEventArgs(ApplicationMessage msg)
		{
			_msg = msg;
		}

		public ApplicationEventArgs(ApplicationMessage msg, object data)
		{
			_msg = msg;
			_data = data;
		}

		public ApplicationMessage Message { get { return _msg; } }

		public object Data { get { return _data; } }

		private ApplicationMessage	_msg;
		private object				_data = null;
	}
}

/*
 * Event arguments for importer notifications, carrying a message text and a related object that
 * are both fixed at construction.
 */
namespace BraviVia.PMC.Base
{
	using System;

	public class ImporterEventArgs : EventArgs
	{
		private object	_eventObject = null;
		private string	_message = null;

		public ImporterEventArgs(string message, object obj)
		{
			_message = message;
			_eventObject = obj;
		}

		public string Message { get { return _message; } }
		public object EventObject { get { return _eventObject; } }
	}
}

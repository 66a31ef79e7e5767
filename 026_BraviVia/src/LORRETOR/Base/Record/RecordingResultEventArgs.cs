/*
 * Event data holding one recording result object, set at construction and read-only.
 */
namespace BraviVia.LORRETOR.Base.Record
{
	using System;

	public class RecordingResultEventArgs : EventArgs
	{
		private object _result;

		public RecordingResultEventArgs( object obj )
		{
			_result = obj;
		}

		public object Result
		{
			get
			{
				return _result;
			}
		}
	}
}

using System;

namespace BraviVia.PMC.Base
{
	/// <summary>
	/// Carries the progress that changed.
	/// </summary>
	public class ProgressChangeEventArgs : EventArgs
	{
		private IProgress _progress;

		public ProgressChangeEventArgs(IProgress progress)
		{
			_progress = progress;
		}

		public IProgress Progress
		{
			get { return _progress; }
		}
	}
}

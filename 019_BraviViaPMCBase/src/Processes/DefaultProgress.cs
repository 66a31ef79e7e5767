using System;

namespace BraviVia.PMC.Base.Processes
{
	/// <summary>
	/// Progress whose values are set by its owner; each change raises ProgressChange.
	/// </summary>
	public class DefaultProgress : IProgress
	{
		private float _progress = 0;
		private ProgressDisplayHint _displayHint = ProgressDisplayHint.ProgressBar;
		private string _shortDescription = null;
		private string _largeDescription = null;

		public float Progress
		{
			get { return _progress; }
			set { _progress = value; RaiseProgressChange(); }
		}

		public ProgressDisplayHint DisplayHint
		{
			get { return _displayHint; }
			set { _displayHint = value; RaiseProgressChange(); }
		}

		public string ShortDescription
		{
			get { return _shortDescription; }
			set { _shortDescription = value; RaiseProgressChange(); }
		}

		public string LargeDescription
		{
			get { return _largeDescription; }
			set { _largeDescription = value; RaiseProgressChange(); }
		}

		public event ProgressChangeEventHandler ProgressChange;

		private void RaiseProgressChange()
		{
			// A failing listener must not stop the work that reports its progress.
			if (ProgressChange != null)
			{
				try
				{
					ProgressChange(this, new ProgressChangeEventArgs(this));
				}
				catch (Exception)
				{
				}
			}
		}
	}
}

/*
 * Event arguments that carry an IAudioControl, which is set in the constructor and exposed
 * read-only.
 */
using System;

namespace BraviVia.PMC.Base.Player
{
	public class AudioControlEventArgs : EventArgs
	{
		private IAudioControl _control;

		public AudioControlEventArgs(IAudioControl control)
		{
			_control = control;
		}

		public IAudioControl AudioControl
		{
			get { return _control; }
		}
	}
}

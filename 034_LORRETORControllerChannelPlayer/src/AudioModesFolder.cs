/*
 * Builds a playable folder with no parent that lists the audio modes the controller reports, one
 * item for each mode, labelled with translated text. A null controller or a null mode list leaves
 * the folder empty.
 */
using System;
using System.Text;
using LORRETOR.Controller.Browser;
using BraviVia.Translation;

namespace LORRETOR.Controller.ChannelPlayer
{
	internal enum AudioMode
	{
		mono   = 0,
		stereo = 1,
	}

	public class AudioModesFolder : FolderList
	{
		public AudioModesFolder(string aName, ChannelPlayerController aController):
			base(null, aName, String.Empty)
		{
			this.controller = aController;
		}

		public override bool IsPlayable
		{
			get
			{
				return true;
			}
		}

		protected override void FillSubitems()
		{
			if (this.controller == null) return;

			int[] _audioModes = this.controller.GetAvailableAudioModes();
			if (_audioModes == null) return;			
						
			foreach (int AM in _audioModes)
			{
				// The number is parsed into the enum so that its name (mono or stereo) becomes the
				// translation key. A number outside the enum parses to an unnamed value whose name
				// is just its digits.
				AudioMode _aM = (AudioMode)Enum.Parse(typeof(AudioMode), AM.ToString());
				AudioModeItem _item = new AudioModeItem(null, LanguageManager.GetInstance().GetString(_aM.ToString()), AM, null);
				base.Add(_item);
			}
		}

		private ChannelPlayerController controller;
	}
}

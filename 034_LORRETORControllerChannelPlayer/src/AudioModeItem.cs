/*
 * Browser item that carries an integer audio mode. Two items are equal only when both are of this
 * class and hold the same mode number.
 */
using LORRETOR.Controller.Browser;
using LORRETOR.Typedefs;

namespace LORRETOR.Controller.ChannelPlayer
{
	public class AudioModeItem : BaseItem
	{
		public AudioModeItem(IFolder aParent, string aDisplayName, int anAudioMode, string anAltImage):
			base(aParent, aDisplayName, anAltImage)
		{
			this.audioMode = anAudioMode;
		}

		private int audioMode;

		public override bool IsEqual(IItem anItem)
		{
			if (anItem == null || !(anItem is AudioModeItem))
			{
				return false;
			}
			return ((AudioModeItem)anItem).AudioMode == this.audioMode;
		}

		public int AudioMode
		{
			get { return this.audioMode; }
		}
	}
}

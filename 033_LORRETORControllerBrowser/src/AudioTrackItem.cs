using LORRETOR.Typedefs;

namespace LORRETOR.Controller.Browser
{
	/// <summary>
	/// Summary description for AudioTrackItem.
	/// </summary>
	public class AudioTrackItem : FileItem, IAudioTrackItem
	{
		public AudioTrackItem(IFolder aParent, string aName, string aPath)
			: base(aParent, aName, aPath)
		{ }
	}
}

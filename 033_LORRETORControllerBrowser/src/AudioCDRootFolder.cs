/*
 * Lists an audio CD's tracks: FillSubitems reads track info for this folder's path through AudioCd
 * and adds one AudioTrackItem per track.
 */
using LORRETOR.Typedefs;
using LORRETOR.Controller.Browser.MediaInfo.MediaTagInfo;

namespace LORRETOR.Controller.Browser
{
	/// <summary>
	/// Summary description for AudioCDRootFolder.
	/// </summary>
	public class AudioCDRootFolder : FileFolder
	{
		public AudioCDRootFolder(IFolder parent, string folderName, string folderPath, IFilterItem aFilter)
			: base (parent, folderName, folderPath, aFilter) {
		}

		protected override void FillSubitems()
		{
			AudioCd cd = new AudioCd();
			LORRETOR.AudioCD.CBE.AudioTrackInfo[] tags = cd.GetInfo(this.FullPath);

			// A null result leaves only the parent link, if any, that the base class added before
			// filling.
			if (tags == null)
			{
				return;
			}

			int tagsLength = tags.Length;
			for (int i = 0; i < tagsLength; i++)
			{
				LORRETOR.AudioCD.CBE.AudioTrackInfo tag = tags[i];
				// The path is plain concatenation, so FullPath must already end in a separator,
				// such as a root "D:\" followed by the track's file name.
				this.Add(new AudioTrackItem(this, tag.Name, FullPath + tag.Filename));
			}
		}
	}
}

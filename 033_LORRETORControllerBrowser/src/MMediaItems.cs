/*
 * Classifies a path as DVD, SVCD, VCD or audio CD. It probes for marker folders or a first-track
 * file in that order and otherwise returns itNone.
 */
using System.IO;

namespace LORRETOR.Controller.Browser
{
	public class MMediaItems
	{
		
		public static RemovableItemType GetItemType(string itemPath)
		{
			if (Directory.Exists(Path.Combine(itemPath, "VIDEO_TS")))
				return RemovableItemType.itDVD;

			if (Directory.Exists(Path.Combine(itemPath, "SVCD")))
				return RemovableItemType.itSVCD;

			if (Directory.Exists(Path.Combine(itemPath, "VCD")))
				return RemovableItemType.itVCD;

			if (File.Exists(Path.Combine(itemPath, "Track01.cda")))
				return RemovableItemType.itAudioCD;

			// itFiles is never produced here.
			return RemovableItemType.itNone;
		}
	}
}

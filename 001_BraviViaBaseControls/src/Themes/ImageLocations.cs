/*
 * An ordered list of image sources searched by name. Each entry is either a directory string, read
 * through ArchiveManager.GlobalInstance, or a ResourceManager; entries of any other type are
 * skipped.
 */
using System.IO;
using System.Drawing;
using System.Resources;
using System.Collections;

namespace BraviVia.BaseControls.Themes 
{	
	public class ImageLocations : ArrayList
	{
		#region Public methods

		//--------------------------------------------------------------------------
		public Image GetImage(string name)
		{
			foreach (object o in this)
			{
				Image imgRet;

				imgRet = GetImageFromDirectory(o, name);
				if (imgRet != null)
					return imgRet;

				imgRet = GetImageFromResource(o, name);
				if (imgRet != null)
					return imgRet;
			}

			return null;
		}
	

		
		#endregion

		#region Private methods

		//--------------------------------------------------------------------------
		Image GetImageFromDirectory(object objDir, string name)
		{
			string strDir = objDir as string;
			if (strDir == null)
				return null;
			// Rooted names are not looked up in directories; they can still match a resource name.
			if (Path.IsPathRooted(name))
				return null;

			string strPath = Path.Combine(strDir, name);
			Stream st = ArchiveManager.GlobalInstance.OpenRead(strPath);
			if (st == null)
				return null;

			// The stream stays open, as Image.FromStream requires for the lifetime of the returned
			// image.
			return Image.FromStream(st);
		}

		//--------------------------------------------------------------------------
		Image GetImageFromResource(object objResourceManager, string name)
		{
			ResourceManager rm = objResourceManager as ResourceManager;
			if (rm == null)
				return null;

			// GetObject yields null for an unknown name, and the as-cast also yields null for a
			// non-image resource, so either way the search moves on.
			return rm.GetObject(name) as Image;
		}

		#endregion
		}
}

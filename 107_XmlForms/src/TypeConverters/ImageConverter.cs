/*
 * Resolves an image name to an Image. It first maps the name through the Bitmaps.g_bitmaps alias
 * table, then tries the current directory, AltImageDirectory, the Resources manager and finally
 * AltImageResources, loading files through the shared ImageCache. The static properties configure
 * this search for every converter instance. When nothing is found, it returns null if
 * AllowMissingImageFile is set and otherwise throws FileNotFoundException.
 */
using System;
using System.Drawing;
using System.IO;
using System.Resources;

namespace XmlForms.TypeConverters
{
	public class ImageConverter : ICustomConverter
	{
		private static bool m_bAllowMissingImageFile = false;
		private static ResourceManager m_ResourceManager = null;

		private static String alt_image_dir = null;
		private static ResourceManager alt_image_resources = null;

		#region ICustomConverter.FromString

		object ICustomConverter.FromString( string s )
		{
			try
			{
				// look up in dictionary
				if ( XmlForms.Collections.Bitmaps.g_bitmaps != null )
				{
					string str = (string)XmlForms.Collections.Bitmaps.g_bitmaps[s];

					if ( str != null )
						s = str;
				}

				// GetImage returns null for a path that does not exist, which lets the search fall
				// through to the next location.
				ImageCache imagecache = ImageCache.GetInstance();

				// Is the file in the current application directory?
				Image theimage = imagecache.GetImage(System.IO.Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar + s);
				if (theimage != null)
					return theimage;

				// Maybe the file is in the ImageDirectory?
				String the_image_file = AltImageDirectory + Path.DirectorySeparatorChar + s;

				theimage = imagecache.GetImage(the_image_file);
				if (theimage != null)
					return theimage;

				// OK, see if it's in the resources...
				Object topimage = null;

				if(m_ResourceManager!=null)
				{
					topimage=m_ResourceManager.GetObject(s);
				}

				if(topimage==null)
				{
					if(AltImageResources!=null)
						topimage = AltImageResources.GetObject(s);
				}

				// Reached with null only when neither resource manager knows the name.
				if (topimage == null && !AllowMissingImageFile)
				{
					throw new FileNotFoundException("Resource not found",s); // This should get picked up by the catch, below
				}

				return topimage;
			}
			catch (FileNotFoundException e)
			{
				// The exception leaves the method unless missing images are allowed.
				if (!AllowMissingImageFile)
					throw e;

				return null;
			}
		}
		#endregion ICustomConverter.FromString

		#region properties
		public static bool AllowMissingImageFile { set { m_bAllowMissingImageFile = value; } get { return m_bAllowMissingImageFile; } }
		public static System.Resources.ResourceManager Resources { set { m_ResourceManager = value; } get { return m_ResourceManager; } }
		public static string AltImageDirectory { set { alt_image_dir = value; } get { return alt_image_dir; } }
		public static System.Resources.ResourceManager AltImageResources { set { alt_image_resources = value; } get { return alt_image_resources; } }
		#endregion properties

	}
}

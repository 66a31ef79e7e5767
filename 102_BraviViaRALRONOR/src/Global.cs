using System.IO;
using System.Reflection;

namespace BraviVia.RALRONOR
{
	public class Global
	{
		public static string ApplicationDirectory
		{
			get	
			{
				return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			}
		}

		public static string ResourceFileName
		{
			get
			{
				return Path.Combine(ApplicationDirectory, "PSSTControls.xml");
			}
		}

		/// <summary>
		/// Makes an relative path to an absolute path.
		/// When file is not found the path is not modified.
		/// </summary>
		/// <param name="path">the relative path</param>
		/// <returns>false when path is already absolute</returns>
		public static bool MakeAbsolutePath(ref string path)
		{
			// A rooted path is returned unchanged, even when no file exists there.
			if(Path.IsPathRooted(path))
				return false;

			// The current directory is tried before the application directory, so a file in both
			// places resolves to the current one.
			string newPath = Path.Combine(Directory.GetCurrentDirectory(), path);
			if(File.Exists(newPath))
			{
				path = newPath;
				return true;
			}

			newPath = Path.Combine(Global.ApplicationDirectory, path);
			if(File.Exists(newPath))
			{
				path = newPath;
				return true;
			}

			// When neither location holds the file, the path is left relative.
			return false;
		}

	}
}

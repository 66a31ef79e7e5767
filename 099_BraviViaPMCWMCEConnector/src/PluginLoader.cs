/*
 * Builds Plugin objects from the files in a folder that match a pattern, by default the .mcl files
 * that MediaCenter.CreateMCL writes.
 */
namespace BraviVia.PMC.WMCEConnector
{
	using System;
	using System.IO;

	public class PluginLoader
	{
		public PluginLoader()

		{

		}

		public static System.Collections.ArrayList LoadPluginInformation(string pluginDirectoryPath)
		{
			return LoadPluginInformation(pluginDirectoryPath, "*.mcl");
		}

		/// <summary>
		/// A file that fails to load is written to the console and skipped. Any error outside the
		/// loop, such as a missing folder, returns null, whereas a folder with no matches returns
		/// an empty list.
		/// </summary>
		public static System.Collections.ArrayList LoadPluginInformation(string pluginDirectoryPath, string extension)
		{
		 try 
		 {
			 System.Collections.ArrayList plugins = new System.Collections.ArrayList();

			 String[] paths = Directory.GetFiles(pluginDirectoryPath, extension);
			 if (paths.Length == 0)
				 return plugins;

			 foreach (String filePath in paths)
			 {
				 try
				 {
					 Plugin p = new Plugin(filePath);
					 plugins.Add(p);
				 }
				 catch (Exception ex)
				 {
					 // log a message to keep the show going on...
					 Console.WriteLine(ex.Message);
				 }
			 }

			 return plugins;
		 }
		 catch
		 {
			 return null;
		 }
		}
	}
}

/*
 * Loads an Icon from a plain path, a file URI or a "resource" URI naming an embedded manifest
 * resource; other schemes give null. File reads go through ArchiveManager.GlobalInstance, so paths
 * are resolved by its directory lookup, and ToString writes nothing back.
 */
using System;
using System.IO;
using System.Resources;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;

namespace BraviVia.BaseControls.Themes.TypeConverters
{
	public class IconConverter : ICustomConverter
	{
		#region ICustomConverter Members

		public object FromString(string s)
		{
            string scheme = Uri.UriSchemeFile;
			try
			{
				// Test Uri
				Uri uri = new Uri(s);

				scheme = uri.Scheme;
				s = uri.LocalPath;
			}
			catch(UriFormatException) {}

			if (scheme == Uri.UriSchemeFile)
                return _GetIconFromFile(s);

			if(scheme == "resource")
				return _GetIconFromResource(s);

			return null;
		}

		Icon _GetIconFromFile(string fname)
		{
			using(Stream stream = ArchiveManager.GlobalInstance.OpenRead(fname))
			{
				// Null comes back when the archive manager cannot resolve the directory; the user
				// sees a message box and the caller gets null.
				if (stream == null)
				{
					MessageBox.Show("Icon not found " + fname);
					return null;
				}

				return new Icon(stream);
			}
		}

		Icon _GetIconFromResource(string name)
		{
			// namespace must be included
			Assembly asm = Assembly.GetEntryAssembly() ?? typeof(IconConverter).Assembly;
			// GetEntryAssembly is null when there is no managed entry assembly, so this library's
			// assembly is searched instead.
			using(Stream stream = asm.GetManifestResourceStream(name))
			{
				if (stream == null)
					return null;

				return new Icon(stream);
			}
		}

		public string ToString(object obj)
		{
			return string.Empty;
		}
		#endregion
	}
}

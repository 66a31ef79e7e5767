using System;
using System.IO;
using System.Resources;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;

namespace BraviVia.BaseControls.Themes.TypeConverters
{
	/// <summary>
	/// Loads an image from a file URI, a plain path, or "resource:" name; other schemes give null.
	/// </summary>
	public class ImageConverter : ICustomConverter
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
                return _GetImageFromFile(s);

			if(scheme == "resource")
				return _GetImageFromResource(s);

			return null;
		}

		Image _GetImageFromFile(string fname)
		{
			using(Stream stream = ArchiveManager.GlobalInstance.OpenRead(fname))
			{
				if (stream == null)
				{
					MessageBox.Show("Image not found " + fname);
					return null;
				}

				// Image.FromStream needs its stream alive for the image's lifetime; this one is
				// disposed on return, so a copy that owns its own pixel data is returned.
				using (Image image = Image.FromStream(stream, false, false))
					return new Bitmap(image);
			}
		}

		Image _GetImageFromResource(string name)
		{
			// namespace must be included
			Assembly asm = Assembly.GetEntryAssembly() ?? typeof(ImageConverter).Assembly;
			using(Stream stream = asm.GetManifestResourceStream(name))
			{
				if (stream == null)
					return null;

				using (Image image = Image.FromStream(stream, false, false))
					return new Bitmap(image);
			}
		}

		/// <summary>
		/// Images are never written back to theme text.
		/// </summary>
		public string ToString(object obj)
		{
			return string.Empty;
		}
		#endregion
	}
}

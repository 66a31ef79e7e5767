/*
 * Loads an image from a file path, a file URI or a "resource:" URI naming a manifest resource.
 * Returns null when the source is missing or the scheme is anything else.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Resources;

namespace BraviVia.Spezi.Themes.TypeConverters
{
    public class ImageConverter: ICustomConverter
	{
		public object FromString(string s) 
		{
			string scheme = Uri.UriSchemeFile;

			try
			{
				// A relative path fails to parse, so the file scheme stays and the raw string is
				// used as the file name.
				Uri path = new Uri(s);
				scheme = path.Scheme;
				// A file URI gives its unescaped local path, so File.Exists sees the real name.
				s = path.IsFile ? path.LocalPath : path.AbsolutePath;
			}
			catch(UriFormatException)
			{
			}

			if(scheme==Uri.UriSchemeFile)
			{
				return _GetImageFromFile(s);
			}
			else if(scheme=="resource")
			{
				return _GetImageFromResource(s);
			}
			else
			{
				return null;
			}
		}
		
		public string ToString(object obj) 
		{
			return string.Empty;
		}

		private Image _GetImageFromFile(string fname)
		{
			if(!File.Exists(fname)) return null;
			return Image.FromFile(fname);
		}
		private Image _GetImageFromResource(string name)
		{
            // Copied into a new Bitmap so the stream and the temporary image can both be disposed.
            Assembly asm = Assembly.GetEntryAssembly() ?? typeof(ImageConverter).Assembly;
            using(Stream stream = asm.GetManifestResourceStream(name))
            {
                if(stream==null) return null;
                using(Image image = Image.FromStream(stream, false, false))
                    return new Bitmap(image);
            }
		}
	}
}

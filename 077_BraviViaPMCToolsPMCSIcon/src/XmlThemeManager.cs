using System;
using System.Drawing;
using System.IO;
using System.Xml;

namespace BraviVia.BaseControls.Themes
{
	/// <summary>
	/// Loads a theme file into a theme: "Table" elements whose type is the short name of a theme
	/// type (Color, Image, Font, ButtonImages, Icon), each with "Entry" elements of id and value.
	/// Values are stored as text for the theme to convert on first read; relative file names are
	/// taken from the theme file's folder.
	/// </summary>
	public class XmlThemeManager
	{
		private static readonly Type[] s_Types = { typeof(Color), typeof(Image), typeof(Font), typeof(ButtonImages), typeof(Icon) };

		/// <summary>
		/// With batch set, the changes are reported as one Reset (BeginUpdate/EndUpdate).
		/// </summary>
		public static void Load(ITheme theme, string path, bool batch)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(path);
			string dir = Path.GetDirectoryName(path);

			if (batch)
				theme.BeginUpdate();
			try
			{
				foreach (Type type in s_Types)
				{
					foreach (XmlElement entry in doc.SelectNodes("descendant::Table[@type=\"" + type.Name + "\"]/Entry"))
					{
						string value = entry.GetAttribute("value");
						if (type != typeof(Color) && type != typeof(Font) && !Path.IsPathRooted(value))
							value = Path.Combine(dir, value);
						theme.SetObject(type, entry.GetAttribute("id"), value);
					}
				}
			}
			finally
			{
				if (batch)
					theme.EndUpdate();
			}
		}
	}
}

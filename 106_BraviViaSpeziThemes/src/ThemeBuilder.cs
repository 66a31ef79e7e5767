/*
 * Copies the entries a reader returns into the global theme without converting them, so Theme
 * converts them on first read. The overload without a type loads colors, images, fonts and
 * ButtonImages, in that order.
 */
using System;
using System.Drawing;
using BraviVia.Misc.Windows.Forms;
using System.Collections;

namespace BraviVia.Spezi.Themes
{
	public class ThemeBuilder
	{
		public void LoadTheme(IThemeReader reader)
		{
			LoadTheme(reader, typeof(Color));
			LoadTheme(reader, typeof(Image));
			LoadTheme(reader, typeof(Font));
			LoadTheme(reader, typeof(ButtonImages));
		}
		
		public void LoadTheme(IThemeReader reader, Type type)
		{
			ITheme theme = Theme.GlobalInstance;
			Hashtable table = reader.Read(type);
			// A reader that returns null for a type leaves that type unchanged.
			if (table == null)
				return;

			IDictionaryEnumerator enumerator = table.GetEnumerator();
			while (enumerator.MoveNext())
			{
				// Each key must be a string, or the cast throws.
				theme.SetObject(type, (string)enumerator.Key, enumerator.Value);
			}
		}
	}
}

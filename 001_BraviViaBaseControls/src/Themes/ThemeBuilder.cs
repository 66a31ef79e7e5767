/*
 * Copies theme values from an IThemeReader into the global Theme one value type at a time, storing
 * each name/value pair with SetObject.
 */
using System;

namespace BraviVia.BaseControls.Themes
{
	public class ThemeBuilder
	{
		public static void LoadTheme( IThemeReader reader )
		{
			// Loads Color, Image, Font and ButtonImages entries in that order.
			LoadTheme( reader, typeof( System.Drawing.Color ) );
			LoadTheme( reader, typeof( System.Drawing.Image ) );
			LoadTheme( reader, typeof( System.Drawing.Font ) );
			LoadTheme( reader, typeof( ButtonImages ) );
		}


		public static void LoadTheme( IThemeReader reader, Type type )
		{
			ITheme theme = Theme.GlobalInstance;
			System.Collections.Hashtable objects = reader.Read( type );

			// A type for which the reader returns null is skipped.
			if( objects == null )
			{
				return;
			}

			System.Collections.IDictionaryEnumerator de = objects.GetEnumerator();

			while( de.MoveNext() )
			{
				theme.SetObject( type, (string) de.Key, de.Value );
			}
		}
	}
}

/*
 * Maps a Type to the ICustomConverter that reads and writes its values. It is preloaded for Image,
 * ButtonImages, Color, Font and Icon, and the Image and ButtonImages entries share one
 * ImageConverter.
 */
using System;
using System.Collections;
using System.Drawing;

namespace BraviVia.BaseControls.Themes.TypeConverters
{
	public class CustomConverters : Hashtable
    {
		public CustomConverters()
		{
			ImageConverter ic = new ImageConverter();

			Add(typeof(Image), ic);
			Add(typeof(ButtonImages), new ImagesConverter(ic));
			
			Add(typeof(Color), new ColorConverter());
			Add(typeof(Font), new FontConverter());
			Add(typeof(Icon), new IconConverter());
		}

        // Converter registered for a specific type
		public ICustomConverter this[Type type]
        {
			// Null for an unregistered type; setting replaces any existing entry, whereas the
			// constructor's Add throws on a duplicate key.
			get { return base[type] as ICustomConverter; }
			set { base[type] = value; }
        }
    }
}

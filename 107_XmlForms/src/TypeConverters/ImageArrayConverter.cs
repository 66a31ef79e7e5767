/*
 * Turns a comma-separated list of image names into an Image array, converting each name through
 * ImageConverter; an empty string gives an empty array.
 */
using System;
using System.Drawing;

namespace XmlForms.TypeConverters
{
	public class ImageArrayConverter : ICustomConverter
	{
		object ICustomConverter.FromString( string s )
		{
			if ( s == string.Empty )
				return new Image[0];

			ICustomConverter ic = new ImageConverter();
			string[] names = s.Split( ",".ToCharArray() );
			Image[] images = new Image[names.Length];

			for ( int i = 0; i < names.Length; i++ )
				images[i] = (Image)ic.FromString( names[i] );

			return images;
		}

	}
}

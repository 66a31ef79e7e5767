/*
 * A Hashtable whose string indexer returns the stored value as an Image, or null.
 */
using System.Drawing;
using System.Collections;

namespace BraviVia.BaseControls.Themes 
{	
	public class ButtonImages : Hashtable
	{
		public Image this[string name]
		{
			get
			{
				// Returns null both for a missing key and for a value that is not an Image.
				return base[name] as Image;
			}
		}
	}
}

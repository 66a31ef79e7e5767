/*
 * Builds a ButtonImages table of eight state images from one base file name. It loads sibling
 * files named after each state through the shared ImageConverter and stores them under the state
 * names; ToString writes nothing back.
 */
using System.Collections;
using System.Drawing;
using System.IO;

namespace BraviVia.BaseControls.Themes.TypeConverters
{
	public class ImagesConverter : ICustomConverter
	{
		public ImagesConverter(ImageConverter ic)
		{
			m_ImageConverter = ic;
		}

		#region ICustomConverter Members

		object ICustomConverter.FromString(string s)
		{
			ButtonImages images = new ButtonImages();
			LoadImage(images, s, "Normal");
			LoadImage(images, s, "MouseOver");
			LoadImage(images, s, "Down");
			LoadImage(images, s, "Disabled");
            LoadImage(images, s, "Checked");
            LoadImage(images, s, "CheckedMouseOver");
            LoadImage(images, s, "CheckedDisabled");
            LoadImage(images, s, "CheckedDown");
			return images;
		}

		string ICustomConverter.ToString(object obj)
		{
			return string.Empty;
		}
		#endregion

		private void LoadImage(Hashtable images, string name, string state)
		{
			string path = Path.GetDirectoryName(name);
			// Example: "skins\btn.png" with state "Down" loads "skins\btnDown.png"; a name with no
			// directory gives an empty path, which Path.Combine drops.
			string newname = Path.GetFileNameWithoutExtension(name) + state + Path.GetExtension(name);
			// When ImageConverter yields null, null is stored under that state's key instead of
			// the state being skipped.
			images[state] = (Image)m_ImageConverter.FromString(Path.Combine(path, newname));
		}

        ImageConverter m_ImageConverter;
	}
}

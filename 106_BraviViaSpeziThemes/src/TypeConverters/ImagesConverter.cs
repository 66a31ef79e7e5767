/*
 * Builds a ButtonImages set from one base file name by loading eight state variants through the
 * shared ImageConverter.
 */
using System.Collections;
using System.Drawing;

namespace BraviVia.Spezi.Themes.TypeConverters
{
    public class ImagesConverter: ICustomConverter
	{
		private ImageConverter m_ImageConverter;
		public ImagesConverter(ImageConverter ic) 
		{
			m_ImageConverter = ic;
		}

		object ICustomConverter.FromString(string s) 
		{
			// States are keyed by name, using "Over" instead of "Hover".
			BraviVia.Misc.Windows.Forms.ButtonImages imgs = new BraviVia.Misc.Windows.Forms.ButtonImages();
			LoadImage(imgs, s, "Normal");
			LoadImage(imgs, s, "Over");
			LoadImage(imgs, s, "Pushed");
			LoadImage(imgs, s, "Disabled");
			LoadImage(imgs, s, "Checked");
			LoadImage(imgs, s, "CheckedOver");
			LoadImage(imgs, s, "CheckedDisabled");
			LoadImage(imgs, s, "CheckedPushed");
			return imgs;
		}
		
		string ICustomConverter.ToString(object obj) 
		{
			return string.Empty;
		}

		/// <summary>
		/// The state name goes before the extension: "img\btn.png" with "Pushed" loads
		/// "img\btnPushed.png". A missing file stores null under that state.
		/// </summary>
		private void LoadImage(Hashtable images, string name, string state) 
		{
			string dirname = System.IO.Path.GetDirectoryName(name);
			string filename;
			filename = System.IO.Path.GetFileNameWithoutExtension(name);
			filename += state;
			filename += System.IO.Path.GetExtension(name);
			
			images[state] = (Image)m_ImageConverter.FromString(System.IO.Path.Combine(dirname, filename));
		}
	}
}

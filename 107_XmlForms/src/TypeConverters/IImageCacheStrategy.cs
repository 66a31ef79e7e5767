using System.Drawing;

namespace XmlForms.TypeConverters
{
	/// <summary>
	/// Lets a program decide where the image cache finds an image file, e.g. in the current skin;
	/// a null image leaves the file to the cache itself.
	/// </summary>
	public interface IImageCacheStrategy
	{
		Image GetImage(string anImageFilename);
		void Clear();
	}
}

using System.Drawing;
using System.IO;
using System.Collections;

namespace XmlForms.TypeConverters
{
	/// <summary>
	/// Shared through GetInstance. While disabled, nothing is stored and every call loads a fresh
	/// image from disk.
	/// </summary>
	public class ImageCache
	{
		private bool enabled;
		private Hashtable imageTable;
		private static ImageCache theImageCache;
		private IImageCacheStrategy imageCacheStrategy;

		public ImageCache()
		{
			this.enabled = false;
			this.imageTable = new Hashtable();
		}

		public static ImageCache GetInstance()
		{
			if (theImageCache == null)
				theImageCache = new ImageCache();
			return theImageCache;
		}

		public bool Enabled { get { return enabled; } set { enabled = value; } }

		public IImageCacheStrategy ImageCacheStrategy { get { return imageCacheStrategy; } set { imageCacheStrategy = value; } }

		public Image GetImage(string anImageFilename)
		{
			if (enabled)
			{
				if (imageCacheStrategy != null)
				{
					Image image = imageCacheStrategy.GetImage(anImageFilename);
					if (image != null)
						return image;
				}
				object acachedimage = imageTable[anImageFilename];
				// Missing files are never cached, so each later call checks the disk again and
				// returns null.
				if (acachedimage == null && File.Exists(anImageFilename))
				{
					// Not cached, but it exists, so cache and return it.
					acachedimage = Bitmap.FromFile(anImageFilename);
					imageTable.Add(anImageFilename, acachedimage);
				} // if
				return (Image)acachedimage;
			} // if enabled...
			else
			{
				// Not caching, just return the image if it exists...
				if (!File.Exists(anImageFilename))
					return null;
				else
					return Image.FromFile(anImageFilename);
			} // else cache disabled...
		} // end GetImage...

		/// <summary>
		/// Cached images are disposed here, so an image a caller still holds can no longer be used.
		/// </summary>
		public void Clear()
		{
			IDictionaryEnumerator cachedimages = this.imageTable.GetEnumerator();
			// Make sure each image's ALL global resources are de-allocated,
			// then call Hashtable.Clear...
			while (cachedimages.MoveNext())
			{
				Image anImage = (Image)cachedimages.Value;
				anImage.Dispose();
				anImage = null;
			} // while...
			imageTable.Clear();
			if (imageCacheStrategy != null)
				imageCacheStrategy.Clear();
		} // end Clear
	}
}

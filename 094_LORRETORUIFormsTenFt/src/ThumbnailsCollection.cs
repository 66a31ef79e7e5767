/*
 * Caches photo thumbnails keyed by lower-cased path, so paths differing only in case share one
 * entry; Dispose releases every stored image.
 */
using System;
using System.Collections;
using System.Drawing;

namespace LORRETOR.UI.Forms.TenFt
{
	public class ThumbnailsCollection : IDisposable
	{
		public void Dispose()
		{
			foreach (Image image in this.hashtable.Values)
			{
				image.Dispose();
			}
		}

		public void AddImage(string filePath, Image anImage)
		{
			// A path already present keeps its first image; the new one is not stored.
			filePath = filePath.ToLower();
			if (this.GetImage(filePath) != null)
				return;

			this.hashtable.Add(filePath, anImage);
		}

		public Image GetImage(string filePath)
		{
			filePath = filePath.ToLower();
			if (this.hashtable.Contains(filePath))
				return (Image)this.hashtable[filePath];

			return null;
		}

		private Hashtable hashtable = new Hashtable();
	}
}

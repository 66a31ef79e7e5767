using System;
using System.Collections;
using System.Drawing;
using System.IO;

namespace LORRETOR.UI.Forms
{
	/// <summary>
	/// Bitmaps by name (e.g. the background of each main menu button), loaded from their
	/// files on first use and kept until Dispose.
	/// </summary>
	public class BitmapTable : IDisposable
	{
		private Hashtable fileTable = new Hashtable();
		private Hashtable bitmapTable = new Hashtable();

		public void AddBitmap(string aName, string aFilename)
		{
			fileTable[aName] = aFilename;
		}

		/// <summary>
		/// Null for an unknown name or a file that does not exist.
		/// </summary>
		public Bitmap GetBitmap(string aName)
		{
			Bitmap bitmap = (Bitmap)bitmapTable[aName];
			string filename = (string)fileTable[aName];
			if (bitmap == null && filename != null && File.Exists(filename))
			{
				bitmap = new Bitmap(filename);
				bitmapTable[aName] = bitmap;
			}
			return bitmap;
		}

		public void Dispose()
		{
			foreach (Bitmap bitmap in bitmapTable.Values)
			{
				bitmap.Dispose();
			}
			bitmapTable.Clear();
			fileTable.Clear();
		}
	}
}

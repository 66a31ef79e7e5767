using System;
using System.Collections;
using System.Drawing;
using System.IO;

namespace LORRETOR.UI.Forms
{
	/// <summary>
	/// Small icons ("picons") of list items and player states, one per PiconType, made once and
	/// kept until Dispose. An item whose full path is an image file gets a thumbnail of it,
	/// unless IgnoreFullPath is set (e.g. scheduled recordings, whose path is no file).
	/// The type icons are blank placeholders.
	/// </summary>
	public class PiconTable : IDisposable
	{
		private const int PICON_SIZE = 32;

		private Hashtable picons = new Hashtable();
		private PiconType type = PiconType.Movie;
		private bool ignoreFullPath;

		public bool IgnoreFullPath
		{
			get { return ignoreFullPath; }
			set { ignoreFullPath = value; }
		}

		/// <summary>
		/// The type whose icon items without a picture of their own get.
		/// </summary>
		public void SetType(PiconType aType)
		{
			type = aType;
		}

		public Bitmap GetPicon(PiconType aType)
		{
			Bitmap picon = (Bitmap)picons[aType];
			if (picon == null)
			{
				picon = new Bitmap(PICON_SIZE, PICON_SIZE);
				picons[aType] = picon;
			}
			return picon;
		}

		public Bitmap GetPicon(string aFullPath, string aDisplayName)
		{
			if (!ignoreFullPath && aFullPath != null)
			{
				Bitmap picon = (Bitmap)picons[aFullPath];
				if (picon == null && File.Exists(aFullPath))
				{
					try
					{
						using (Image image = Image.FromFile(aFullPath))
						{
							picon = new Bitmap(image, PICON_SIZE, PICON_SIZE);
						}
						picons[aFullPath] = picon;
					}
					catch (OutOfMemoryException)
					{
						// Image.FromFile answers a file that is no image this way: the type icon is used.
					}
				}
				if (picon != null)
				{
					return picon;
				}
			}
			return GetPicon(type);
		}

		public Bitmap GetDefaultChannelPicon()
		{
			return GetPicon(PiconType.Channel);
		}

		public Bitmap GetDefaultFavoritesListPicon()
		{
			return GetPicon(PiconType.FavoritesList);
		}

		public Bitmap GetActiveRecordingPicon()
		{
			return GetPicon(PiconType.ActiveRecording);
		}

		public void Dispose()
		{
			foreach (Bitmap picon in picons.Values)
			{
				picon.Dispose();
			}
			picons.Clear();
		}
	}
}

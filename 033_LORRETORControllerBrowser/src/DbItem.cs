/*
 * A read-only browser item built from a database media item. The constructor copies the storage
 * path, image rotation, cover art file name, album and artist names and description. Each of these
 * stays null or zero when the media item is null, and the album or artist name stays null when
 * that part is absent. Two DbItems are equal only when both display name and full path match,
 * whereas FileItem compares the path alone.
 */
using LORRETOR.Typedefs;
using BraviVia.PMC.Base.MediaItems;

namespace LORRETOR.Controller.Browser
{
	/// <summary>
	/// Summary description for DbItem.
	/// </summary>
	public class DbItem : IItem
	{
		private IFolder parentFolder;
		private string displayName;

		private string fullPath;
		private int imageRotation;
		private string albumName;
		private string artistName;
		private string description;
		private string alternativeImage;

		public DbItem(IFolder aParent, string aDisplayName, BaseMediaItem aMediaItem)
		{
			parentFolder = aParent;
			displayName = aDisplayName;
			if (aMediaItem != null)
			{
				fullPath = aMediaItem.StoragePath;
				imageRotation = aMediaItem.ImageRotation;
				alternativeImage = aMediaItem.CoverArtFilename;
				// A media item with no album gives a null Album here rather than an exception.
				albumName = aMediaItem.Album != null ? aMediaItem.Album.Name : null;
				artistName = aMediaItem.Artist != null ? aMediaItem.Artist.Name : null;

				description = aMediaItem.Description;
			}
		}

		#region IItem implementation

		public string DisplayName
		{
			get { return displayName; }
		}

		public string FullPath
		{
			get { return fullPath; }
		}
	
		public IFolder Parent
		{
			get { return parentFolder; }
		}

		public virtual bool IsPlayable
		{
			get { return true; }
		}

		public virtual int SerialNumber
		{
			get { return 0; }
		}

		#endregion

		public int ImageRotation
		{
			get { return imageRotation; }
		}

		public string Artist
		{
			get { return artistName; }
		}

		public string Album
		{
			get { return albumName; }
		}

		public string Information
		{
			get { return description; }
		}

		public string AltImage
		{
			get{ return alternativeImage;}
		}

		public bool IsEqual(IItem anItem)
		{
			if (anItem== null)
				return false;
			// BrowserController finds an item's index through IsEqual, so two entries for the same
			// stored file with different titles stay distinct.
			return DisplayName == anItem.DisplayName &&
				FullPath == anItem.FullPath;
			
		}

	}
}

/*
 * Reads album, artist and comment tags from MP3 or WMA files through the MediaTag library and
 * returns them as an AudioTag, with the comment as its information text. Any other extension,
 * compared after lowercasing, is logged as a warning and yields an AudioTag of empty strings
 * without calling the library. For supported files the library is initialized before the read and
 * terminated after the three tags are fetched.
 */
using System;

namespace LORRETOR.Controller.Browser.MediaInfo.MediaTagInfo
{
	/// <summary>
	/// Summary description for AudioTagParser.
	/// </summary>
	public class AudioTagParser
	{
		public AudioTag ParseFile(string filePath)
		{
			string fileExtension = System.IO.Path.GetExtension(filePath).ToLower();
			if (fileExtension != ".mp3" && fileExtension != ".wma")
			{
				LORRETOR.Logging.Logger.GetLogger().Warn("Unknown file type, for parsing audiotag information! File=" + filePath);
				return new AudioTag() ;
			}

			LORRETOR.Logging.Logger.GetLogger().Debug("Parsing audio tag information. File=" + filePath);

			// Open the input file - MP3 or WMA.
			BraviVia.MediaTag.ManagedWrapper.minitialize();           
			// Only ".mp3" and ".wma" reach this point, so the non-ID3 branch always means a WMA
			// file.
			BraviVia.MediaTag.MediaTag tags = BraviVia.MediaTag.MediaTag.CreateInstance((fileExtension == ".mp3")
				? BraviVia.MediaTag.MediaTag.Types.ID3 : BraviVia.MediaTag.MediaTag.Types.WMA);
			tags.ReadFromFile(filePath, BraviVia.MediaTag.MediaTag.Flags.None);
			
			// Get the album, author and comment from the file.
			String album =  (String)tags.GetTag(BraviVia.MediaTag.MediaTag.Tags.Album);
			String artist = (String)tags.GetTag(BraviVia.MediaTag.MediaTag.Tags.Artist);
			String comment = (String)tags.GetTag(BraviVia.MediaTag.MediaTag.Tags.Comment);
			
			// Shutdown the tag
			BraviVia.MediaTag.ManagedWrapper.mterminate();
			LORRETOR.Logging.Logger.GetLogger().Debug("Parsed audiotag information. File=" + filePath);
			return new AudioTag(album, artist, comment);
		}
	}
}

/*
 * Decides which browser items pass by file extension. Folders always pass, and a file passes when
 * its lowercased extension exactly equals one entry of the filter's list. The music, movie and
 * photo lists are read once in the static constructor from comma-separated settings, and the
 * static factories wrap one list each. Setting entries are not lowercased, so they must be
 * lowercase and include the dot, as in ".cda", to match.
 */
using System;
using System.Collections;
using System.IO;
using LORRETOR.Controller.Browser.MediaInfo.MediaTagInfo;
using LORRETOR.Controller.Browser;
using BraviVia.PMC.PMCSettingsManager ;
using LORRETOR.Typedefs;

namespace LORRETOR.Controller.Browser
{
	/// <summary>
	/// FileExtensionFilter
	/// </summary>
	public class FileExtensionFilter : IFilterItem
	{
		public static readonly string[] MusicExtensions ;
		public static readonly string[] MovieExtensions ;
		public static readonly string[] PhotoExtensions ;
		public static readonly string[] AllExtensions = new string[] { ".*" };
		public static readonly string[] AudioCdExtensions = new string[] { ".cda" };

		private string[] extensionList;

		public static IFilterItem GetMusicFilter()
		{
			return new FileExtensionFilter(MusicExtensions);
		}
		
		public static IFilterItem GetMovieFilter()
		{
			return new FileExtensionFilter(MovieExtensions);
		}

		public static IFilterItem GetPhotoFilter()
		{
			return new FileExtensionFilter(PhotoExtensions);
		}

		public static IFilterItem GetAudioCdExtensions()
		{
			return new FileExtensionFilter(AudioCdExtensions);
		}

		public bool Check(IItem item)
		{
			if (item is IFolder)
				return true;
			string fileExtension = Path.GetExtension(item.FullPath);
			// Path.GetExtension keeps the dot, so "Song.MP3" yields ".mp3", and a file without an
			// extension yields an empty string that matches only an empty entry.
			fileExtension = fileExtension.ToLower();
			foreach (string fileExt in extensionList)
			{
				if (fileExt == fileExtension)
					return true;
			}
			return false;
		}

		#region Private Functions

		private FileExtensionFilter(string[] anExtensionList) 
		{
			extensionList = anExtensionList;
		}
		private static string[] GetFiltersForMedia(string settingId)
		{
			string[] extensions = new string[] {};
			// A missing setting leaves the empty array, so that media filter rejects every file
			// but still passes folders.
			ArrayList extensionList = PmcSettingsManager.GetInstance().GetCsvListProperty(settingId);
			if (extensionList != null)
			{
				extensions = (string[]) extensionList.ToArray( typeof( string ) );
			}
			return extensions;
		}

		static FileExtensionFilter()
		{
            MusicExtensions = GetFiltersForMedia("Music.Extensions");
            MovieExtensions = GetFiltersForMedia("Movie.Extensions");
            PhotoExtensions = GetFiltersForMedia("Photo.Extensions");
		}
		#endregion
	}
}

/*
 * Collects action identifiers as named strings, grouped by area: top-level navigation and media
 * entry points, 2ft and 10ft variants, playback options, movie, music and photo views, TV and
 * recording schedules, page navigation, radio, settings pages and GoTo targets. Every field is
 * public static readonly, set once when the type initializes.
 */
using System;

namespace LORRETOR.UI.Forms
{
  /// <summary>
  /// Because the fields are static readonly rather than const, their values are read at run time
  /// and cannot serve as case labels in a switch statement; code choosing among them has to compare
  /// with if and == or String.Equals.
  /// </summary>
  public class MappedAction
  {

      /// <summary>
      /// When values are compared with == or String.Equals, casing matters: "Autoplay" here differs
      /// from the "AutoPlay" spelling inside the 10ft autoplay values further down.
      /// </summary>
      public static readonly String ACTION_BACK              = "Back";
      public static readonly String ACTION_HOME              = "Home";
      public static readonly String ACTION_BROWSE            = "Browse";
      public static readonly String ACTION_CDDVD             = "CdDvd";
      public static readonly String ACTION_GENRE             = "Genre";
      public static readonly String ACTION_PLAYLIST          = "Playlist";
      public static readonly String ACTION_AUTOPLAY          = "Autoplay";
      public static readonly String ACTION_KEY_TV            = "KeyTv";
      
/// <summary>
/// The Key-prefixed values (KeyTv, KeyTeletext, KeyEpg, KeyRadio) are distinct from the plain "Tv",
/// "Radio" and "Teletext" values, so each pair is told apart by its value.
/// </summary>
public static readonly String ACTION_KEY_TELETEXT = "KeyTeletext";
      public static readonly String ACTION_KEY_EPG           = "KeyEpg";
      public static readonly String ACTION_KEY_RADIO         = "KeyRadio";
      public static readonly String ACTION_TV                = "Tv";
      public static readonly String ACTION_RADIO             = "Radio";
      public static readonly String ACTION_MUSIC             = "Music";
      public static readonly String ACTION_MOVIE             = "Movie";
      public static readonly String ACTION_PHOTO             = "Photo";
      public static readonly String ACTION_TOV               = "Tov";
      public static readonly String ACTION_SETTINGS          = "Settings";
      /// <summary>
      /// The 2ft values end in lowercase "2ft" and the 10ft ones in "10ft"; "Home2ft" is distinct
      /// from "Home".
      /// </summary>
      public static readonly String ACTION_HOME_2FT          = "Home2ft";
      public static readonly String ACTION_AUTOPLAY_MUSIC_10FT = "AutoPlayMusic10ft";
      public static readonly String ACTION_AUTOPLAY_MOVIE_10FT = "AutoPlayMovie10ft";
      /// <summary>
      /// The value is "AutoPlayPhotos10ft", plural, while the music and movie autoplay values use
      /// the singular.
      /// </summary>
      public static readonly String ACTION_AUTOPLAY_PHOTO_10FT = "AutoPlayPhotos10ft";
      public static readonly String ACTION_TV_2FT            = "Tv2ft";
      public static readonly String ACTION_RADIO_2FT         = "Radio2ft";
      public static readonly String ACTION_MOVIE_2FT         = "Movie2ft";
      public static readonly String ACTION_MUSIC_2FT         = "Music2ft";
      public static readonly String ACTION_PHOTO_2FT         = "Photo2ft";

      /// <summary>
      /// "Play All" is the only value here that contains a space, so an exact match has to include
      /// the space.
      /// </summary>
      public static readonly String ACTION_PLAYALL           = "Play All";
      public static readonly String ACTION_PLAY              = "Play";
      public static readonly String ACTION_REPEAT            = "Repeat";
      public static readonly String ACTION_SHUFFLE           = "Shuffle";
      public static readonly String ACTION_THUMBNAILS        = "Thumbnails";

      /// <summary>
      /// The GoTo counterparts of these values reverse the word order: "NewMovies" and "AllMovies"
      /// here, "GoToMoviesNew" and "GoToMoviesAll" below.
      /// </summary>
      public static readonly String ACTION_NEW_MOVIES        = "NewMovies";
      public static readonly String ACTION_ALL_MOVIES        = "AllMovies";

      /// <summary>
      /// Same reversal for music: "NewMusic" here and "GoToMusicNew" in the GoTo group.
      /// </summary>
      public static readonly String ACTION_NEW_MUSIC         = "NewMusic";
      public static readonly String ACTION_ARTIST            = "Artist";
      public static readonly String ACTION_ALBUM             = "Album";
      public static readonly String ACTION_SONG              = "Song";

      /// <summary>
      /// The photo values are plural or spelled out in full, such as "NewPhotos", "Slideshows" and
      /// "PhotoAlbums", and their GoTo forms are "GoToPhotoNew", "GoToPhotoSlideshows" and
      /// "GoToPhotoAlbums".
      /// </summary>
      public static readonly String ACTION_NEW_PHOTOS        = "NewPhotos";
      public static readonly String ACTION_SLIDESHOWS        = "Slideshows";
      public static readonly String ACTION_PHOTO_BY_DATE     = "PhotoByDate";
      public static readonly String ACTION_PHOTO_BY_NAME     = "PhotoByName";
      public static readonly String ACTION_PHOTO_ALBUMS      = "PhotoAlbums";

      /// <summary>
      /// ACTION_CHANNEL_LIST_TV, ACTION_RECORD_TV and ACTION_RECORDED_SHOWS_TV hold the same
      /// strings as ACTION_CHANNEL_LIST_RADIO, ACTION_RECORD_RADIO and ACTION_RECORDED_SHOWS_RADIO,
      /// so a value alone cannot tell TV from radio.
      /// </summary>
      public static readonly String ACTION_CHANNEL_LIST_TV   = "ChannelList";
      public static readonly String ACTION_RECORD_TV         = "Record";
      public static readonly String ACTION_RECORDED_SHOWS_TV = "RecordedShows";
      public static readonly String ACTION_TELETEXT          = "Teletext";
      public static readonly String ACTION_GUIDE             = "Guide";

      /// <summary>
      /// The scheduling values match their field names in mixed case, except ACTION_RECORD_GUIDE.
      /// </summary>
      public static readonly String ACTION_SCHEDULE_RECORDING                  = "ScheduleRecording";
      public static readonly String ACTION_BROWSE_SCHEDULED_RECORDINGS         = "BrowseScheduledRecordings";
      public static readonly String ACTION_SELECT_CHANNEL_FOR_RECORDING        = "SelectChannelForRecording";
      public static readonly String ACTION_SELECT_DAY_FOR_RECORDING            = "SelectDayForRecording";
      public static readonly String ACTION_EDIT_SCHEDULE                       = "EditSchedule";
      public static readonly String ACTION_EDIT_INSTANT_RECORDING              = "EditInstantRecording";
      public static readonly String ACTION_VIEW_RECORDED_SHOW                  = "ViewRecordedShow";
      /// <summary>
      /// The value is "Record2Guide", which does not follow the field name, so tracing this action
      /// by its text needs that exact string.
      /// </summary>
      public static readonly String ACTION_RECORD_GUIDE                        = "Record2Guide";
      public static readonly String ACTION_GUIDE_MORE_INFO                     = "GuideMoreInfo";
      public static readonly String ACTION_GUIDE_RECORD                        = "GuideRecord";
      public static readonly String ACTION_GUIDE_EDIT_SCHEDULE                 = "GuideEditSchedule";
      
      /// <summary>
      /// Paging values for previous and next page and subpage; "PreviousSubpage" and "NextSubpage"
      /// write "page" in lowercase.
      /// </summary>
      public static readonly String ACTION_PREVIOUSPAGE        = "PreviousPage";
      public static readonly String ACTION_NEXTPAGE            = "NextPage";
      public static readonly String ACTION_PREVIOUSSUBPAGE     = "PreviousSubpage";
      public static readonly String ACTION_NEXTSUBPAGE         = "NextSubpage";

      public static readonly String ACTION_CHANNEL_LIST_RADIO = "ChannelList";
      public static readonly String ACTION_RECORD_RADIO       = "Record";
      public static readonly String ACTION_RECORDED_SHOWS_RADIO = "RecordedShows";
      /// <summary>
      /// "ScheduleRadio" differs from the "ScheduleRecording" value of ACTION_SCHEDULE_RECORDING,
      /// so the two never match each other.
      /// </summary>
      public static readonly String ACTION_SCHEDULE_RADIO     = "ScheduleRadio";

      public static readonly String ACTION_SETTINGS_GENERAL   = "GeneralSettings";
      public static readonly String ACTION_SETTINGS_TV        = "TvSettings";
      public static readonly String ACTION_SETTINGS_MOVIE     = "MovieSettings";
      public static readonly String ACTION_SETTINGS_CAPTURE = "CaptureSettings";
      public static readonly String ACTION_SETTINGS_MUSIC     = "MusicSettings";
      public static readonly String ACTION_SETTINGS_PHOTO     = "PhotoSettings";
      /// <summary>
      /// "Ok" and "Cancel" carry no "Settings" suffix, unlike the settings page values above, which
      /// all end in "Settings".
      /// </summary>
      public static readonly String ACTION_SETTINGS_OK        = "Ok";
      public static readonly String ACTION_SETTINGS_CANCEL    = "Cancel";

      /// <summary>
      /// Every value in this group starts with "GoTo", and some use longer words than their field
      /// names: ACTION_GOTO_TVCHANNELS is "GoToTvChannelList" and ACTION_GOTO_PHOTOSLIDES is
      /// "GoToPhotoSlideshows".
      /// </summary>
      public static readonly String ACTION_GOTO_TV                          = "GoToTv";
      public static readonly String ACTION_GOTO_TVCHANNELS                  = "GoToTvChannelList";
      public static readonly String ACTION_GOTO_TVRECORD                    = "GoToTvRecord";
      public static readonly String ACTION_GOTO_TVRECORDEDSHOWS             = "GoToTvRecordedShows";
      /// <summary>
      /// This value is "GoTo" followed by the value of ACTION_BROWSE_SCHEDULED_RECORDINGS.
      /// </summary>
      public static readonly String ACTION_GOTO_BROWSE_SCHEDULED_RECORDINGS = "GoToBrowseScheduledRecordings";
      public static readonly String ACTION_GOTO_RADIO                       = "GoToRadio";
      public static readonly String ACTION_GOTO_RADIOCHANNELS               = "GoToRadioChannelList";
      public static readonly String ACTION_GOTO_RADIORECORD                 = "GoToRadioRecord";
      public static readonly String ACTION_GOTO_MUSICNEW                    = "GoToMusicNew";
      public static readonly String ACTION_GOTO_MUSICPLAYLIST               = "GoToMusicPlaylist";
      public static readonly String ACTION_GOTO_MUSICGENRE                  = "GoToMusicGenre";
      public static readonly String ACTION_GOTO_MUSICARTIST                 = "GoToMusicArtist";
      public static readonly String ACTION_GOTO_MUSICALBUM                  = "GoToMusicAlbum";
      public static readonly String ACTION_GOTO_MUSICSONG                   = "GoToMusicSong";
      public static readonly String ACTION_GOTO_MUSICBROWSE                 = "GoToMusicBrowse";
      public static readonly String ACTION_GOTO_MUSICCDDVD                  = "GoToMusicCdDvd";
      public static readonly String ACTION_GOTO_MOVIESNEW                   = "GoToMoviesNew";
      public static readonly String ACTION_GOTO_MOVIESPLAYLIST              = "GoToMoviesPlaylist";
      public static readonly String ACTION_GOTO_MOVIESGENRE                 = "GoToMoviesGenre";
      public static readonly String ACTION_GOTO_MOVIESALL                   = "GoToMoviesAll";
      public static readonly String ACTION_GOTO_MOVIESBROWSE                = "GoToMoviesBrowse";
      public static readonly String ACTION_GOTO_MOVIESCDDVD                 = "GoToMoviesCdDvd";
      public static readonly String ACTION_GOTO_PHOTONEW                    = "GoToPhotoNew";
      public static readonly String ACTION_GOTO_PHOTOSLIDES                 = "GoToPhotoSlideshows";
      public static readonly String ACTION_GOTO_PHOTOBYDATE                 = "GoToPhotoByDate";
      public static readonly String ACTION_GOTO_PHOTOBYNAME                 = "GoToPhotoByName";
      /// <summary>
      /// ACTION_GOTO_PHOTOALBUM holds the plural "GoToPhotoAlbums", like ACTION_PHOTO_ALBUMS.
      /// </summary>
      public static readonly String ACTION_GOTO_PHOTOALBUM                  = "GoToPhotoAlbums";
      public static readonly String ACTION_GOTO_PHOTOBROWSE                 = "GoToPhotoBrowse";
      public static readonly String ACTION_GOTO_PHOTOCDDVD                  = "GoToPhotoCdDvd";


  }
}

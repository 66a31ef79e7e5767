using System;

namespace BraviVia.PMC.Base.MediaItems
{
  // Delegate that is used to select the objects that are added to the FavouritesQuery
  public delegate bool FavouritesQueryTypeValidator( object o );

  // Describes image information in an universal way
  public interface IImage
  {
    // Tell the class that the image data to work on has changed so it can reinitialize some stuff
    void SetData( int width, int height, int bytesPerPixel, int rowbytes, byte[] data);

    // Get the image width
    int Width { get; }

    // Get the image height
    int Height { get; }

    // Get the rowbytes of the image data
    int RowBytes { get; }

    // Get the bytes per pixel
    int BytesPerPixel { get; }

    // Get the image data
    byte[] Data { get; }
  }

  // Playback compare method
  public enum MediaItemPlaybackInfoCompareMethod
  {
    // Compare playdates
    Date,
    // Compare playcounts
    Count
  }

  // A type that defines all possible media item types.
  // Is a bitfield
  [Flags]
    public enum MediaItemType
  {
    /// <summary>
    /// Flag values are powers of two, so combinations are tested with bitwise AND; Unknown is zero
    /// and matches no flag.
    /// </summary>
    Unknown = 0, // no idea

    Video = 1,
    Audio = 2,
    /// <summary>
    /// Text is 16 and Image is 4, so declaration order does not follow bit order; never renumber
    /// existing values.
    /// </summary>
    Text = 16, // eg. DFB-DVS, Teletext
    Image = 4,
    Teletext = 32, // special teletext media item (has its own viewer)

    // conjoined
    Mixed = Video | Audio | Image,

    // playlist
    Playlist = 8,

    // conjoined
    VideoPlaylist = Playlist | Video,
    /// <summary>
    /// Playlist kinds OR the Playlist bit onto the content bits, e.g. AudioPlaylist is 8|2 = 10.
    /// </summary>
    AudioPlaylist = Playlist | Audio,
    ImagePlaylist = Playlist | Image,

    /// <summary>
    /// MixedPlaylist is 8|1|2|4 = 15; Text and Teletext are never part of it.
    /// </summary>
    MixedPlaylist = Playlist | Mixed,

    /// <summary>
    /// These spellings are aliases with identical values, so both compare equal and switch cannot
    /// list both.
    /// </summary>
    VideoPlayList = VideoPlaylist,
    AudioPlayList = AudioPlaylist,
    ImagePlayList = ImagePlaylist,
    MixedPlayList = MixedPlaylist
  }

  // Scrambled info
  public enum ScrambleInformation
  {
    /// <summary>
    /// Unknown is the default value, so an unset field reads as neither free nor scrambled.
    /// </summary>
    Unknown, // No (scrambled) information (neither on nor off)
    Free, // Not scrambled info
    Scrambled // Is scrambled info
  }
 }

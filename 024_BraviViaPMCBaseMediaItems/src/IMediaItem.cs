//using QUASL.Base.Channels; // declared nowhere, and nothing in this file uses it

namespace BraviVia.PMC.Base.MediaItems
{
  /// <summary>
  /// Base Item for files from FilesListStore and Channels from ChannelDB
  /// </summary>
  public interface IMediaItem
  {
    // Get/Set the media type
    MediaItemType MediaType { get; set; }

    // Get/Set the display name
    string DisplayName { get; set; }

    // Get/Set the genre
    Genre Genre { get; set; }

    // Get/Set the thumbnail
    object Thumbnail { get; set; }
  }
}

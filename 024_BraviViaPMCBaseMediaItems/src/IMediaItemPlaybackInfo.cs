/*
 * Lets a media item report and update its play count and play date.
 */
using System;

namespace BraviVia.PMC.Base.MediaItems
{
  public interface IMediaItemPlaybackInfo
  {
    // Playcount
    int PlayCount { get; set; }

    // Playstart
    DateTime PlayDate { get; set; }
  }
}

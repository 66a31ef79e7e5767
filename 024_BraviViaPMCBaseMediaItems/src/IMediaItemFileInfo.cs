namespace BraviVia.PMC.Base.MediaItems
{
  /// <summary>
  /// Lists the data files that belong to one media item; may hold several paths.
  /// </summary>
  public interface IMediaItemFileInfo
  {
    // Get the miida item data files
    string[] MediaItemDataFiles { get; }
  }
}

namespace BraviVia.MediaTag {
    /// <summary>
    /// No format-specific behaviour yet; all tag handling is inherited from MediaTag.
    /// </summary>
    public class MediaTagID3 : MediaTag {
    }
}

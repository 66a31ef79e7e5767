/*
 * Enumerates whether a channel carries audio or video, or is unknown.
 */
namespace LORRETOR.Typedefs
{
    public enum ChannelMediaType
    {
        audioChannel,
        videoChannel,
        unknownChannel
    }
}

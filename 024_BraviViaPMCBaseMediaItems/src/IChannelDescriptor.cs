//using QUASL.Base.Channels; // declared nowhere, and nothing in this file uses it

namespace BraviVia.PMC.Base.MediaItems
{
  // Interface to characterize a channel descriptor.
  public interface IChannelDescriptor
  {
    string Name { get; set; }
    string BandName { get; set; }
    /// <summary>
    /// MediaType has only a getter, so a descriptor's kind is fixed by its implementation.
    /// </summary>
    MediaItemType MediaType { get; }

    void UpdateChannel( Channel channel );
  }
}

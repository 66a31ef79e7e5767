//using QUASL.Base.Channels; // declared nowhere, and nothing in this file uses it

namespace BraviVia.PMC.Base.MediaItems
{
  /// <summary>
  /// Gives access to the underlying Channel from objects wrapping it, such as media items.
  /// </summary>
  public interface IChannelProvider
  {
    // Get the reference to the channel
    Channel Channel { get; }
  }
}

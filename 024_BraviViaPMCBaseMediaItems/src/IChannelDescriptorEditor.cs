namespace BraviVia.PMC.Base.MediaItems
{
  // A channel descriptor editor is responsible for the GUI associated with the
  // channel descriptor type, and the plain number conversions.
  // The interface is used by the build in channel finder Automatic to display
  // the correct GUI to the user.
  public interface IChannelDescriptorEditor
  {
    // Get the name of the channel descriptor editor
    string Name { get; }

    // Test to determine if the provided channel descriptor is
    // accepted by this editor (Used by Visitor Pattern)
    bool CanAccept(IChannelDescriptor cd);

    // The editor should be able to work on a given channel descriptor
    IChannelDescriptor ChannelDescriptor { get; set; }

    // Create default channel
    IChannelDescriptor Create();

    // Create a new channel from a given one
    IChannelDescriptor Create(IChannelDescriptor copyFrom);

    // Commit the channel descriptor, after the user has visited all pages.
    // Can throw any exception that the channel descriptor type can generate
    void Commit();
  }
}

using System;
using System.Collections;
//using QUASL.Base.Channels; // declared nowhere, and nothing in this file uses it

namespace BraviVia.PMC.Base.MediaItems
{
  // Interface to characterize channel finders
  public interface IChannelFinder
  {
    // Get a nice name for the ChannelFinder
    string Name { get; }

    // Test if the channel finder is enabled
    bool Enabled { get; set; }

    // Event that must be fired by every ChannelFinder when it has
    // found another channel
    event ChannelFinderEventHandler ChannelFound;

    // Event that must be fired by every ChannelFinder when it has been interrupted
    event EventHandler ChannelFindingInterrupted;

    // Event that must be fired by every ChannelFinder after it is done
    event EventHandler ChannelFindingDone;

    // Progress Tick for the ChannelFinder, that is issued every time the derived class sees fit
    event ChannelFindingTickEventHandler ChannelFindingTick;

    // Start the scan process. Must be synchronous!
    void Start(ChannelFinderScanMode scanMode);

    // Stop scanning. Must fire the ChannelFindingInterrupted event afterwards.
    void Stop();

    // Called by the authority, when a field on the channel has
    // been changed from the outside
    void UpdateChannel( Channel c );

    // Cleanup GUI elements
    void Cleanup();

    // An ArrayList of channel descriptors
    ArrayList ChannelDescriptors { get; }
  }
}

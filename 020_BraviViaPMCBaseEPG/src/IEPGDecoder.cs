using System;
using BraviVia.PMC.Base.MediaItems;

namespace BraviVia.PMC.Base.EPG
{
  /// <summary>
  /// Describes a source of guide content by name and rating.
  /// </summary>
  public interface IEPGContentProvider
  {
    string Name
    {
      get;
    }

    int Rating
    {
      get;
    }
  }

  /// <summary>
  /// The Start methods are expected to block until the decode finishes. The sync process unhooks
  /// its event handlers straight after they return.
  /// </summary>
  public interface IEPGDecoder
  {
    string Name
    {
      get;
    }

    bool CanSupportMode( EPGDecoderMode mode );

    void StartEPGDecodeChannel(Channel c, EPGDecoderMode mode);
    void StartEPGDecodeAllChannels(EPGDecoderMode mode);
    void StopEPGDecode();

    event EPGDecoderEventHandler ChannelSwitched;
    event EPGDecoderEventHandler DecodeSucceeded;
  }

  /// <summary>
  /// Mode is passed to decoders. The sync process also uses it to decide whether to clean up and
  /// whether to decode.
  /// </summary>
  public enum EPGDecoderMode
  {
    //should be used if the epg is updated manually
    Normal,

    //only update the epg for the current program
    //better be fast
    LiveStream, 

    //Only clean up (for example when there are too many contents)
    Cleanup,

    //the guide carried in an MPEG-2 transport stream (asked by the 3.10e analog configuration)
    EPG_MODE_MPEG2_TRANSPORT
  }

  /// <summary>
  /// Carries either a channel or an entry. The property that was not supplied stays null.
  /// </summary>
  public class EPGDecoderEventArgs : EventArgs
  {
    Channel _channel = null;
    EPGEntry _epgEntry = null;

    public EPGDecoderEventArgs()
    {
    }

    public EPGDecoderEventArgs( Channel channel )
    {
      _channel = channel;
    }

    public EPGDecoderEventArgs( EPGEntry entry )
    {
      _epgEntry = entry;
    }

    public Channel Channel
    {
      get
      {
        return (_channel);
      }
    }

    public EPGEntry EPGEntry
    {
      get
      {
        return( _epgEntry );
      }
    }
  }

  public delegate void EPGDecoderEventHandler( object sender, EPGDecoderEventArgs args );
}

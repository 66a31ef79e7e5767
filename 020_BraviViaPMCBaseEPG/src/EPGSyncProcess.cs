/*
 * Runs a background guide synchronisation. RunWorker registers an EPGSyncState for the whole run
 * and waits for channel initialisation. It then deletes outdated and channel-less entries unless
 * in LiveStream mode, and, unless in Cleanup mode, asks each decoder in turn to decode one channel
 * or all channels. Decoders come either from DecoderToUse or from the plugin manager, with any
 * decoder linked to the current player moved to the front. Handlers attached to each decoder
 * update the progress text and record success, which can end a single-channel run early.
 * StopImplementation tells the current decoder to stop and waits for the worker flag to clear.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Threading;

using BraviVia.QUASL;
using BraviVia.OOF;

using BraviVia.PMC.Base.Processes;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Player;
using BraviVia.LORRETOR.Base.Player;
using BraviVia.PMC.Base.IPC;

using BraviVia.PMC.Licensing;

namespace BraviVia.PMC.Base.EPG
{
  public class EPGSyncProcess : PMCWorkerProcess
  {
    DefaultProgress _myProgress;

    /// <summary>
    /// Null means all channels are decoded; when set, decoding is limited to this channel.
    /// </summary>
    Channel       _channel = null;
    /// <summary>
    /// Consulted only when Channel is set; the first decoder that reports success then ends the
    /// loop.
    /// </summary>
    bool          _returnOnSuccess = true;

    bool          _verbose = true;

    /// <summary>
    /// The LiveStream default skips the cleanup step in RunDecoder.
    /// </summary>
    EPGDecoderMode _mode = EPGDecoderMode.LiveStream;

    public EPGSyncProcess() : base("Sync_EPGSync")
    {
      _myProgress = new DefaultProgress();
      _myProgress.ShortDescription = "EPGSync";
      _myProgress.LargeDescription = "preparation";
      _myProgress.DisplayHint = ProgressDisplayHint.InitDone;
      // Shared with the base class, so EPGSyncState and the decoders that get it through
      // SetProgress see the descriptions updated here.
      _progress = _myProgress;
    }

    public Channel Channel
    {
      get { return _channel; }
      set { _channel = value; }
    }

    public EPGDecoderMode Mode
    {
      get { return _mode; }
      set { _mode= value; }
    }

    public bool ReturnOnSuccess
    {
      get { return _returnOnSuccess; }
      set { _returnOnSuccess = value; }
    }

    IEPGDecoder _decoderToUse = null;

    /// <summary>
    /// Setting a decoder replaces the list with just that decoder; setting null drops the list, so
    /// the next DecoderList read loads plugins instead.
    /// </summary>
    public IEPGDecoder DecoderToUse
    {
      get { return (_decoderToUse); }
      set
      {
        if( _decoderToUse != value )
        {
          if( _isRunning )
          {
            throw new Exception( "Cannot change decoder while running" );
          }

          _decoderToUse = value;

          _decoderList = null;

          if( _decoderToUse != null )
          {
            _decoderList = new ArrayList();
            _decoderList.Add( _decoderToUse );
          }
        }
      }
    }

    ArrayList _decoderList = null;

    /// <summary>
    /// Built on first use from plugin components and cached; returns null when the plugin manager
    /// finds none.
    /// </summary>
    ArrayList DecoderList
    {
      get
      {
        if( _decoderList == null )
        {
          _decoderList = PluginManager.Instance.FindComponents(typeof(IEPGDecoder));
          if (_decoderList == null || _decoderList.Count == 0)
          {
            return (null);
          }

          _decoderList = SortDecoder(_decoderList);
        }
        return (_decoderList);
      }
    }

    /// <summary>
    /// Reads the player's LinkedComponents through PropertyHelper and puts the first linked
    /// IEPGDecoder ahead of the rest, which keep their order. For example, plugins [A, B, C] with B
    /// linked give [B, A, C]. With no player, no match or any exception, the source list is
    /// returned unchanged.
    /// </summary>
    ArrayList SortDecoder(ArrayList src)
    {
      IPlayer player = PlayerProcess.Instance.Player;

      if( player != null )
      {
        try
        {
          IContainer container = PropertyHelper.GetValue( player, "LinkedComponents" ) as IContainer;
          if(container != null)
          {
            ComponentCollection comps = container.Components;

            foreach (IComponent o in comps)
            {
              if( o is IEPGDecoder )
              {
                ArrayList l= new ArrayList();
                l.Add( o );

                src.Remove( o );
                l.AddRange( src );

                return( l );
              }
            }
          }
        }
        catch
        {
        }
      }

      return( src );
    }

    IEPGDecoder _currentDecoder = null;

    IEPGDecoder CurrentDecoder
    {
      get { return( _currentDecoder ); }
      set { _currentDecoder = value; }
    }

    /// <summary>
    /// Also checked by CollectNewData before each decoder, so a stop skips the decoders not yet
    /// started.
    /// </summary>
    bool _stopInProgress = false;

    /// <summary>
    /// The first caller stops the current decoder and polls _decoderRunning up to 25 times at 200
    /// ms, about 5 seconds. A concurrent caller waits in the loop below until that is done, and
    /// then both call the base stop.
    /// </summary>
    public override void StopImplementation()
    {
      if( !_stopInProgress )
      {
        _stopInProgress = true;

        if( CurrentDecoder != null )
        {
          CurrentDecoder.StopEPGDecode();
          for( int c = 0; _decoderRunning && (c < 25); c++ )
          {
            Thread.Sleep( 200 );
          }

        }

        _stopInProgress = false;
      }

      while( _stopInProgress )
      {
        Thread.Sleep( 100 );
      }

      base.StopImplementation();
    }

    /// <summary>
    /// Activates cached decoders that implement IComponentControl, then drops the cache, including
    /// a list set by DecoderToUse, so the next DecoderList read rebuilds it from plugins.
    /// </summary>
    public override void Activate()
    {
      if (_decoderList != null)
      {
        IComponentControl compco;
        foreach (IEPGDecoder decoder in _decoderList)
        {
          compco = ( decoder as IComponentControl );
          if( compco != null )
          {
            compco.Activate();
          }
        }

        _decoderList = null;
      }

      base.Activate();
    }

    /// <summary>
    /// Mirrors Activate: it deactivates cached decoders and clears the cache the same way.
    /// </summary>
    public override void Deactivate()
    {
      if (_decoderList != null)
      {
        IComponentControl compco;
        foreach (IEPGDecoder decoder in _decoderList)
        {
          compco = (decoder as IComponentControl);
          if (compco != null)
          {
            compco.Deactivate();
          }
        }

        _decoderList = null;
      }

      base.Deactivate();
    }

    /// <summary>
    /// True while RunWorker runs; StopImplementation polls it to wait for decoding to return.
    /// </summary>
    bool _decoderRunning = false;

    protected override void RunWorker()
    {
      PTrace.D2( PTraceConfig.DefaultTraceModule, "Mode=" + _mode );

      _decoderRunning = true;
      // Exceptions are swallowed so the flag below is reset even when RunDecoder throws.
      try
      {
        RunDecoder();
      }
      catch( Exception )
      {
      }

      _decoderRunning = false;
    }

    void RunDecoder()
    {
      PTrace.D2( PTraceConfig.DefaultTraceModule, "SetState" );

      // Registered for the whole run; since the catch below logs every exception, the state is
      // removed even when a step fails.
      EPGSyncState state = new EPGSyncState( this );
      StateManager.Instance.AddState( state );

      try
      {
        _myProgress.LargeDescription = "@epgsync.initialize";

        PTrace.D2( PTraceConfig.DefaultTraceModule, "InitializeChannels" );

        ChannelFinderProcess.InitializeChannels();
        // Waits in 100 ms steps for the channel finder to finish before cleanup or decoding
        // starts.
        while( ChannelFinderProcess.Instance.IsRunning() )
        {
          System.Threading.Thread.Sleep( 100 );
        }

        _myProgress.LargeDescription = "@epgsync.cleanup";

        // Cleanup runs in Normal, Cleanup and the MPEG-2 transport mode; LiveStream skips it, and
        // decoding below runs in every mode except Cleanup.
        if( Mode != EPGDecoderMode.LiveStream )
        {
          Cleanup();
        }

        _myProgress.LargeDescription = "@epgsync.decode";

        if( Mode != EPGDecoderMode.Cleanup )
        {
          CollectNewData();
        }
      }
      catch( Exception ex )
      {
        PTrace.DERR( PTraceConfig.DefaultTraceModule, ex );
      }

      PTrace.D2( PTraceConfig.DefaultTraceModule, "RemoveState" );
      StateManager.Instance.RemoveState( state );
    }

    void Cleanup()
    {
      PTrace.D2( PTraceConfig.DefaultTraceModule, "Cleanup" );

      _myProgress.LargeDescription = "cleanup";

      if( _verbose )
      {
        EventManager.Instance.SendMessage( "Command.Notification", "Information:@epgsync.locateoutdated" );
      }

      //delete old entries
      DateTime minTime = new DateTime( DateTime.Today.Ticks );

      // minTime is midnight today, so only entries starting on an earlier day are deleted; a
      // programme from 23:00 yesterday goes, while one from 06:00 today stays.
      Query q = new Query( typeof(EPGEntry) );
      q.Or( new QueryExpressionLesser( "StartTime", minTime ) );

      q.DeleteAndCommit();

      //delete orphaned entries without channels
      q = new Query( typeof(EPGEntry) );
      // A second pass removes entries whose channel link is null.
      q.Or( new QueryExpressionIsNull( "Channel" ) );

      q.DeleteAndCommit();
    }

    void CollectNewData()
    {
      _myProgress.LargeDescription = "collect new data";

      if( _verbose )
      {
        EventManager.Instance.SendMessage( "Command.Notification", "Information:@epgsync.collectdata" );
      }

      //collect new data
      ArrayList decoderList = DecoderList;

      // Each Start call runs on this thread, and the handlers are detached as soon as it returns,
      // so events raised after that are not seen.
      foreach (IEPGDecoder decoder in decoderList)
      {
        if( _stopInProgress )
        {
          return;
        }

        this.CurrentDecoder = decoder;
        // Reset for each decoder, so success from an earlier decoder cannot end the loop.
        _succeeded = false;

        _myProgress.LargeDescription = "@epgsync.startdecoder;" + decoder.Name;

        decoder.ChannelSwitched += new EPGDecoderEventHandler( decoder_ChannelSwitched );
        decoder.DecodeSucceeded += new EPGDecoderEventHandler( decoder_DecodeSucceeded );

        SetProgress(decoder, _progress );

        if( Channel != null )
        {
          PTrace.D2( PTraceConfig.DefaultTraceModule, decoder.GetType().FullName + " decode channel " + Channel.Name );
          decoder.StartEPGDecodeChannel(Channel, Mode);
        }
        else
        {
          PTrace.D2( PTraceConfig.DefaultTraceModule, decoder.GetType().FullName + " decode all channels" );
          decoder.StartEPGDecodeAllChannels(Mode);
        }

        decoder.ChannelSwitched -= new EPGDecoderEventHandler( decoder_ChannelSwitched );
        decoder.DecodeSucceeded -= new EPGDecoderEventHandler( decoder_DecodeSucceeded );

        // Only a single-channel run with ReturnOnSuccess stops here; an all-channel run goes on to
        // the next decoder.
        if( _succeeded && (Channel != null) && ReturnOnSuccess )
        {
          PTrace.D2( PTraceConfig.DefaultTraceModule, "succeeded. skipping further decodes" );
          break;
        }
      }
    }

    /// <summary>
    /// Uses reflection because IEPGDecoder declares no Progress member; decoders without the
    /// property, or whose setter throws, are left as they are.
    /// </summary>
    void SetProgress(object decoder, object progress)
    {
      if( (decoder == null) || (progress == null) )
      {
        return;
      }

      try
      {
        PropertyInfo pInfo = decoder.GetType().GetProperty( "Progress" );
        if( pInfo != null )
        {
          pInfo.SetValue( decoder, progress, null );
        }
      }
      catch
      {
      }
    }

    void decoder_ChannelSwitched( object sender, EPGDecoderEventArgs args )
    {
      _myProgress.LargeDescription = "@epgsync.switchchannel;" + args.Channel.Name;
    }

    bool _succeeded = false;

    void decoder_DecodeSucceeded( object sender, EPGDecoderEventArgs args )
    {
      _succeeded = true;
    }
  }
}

using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Threading;

using BraviVia.QUASL;
using BraviVia.PMC.PMCSettingsManager;

using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.Processes;

namespace BraviVia.PMC.Plugins.Net
{
	/// <summary>
	/// This class hosts the URL based channel finder components and runs them one after another.
	/// </summary>
  public class URLChannelFinderHost : Component, IChannelFinder
  {
    //
    // Member variables
    //
		private ArrayList						_hostedChannelFinders;
		private ArrayList						_channelsFound;
		private bool								_enabled = false;
		private IProgress						_progress;
		private bool								_stopping;
		private IChannelFinder			_currentChannelFinder;
		private int									_countFound;
		private object settings = null;

    //
    // Constructor/Destructor
    //
    
    /// <summary>
		/// Creates a new URLChannelFinderHost.
		/// </summary>
		public URLChannelFinderHost()
		{
			_channelsFound							= new ArrayList();
			_hostedChannelFinders				= new ArrayList();

			_enabled = false;
			try
			{
				// The setting is read once here. If it fails, the host stays disabled.
				_enabled					= PmcSettingsManager.GetInstance().
					GetPropertyAsBool(GetType().Name + ".Enabled", false);
			}
			catch {}
		}//constructor

		//
		// This method takes over the URL based channelfinder components and removes them from
		// the plugin manager. It also takes over the URLChannelFinder settings.
		//
		public void InitializePMCComponent()
    {
			// Hosted finders are removed from the plugin manager so only the host runs them, in
			// the order found.
			ArrayList comps = PluginManager.Instance.FindComponents(typeof(IChannelFinder));
			if (comps == null || comps.Count == 0)
				return;

      string name;
      foreach (IChannelFinder channelFinder in comps)
      {
        name = channelFinder.GetType().Name;
        if (name == "FavouritesChannelFinder" || name == "WinAmpChannelFinder" || name == "URLChannelFinder")
        {
          _hostedChannelFinders.Add(channelFinder);
          PluginManager.Instance.RemoveComponent(channelFinder);

          if (name == "URLChannelFinder")
          {
            try
            {
              // Only the URLChannelFinder settings are kept. Without them, AllowUserConfiguration
              // is false.
              settings = PropertyHelper.GetValue(channelFinder, "Settings");
            }
            catch {}
          }

        }
      }
    }

    [Browsable(false)]
    [Category("Channel Scan")]
    public object Settings
    {
      get	{ return settings; }
    }

    public IProgress Progress
    {
      get { return _progress; }
      set { _progress = value; }
    }

    public bool AllowUserConfiguration
    {
      get { return settings != null; }
    }

    //
    // IChannelFinder implementation
    //

		/// <summary>
		/// Returns the name of the channel finder.
		/// </summary>
    public string Name
    {
			get { return GetType().Name; }
    }

		/// <summary>
		/// Returns the ChannelDescriptor objects found.
		/// </summary>
		public ArrayList ChannelDescriptors
		{
			get { return _channelsFound; }
		}
	
		/// <summary>
		/// Get or sets wether the channel finder is currently enabled.
		/// </summary>
		public bool Enabled
    {
			get { return _enabled; }
      set
      {
        try
        {
          // A failed save is ignored, but the in-memory value still changes.
          PmcSettingsManager.GetInstance().SetPropertyAsBool(GetType().Name + ".Enabled", value);
        }
        catch {}
        _enabled = value;
      }
    }

		/// <summary>
		/// Immediately starts the channel finding process with the given scanmode.
		/// </summary>
		/// <param name="scanMode">Defines how the channelfinder should behave.</param>
		public void Start(ChannelFinderScanMode scanMode)
    {
      _countFound = 0;
      
      long tick = DateTime.Now.Ticks;
      
      _stopping								= false;

			_currentChannelFinder							= null;
			// A new list is made rather than cleared, so callers holding the old list keep the
			// earlier results.
			_channelsFound										= new ArrayList();

      // Runs the finders one after another on the calling thread. Stop only prevents finders that
      // have not started yet.
      foreach (IChannelFinder channelFinder in _hostedChannelFinders)
      {
        if (_stopping == false)
        {
          long time = DateTime.Now.Ticks;

				  _currentChannelFinder							= channelFinder;
          // Each hosted finder takes the host's enabled state, which overrides its own value.
          channelFinder.Enabled							= _enabled;
				  // Handlers are attached just for this run and removed after it, so events never
				  // go to more than one run.
				  channelFinder.ChannelFindingDone += new EventHandler(channelFinder_ChannelFindingDone);
				  channelFinder.ChannelFindingTick += new ChannelFindingTickEventHandler(channelFinder_ChannelFindingTick);
				  channelFinder.ChannelFound			 += new ChannelFinderEventHandler(channelFinder_ChannelFound);

          AttachProgressToChannelFinder(channelFinder);
				  channelFinder.Start(scanMode);

				  // Wait until channel scanning ends.
				  while (_currentChannelFinder != null)
            Thread.Sleep(200);
				  channelFinder.ChannelFindingDone -= new EventHandler(channelFinder_ChannelFindingDone);
				  channelFinder.ChannelFindingTick -= new ChannelFindingTickEventHandler(channelFinder_ChannelFindingTick);
				  channelFinder.ChannelFound			 -= new ChannelFinderEventHandler(channelFinder_ChannelFound);

          time = DateTime.Now.Ticks - time;
          PTrace.D2(PTraceConfig.DefaultTraceModule, "Time consumed for " + channelFinder.Name + ": " + (time / 10000.0f).ToString() + "ms");
        }
      }

			// Signal finished
      RaiseChannelFindingDone();

      tick = DateTime.Now.Ticks - tick;
      PTrace.D2(PTraceConfig.DefaultTraceModule, "Time consumed: " + (tick / 10000.0f).ToString() + "ms");
      if (_countFound > 0)
        PTrace.D2(PTraceConfig.DefaultTraceModule, "Time consumed per found channel: " + (tick / (10000.0f*_countFound)).ToString()+"ms ("+_countFound+" files)");
    }

		/// <summary>
		/// Stops the channelfinding process if in run state.
		/// </summary>
		public void Stop()
		{
			// Repeated Stop calls act only once per run, because Start resets the flag.
			if (_stopping == false)
			{
				_stopping = true;
				if (_currentChannelFinder != null)
					_currentChannelFinder.Stop();
			}
		}

		public void Cleanup()
		{
			foreach (IChannelFinder channelFinder in _hostedChannelFinders)
      {
        channelFinder.Cleanup();
      }
    }

    public void UpdateChannel(Channel c)
    {
      foreach (IChannelFinder channelFinder in _hostedChannelFinders)
      {
        channelFinder.UpdateChannel(c);
      }
    }

    /// <summary>
		/// Raises when a new channel has been found.
		/// </summary>
		public event ChannelFinderEventHandler ChannelFound = null;

		/// <summary>
		/// Raises when finding channel finished.
		/// </summary>
		public event EventHandler ChannelFindingDone = null;

		/// <summary>
		/// Raises when channelfinding interrupted by user.
		/// </summary>
		public event EventHandler ChannelFindingInterrupted = null;

		/// <summary>
		/// Raises when channelfinding updated its progress.
		/// </summary>
		public event ChannelFindingTickEventHandler ChannelFindingTick = null;

    //
    // Private methods
    //
		private void RaiseChannelFindingDone()
		{
			// Signal finished
			if (ChannelFindingDone != null)
			{
				try
				{
					ChannelFindingDone(this, EventArgs.Empty);
				}
				catch {}
			}
		}
    private void channelFinder_ChannelFindingDone(object sender, EventArgs e)
    {
      // Clearing this ends the polling loop in Start.
      _currentChannelFinder = null;
    }
    private void channelFinder_ChannelFindingTick(object sender, float position)
    {
			if (ChannelFindingTick != null)
      {
        try
        {
          ChannelFindingTick(this, position);
        }
        catch {}
      }
    }
    private void channelFinder_ChannelFound(object sender, ChannelFinderEventArgs args)
    {
      // Counts every channel forwarded from any hosted finder, which drives the per-channel
      // timing.
      _countFound++;
      _channelsFound.Add(args.ChannelDescriptor);

			if (ChannelFound != null)
      {
        try
        {
          ChannelFound(this, args);
        }
        catch {}
      }
    }
    //
    // assigns the progress object to a channel finder (if possible).
    //
		private void AttachProgressToChannelFinder(IChannelFinder channelFinder)
    {
      if (_progress == null)
        return;

      try
      {
        // Set through reflection, so finders whose Progress is missing or read-only are skipped
        // without error.
        PropertyInfo prop = channelFinder.GetType().GetProperty("Progress");
        if (prop != null)
          prop.SetValue(channelFinder, _progress, null);
      }
      catch {}
    }
  }//class URLChannelFinderHost
}//namespace

using System;
using System.Collections;
using System.ComponentModel;
using Microsoft.Win32;

using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.PMCSettingsManager;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.Processes;

namespace BraviVia.PMC.Plugins.Net
{
	/// <summary>
	/// This class encapsulates a channelfinder which searches Internet Shortcut files (IE favourites) in the
	/// Favourties directory. All URL's ending with ".pls" are added as Channel and Connectors.
	/// </summary>
  public class FavouritesChannelFinder : Component, IChannelFinder
  {
    //
    // Member variables
    //
		private FavourtiesReader		_reader;
		private ArrayList						_channelDescriptors;
		private IProgress						_progress;
		
    //
    // Constructor/Destructor
    //
    
    /// <summary>
		/// Creates a new FavouritesChannelFinder for finding Internet Shortcuts (IE favourites).
		/// </summary>
		public FavouritesChannelFinder()
		{
			_channelDescriptors = new ArrayList();
			_reader = new FavourtiesReader();
			_reader.ChannelFound += new ChannelFoundEventHandler(_reader_ChannelFound);
		}//constructor

		[Category("Channel Scan")]
		[Browsable(false)]
		public object Settings
    {
      get { return null; }
    }

    public bool AllowUserConfiguration
    {
      get { return true; }
    }

    public IProgress Progress
    {
      get { return _progress; }
      set { _progress = value; }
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

		/// <summary>
		/// Returns the name of the channel finder.
		/// </summary>
    public string Name
    {
      get { return GetType().Name; }
    }

		/// <summary>
		/// Get or sets wether the channel finder is currently enabled.
		/// </summary>
    private bool _enabled = true;
		public bool Enabled
    {
      get { return _enabled; }
      set { _enabled = value; }
    }

		/// <summary>
		/// Immediately starts the channel finding process with the given scanmode.
		/// </summary>
		/// <param name="scanMode">Defines how the channelfinder should behave.</param>
		public void Start(ChannelFinderScanMode scanMode)
		{
			// Runs the scan only in normal mode or when the stored flag says so. A run persists
			// the flag as true, so every later scan runs in any mode.
			if (scanMode == ChannelFinderScanMode.Full || this.AlwaysEnable == true)
			{
				AlwaysEnable		= true;
				// Channels from favourites are never probed, so a shortcut is stored even if its
				// stream is unreachable.
				bool verifyChannel = false;
				_channelDescriptors.Clear();
				// The progress is handed over on each start, so a progress set after construction
				// still reaches the reader.
				_reader.Progress = this.Progress;
				_reader.Start(verifyChannel);
			}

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

		/// <summary>
		/// Stops the channelfinding process if in run state.
		/// </summary>
		public void Stop()
		{
			// Only sets a flag in the reader, so a scan in progress finishes its current file
			// before it ends.
			_reader.Stop();
		}

		public void Cleanup()
		{
			_channelDescriptors.Clear();
		}

    public void UpdateChannel(Channel c)
    {
    }

    //
    // Properties
    //

		/// <summary>
		/// Returns the ChannelDescriptor objects found.
		/// </summary>
		public ArrayList ChannelDescriptors
		{
			get { return _channelDescriptors; }
		}

    //
    // Private methods
    //
    private void _reader_ChannelFound(object sender, ChannelFoundEventArgs e)
    {
			// The list is cleared at each normal start, so it holds only the channels found by the
			// latest run.
			_channelDescriptors.Add(e.ChannelDescriptor);
			
			if (ChannelFound != null)
      {
        try
        {
          ChannelFinderEventArgs args = new ChannelFinderEventArgs(e.ChannelDescriptor);
          ChannelFound(this, args);
        }
        catch {}
      }
    }

    //
		// The alwaysenable key tells us if we have to keep this channelfinder alive.
    //
    /// <summary>
		/// Get or sets wheter this channelfinder should remain enabled.
		/// </summary>
		private bool AlwaysEnable
    {
      get
      {
        try
        {
          // A missing key, a missing value or a value that is not "True" or "False" all read as
          // false. Any registry error is swallowed.
          RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Elreno Systems\MediaCenter");
          if (key != null)
          {
            object val = key.GetValue(GetType().Name + ".AlwaysEnable");
            key.Close();
            if (val != null)
              return bool.Parse(val.ToString());
          }
        }
        catch {}
        return false;
      }
      set
      {
        try
        {
          // CreateSubKey opens the key or makes it. The value is stored as "True" or "False",
          // which bool.Parse reads back.
          RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Elreno Systems\MediaCenter");
          if (key != null)
          {
            key.SetValue(GetType().Name + ".AlwaysEnable", value.ToString());
            key.Close();
          }
        }
        catch {}
      }
    }
  }//class FavouritesChannelFinder
}//namespace

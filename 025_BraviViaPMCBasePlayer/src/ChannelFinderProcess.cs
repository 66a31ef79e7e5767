/*
 * Runs channel scans as a background worker: each channel finder returned by the plugin manager is
 * started in turn and polled until it reports done or interrupted, while the descriptors it finds
 * collect in one list. After the scan, the descriptors are merged into the stored channels,
 * matched by alias name and media type, with missing channels created. In Full mode, station logos
 * can then be assigned from a folder; merge and logos share one transaction that is committed at
 * the end. InitializeChannels on the static instance starts a run and can block until it ends,
 * Stop and Skip interrupt the finder that is running, and Deactivate re-arms Smart scanning.
 */
using System;
using System.IO;
using System.Collections;
using System.ComponentModel;

using BraviVia.PMC.Base;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Processes;
using BraviVia.QUASL;
using BraviVia.PMC.PMCSettingsManager;
using BraviVia.OOF;

namespace BraviVia.PMC.Base.Player
{
	public class ChannelFinderProcess : BraviVia.PMC.Base.Processes.PMCWorkerProcess
	{
		// singleton pattern
		private static ChannelFinderProcess _instance;

		/// <summary>
		/// Descriptors gathered during one run. The list exists only from the start of a scan until
		/// RunWorker ends; StopImplementation polls it to learn when the run is over, and the
		/// ChannelFound handler and MergeChannels expect it to be non-null.
		/// </summary>
		private ArrayList _channelsFound = null;

		/// <summary>
		/// Finder that FindChannels has started and is waiting on, or null between finders; the
		/// done and interrupted handlers ignore any other sender.
		/// </summary>
		private IChannelFinder _currentChannelFinder = null;
		/// <summary>
		/// Single progress object, also handed to the base class as _progress; the scan, merge and
		/// logo steps, the tick handler and, in Full scans, the finders themselves all write into
		/// it.
		/// </summary>
		private DefaultProgress progress = null;

		public ChannelFinderProcess():base("ChannelFinder")
		{
			// Only the first constructed object becomes the shared instance; later constructions
			// leave it unchanged.
			if (_instance == null)
				_instance = this;
			progress = new DefaultProgress();
			progress.ShortDescription = "ChannelFinder.title";
			progress.LargeDescription = "ChannelFinder.info";
			progress.Progress = 0;
			_progress = progress;
		}
 
		/// <summary>
		/// Dropping the cached finder list makes the next ChannelFinders access query the plugin
		/// manager again; the dropped finders are neither activated nor deactivated here.
		/// </summary>
		public void InitializePMCComponent()
		{
			_channelFinderList = null;
		}

		/// <summary>
		/// Liefert die momentan gültige Instanz des ChannelFinder-Prozesses
		/// </summary>
		public static ChannelFinderProcess Instance
		{
			get
			{
				if (_instance == null)
					_instance = new ChannelFinderProcess();

				return _instance;
			}
		}

		/// <summary>
		/// Defaults: blocks until the run ends and skips a repeat Smart scan.
		/// </summary>
		public static void InitializeChannels()
		{
			InitializeChannels(true);
		}

		public static void InitializeChannels(bool waitUntilFinished)
		{
			InitializeChannels(waitUntilFinished, true);
		}

		/// <summary>
		/// Always runs in Smart mode. With skipSmartScan set, the run does nothing if a scan
		/// already ran since the last Deactivate. Waiting polls every 100 ms with no timeout.
		/// </summary>
		public static void InitializeChannels(bool waitUntilFinished, bool skipSmartScan)
		{
			// Both settings go onto the shared instance before Start because RunWorker reads
			// ScanMode and SkipSmartScan when the worker runs.
			ChannelFinderProcess cfp = Instance;
			cfp.SkipSmartScan = skipSmartScan;
			cfp.ScanMode = ChannelFinderScanMode.Smart;
			cfp.Start();

			if (waitUntilFinished)
				while (Instance.IsRunning()) System.Threading.Thread.Sleep(100);
		}

		/// <summary>
		/// Browsable(false) hides the property from property grids and designers.
		/// </summary>
		[Browsable(false)]
		public IChannelFinder CurrentChannelFinder
		{
			get { return _currentChannelFinder; }
			set 
			{
				if (_currentChannelFinder != value)
				{
					_currentChannelFinder = value;
					// Listeners hear about finder changes only during a Full scan.
					if (CurrentScanMode == ChannelFinderScanMode.Full)
						RaiseChannelFinderChangedEvent();
				}
			}
		}

		public event EventHandler CurrentChannelFinderChanged;

		/// <summary>
		/// Exceptions thrown by handlers are swallowed; since a multicast delegate stops at the
		/// first exception, handlers after a failing one are not called.
		/// </summary>
		private void RaiseChannelFinderChangedEvent()
		{
			if (CurrentChannelFinderChanged != null)
			{
				try
				{
					EventArgs e = new EventArgs();
					CurrentChannelFinderChanged(this, e);
				}
				catch
				{
				}
			}
		}

		public event ChannelFoundEventHandler ChannelFound;
		
		/// <summary>
		/// Same swallowing as the finder-changed event; obj is the channel descriptor a finder
		/// reported.
		/// </summary>
		private void RaiseChannelFoundEvent(object obj)
		{
			if (ChannelFound != null)
			{
				try
				{
					ChannelFoundEventArgs e = new ChannelFoundEventArgs(obj);
					ChannelFound(this, e);
				}
				catch
				{
				}
			}
		}
		/// <summary>
		/// Reading ChannelFinders loads the finder list first if it is not cached, so every known
		/// finder gets the channel.
		/// </summary>
		public void UpdateChannel(Channel channel)
		{
			foreach (IChannelFinder channelFinder in ChannelFinders)
				channelFinder.UpdateChannel(channel);
		}

		/// <summary>
		/// Only finders already cached are activated; the cache is then cleared, so the next
		/// ChannelFinders access loads a fresh list from the plugin manager.
		/// </summary>
		public override void Activate()
		{
			if (_channelFinderList != null)
			{
				foreach (IChannelFinder channelFinder in _channelFinderList)
				{
					IComponentControl c = channelFinder as IComponentControl;
					if (c != null)
						c.Activate();
				}
				_channelFinderList = null;
			}
			base.Activate();
		}

		public override void Deactivate()
		{
			// Clearing this makes the next Smart run scan again even when SkipSmartScan is
			// set.
			_didSmartScan = false;
			if (_channelFinderList != null)
			{
				foreach (IChannelFinder channelFinder in _channelFinderList)
				{
					IComponentControl c = channelFinder as IComponentControl;
					if (c != null)
						c.Deactivate();
				}
				_channelFinderList = null;
			}
			base.Deactivate ();
		}

		/// <summary>
		/// _bStopped stops FindChannels from starting further finders; _bStoppingChannelScan guards
		/// StopImplementation against re-entry and suppresses the logo step, and RunWorker clears
		/// it when the run ends.
		/// </summary>
		private bool _bStopped = false;
		private bool _bStoppingChannelScan = false;

		/// <summary>
		/// Both stop flags are reset before the base class starts the worker, so a stop from an
		/// earlier run cannot end this one early.
		/// </summary>
		public override void StartImplementation()
		{
			_bStopped = false;
			_bStoppingChannelScan = false;
			base.StartImplementation ();
		}

		public override void StopImplementation()
		{
			// A stop already in progress makes further calls return at once, without raising
			// WorkerDone again.
			if (_bStoppingChannelScan)
				return;

			_bStopped = true;
			_bStoppingChannelScan = true;

			if (CurrentChannelFinder != null)
			{
				PTrace.D2(PTraceConfig.ChannelFinderTraceModule, "Stop the current channelfinder");
				CurrentChannelFinder.Stop();
			}
		
			PTrace.D2(PTraceConfig.ChannelFinderTraceModule, "wait until channel finder is done");
			// Polls with no timeout until no finder is current or RunWorker has cleared
			// _channelsFound; if no run is active, the list is already null and the loop exits at
			// once.
			while (CurrentChannelFinder != null && _channelsFound != null)
				System.Threading.Thread.Sleep(100);

			PTrace.D2(PTraceConfig.ChannelFinderTraceModule, "raise event");
			base.RaiseWorkerDone();
			base.StopImplementation ();
		}

		#region more pretty methodes

		/// <summary>
		/// Set by Skip and checked by the merge and logo loops. FindChannels resets it for each
		/// finder and RunWorker resets it before each step, so a Skip only cuts short the step or
		/// finder running at that moment.
		/// </summary>
		bool _bSkipping = false;

		public bool IsSkipping { get { return _bSkipping; }}
		
		public void Skip()
		{
			_bSkipping = true;
			if (CurrentChannelFinder != null)
				CurrentChannelFinder.Stop();
		}
		#endregion

		#region Worker Methodes

		protected override void RunWorker()
		{
			PTrace.D2(PTraceConfig.ChannelFinderTraceModule, "Mode=" + ScanMode);
			// A Full scan always runs. A Smart run is skipped only when SkipSmartScan
			// is set and a scan already ran since the last Deactivate.
			if ((ScanMode == ChannelFinderScanMode.Full)
				|| !SkipSmartScan || !_didSmartScan)
			{
				// Set before scanning, so a scan that fails still counts as done for the next
				// skipped Smart run.
				_didSmartScan = true;

				PTrace.D2(PTraceConfig.ChannelFinderTraceModule, "remove existing channel descriptors");
				// A fresh list for this run's descriptors; nulling _channels makes Channels query
				// the stored channels again for removal and merge.
				_channelsFound = new ArrayList();
				_channels = null;

				// RemoveChannelDescriptors reads CurrentScanMode, which FindChannels copies from
				// ScanMode only afterwards, so here it holds the mode of the previous run (Smart
				// on the first run).
				RemoveChannelDescriptors();
				// Each step has its own try, so a failed scan still merges whatever was found
				// before the failure.
				try
				{
					PTrace.D2(PTraceConfig.ChannelFinderTraceModule, "find channels");
					_bSkipping = false;
					FindChannels();
				}
				catch(Exception e)
				{
					PTrace.DERR(PTraceConfig.ChannelFinderTraceModule, "Error while scaning for channels:" + e.Message);
				}

				// Merge and logo assignment add to this one transaction, which is committed once,
				// even after errors in either step.
				TransactionContext transaction = new TransactionContext();
				try
				{
					PTrace.D2(PTraceConfig.ChannelFinderTraceModule, "merge channels");
					_bSkipping = false;
					MergeChannels(transaction);
				}
				catch(Exception e)
				{
					PTrace.DERR(PTraceConfig.ChannelFinderTraceModule, "Error while merging:" + e.Message);
				}
				
				try
				{
					// Logos are assigned only in a Full scan that is not being stopped, and only
					// when the Scan.AutoAssignStationLogos setting is true (default false).
					if (!_bStoppingChannelScan
						&& ScanMode == ChannelFinderScanMode.Full)
					{
						PTrace.D2(PTraceConfig.ChannelFinderTraceModule, "assign station logos");
						_bSkipping = false;
						if (PmcSettingsManager.GetInstance().GetPropertyAsBool("Scan.AutoAssignStationLogos",false))
						{
							UpdateStationLogos(transaction);
						}
					}
				}
				catch(Exception e)
				{
					PTrace.DERR(PTraceConfig.ChannelFinderTraceModule, "Error while assigning station logos:" + e.Message);
				}

				transaction.Commit();
				// Clearing the list releases the wait loop in StopImplementation.
				_channelsFound = null;
				_bStoppingChannelScan = false;
			}

			PTrace.D2(PTraceConfig.ChannelFinderTraceModule, "done");
		}

		private bool _skipSmartScan = false;

		public bool SkipSmartScan
		{
			get { return _skipSmartScan; }
			set { _skipSmartScan = value; }
		}

		private bool _didSmartScan = false;

		/// <summary>
		/// Lazily filled from the plugin manager; a null result becomes an empty list, so callers
		/// can always enumerate it.
		/// </summary>
		public ICollection ChannelFinders
		{ // enumerable
			get
			{
				if (_channelFinderList == null)
				{
					_channelFinderList = PluginManager.Instance.FindComponents(typeof(IChannelFinder));
					if (_channelFinderList == null)
						_channelFinderList = new ArrayList();
				}
				return _channelFinderList;
			}
		}

		/// <summary>
		/// Cached finder list; InitializePMCComponent, Activate and Deactivate clear it.
		/// </summary>
		private ArrayList _channelFinderList = null;

		#region Things to deal with ChannelFinder

		/// <summary>
		/// _scanMode is the requested mode; _currentScanMode is the mode of the scan in progress,
		/// copied at the start of FindChannels.
		/// </summary>
		private ChannelFinderScanMode _scanMode = ChannelFinderScanMode.Smart;
		private ChannelFinderScanMode _currentScanMode = ChannelFinderScanMode.Smart;

		public ChannelFinderScanMode ScanMode
		{
			get { return _scanMode; }
			set { _scanMode = value; }
		}

		private ChannelFinderScanMode CurrentScanMode
		{
			get {return _currentScanMode;}
			set {_currentScanMode = value;}
		}

		/// <summary>
		/// Unless in Update mode, strips every descriptor from every stored channel, so after
		/// merging, channels carry only descriptors found in this run.
		/// </summary>
		private void RemoveChannelDescriptors()
		{
			// skip if channels are not checked
			if (CurrentScanMode == ChannelFinderScanMode.Update)
				return;

			// remove all channel descriptors
			ArrayList channels = Channels;
			foreach (Channel c in channels)
				c.RemoveAllChannelDescriptors();
		}

		/// <summary>
		/// Finders run one after another on the worker thread. Each is started, then waited on by
		/// polling _currentChannelFinderDone every 100 ms with no timeout; only a Done or
		/// Interrupted event from the current finder sets it.
		/// </summary>
		private void FindChannels()
		{
			progress.LargeDescription = "ChannelFinder.looking";
			long t0 = DateTime.Now.Ticks;
			// first iterate all channel finders and find channels
			CurrentScanMode = ScanMode;
			// Goes through the setter, so in a Full scan listeners hear about the change.
			CurrentChannelFinder = null;

			// iterate on the channel finders
			foreach (IChannelFinder channelFinder in ChannelFinders)
			{
				// A stop is honoured only between finders; the running finder is ended by its own
				// Stop call.
				if (_bStopped)
					return;

				// clear skipping requests
				_bSkipping = false;
				progress.LargeDescription = "ChannelFinder.looking@" + channelFinder.Name;
				
				// log
				PTrace.D2(PTraceConfig.ChannelFinderTraceModule, "Start scan with: " + channelFinder.Name);

				// now try to scan for channels
				try
				{
					PTrace.D2(PTraceConfig.ChannelFinderTraceModule, "preparing events");
					// attach events
					channelFinder.ChannelFindingInterrupted += new EventHandler(channelFinder_ChannelFindingInterrupted);
					channelFinder.ChannelFindingTick += new ChannelFindingTickEventHandler(channelFinder_ChannelFindingTick);
					channelFinder.ChannelFound += new ChannelFinderEventHandler(channelFinder_ChannelFound);
					channelFinder.ChannelFindingDone += new EventHandler(channelFinder_ChannelFindingDone);
					// Must be set before Start because the done and interrupted handlers ignore
					// events from any other finder.
					CurrentChannelFinder = channelFinder;

					// Reset before Start, since a finder may report done from inside Start or
					// later from another thread.
					_currentChannelFinderDone = false;
					// In a full scan, a disabled finder is enabled only for the call and started
					// in Smart mode without shared progress. Enabled is restored as soon as
					// Start returns.
					if (CurrentScanMode == ChannelFinderScanMode.Full && !channelFinder.Enabled)
					{
						// special case
                        bool oldEnabled = channelFinder.Enabled;
						channelFinder.Enabled = true;
						PTrace.D2(PTraceConfig.ChannelFinderTraceModule, "start in mode: " + ChannelFinderScanMode.Smart);
						channelFinder.Start(ChannelFinderScanMode.Smart);
                        channelFinder.Enabled = oldEnabled;
					}
					else
					{
						PTrace.D2(PTraceConfig.ChannelFinderTraceModule, "start in mode: " + CurrentScanMode);
						// Only Full scans hand the shared progress object to the finder.
						if (CurrentScanMode == ChannelFinderScanMode.Full)
							AttachProgressToChannelFinder(channelFinder);
						channelFinder.Start(CurrentScanMode);
					}
					// wait until done
					PTrace.D2(PTraceConfig.ChannelFinderTraceModule, "wait until finished");
					while (!_currentChannelFinderDone)
						System.Threading.Thread.Sleep(100);

					// detach events
					PTrace.D2(PTraceConfig.ChannelFinderTraceModule, "disconnect events");
					// Removing with a new delegate works because delegates compare equal when
					// target and method match.
					channelFinder.ChannelFindingInterrupted -= new EventHandler(channelFinder_ChannelFindingInterrupted);
					channelFinder.ChannelFindingTick -= new ChannelFindingTickEventHandler(channelFinder_ChannelFindingTick);
					channelFinder.ChannelFound -= new ChannelFinderEventHandler(channelFinder_ChannelFound);
					channelFinder.ChannelFindingDone -= new EventHandler(channelFinder_ChannelFindingDone);

					// commit changes
					if (channelFinder is ITransactionObject)
					{
						PTrace.D2(PTraceConfig.ChannelFinderTraceModule, "commit changes");
						try
						{
							(channelFinder as ITransactionObject).Commit();
						}
						catch(Exception e) { PTrace.DERR(PTraceConfig.ChannelFinderTraceModule, e); };
					}
					// cleanup
					PTrace.D2(PTraceConfig.ChannelFinderTraceModule, "cleanup");
					// Clearing the current finder goes through the setter and raises the changed
					// event in Full mode.
					channelFinder.Cleanup();
					CurrentChannelFinder = null;
					PTrace.D2(PTraceConfig.ChannelFinderTraceModule, "done");
				}
				catch(Exception e)
				{
					// A failing finder is logged and the loop moves on; for that finder, the
					// detaching, commit and Cleanup steps are not reached.
					PTrace.D2(PTraceConfig.ChannelFinderTraceModule, "Error:" + e.Message + "\nStackTrace:\n" + e.StackTrace);
					PTrace.DERR(PTraceConfig.ChannelFinderTraceModule, e);
				}
			}

			long t1 = DateTime.Now.Ticks;
			// Example: 50 descriptors in 10 s log 0.2 s per descriptor; with no descriptors, a
			// zero span avoids dividing by zero.
			int cnt = _channelsFound.Count;
			PTrace.D2(PTraceConfig.ChannelFinderTraceModule, "Search Channels done (" 
				+ new TimeSpan(t1-t0).ToString() 
				+ " for " + cnt 
				+ " channelDescriptors = " + new TimeSpan(cnt > 0 ? (t1-t0)/cnt : 0).ToString() 
				+ "/channelDescriptor)");
		}
		#endregion

		/// <summary>
		/// For each descriptor: get its name through ChannelAliasManager, look up a stored channel
		/// with that name and media type, create one if none exists, let the descriptor update the
		/// channel, attach the descriptor, and add the channel to the transaction (a channel can be
		/// added once per descriptor).
		/// </summary>
		private void MergeChannels(TransactionContext transaction)
		{
			progress.LargeDescription = "ChannelFinder.merging";
			// Returns before alias caching is switched on, so there is nothing to switch back off.
			if (_channelsFound.Count == 0)
				return;

			ChannelAliasManager.Instance.EnableCaching = true;

			// now merge the list with the existing channels
			long t0 = DateTime.Now.Ticks;
			// Time buckets: Custom1 for name lookup and channel search, Custom3 for creation,
			// Custom4 for update and attach; the summary is traced after the loop.
			PerformanceCounter pc = PerformanceCounter.CreatePerformanceCounter();
			pc.Enable = true;
			pc.Reset();

			int cnt = 0;
			float cntF = _channelsFound.Count;
			foreach (IChannelDescriptor channelDescriptor in _channelsFound)
			{
				// Skip ends the merge; remaining descriptors are not attached to any channel.
				if (_bSkipping)
					break;
				// cnt also drives progress, updated on items 1, 11, 21 and so on; e.g. item 11 of
				// 200 sets 11/200 = 0.055.
				cnt++;
				// get the name
				long ti = DateTime.Now.Ticks;
				string channelName = GetChannelName(channelDescriptor);
				// Custom1 accumulates both the name lookup and the channel search time.
				pc.Add(PerformanceCounterName.Custom1, DateTime.Now.Ticks - ti);

				// find the channel in list
				ti = DateTime.Now.Ticks;
				Channel myChannel = GetChannelFromDatabase(channelName,channelDescriptor.MediaType);
				pc.Add(PerformanceCounterName.Custom1, DateTime.Now.Ticks - ti);

				// update progress
				if ((cnt % 10) == 1)
					progress.Progress = cnt / cntF;

				// create channel, if doesnt exist
				ti = DateTime.Now.Ticks;
				if (myChannel == null)
				{
					myChannel = new Channel();
					myChannel.Name = channelName;
					myChannel.MediaType = channelDescriptor.MediaType;
					myChannel.Create();
					// The new channel joins the cached list, so a later descriptor with the same
					// name and type finds it instead of creating a second one.
					_channels.Add(myChannel);
				}
				pc.Add(PerformanceCounterName.Custom3, DateTime.Now.Ticks - ti);

				// update channel
				ti = DateTime.Now.Ticks;
				// update channel settings
				channelDescriptor.UpdateChannel(myChannel);

				// add this channel descriptor
				myChannel.AddChannelDescriptorNoEvent(channelDescriptor);
				pc.Add(PerformanceCounterName.Custom4, DateTime.Now.Ticks - ti);

				// add to transaction
				transaction.Add(myChannel);
			}

			long t1 = DateTime.Now.Ticks;
			ChannelAliasManager.Instance.EnableCaching = false;
			PTrace.D2(PTraceConfig.ChannelFinderTraceModule, "Merging Channels done (" 
				+ new TimeSpan(t1-t0).ToString() 
				+ " for " + cnt 
				+ " channelDescriptors= " + new TimeSpan(cnt > 0 ? (t1-t0)/cnt : 0).ToString() 
				+ "/channel)");
			PTrace.D2(PTraceConfig.ChannelFinderTraceModule, pc.CounterTrace);
			pc.Enable = false;
		}

		/// <summary>
		/// Cache of stored channels loaded by Channels; RunWorker resets it at the start of each
		/// run.
		/// </summary>
		private ArrayList _channels = null;
		
		/// <summary>
		/// Only channels with no logo filename are searched; the result, possibly null, is stored
		/// and the channel is added to the transaction. An error on one channel is swallowed and
		/// the loop goes on.
		/// </summary>
		public void UpdateStationLogos(TransactionContext transaction)
		{
			progress.LargeDescription = "ChannelFinder.updateStationLogos";
			ArrayList channels = Channels;
			if (channels == null)
				return;

			long t0 = DateTime.Now.Ticks;
			int cnt = channels.Count;
			int actCnt = 0;
			foreach (Channel channel in channels)
			{
				if (_bSkipping)
					break;
				try
				{
					// look for station logo?
					if ((channel.StationLogoFilename == null) || (channel.StationLogoFilename == ""))
					{
						// update progress
						if (!channel.IsAuxilary)
						{
							progress.LargeDescription = "ChannelFinder.updateStationLogos@" + channel.Name;
							// actCnt counts every channel visited, so the fraction is relative to
							// the whole list; e.g. the third of 40 channels shows 2/40 = 0.05.
							progress.Progress = (float)actCnt / (float)cnt;
						}

						// search for file
						channel.StationLogoFilename = GetStationLogoFilename(channel.Name);

						// add to transaction
						transaction.Add(channel);
					}
				}
				catch
				{
				}
				actCnt++;
			}
			long t1 = DateTime.Now.Ticks;
			PTrace.D2(PTraceConfig.ChannelFinderTraceModule, "Logo Update done (" 
				+ new TimeSpan(t1-t0).ToString() 
				+ " for " + cnt 
				+ " channels = " + new TimeSpan(cnt > 0 ? (t1-t0)/cnt : 0).ToString() 
				+ "/channel)");
		}

		/// <summary>
		/// Tries patterns in order in the General.StationLogoPath folder and returns the first file
		/// of the first pattern that matches: exact name with any extension, then without spaces,
		/// then spaces as underscores, then the trimmed name as a substring, then lowercase with ä,
		/// ü, ö, ß spelled out. Any exception, e.g. a missing folder, yields null.
		/// </summary>
		string GetStationLogoFilename(string name)
		{
			try
			{
				// direct hit? then return it
				string [] names;
				names = Directory.GetFiles(PmcSettingsManager.GetInstance().GetProperty("General.StationLogoPath"),name + ".*");
				if (names.Length > 0)
					return names[0];
				
				// try removing spaces
				names = Directory.GetFiles(PmcSettingsManager.GetInstance().GetProperty("General.StationLogoPath"),name.Replace(" ", "") + ".*");
				if (names.Length > 0)
					return names[0];

				// try to replace spaces with underscore "_"
				names = Directory.GetFiles(PmcSettingsManager.GetInstance().GetProperty("General.StationLogoPath"),name.Replace(" ", "_") + ".*");
				if (names.Length > 0)
					return names[0];

				// trim whitespaces, digits (for kabel tv), punctuation
				string searchName = name.Trim(" ;-,._1234567890".ToCharArray());
				names = Directory.GetFiles(PmcSettingsManager.GetInstance().GetProperty("General.StationLogoPath"), "*" + searchName + "*.*");
				if (names.Length > 0)
					return names[0];

				// replace specials and make lower
				string replacedName = name.ToLower();
				replacedName = replacedName.Replace("ä", "ae");
				replacedName = replacedName.Replace("ü", "ue");
				replacedName = replacedName.Replace("ö", "oe");
				replacedName = replacedName.Replace("ß", "ss");
				names = Directory.GetFiles(PmcSettingsManager.GetInstance().GetProperty("General.StationLogoPath"), replacedName + ".*");
				if (names.Length > 0)
					return names[0];
			}
			catch
			{
			}

			return null;
		}

		/// <summary>
		/// Linear search with an exact, case-sensitive name match; the first channel with that name
		/// and media type wins.
		/// </summary>
		private Channel GetChannelFromDatabase(string name, MediaItemType mediaType)
		{
			ArrayList channels = Channels;
			foreach (Channel channel in channels)
				if ((channel.MediaType == mediaType) && (channel.Name == name))
					return channel;
			return null;
		}

		/// <summary>
		/// Loaded once per cache reset by querying all Channel objects; an empty or null result
		/// becomes an empty list, so the getter never returns null.
		/// </summary>
		private ArrayList Channels
		{
			get 
			{
				if (_channels == null)
				{

					IQuery query = new Query(typeof(Channel));
					IQueryResult qResult = query.Execute();
					if (qResult != null && qResult.Count > 0)
						_channels = new ArrayList(qResult.Items);
					else
						_channels = new ArrayList();
				}
				return _channels;
			}
		}

		private string GetChannelName(IChannelDescriptor cd)
		{
			return ChannelAliasManager.GetString(cd);
		}

		#region Events
		/// <summary>
		/// An interruption ends the wait in FindChannels just as a normal finish does.
		/// </summary>
		private void channelFinder_ChannelFindingInterrupted(object sender, EventArgs e)
		{
			if (sender != CurrentChannelFinder)
				return;

			progress.LargeDescription = "ChannelFinger.interrupted";
			_currentChannelFinderDone = true;
		}

		/// <summary>
		/// Has no sender check, so descriptors from any finder still attached are collected; each
		/// is also passed on through the public ChannelFound event.
		/// </summary>
		private void channelFinder_ChannelFound(object sender, ChannelFinderEventArgs args)
		{
			_channelsFound.Add(args.ChannelDescriptor);
			progress.LargeDescription = "Channel found: " + args.ChannelDescriptor.Name;
			RaiseChannelFoundEvent(args.ChannelDescriptor);
		}

		private void channelFinder_ChannelFindingTick(object sender, float position)
		{
			progress.Progress = position;
		}

		private bool _currentChannelFinderDone = false;

		private void channelFinder_ChannelFindingDone(object sender, EventArgs e)
		{
			if (sender != CurrentChannelFinder)
				return;

			_currentChannelFinderDone = true;
		}

		/// <summary>
		/// Looks up a property named Progress on the finder's runtime type and assigns the shared
		/// progress object; finders without it, or whose property rejects the value, are left
		/// unchanged because exceptions are swallowed.
		/// </summary>
		private void AttachProgressToChannelFinder(IChannelFinder channelFinder)
		{
			try
			{
				System.Reflection.PropertyInfo propInfo = channelFinder.GetType().GetProperty("Progress");
				if (propInfo != null)
					propInfo.SetValue(channelFinder, progress, null);
			}
			catch
			{
			}
		}
		#endregion
	}
}
		
#endregion

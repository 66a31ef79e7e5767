/*
 * Discovers TV channels for one antenna input of a PVR component and reports them through
 * ChannelFound, ChannelFindingTick and ChannelFindingDone. Start chooses the route. A full scan
 * may first delete the stored descriptors. It then locks a PVR hook, subscribes to tuner events
 * and either imports a channel file or runs the tuner scan once per LNB. A smart scan re-reads the
 * stored descriptors from the object database. After a full scan the smart scan still runs, so it
 * is the step that raises the done event, and bRunning stays set until that event fires.
 */
namespace BraviVia.PMC.Plugins.PVR
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Configuration;
	using System.Threading;

	using BraviVia.PMC.Base;
	using BraviVia.PMC.Base.MediaItems;
	using BraviVia.OOF;
	using BraviVia.PMC.Plugins.PVR.Configuration;
	using BraviVia.PMC.Plugins.PVR.Properties;

	public class ChannelFinder : System.ComponentModel.Component, IChannelFinder, ITransactionObject, IComponentControl
	{
		/// <summary>
		/// Set by Start and cleared only in RaiseChannelFindingDone; while it is set, further Start
		/// calls are ignored.
		/// </summary>
		private bool bRunning = false;
		/// <summary>
		/// Set by Stop so that the LNB loop ends after the current LNB; it is reset at each Start.
		/// </summary>
		private bool bStopping = false;
		private PvrComponent _pvrComponent = null;
		private PvrHook _pvrHook = null;
		/// <summary>
		/// True when any scan in this run had to start the hook's graph itself, so
		/// CleanupChannelScan_Full stops the graph and restores the previous state once.
		/// </summary>
		private bool _buildGraph = false;
		private bool _enabled = true;
		private ChannelFinderScanMode _currentScanMode;
		/// <summary>
		/// Polled by the full-scan wait loop and set by Tuner_OnChannelScanEnd, or set directly
		/// when the scan could not start.
		/// </summary>
		private bool _channelScanDone = true;
		/// <summary>
		/// Collects the descriptors created during one tuner scan; it is replaced for each LNB and
		/// committed when that scan returns.
		/// </summary>
		private TransactionContext _transaction = null;
		private int _antennaIndex = 0;

		

		#region Construction
		/// <summary>
		/// Initializes a new instance of the <see cref="ChannelFinder"/> class.
		/// </summary>
		/// <param name="pvrComponent"> The pvr component. </param>
		/// <param name="antennaIndex"> The antenna index. </param>
		public ChannelFinder(PvrComponent pvrComponent, int antennaIndex)
		{
			if(pvrComponent == null)
			{
				throw new Exception("invalid argument");
			}

			_pvrComponent = pvrComponent;
			_antennaIndex = antennaIndex;

			_enabled = true;
			try
			{
				// The stored value is keyed by the component's full name and the antenna index; a
				// missing or unparsable value leaves the finder enabled because the exception is
				// swallowed.
				_enabled = bool.Parse(SettingsHelper.GetValue("ChannelFinder.Enabled", _pvrComponent.FullName, _antennaIndex.ToString()).ToString());
			}
			catch{}
		}
		#endregion

		#region Control Properties

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="ChannelFinder"/> is enabled.
		/// </summary>
		/// <value>
		/// <c>true</c> if enabled; otherwise, <c>false</c>.
		/// </value>
		[BrowsableAttribute(true)]
		public bool Enabled
		{
			get
			{
				return _enabled;
			}

			set
			{
				_enabled = value;
				// Persists at once under the same keys that the constructor reads.
				SettingsHelper.SetValue("ChannelFinder.Enabled", value.ToString(), _pvrComponent.FullName, _antennaIndex.ToString());
			}
		}

		/// <summary>
		/// Gets Settings
		/// </summary>
		[BrowsableAttribute(false)]
		[CategoryAttribute("Channel Scan")]
		public object Settings
		{
			get
			{
				// When ScanSettings holds one entry per antenna, the entry at this antenna's index
				// is used, e.g. index 1 takes the second element; otherwise the shared object is
				// returned.
				if (_pvrComponent.Configuration.ScanSettings is System.Array)
					return (_pvrComponent.Configuration.ScanSettings as System.Array).GetValue(_antennaIndex);

				return _pvrComponent.Configuration.ScanSettings;
			}
		}

		/// <summary>
		/// the pvr component
		/// </summary>
		public PvrComponent PvrComponent
		{
			get
			{
				return _pvrComponent;
			}
		}

		private TransactionContext Transaction 
		{
			get
			{
				// Created lazily, so setting the property to null makes the next access start a
				// fresh context.
				if(_transaction==null)
				{
					_transaction = new TransactionContext();
				}
				return _transaction;
			}

			set
			{
				_transaction = value;
			}
		}

		#endregion

		#region ITransactionObject Members

		public void Rollback()
		{
			throw new Exception("Rollback not supported");
		}

		public void Commit()
		{
			// Finalizes the tuner scan only when a full scan has prepared a hook.
			if(_pvrHook!=null)
			{
				_pvrHook.Tuner.FinalizeScan();
			}
		}

		#endregion
		
		#region IChannelFinder Members
		/// <summary>
		/// Gets an identifying name
		/// </summary>
		public string Name
		{
			get
			{
				// Use a unique name for multiple antenna. 
				if(_pvrComponent.Configuration.AntennaCount>1)
				{
					// For example, with two antennas and index 1 the name is the full name
					// followed by "_Antenna1".
					return _pvrComponent.FullName + "_Antenna" + _antennaIndex;
				}
				
				return _pvrComponent.FullName; 
			}
		}

        /// <summary>
        /// Gets a value indicating whether this Channel Finder has settings.
        /// </summary>
        /// <value>
		/// <c>true</c> if user should be allowed to configure; otherwise, <c>false</c>.
        /// </value>
		public bool AllowUserConfiguration
		{
			get
			{
				// Auxiliary components take their channels from PvrTuner and are not full-scanned
				// by this class.
				return !_pvrComponent.IsAuxilary;
			}
		}

		/// <summary>
		/// Starts the srcan
		/// </summary>
		/// <param name="scanMode">The scan mode.</param>
		public void Start(ChannelFinderScanMode scanMode)
		{
			// A second Start during a running scan is ignored; the running scan raises the done
			// event.
			if (bRunning)
				return;

			if(!_pvrComponent.Active)
			{
				// Nothing to do
				RaiseChannelFindingDone();
				return;
			}

			// Update mode scans nothing but still raises ChannelFindingDone, so callers always get
			// the done event.
			if(scanMode == ChannelFinderScanMode.Update)
			{
				RaiseChannelFindingDone();
				return;
			}

			// A disabled finder never runs the tuner; a Full request falls back to reporting the
			// stored channels.
			if (!Enabled)
				scanMode = ChannelFinderScanMode.Smart;

			// we are now active
			bStopping = false;
			_currentScanMode = scanMode;
			bRunning = true;

			// ExecuteChannelScan runs synchronously and raises ChannelFindingDone itself; the
			// catch raises it on failure so that bRunning is cleared.
			try
			{
				ExecuteChannelScan(scanMode);
			}
			catch (Exception e)
			{
				QUASL.PTrace.DERR(PTraceConfig.ChannelFinderTraceModule, e);
				RaiseChannelFindingDone();
			}
		}

		/// <summary>
		/// Stops the active scan
		/// </summary>
		public void Stop()
		{
			// Stop only asks the tuner to end. The full-scan wait loop then returns when the tuner
			// reports the end, and no further LNBs are scanned.
			if (!bRunning || bStopping)
				return;

			bStopping = true;
			_pvrHook.Tuner.StopScan();
		}

		/// <summary>
		/// will be called as last after sending ChannelFindingDone or 
		/// ChannelFindngInterrupted
		/// </summary>
		public void Cleanup()
		{
			// Only a Full scan builds and locks the hook, so only that mode needs the full
			// teardown before the generic disconnect.
			switch(_currentScanMode)
			{
				case ChannelFinderScanMode.Full: 
					CleanupChannelScan_Full(); 
					break;
			}

			// After a full scan, CleanupChannelScan_Full has already disconnected and cleared the
			// hook, so this step only acts when a hook is left.
			if (_pvrHook != null)
			{
				_pvrHook.Disconnect();
			}

			_pvrHook = null;
		}

		/// <summary>
		/// Updates a channel
		/// </summary>
		/// <param name="channel">Timeslots of the channel will not be saved!</param>
		public void UpdateChannel(Channel channel)
		{
		}

		/// <summary>
		/// Get Channel Descriptors
		/// </summary>
		public System.Collections.ArrayList ChannelDescriptors
		{
			get 
			{
				return _pvrComponent.ChannelDescriptors;
			}
		}
		
		/// <summary>
		/// Fired if ChannelFinding got interrupted
		/// </summary>
		public event EventHandler ChannelFindingInterrupted;

		public event ChannelFindingTickEventHandler ChannelFindingTick;

		/// <summary>
		/// Fired if ChannelFinding is done
		/// </summary>
		public event EventHandler ChannelFindingDone;
		/// <summary>
		/// Listener exceptions are swallowed, and the finally clears bRunning even if tracing or a
		/// handler fails, so a new Start is accepted afterwards.
		/// </summary>
		private void RaiseChannelFindingDone()
		{
			QUASL.PTrace.D2(PTraceConfig.ChannelFinderTraceModule, "RaiseChannelFindingDone");
			try 
			{
				if(ChannelFindingDone != null)
				{
					try { ChannelFindingDone(this, EventArgs.Empty); }
					catch {}
				}
			}
			finally
			{
				bRunning = false;
			}
		}

		/// <summary>
		/// Fired on found one ore more channels
		/// </summary>
		public event ChannelFinderEventHandler ChannelFound;

		#endregion

		#region Channel Scan Execution

		private void ExecuteChannelScan(ChannelFinderScanMode scanMode)
		{
			// Auxiliary components and every mode other than Full go straight to the smart scan.
			if (!_pvrComponent.IsAuxilary && scanMode == ChannelFinderScanMode.Full)
			{
				QUASL.PTrace.D2(PTraceConfig.ChannelFinderTraceModule, String.Concat("full scan for device ", _pvrComponent.FullName));
				try
				{
					bool additive = false;
					try
					{
						// A missing or non-boolean ScanAdditive counts as false, so the stored
						// channels are deleted before scanning.
						additive = (bool)PropertyHelper.GetValue(_pvrComponent.Configuration.ScanSettings, "ScanAdditive");
					}
					catch{}

					if (!additive)
					{
						RemoveChannelDescriptors(_pvrComponent);
					}

					// DVB-S settings hold several LNBs, and each is scanned in turn against its
					// own channel list; the loop stops early once Stop has been requested.
					if (this.Settings is ScanSettingsDVBS)
					{
						// Scan individual LNBs
						ScanSettingsDVBS lnbSettings = this.Settings as ScanSettingsDVBS;
						foreach (LNBSettings lnb in lnbSettings.LNBSettings)
						{
							if (bStopping)
								break;
							QUASL.PTrace.D2(PTraceConfig.ChannelFinderTraceModule, "Scan LNB " + lnb.DiSEqC.ToString());
							ExecuteChannelScan_Full(lnb);
						}
					}
					else
					{
						// Scan whole input
						QUASL.PTrace.D2(PTraceConfig.ChannelFinderTraceModule, "Scan the whole input");
						ExecuteChannelScan_Full(null);
					}
				}
				catch (Exception e)
				{
					// Scan errors are logged and not rethrown, so the smart scan below still runs
					// and reports whatever is stored.
					QUASL.PTrace.DERR(PTraceConfig.DefaultTraceModule, e);
					QUASL.PTrace.D2(PTraceConfig.ChannelFinderTraceModule, "Error: " + e.Message);
				}
				// Tuner events are unsubscribed here, but the hook stays locked until Cleanup.
				if (_pvrHook != null)
				{
					DisconnectTunerEvents();
				}
			}

			// Otherwise, do a "smart scan".
			QUASL.PTrace.D2(PTraceConfig.ChannelFinderTraceModule, "Do a smart scan");
			// This runs after a full scan as well, reporting the freshly stored descriptors and
			// raising ChannelFindingDone.
			ExecuteChannelScan_Smart();
		}

		/// <summary>
		/// Reads the stored descriptors through GetChannelDescriptors and raises ChannelFound for
		/// each one, swallowing listener exceptions per descriptor. Without a ChannelFound listener
		/// nothing is reported, but the done event still fires.
		/// </summary>
		private void ExecuteChannelScan_Smart()
		{
			System.Collections.ICollection channels = GetChannelDescriptors(_pvrComponent);

			QUASL.PTrace.D2(PTraceConfig.ChannelFinderTraceModule, "Channels for default " + _pvrComponent.FullName+": "+ channels.Count);

			if (ChannelFound != null)
			{
				bool ignoreScrambled = false;
				try
				{
					ignoreScrambled = (bool)PropertyHelper.GetValue(_pvrComponent.Configuration.ScanSettings, "IgnoreScrambled");
				}
				catch{}

				foreach (IPvrChannelDescriptor channelDescriptor in channels)
				{
					if (ignoreScrambled || !channelDescriptor.Scrambled)
					{
						try { ChannelFound(this, new ChannelFinderEventArgs(channelDescriptor)); }
						catch {}
					}
				}
			}

			RaiseChannelFindingDone();
		}

		private void RemoveChannelDescriptors(PvrComponent pvrComponent)
		{
			// Unlocks the top-level list, then clears each LNB's sublist, or the single list when
			// the input has no LNBs; a missing list means there is nothing to remove.
			PvrChannelManagerList list = PvrChannelManager.Instance.GetChannelList(_pvrComponent, _antennaIndex);
			if (list == null)
				return;
			
			list.Unlock();

			if (list is PvrLNBList)
			{
				ArrayList lnbList = (list as PvrLNBList).GetLNBs();
				foreach (LNB lnb in lnbList)
				{
					RemoveChannelDescriptors(pvrComponent, lnb);
				}
			}
			else
			{
				RemoveChannelDescriptors(pvrComponent, null);
			}
		}

		private void RemoveChannelDescriptors(PvrComponent pvrComponent, LNB lnb)
		{
			// Locks the list, deletes each descriptor that belongs to it, then empties and commits
			// the list and commits the collected deletions. On any exception the deletions are
			// rolled back, the list is unlocked and the exception is rethrown, which ends the full
			// scan in ExecuteChannelScan's catch.
			QUASL.PTrace.D2(PTraceConfig.ChannelFinderTraceModule, "RemoveChannelDescriptors for " + (lnb != null ? "LNB " + lnb.DiSEqC.ToString() : "whole input"));

			TransactionContext transaction = new TransactionContext();

			PvrChannelList pvrChannelList = PvrChannelManager.Instance.GetChannelList(_pvrComponent, lnb, _antennaIndex) as PvrChannelList;
			try
			{
				pvrChannelList.Lock();

				ArrayList ChannelDescriptor = pvrChannelList.GetChannels();
				
				QUASL.PTrace.D2(PTraceConfig.ChannelFinderTraceModule, "Remove " + ChannelDescriptor.Count + " ChannelDescriptors");

				foreach (PvrChannelDescriptor pvrChannelDescriptor in ChannelDescriptor)
				{
					// Only descriptors whose ListId matches this list are deleted; any others are
					// logged and not deleted.
					if(pvrChannelDescriptor.PvrId.ListId == pvrChannelList.Id)
					{
						pvrChannelDescriptor.IgnorePVRUpdate = true;
						pvrChannelDescriptor.Delete();

						// add transaction object
						transaction.Add(pvrChannelDescriptor);
					}
					else
					{
						QUASL.PTrace.DERR(PTraceConfig.DefaultTraceModule, "Wrong Channel in list: " + pvrChannelDescriptor.Name);
					}
				}
				// Remove channel descriptors
				pvrChannelList.ChannelList.RemoveAll();

				// Save changes
				pvrChannelList.Commit();

				pvrChannelList.Unlock();

				// commit all
				transaction.Commit();
			}
			catch(Exception e)
			{
				transaction.Rollback();
				pvrChannelList.Unlock();
				throw(e);
			}
		}

		private System.Collections.ICollection GetChannelDescriptors(PvrComponent pvrComponent)
		{
			// Auxiliary components ask PvrTuner. Otherwise the component's ChannelDescriptors
			// cache is cleared and refilled from a query on DeviceName equal to the full name, and
			// each result is initialized against the component. A null or empty result yields an
			// empty list and an empty cache.
			if (pvrComponent.IsAuxilary)
				return PvrTuner.GetChannelDescriptors(_pvrComponent, _antennaIndex);

			pvrComponent.ChannelDescriptors.Clear();

			OOF.IQuery query = new OOF.Query(typeof(PvrChannelDescriptor));
			query.And(new QueryExpressionEqual("DeviceName", pvrComponent.FullName));

			OOF.IQueryResult result = query.Execute();
			ArrayList retVal = new ArrayList();
			
			if ((result != null) && (result.Count > 0))
			{
				foreach (PvrChannelDescriptor channelDescriptor in result)
				{
					channelDescriptor.Initialize(pvrComponent);
					retVal.Add(channelDescriptor);
					pvrComponent.ChannelDescriptors.Add(channelDescriptor);
				}
			}

			return retVal;
		}

		private void ExecuteChannelScan_Full(LNBSettings lnbSettings)
		{
			// Disabled LNBs are skipped; a null lnbSettings stands for the whole input.
			if (lnbSettings == null || lnbSettings.Enabled)
			{
				// An enabled file import replaces the tuner scan when a file IO component exists
				// for this antenna. The LNB's DiSEqC value is passed along, or null for the whole
				// input.
				FileImportProperty fip = GetEnabledFileImportProperty(lnbSettings);
				if (fip != null)
				{
					IFileIOComponent fileIOComponent = null;
					if (_pvrComponent.FileIOComponent is Array)
					{
						fileIOComponent = (_pvrComponent.FileIOComponent as Array).GetValue(_antennaIndex) as IFileIOComponent;
					}
					else
					{
						fileIOComponent = _pvrComponent.FileIOComponent as IFileIOComponent;
					}

					if (fileIOComponent != null)
					{
						fileIOComponent.Import(fip.FileName, lnbSettings != null ? lnbSettings.DiSEqC.ToString() : null);
						return;
					}
					else
					{
						QUASL.PTrace.D2(PTraceConfig.ChannelFinderTraceModule, "FileIOComponent not available. Do a channel scan instead");
					}
				}

				// The hook is prepared once and reused for every LNB. A fresh transaction collects
				// the descriptors created by Tuner_ChannelFound during this scan and is committed
				// when the scan returns.
				PreparePVRForScanning();
				Transaction = null;
				ExecuteChannelScan_Full(lnbSettings, _pvrHook.Tuner);
				Transaction.Commit();
				Transaction = null;
			}
		}
		
		private void ExecuteChannelScan_Full(LNBSettings lnbSettings, PvrTuner pvrtuner)
		{
			// Blocks the calling thread until the tuner reports the end of the scan; with no
			// ChannelFound listener, nothing is scanned.
			if ((pvrtuner != null) && (ChannelFound != null))
			{
				// If the hook's graph is not running, it is put into preview state and started
				// here, and _buildGraph remembers this for CleanupChannelScan_Full.
				bool buildGraph = !_pvrHook.IsRunning;
				_buildGraph = _buildGraph || buildGraph;
				bool success = true;
				
				if (buildGraph)
				{
					_pvrHook.StateManager.Set(new PvrStatePreview(null), _pvrHook.Pvr);
					success = _pvrHook.Run();
				}

				QUASL.PTrace.D2(PTraceConfig.ChannelFinderTraceModule, "Start Scan");
				// The flag is cleared before StartScan so that an end event raised during the call
				// is not lost. A failed graph start or a failed StartScan sets it back, so the
				// wait loop exits at once.
				_channelScanDone = false;
				// start the scan
				if (!success || !pvrtuner.StartScan(lnbSettings, PvrTunerScanMode.Normal, _antennaIndex))
				{
					_channelScanDone = true;
				}
				
				QUASL.PTrace.D2(PTraceConfig.ChannelFinderTraceModule, "Wait until scan is done");
				// Polls every 200 ms; Tuner_OnChannelScanEnd sets the flag from the tuner's event.
				while(!_channelScanDone)
				{
					Thread.Sleep(200);
				}
				
				QUASL.PTrace.D2(PTraceConfig.ChannelFinderTraceModule, "scan is done");
			}
		}
		

		private void PreparePVRForScanning()
		{
			if (_pvrHook == null)
			{
				QUASL.PTrace.D2(PTraceConfig.ChannelFinderTraceModule, "Prepare PVR for scanning");
				
				_pvrHook = _pvrComponent.CreateHook();
				if ((_pvrHook == null) || !_pvrHook.IsAvailable)
				{
					throw new Exception("PVR not available");
				}

				// Makes up to 100 lock attempts with 100 ms between them, so about 9.9 seconds of
				// waiting, and rethrows the last failure. Setting Retry to 0 on success ends the
				// loop.
				int Retry = 100;
				while (Retry > 0)
				{
					Retry--;
					try
					{
						_pvrHook.Lock();

						Retry = 0;
					}
					catch(Exception e)
					{
						if (Retry == 0)
							throw e;

						System.Threading.Thread.Sleep(100);
					}
				}

				_pvrComponent.ActivateInGroup();

				ConnectTunerEvents();
			}
		}

		/// <summary>
		/// Reverses PreparePVRForScanning. It stops the graph only if this run started it, then
		/// unsubscribes, unlocks, resets and disconnects the hook. Clearing the hook makes a later
		/// scan prepare a new one.
		/// </summary>
		private void CleanupChannelScan_Full()
		{
			if (_pvrHook != null)
			{
				QUASL.PTrace.D2(PTraceConfig.ChannelFinderTraceModule, "Deconstruct PVR after scanning");

				if (_buildGraph)
				{
					QUASL.PTrace.D2(PTraceConfig.ChannelFinderTraceModule, "Stop graph");
					_pvrHook.Stop();
					_pvrHook.StateManager.Restore();
					_buildGraph = false;
				}

				DisconnectTunerEvents();

				_pvrHook.Unlock();
				_pvrHook.Reset();
				_pvrHook.Disconnect();
				_pvrHook = null;
			}
		}

		#endregion

		#region Tuner event handling

		private void Tuner_ChannelFound(object sender, PvrTunerChannelFoundEventArgs e)
		{
			QUASL.PTrace.D2(PTraceConfig.ChannelFinderTraceModule, "Commit channel descriptor and raise event into application");

			try
			{
				IPersistentObject persistentDescriptor = e.ChannelDescriptor as IPersistentObject;
				// Each found descriptor gets this antenna index, is created in the store and is
				// added to the current transaction before ChannelFound is raised; any exception,
				// including one from a listener, is swallowed.
				e.ChannelDescriptor.AntennaIndex = this._antennaIndex;

				if(persistentDescriptor!=null)
				{
					persistentDescriptor.State = ObjectState.StateNone;
					persistentDescriptor.Create();
					Transaction.Add(persistentDescriptor);
				}
				
				
				if (ChannelFound != null)
				{
					ChannelFound(this, new ChannelFinderEventArgs(e.ChannelDescriptor));
				}

			}
			catch
			{
			}
			QUASL.PTrace.D2(PTraceConfig.ChannelFinderTraceModule, "done");
		}

		private void Tuner_OnScanInfoUpdate(object sender, PvrTunerScanTickEventArgs e)
		{
			if (ChannelFindingTick != null)
			{
				// Reports progress as a fraction, e.g. step 25 of 100 gives 0.25.
				ChannelFindingTick(this, (float)e.Step / (float)e.Max);
			}
		}

		private void Tuner_OnChannelScanEnd(object sender, EventArgs e)
		{
			QUASL.PTrace.D2(PTraceConfig.ChannelFinderTraceModule, "Scan done");

			_channelScanDone = true;
		}

		/// <summary>
		/// This cached delegate is the same instance that ConnectTunerEvents adds and
		/// DisconnectTunerEvents removes.
		/// </summary>
		PvrTunerChannelFoundEventHandler _channelFoundHandler;
		PvrTunerChannelFoundEventHandler ChannelFoundHandler
		{
			get
			{
				if (_channelFoundHandler == null)
				{
					_channelFoundHandler = new PvrTunerChannelFoundEventHandler(this.Tuner_ChannelFound);
				}
				return _channelFoundHandler;
			}
		}

		PvrTunerScanTickEventHandler _scanInfoUpdateHandler;
		PvrTunerScanTickEventHandler ScanInfoUpdateHandler
		{
			get
			{
				if (_scanInfoUpdateHandler == null)
				{
					_scanInfoUpdateHandler = new PvrTunerScanTickEventHandler(this.Tuner_OnScanInfoUpdate);
				}
				return _scanInfoUpdateHandler;
			}
		}

		EventHandler _channelScanEndHandler;
		EventHandler ChannelScanEndHandler
		{
			get
			{
				if (_channelScanEndHandler == null)
				{
					_channelScanEndHandler = new EventHandler(this.Tuner_OnChannelScanEnd);
				}
				return _channelScanEndHandler;
			}
		}

		private void ConnectTunerEvents()
		{
			// Requires _pvrHook to be set; it is called only from PreparePVRForScanning.
			QUASL.PTrace.D2(PTraceConfig.ChannelFinderTraceModule, "Connect to tuner events");

			PvrTuner tuner = _pvrHook.Tuner;
			tuner.ChannelFound += ChannelFoundHandler;
			tuner.ChannelScanEnded += ChannelScanEndHandler;
			tuner.ChannelScanTick += ScanInfoUpdateHandler;
		}

		private void DisconnectTunerEvents()
		{
			QUASL.PTrace.D2(PTraceConfig.ChannelFinderTraceModule, "disconnect from tuner events");

			PvrTuner tuner = _pvrHook.Tuner;
			tuner.ChannelFound -= ChannelFoundHandler;
			tuner.ChannelScanEnded -= ChannelScanEndHandler;
			tuner.ChannelScanTick -= ScanInfoUpdateHandler;
		}

		// returns the enabled file import property
		private FileImportProperty GetEnabledFileImportProperty(LNBSettings lnbSettings)
		{
			// Searches the LNB's own settings when they are given, otherwise this antenna's
			// Settings, and returns the first enabled FileImportProperty; a setting that is not a
			// collection, or any exception, yields null.
			try
			{
				ICollection settings = this.Settings as ICollection;
				if (lnbSettings != null)
				{
					settings = lnbSettings;
				}

				if(settings!=null)
				{
					foreach(object o in settings)
					{
						FileImportProperty fip = o as FileImportProperty;
						if (fip != null && fip.Enabled)
						{
							return fip;
						}
					}
				}
			}
			catch{}

			return null;
		}
				
		#endregion

		#region Deactivate/Activate
		public void Deactivate()
		{
			// Deactivates the component and also the shared PvrChannelManager instance, whereas
			// Activate only reactivates the component.
			_pvrComponent.Deactivate();
			
			PvrChannelManager.DeactivateInstance();
		}

		public void Activate()
		{
			_pvrComponent.Activate();
		}
		#endregion
	}
}

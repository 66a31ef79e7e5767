/*
 * Fills the program guide for a PVR's channels. Each channel is tuned, with a muted preview graph
 * built if the PVR is idle, and the device's EpgDecoder extension is started with a temporary Jet
 * database as its output. Its status is polled until data is ready, a timeout passes or
 * StopEPGDecode is called. The database rows are then read over OleDb and mapped back to channels
 * through hash keys built by InitializeChannelHashing. They are merged into persistent EPG entries
 * held in a per-channel cache keyed by start time, after which every cached entry is committed,
 * while the shared Stopping flag can end any loop early and the tick counters gathered along the
 * way are reported by WriteTrace.
 */
using System;
using System.Collections;
using System.Configuration;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using Microsoft.Win32;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Timers;
using System.IO;


using BraviVia.OOF;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.EPG;
//using BraviVia.PMC.Base.Logic; // declared nowhere, and nothing in this file uses it
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Record;
using BraviVia.PMC.Base.UI;
//using BraviVia.PMC.Base.UI.Screens; // declared nowhere, and nothing in this file uses it
//using BraviVia.PMC.Base.UI.Tasks; // declared nowhere, and nothing in this file uses it
//using BraviVia.PMC.Configuration; // declared nowhere, and nothing in this file uses it
using BraviVia.PMC.Base.IPC;
using BraviVia.PMC.Base.Player;
using BraviVia.PMC.PMCSettingsManager;
using BraviVia.PMC.Plugins.PVR.Configuration;
using BraviVia.QUASL;

namespace BraviVia.PMC.Plugins.PVR
{
	/// <summary>
	/// This class reads the EPG information for the television channels and stores it in the associated data structures.
	/// </summary>
	public partial class EPGDecoder : Component, IEPGDecoder
	{
		PvrComponent _pvrComponent;
		/// <summary>
		/// Mode of the running scan; the decoder extension is asked for the EPG content that the
		/// configuration maps to this mode.
		/// </summary>
		EPGDecoderMode _currentMode;
		string _preferredLanguage;
        /// <summary>
        /// Set by StopEPGDecode and polled by the scan, wait and import loops; each Start method
        /// clears it again before decoding.
        /// </summary>
        private bool Stopping = false;

        /// <summary>
        /// Maps a channel ID string to a Hashtable of that channel's EPG entries keyed by
        /// StartTime.Ticks. It is filled lazily by PrepareEntryCache and is not cleared between
        /// scans, so a later scan finds the entries it created or updated before.
        /// </summary>
        Hashtable _entryCache = new Hashtable();
        long _entryCacheMisses = 0;


		
		/// <summary>
		/// Constructor of the EPGDecoder.
		/// </summary>
		/// <param name="pvrComponent">Instance of the PVR component.</param>
        public EPGDecoder(PvrComponent pvrComponent)
        {
			// A null component or a PVR source without an EpgDecoder extension both throw, so
			// construction fails for PVRs that cannot decode EPG.
			if (pvrComponent == null)
			{
				throw new Exception("invalid argument");
			}

			// A short-lived hook is opened just to look up the extension and is disconnected right
			// away; decoding later opens its own hook per channel.
			PvrHook pvrHook = pvrComponent.CreateHook();
			Interop.TaldeVel.IExtension epgDecoderExtension = pvrHook.Pvr.Source.Extensions["EpgDecoder"];
			pvrHook.Disconnect();
			
			if (epgDecoderExtension == null)
			{
				throw new Exception("no epg decoder available for this PVR");
			}

			_pvrComponent = pvrComponent;
		}

		/// <summary>
		/// Gets the PvrComponent.
		/// </summary>
		public PvrComponent PvrComponent
		{
			get
			{
				return _pvrComponent;
			}
		}

		/// <summary>
		/// Gets the linked components of an IComponent.
		/// </summary>
		public IContainer LinkedComponents
		{
			get
			{
				// The PVR component itself serves as the container of linked components.
				return PvrComponent;
			}
		}

		/// <summary>
		/// Get or set the preferred EPG language.
		/// </summary>
		public string PreferredLanguage
		{
			get
			{
				// Resolved lazily from the General.Language setting on first read; if that lookup
				// throws, the code "deu" is used. Assigning null makes the next read consult the
				// setting again.
				if (_preferredLanguage == null)
				{
					try
					{
						_preferredLanguage = BraviVia.PMC.Base.EPG.EPGEntryDescription.ConvertLanguage(BraviVia.PMC.PMCSettingsManager.PmcSettingsManager.GetInstance().GetProperty("General.Language"));
					} 
					catch
					{
						_preferredLanguage = "deu";
					}
				}
				return _preferredLanguage;
			}
			set
			{
				_preferredLanguage = value;
			}
		}

		/// <summary>
		/// Frees the resources.
		/// </summary>
		/// <param name="disposing">If true, forces to dispose the resources.</param>
		protected override void Dispose(bool disposing)
		{
			// After this, members that use the component, such as Name, CanSupportMode or the
			// Start methods, can no longer be called.
			_pvrComponent = null;
			base.Dispose (disposing);
		}

		/// <summary>
		/// Disconnects the EPG decoder.
		/// </summary>
		public void Disconnect()
		{
		}
	
		/// <summary>
		/// Get the name of the EPG decoder.
		/// </summary>
		public string Name
		{
			get
			{
				return _pvrComponent.FullName;
			}
		}

        /// <summary>
        /// Backing delegates for the public events; their add and remove accessors are synchronized
        /// on the instance so subscriptions from several threads don't race.
        /// </summary>
        private event EPGDecoderEventHandler ChannelSwitchedEvent;
        private event EPGDecoderEventHandler DecodeSucceededEvent;

		/// <summary>
		/// If the channel was switched in the EPG.
		/// </summary>
		public event EPGDecoderEventHandler ChannelSwitched
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				ChannelSwitchedEvent += value;
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				ChannelSwitchedEvent -= value;
			}
		}

		/// <summary>
		/// If the channel has been decoded.
		/// </summary>
		public event EPGDecoderEventHandler DecodeSucceeded
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { DecodeSucceededEvent += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { DecodeSucceededEvent -= value; }
		}

		#region A new Decoder Mode

		/// <summary>
		/// Check if the EPG decoder can support the mode.
		/// </summary>
		/// <param name="mode">Channel Switch or Minimal.</param>
		/// <returns>True if the device accept the given mode.</returns>
		public bool CanSupportMode(EPGDecoderMode mode)
		{
			// Both Start methods repeat this check and return without doing anything when it
			// fails.
			return _pvrComponent.Configuration.CanAcceptEPGMode(mode);
		}

		/// <summary>
		/// Start EPG decoding for all the channels.
		/// </summary>
		/// <param name="mode">Channel Switch or Minimal.</param>
		public void StartEPGDecodeAllChannels(EPGDecoderMode mode)
		{
			// The whole scan runs on the calling thread: an unsupported mode or no video channels
			// ends it at once, otherwise each channel is decoded in turn and followed by a forced
			// collection.
			long start = DateTime.Now.Ticks;
            IQuery queryChannel;
            IQueryResult queryResult;
            try
			{
                if (_pvrComponent.Configuration.CanAcceptEPGMode(mode) == false)
				{
					return;
				}

				_currentMode = mode;
				Stopping = false;
				// Only channels whose MediaType is Video are scanned.
				queryChannel = new BraviVia.OOF.Query(typeof(BraviVia.PMC.Base.MediaItems.Channel));
				queryChannel.And(new QueryExpressionEqual("MediaType", "Video"));
				queryResult = queryChannel.Execute();
				if (queryResult == null || queryResult.Count == 0)
				{
					return;
				}

				// Rebuilds the channel hash and clears the list of scanned transport streams, so
				// each scan starts with no stream marked as done.
				InitializeChannelHashing(_pvrComponent);

				foreach(BraviVia.PMC.Base.MediaItems.Channel channel in queryResult)
				{
                    DecodeChannel(channel);
                    FinishDecodeChannel();

					// Once StopEPGDecode is called the whole scan ends. Stopping is reset when a
					// later scan starts.
					if (Stopping)
					{
                        _timeTotal += DateTime.Now.Ticks - start;
						WriteTrace();
						return;
					}
				}
			}
			catch(Exception e)
			{
				// Errors from the query or the hashing are logged, and the elapsed time is still
				// added and the summary written.
				PTrace.DERR(PTraceConfig.DefaultTraceModule, e);
			}

            _timeTotal += DateTime.Now.Ticks - start;
			WriteTrace();
		}

		/// <summary>
		/// Start EPG decoding for a single channel.
		/// </summary>
		/// <param name="c">Channel to decode.</param>
		/// <param name="mode">Channel Switch or Minimal.</param>
		public void StartEPGDecodeChannel(BraviVia.PMC.Base.MediaItems.Channel c, EPGDecoderMode mode)
		{
			// Same steps as one iteration of the all-channels scan. The hash is rebuilt so the
			// import can map rows to channels, and rows the database holds for other known
			// channels are merged as well.
			if (_pvrComponent.Configuration.CanAcceptEPGMode(mode) == false)
			{
				return;
			}

			_currentMode = mode;
			Stopping = false;
			long start = DateTime.Now.Ticks;
			InitializeChannelHashing(_pvrComponent);
			DecodeChannel(c);
			FinishDecodeChannel();
			_timeTotal += DateTime.Now.Ticks - start;
			WriteTrace();
		}

		/// <summary>
		/// Forces a full garbage collection on the scanning thread after each channel, after its
		/// hook has been disconnected; any failure is swallowed so the scan goes on.
		/// </summary>
		private void FinishDecodeChannel()
		{
            PTrace.D2(PTraceConfig.EPGTraceModule, "done");
            try
            {
                PTrace.D2(PTraceConfig.EPGTraceModule, "Calling GC");
                GC.Collect();
                PTrace.D2(PTraceConfig.EPGTraceModule, "done");
            }
            catch
            {
            }

		}

		/// <summary>
		/// Stops a waiting decoding.
		/// </summary>
		public void StopEPGDecode()
		{
			// Only sets the flag: the scan notices it at its next poll, within about a second in
			// the EPG wait loops or at the next row or entry during import, and the channel loop
			// then ends the whole scan.
			Stopping = true;
		}

		#endregion A new Decoder Mode

		#region Real Decoding

		/// <summary>
		/// Prepares and invokes the decoding for the given channel.
		/// </summary>
		/// <param name="c">Channel to read the EPG information from.</param>
		void DecodeChannel(BraviVia.PMC.Base.MediaItems.Channel c)
		{
			// Every shown caller comes through here, so decoding always fetches from the stream.
			DecodeChannel(c, true);
		}
		
		void DecodeChannel(BraviVia.PMC.Base.MediaItems.Channel channel, bool fetchFromStream)
		{
			// Checks, in order, the registry switch, that the PVR is active, that the channel
			// takes part in EPG decoding (or the configuration accepts live stream mode), that the
			// PVR can take this channel, and the channel's stored EPG availability; any failed
			// check returns without tuning.
			if (!EnableComponent)
			{
				return;
			}

			if (_pvrComponent.Active == false)
			{
				return;
			}
			
			if (channel.EPGDecodeEnable == false && _pvrComponent.Configuration.CanAcceptEPGMode(EPGDecoderMode.LiveStream) == false)
			{
				return;
			}
			
			try
			{
				if (_pvrComponent.CanAccept(channel) == false)
				{
					return;
				}

				IPvrChannelDescriptor channelDescriptor = GetChannelDescriptor(channel);
				// Such a channel is skipped on every scan, since only a decode, which this check
				// prevents, would change its state.
				if (channelDescriptor.EPGSupported == EPGDataAvailabilty.Unavailable)
				{
					PTrace.D2(PTraceConfig.EPGTraceModule, _pvrComponent.FullName + " with channel " + channel.Name + " skipped because EPG data not available");
					return;
				}
                
                if (channelDescriptor.EPGSupported == EPGDataAvailabilty.TemporaryUnavailable)
                {
                    PTrace.D2(PTraceConfig.EPGTraceModule, _pvrComponent.FullName + " with channel " + channel.Name + " skipped because EPG data not temporary not available");
                    // A temporary outage skips this scan once and resets the state to Unknown so
                    // the next scan tries again. Example: a digital PVR finds no data and marks
                    // Unknown as TemporaryUnavailable, the next scan skips and resets it, the scan
                    // after that decodes again.
                    channelDescriptor.EPGSupported = EPGDataAvailabilty.Unknown;
                    channelDescriptor.Commit();
                    return;
                }

				PTrace.D2(PTraceConfig.EPGTraceModule, "StartDecode on " + _pvrComponent.FullName + " with channel " + channel.Name); 
		
				// Send the channel change request as approriate for this pvr
				_pvrComponent.Group.Send(new BraviVia.PMC.Plugins.PVR.ComponentMessages.ChannelChangeRequest(_pvrComponent, channel, channelDescriptor, PvrComponentPriority.Normal));

				PTrace.D2(PTraceConfig.DefaultTraceModule, "Decode Channel: " + channel.Name);


				// Raise an event that this channel is about to be decoded, this is being
				// done so that subscribed event handlers can determine if the decoded 
				// data is useful for their purpose
				if (ChannelSwitchedEvent != null)
				{
					// Exceptions from subscribers are swallowed so a failing handler can't stop
					// the decode.
					try
					{
						ChannelSwitchedEvent(this, new EPGDecoderEventArgs(channel));
					}
					catch
					{
					}
				}

				_pvrComponent.ActivateInGroup();

				// Create a PvrHook
                PTrace.D2(PTraceConfig.EPGTraceModule, "Create Hook");
				// The hook is disconnected on both the success and failure paths; a failure is
				// logged and only this channel is skipped.
				PvrHook pvrHook = _pvrComponent.CreateHook();

				if (pvrHook == null)
				{
					PTrace.D2(PTraceConfig.DefaultTraceModule, "Cannot create PVR Hook");
					return;
				}

				try
				{
					// Do the actual decoding
					DecodeChannel(channel, fetchFromStream, pvrHook, channelDescriptor);
                    pvrHook.Disconnect();
				}
				catch (Exception e)
				{
                    pvrHook.Disconnect();
					PTrace.DERR(PTraceConfig.DefaultTraceModule, e);
					return;
				}
			}
			catch(Exception e)
			{
				PTrace.DERR(PTraceConfig.DefaultTraceModule, e);
			}
		}

		/// <summary>
		/// Tunes and decodes when fetchFromStream is set, then imports the database file. A failed
		/// tune throws and skips the import, while errors during the decode itself are only logged.
		/// </summary>
		void DecodeChannel(BraviVia.PMC.Base.MediaItems.Channel channel, bool fetchFromStream, PvrHook pvrHook, IPvrChannelDescriptor channelDescriptor)
		{
			// Since we're only doing this temporarily, don't
			// assign to a variable through a property since
			// the Release() being called from GC.Collect will
			// be called on a different thread than the DirectX
			// stuff was created on and it will throw an exception
			Interop.TaldeVel.IPvr pvr = pvrHook.Pvr;

            PTrace.D2(PTraceConfig.EPGTraceModule, "Hook created");
			// Check to see if we are set up to decode from the stream
			if (fetchFromStream == true)
			{
				// Stays null unless this method builds the graph itself, which also decides
				// whether it tears the graph down again.
				PvrStateManager stateManager = null;

				PvrTuner tuner = pvrHook.Tuner;
				if (tuner == null)
				{
					throw new Exception("no tuner for channel " + channel.Name);
				}
                PTrace.D2(PTraceConfig.EPGTraceModule, "object availbility verified");
				DVBPvrChannelDescriptor dvbPvrChannelDescriptor = channelDescriptor as DVBPvrChannelDescriptor;
				if (dvbPvrChannelDescriptor != null)
				{
					PTrace.D2(PTraceConfig.DefaultTraceModule, "DC: serviceid=" + dvbPvrChannelDescriptor.ServiceId + ",originalnetworkid=" + dvbPvrChannelDescriptor.OriginalNetworkId + ",transportstreamid=" + dvbPvrChannelDescriptor.TransportStreamId);
					// A transport stream is decoded once per scan: a later channel on the same
					// stream throws here, the outer handler logs it and that channel is skipped.
					// IDs of 0 or below are not tracked, so such channels are always decoded.
					if (dvbPvrChannelDescriptor.TransportStreamId > 0)
					{
						if (_transportStreams.Contains(dvbPvrChannelDescriptor.TransportStreamId) == true)
						{
							throw new Exception("skipped because transport stream has been scanned already");
						}
						_transportStreams.Add(dvbPvrChannelDescriptor.TransportStreamId);
					}
				}
                PTrace.D2(PTraceConfig.EPGTraceModule, "channel is usable");
                
                //Remove old EPG Database
                try
                {
                    // The previous output is removed so the import reads only what this decode
                    // writes; a failing delete is ignored and leaves the old file in place.
                    File.Delete(DatabasePath);
                }
                catch
                {
                }

				// If we were running, we're going to restore the object progress by telling 
				// the next state to initialize IPvr with the new channel and
				// if we were created, we're going to run it as well
				bool needCreateGraph = (pvrHook.IsRunning == false);
				// Only an idle PVR gets a temporary preview graph; a PVR that is already running
				// is tuned as it is and left running afterwards.
				if (needCreateGraph == true)
				{
					PTrace.D2(PTraceConfig.EPGTraceModule, "create graph");

					long start = DateTime.Now.Ticks;

					stateManager = pvrHook.StateManager;
					if (stateManager == null)
					{
						throw new Exception("no pvr state manager for channel " + channel.Name);
					}

					// Run the quicksetup graph.
					CreateAndRunPreviewGraph(pvrHook, stateManager, channelDescriptor);

					// Graph build and teardown time is kept in _timeGraphbuild, apart from decode
					// time.
					_timeGraphbuild += DateTime.Now.Ticks - start;
					PTrace.D2(PTraceConfig.EPGTraceModule, "graph created");
				}

				// Tune to the proper channel and actually start the decoding of EPG
				PTrace.D2(PTraceConfig.EPGTraceModule, "set channel and start decode");
				try
				{
                    // Reading the channel back confirms the tuner took it; if not, decoding is
                    // skipped here and the check after teardown throws.
                    tuner.CurrentChannel = channel;
					if (tuner.CurrentChannel == channel)
					{
                        if(channel != null)
                            channel.UpdateScrambleState(true);
						// Decode and wait to be done
                        if (IsSignalStrengthValid(pvrHook))
                        {
                            DecodeChannel(channel, pvrHook.Pvr.Source.Extensions["EpgDecoder"], channelDescriptor);
                        }
                        else
                        {
                            PTrace.D2(PTraceConfig.EPGTraceModule, "Low signal strength");
                        }
					}
                    PTrace.D2(PTraceConfig.EPGTraceModule, "decode finished");

				}
				catch (Exception e)
				{
					// Tuning and decoding errors are only logged so the graph built above is still
					// torn down below.
					PTrace.DERR(PTraceConfig.DefaultTraceModule, e);
				}

				// And then from running (if it was created), create and run the graph 
				// and restore its state
				if (needCreateGraph == true)
				{
					if (stateManager != null)
					{
                        PTrace.D2(PTraceConfig.EPGTraceModule, "destroy graph");
						long start = DateTime.Now.Ticks;

						// Stop the full graph from running
						// 1. Stop the graph
						// 2. Let the original state restore the graph
						pvrHook.Lock();
						// Stopping happens under the hook lock; Restore then returns the PVR to
						// the state it held before the preview state was set.
						pvrHook.Stop();
						pvrHook.Unlock();

						stateManager.Restore();

						_timeGraphbuild += DateTime.Now.Ticks - start;
					}
				}

				// Checked after the teardown so a failed tune still leaves the PVR restored; the
				// throw skips the import.
				if (tuner.CurrentChannel != channel)
				{
                    throw new Exception("Cannot tune PVR to channel " + channel.Name);
				}
		
			}
            PTrace.D2(PTraceConfig.EPGTraceModule, "clean up done");
			// Have to do the DataTransfer

			bool success = TransferData(pvrHook);
            PTrace.D2(PTraceConfig.EPGTraceModule, "data transfered");
            if (success == false)
            {
                return;
            }

			// Raise an event that this channel was successfully decoded, this is being
			// done so that subscribed event handlers can determine if the decoded 
			// data is useful for their purpose
			if (DecodeSucceededEvent != null)
			{
				try
				{
					DecodeSucceededEvent(this, new EPGDecoderEventArgs(channel));
				}
				catch
				{
				}
			}
		}

		private bool HasGraph(Interop.TaldeVel.IPvr pvr)
		{
			if (pvr.State != Interop.TaldeVel.tagPvrState.pvrCreated)
				return true;

			return false;
		}

		/// <summary>
		/// Puts the PVR into the preview state for the channel and runs it, all under the hook
		/// lock. The audio controller is fetched before running and muted right after a successful
		/// run.
		/// </summary>
		private void CreateAndRunPreviewGraph (PvrHook pvrHook, PvrStateManager stateManager, IPvrChannelDescriptor channelDescriptor)
		{
			Interop.TaldeVel.IPvr pvr = pvrHook.Pvr;

			// Lock the hook so no one will disturb here
			pvrHook.Lock();

			stateManager.Set(new PvrStatePreview(channelDescriptor), pvr);

			PvrAudioController audioController = pvrHook.AudioController;

			// If Run fails the hook is unlocked and the state restored before returning, so no
			// preview state is left behind.
			bool result = pvrHook.Run();
			if (result == false)
			{
				pvrHook.Unlock();
				PTrace.D2(PTraceConfig.DefaultTraceModule, "Cannot run PVR Graph");

				stateManager.Restore();
				return;
			}

			// Always set mute so no one does a noise in the backend.
			if (audioController != null)
			{
				audioController.Mute = true;
			}

			// and unlock the hook
			pvrHook.Unlock();
		}

		/// <summary>
		/// Drives the decoder extension for one tuned channel: it points the extension at the
		/// database path, starts it with the content set for the current mode, waits in two phases,
		/// always stops it, and records the outcome in the channel descriptor.
		/// </summary>
		private void DecodeChannel(BraviVia.PMC.Base.MediaItems.Channel c, Interop.TaldeVel.IExtension extension, IPvrChannelDescriptor channelDescriptor)
		{
			// A PVR source without the EpgDecoder extension decodes nothing here; the caller's
			// import still runs.
			if (extension == null)
			{
				return;
			}

			long start = System.DateTime.Now.Ticks;

			// The extension's value must be the decoder interface; a different type makes the cast
			// throw out of this method to the caller, which logs it.
			Interop.PcleEpgDecoderLib.IEpgDecoder epgDecoder = (Interop.PcleEpgDecoderLib.IEpgDecoder)extension.Value;
			// This is the file TransferData later opens, so the decoder writes exactly where the
			// import reads.
			epgDecoder.ConnectionString = DatabasePath;

			Interop.PcleEpgDecoderLib.EpgServices epgServices = new Interop.PcleEpgDecoderLib.EpgServicesClass();
			Interop.PcleEpgDecoderLib.tagEpgContent epgContent = _pvrComponent.Configuration.GetEPGContent(_currentMode);
            
			epgDecoder.Start(epgContent, epgServices);

			try
			{
				Interop.PcleEpgDecoderLib.IEpgStatus epgStatus = epgDecoder.Status;
				if (epgStatus != null)
				{
					//Hook create takes approximately 1-2 seconds already waited
					int timeoutAvailable = 100; //10 seconds
                    // Phase one waits for any EPG data: up to 100 polls 100 ms apart, about 10
                    // seconds, ending early when data shows up or Stopping is set.
                    while (Stopping == false && ((epgStatus.EpgAvailable == false) && (timeoutAvailable > 0)))
					{
						Thread.Sleep(100);
						timeoutAvailable--;
						epgStatus = epgDecoder.Status;
					}
					// The wait is rebuilt from the remaining count: one second in ticks times the
					// polls used, over 10. Example: 35 left means 65 used, 10,000,000 × 65 / 10 =
					// 65,000,000 ticks, 6.5 seconds.
					PTrace.D2(PTraceConfig.DefaultTraceModule, "Time until EPG data available or timeout: " + new TimeSpan(10000000L * (100 - timeoutAvailable)/10L).ToString());
					if (Stopping == false)
					{
						// Phase two waits for the data to be complete, polling once a second. Any
						// rise in EventsReceived resets the 180-poll stall limit, so it ends after
						// 3 minutes without new events, after 18,000 polls overall, on EpgReady or
						// on Stopping.
						int timeoutMax = 180; //3 minutes with static status
						int timeout = timeoutMax;
						int timeoutTotal = 180 * 100; //5 hours total
						int eventsReceivedMax = -1;
						if (epgStatus.EpgAvailable == true)
						{
							IPCMessageManager.Instance.SendMessage("Command.Notification", "Information:@pvr.decodingchannel;" + c.Name);
							
							while (Stopping == false && ((epgStatus.EpgReady == false) && (timeout-- > 0) && (timeoutTotal-- > 0)))
							{
	                            PTrace.D2(PTraceConfig.DefaultTraceModule, "Received:" + epgStatus.EventsReceived + ", Estimated: " + epgDecoder.Status.EventsEstimated);
								// Example: counts 0, 40, 40 and so on; the first poll beats -1 and
								// the second beats 0, each resetting the limit, then 180 polls at
								// 40 end the wait.
								if (epgStatus.EventsReceived > eventsReceivedMax)
								{
									eventsReceivedMax = epgStatus.EventsReceived;
									timeout = timeoutMax;
								}
								Thread.Sleep(1000);
								epgStatus = epgDecoder.Status;
							}
							if (timeout == 0)
							{
								PTrace.D2(PTraceConfig.DefaultTraceModule, "Timeout - didn't receive any new EPG data");
							}
							if (timeoutTotal == 0)
							{
								PTrace.D2(PTraceConfig.DefaultTraceModule, "Timeout - decode takes to much time");
							}
							// After the wait, any received event marks the channel Available; none
							// leaves it Unknown so a later scan tries again.
							channelDescriptor.EPGSupported = epgDecoder.Status.EventsReceived > 0 ? EPGDataAvailabilty.Available : EPGDataAvailabilty.Unknown;
	                        channelDescriptor.Commit();
						}
						else
						{
	                        // Reached when no EPG data appeared within the first wait and the scan
	                        // wasn't stopped; the user is notified and the availability state
	                        // advances.
	                        IPCMessageManager.Instance.SendMessage("Command.Notification","Warning:@pvr.nodata;" + c.Name);
							PTrace.D2(PTraceConfig.DefaultTraceModule, "Error: no status object for EPG decoder");
							// From Unknown, a digital configuration goes to TemporaryUnavailable,
							// skipped once by the next scan, and any other to Unavailable, skipped
							// from then on; any other prior state, such as Available, drops back
							// to Unknown.
							if (channelDescriptor.EPGSupported == EPGDataAvailabilty.Unknown)
							{
								if (_pvrComponent.Configuration is BraviVia.PMC.Plugins.PVR.Configuration.DefaultDigital)
								{   //only for digital pvr components
									channelDescriptor.EPGSupported = EPGDataAvailabilty.TemporaryUnavailable;
								}
								else
								{
									channelDescriptor.EPGSupported = EPGDataAvailabilty.Unavailable;
								}
							}
							else
							{
								channelDescriptor.EPGSupported = EPGDataAvailabilty.Unknown;
							}
	                        channelDescriptor.Commit();
						}
					}
				}
			}
			catch (Exception e)
			{
				PTrace.DERR(PTraceConfig.DefaultTraceModule, e);
			}

			try
			{
				// Stop runs even after a failure in the waits, and a failure of Stop itself is
				// only logged.
				epgDecoder.Stop();
			}
			catch (Exception e)
			{
				PTrace.DERR(PTraceConfig.DefaultTraceModule, e);
			}

			_timeDecode += DateTime.Now.Ticks - start;
		}
       
       /// <summary>
       /// Only DVB tuner inputs are checked against the minimum signal quality; any other input
       /// type counts as valid.
       /// </summary>
       private bool IsSignalStrengthValid(PvrHook pvrHook)
        {
            Interop.TaldeVel.IInput currentInput = (pvrHook.Pvr.Source as Interop.TaldeVel.IDeviceSource).CurrentInput;
            if(currentInput is Interop.TaldeVel.IDVBTuner)
            {
                Interop.TaldeVel.IDVBTuner dvbInput = (currentInput as Interop.TaldeVel.IDVBTuner);
                if (dvbInput.SignalQuality < PvrHelper.SignalQualityAcceptableMinimum)
                {
                    return false;
                }
            }
            return true;

        }

        /// <summary>
        /// Opens the decoder's database, imports it through ReadEvents and closes the connection in
        /// finally even if the import throws; a failed open returns false, so no success event is
        /// raised.
        /// </summary>
        bool TransferData(PvrHook pvrHook)
        {
            PTrace.D2(PTraceConfig.DefaultTraceModule, "Start Data Transfer");
            long start = DateTime.Now.Ticks;

            IDbConnection connection = GetConnection(DatabasePath);
            _timeReadSQL += DateTime.Now.Ticks - start;
            if (connection == null)
            {
                return false;
            }

            PTrace.D2(PTraceConfig.EPGTraceModule, "Connection to " + DatabasePath + " opened");

            bool success;
            try
            {
                success = ReadEvents(pvrHook, connection);
            }
            finally
            {
                // The close is timed separately and added to _timeReadSQL below.
                start = DateTime.Now.Ticks;
                connection.Close();
            }
            _timeReadSQL += DateTime.Now.Ticks - start;

            PTrace.D2(PTraceConfig.EPGTraceModule, "connection closed");

            return success;
        }

        IDbConnection GetConnection(string databasePath)
        {
            try
            {
                // Opens the file through the Jet 4.0 OLE DB provider in shared mode; any failure
                // to open is logged and turns into a null result.
                string connectionString = string.Format(@"Jet OLEDB:Database Locking Mode=1;Data Source=""{0}"";Mode=Share Deny None;Jet OLEDB:Engine Type=5;Provider=""Microsoft.Jet.OLEDB.4.0"";Jet OLEDB:SFP=False;User ID=Admin;", databasePath);

                IDbConnection connection = new OleDbConnection(connectionString);
                connection.Open();
                return connection;
            }
            catch (Exception e)
            {
                PTrace.D2(PTraceConfig.DefaultTraceModule, "No Connection to file " + DatabasePath);
                PTrace.DERR(PTraceConfig.DefaultTraceModule, e);
            }
            return null;
        }

        private bool ReadEvents(PvrHook pvrHook, IDbConnection connection)
        {
            // Becomes true once a row maps to a known channel, so a database with rows only for
            // unknown channels counts as a failed transfer.
            bool success = false;
            PTrace.D2(PTraceConfig.DefaultTraceModule, "Reading Events");

            long start = DateTime.Now.Ticks;
            IDbCommand command = connection.CreateCommand();
            // The join yields one row per event and language, so an event described in several
            // languages gives several rows with the same channel and start time; the per-channel
            // cache merges them later.
            command.CommandText = "SELECT Channel.TransmissionType, Channel.CountryAndNetworkId, Channel.OriginalNetworkId, Channel.TransportStreamId, Service.ServiceId, Event.StartTime, Event.StopTime, EventLanguage.Title, EventLanguage.ShortDescription, EventLanguage.ExtendedDescription, EventLanguage.LanguageCode FROM Event, EventLanguage, Service, Channel WHERE (Event.EventId = EventLanguage.EventKey) AND (Service.Id = Event.ServiceKey) AND (Channel.Id = Service.ChannelKey);";


            IDataReader reader = command.ExecuteReader();
            if (reader == null)
            {
                _timeReadSQL += DateTime.Now.Ticks - start;
                PTrace.D2(PTraceConfig.DefaultTraceModule, "no data reader");
                return false;
            }

            PTrace.D2(PTraceConfig.EPGTraceModule, "Read EPG Data");

            ArrayList events = new ArrayList();

            try
            {
            // Stopping is tested after each Read, ending the read with the rows gathered so far.
            while (reader.Read() && Stopping == false)
            {
                // Columns are read by position in SELECT order: the five channel columns first,
                // then the six event columns only for a known channel; changing the query means
                // changing these reads.
                int column = 0;

                int transmissionType = reader.GetInt32(column++);
                int countryAndNetworkId = reader.GetInt32(column++);
                int originalNetworkId = reader.GetInt32(column++);
                int transportStreamId = reader.GetInt32(column++);
                int serviceId = reader.GetInt32(column++);

                // Time since the previous row, including the Read call, counts as SQL read time;
                // start is reset at the end of each iteration.
                _timeReadSQL += DateTime.Now.Ticks - start;
                _entriesTotal++;

                // On first sight of a channel this also loads its stored entries into the cache.
                BraviVia.PMC.Base.MediaItems.Channel channel = GetChannel(transmissionType, countryAndNetworkId, originalNetworkId, transportStreamId, serviceId);
                if (channel != null)
                {
                    start = DateTime.Now.Ticks;

                    BraviVia.PMC.Base.EPG.EPGEntry entry = new BraviVia.PMC.Base.EPG.DefaultEPGEntry();
                    entry.Channel = channel;
                    entry.StartTime = reader.GetDateTime(column++);
                    entry.EndTime = reader.GetDateTime(column++);
                    entry.Title = reader.GetString(column++);
                    entry.ShortDescription = reader.GetString(column++);
                    entry.ExtendedDescription = reader.GetString(column++);
                    // The language column holds an integer that GetLanguage turns into the entry's
                    // language.
                    entry.Language = GetLanguage(reader.GetInt32(column++));

                    events.Add(entry);

                    success = true;

                    _timePrepareUpdate += DateTime.Now.Ticks - start;

                    // Gives up the rest of the time slice so a long import leaves room for other
                    // threads.
                    System.Threading.Thread.Sleep(0);
                }
                else
                {
                    _entriesIgnored++;
                }

                start = DateTime.Now.Ticks;
            }
            }
            finally
            {
                reader.Close();
            }
            _timeReadSQL += DateTime.Now.Ticks - start;

            PTrace.D2(PTraceConfig.DefaultTraceModule, "Update PMC Database (" + events.Count.ToString() + " Entries)");
            PTrace.D2(PTraceConfig.EPGTraceModule, "Update PMC Database (" + events.Count.ToString() + " Entries)");
            start = DateTime.Now.Ticks;
            // An empty list still goes through the update, which then only commits the cached
            // entries.
            this.UpdateEPGEntryEvents(events);
            _timeUpdate += DateTime.Now.Ticks - start;

            return success;
        }
        private bool CanUpdate(BraviVia.PMC.Base.EPG.EPGEntry oldEntry, BraviVia.PMC.Base.EPG.EPGEntry newEntry)
        {
            // An existing entry already in the preferred language is never overwritten by an
            // event in another language.
            if (oldEntry.Language == PreferredLanguage && newEntry.Language != PreferredLanguage)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Merges imported entries into the cache: one whose channel and start time are cached
        /// updates the cached entry if CanUpdate allows, else it is created and cached. Example,
        /// preferred deu: an eng row then a deu row for one start create the entry in eng then
        /// switch it to deu; the reverse order keeps deu and skips eng.
        /// </summary>
        private void UpdateEPGEntryEvents(System.Collections.ArrayList events)
        {
            // Adding _timeEntryQuery here and subtracting it at the end takes this call's lookup
            // time out of _timeUpdate. Example: _timeEntryQuery 5 before and 8 after gives a net
            // -3, so with the commit time also removed, _timeUpdate counts only the merge.
            _timeUpdate += _timeEntryQuery;


            long ticks;

            foreach (BraviVia.PMC.Base.EPG.EPGEntry eventEntry in events)
            {
                // A stop returns at once, before the commit below.
                if (this.Stopping == true)
                {
                    return;
                }
                // A failing entry is logged and skipped; the rest of the batch goes on.
                try
                {
                    BraviVia.PMC.Base.EPG.EPGEntry existingEventEntry = this.GetEntryForUpdate(eventEntry);

                    ticks = DateTime.Now.Ticks; 
                    if (existingEventEntry != null)
                    {
                        // check wether entry should be updated (don't take english events instead of german ones...)
                        if (this.CanUpdate(existingEventEntry, eventEntry) == true)
                        {
                            //Update
                            existingEventEntry.Title = eventEntry.Title;
                            existingEventEntry.Language = eventEntry.Language;
                            existingEventEntry.ShortDescription = eventEntry.ShortDescription;
                            existingEventEntry.ExtendedDescription = eventEntry.ExtendedDescription;
                            existingEventEntry.EndTime = eventEntry.EndTime;
                            _entriesUpdated++;
                            _timeEntryUpdateOld += DateTime.Now.Ticks - ticks;
                            if(existingEventEntry.EndTime < DateTime.Now.ToUniversalTime().AddHours(4))
                            {
                                RaiseNearEGPEntryFoundEvent(existingEventEntry);
                            }
                        }
                        else
                        {
                            _entriesSkipped++;
                            _timeEntryUpdateSkip += DateTime.Now.Ticks - ticks;
                        }
                    }
                    else
                    {
                        //Create Persistent
                        eventEntry.Create();
                        // The channel's table exists because GetChannel prepared it; caching the
                        // new entry lets later rows with the same start time update it instead of
                        // creating another.
                        Hashtable entries = this._entryCache[eventEntry.ChannelID.IDToString()] as Hashtable;
                        entries.Add (eventEntry.StartTime.Ticks, eventEntry);
                        if (eventEntry.EndTime < DateTime.Now.ToUniversalTime().AddHours(4))
                        {
                            RaiseNearEGPEntryFoundEvent(eventEntry);
                        }
                        _entryCacheNew++;
                        _entriesCreated++;
                        _timeEntryUpdateNew += DateTime.Now.Ticks - ticks;
                    }
                }
                catch (Exception ex)
                {
                    PTrace.DERR(PTraceConfig.DefaultTraceModule, ex);
                }
                System.Threading.Thread.Sleep(0);
            }

            PTrace.D2(PTraceConfig.DefaultTraceModule, "Commit EPG changes");
            ticks = DateTime.Now.Ticks;
            // Commits every cached entry of every channel cached so far, not only those touched by
            // this batch.
            foreach (Hashtable entries in this._entryCache.Values)
            {
                foreach (BraviVia.PMC.Base.EPG.EPGEntry entry in entries.Values)
                {
                    entry.Commit();
                    System.Threading.Thread.Sleep(0);
                }
            }
            ticks = DateTime.Now.Ticks - ticks;
            _timeUpdateCommit += ticks;
            _timeUpdate -= ticks;


            _timeUpdate -= _timeEntryQuery;
        }



  
		private BraviVia.PMC.Base.EPG.EPGEntry GetEntryForUpdate(BraviVia.PMC.Base.EPG.EPGEntry entry)
		{
            // Returns the cached entry with the same channel and start ticks, or null; the
            // channel's table must already exist, which GetChannel sets up for each channel it
            // returns.
            long ticks = DateTime.Now.Ticks;
            Hashtable entries = this._entryCache[entry.ChannelID.IDToString()] as Hashtable;
 	        long key = entry.StartTime.Ticks;
            if (entries.ContainsKey(key))
            {
                _entryCacheHits++;
                _timeEntryQuery += DateTime.Now.Ticks - ticks;
                return entries[key] as BraviVia.PMC.Base.EPG.EPGEntry;
            }
            _timeEntryQuery += DateTime.Now.Ticks - ticks;

			return null;
		}

        private void PrepareEntryCache(BraviVia.PMC.Base.MediaItems.Channel channel)
        {
            // Loads a channel's stored EPG entries once for the life of the decoder. The table is
            // registered before the query, so a channel without stored entries still gets an empty
            // one. The query time is charged to _timeEntryQuery and taken off _timeGetChannelFT.
            string channelId = channel.ObjectID.IDToString();
            if (this._entryCache.ContainsKey(channelId))
            {
                return;
            }
            long ticks = DateTime.Now.Ticks;
            Hashtable entriesForChannel = new Hashtable();

            this._entryCache.Add (channelId, entriesForChannel);

            IQuery query = new BraviVia.OOF.Query(typeof(BraviVia.PMC.Base.EPG.DefaultEPGEntry));

            query.And(new QueryExpressionEqual("ChannelID", channel.ObjectID));
            BraviVia.OOF.IQueryResult queryResult = query.Execute();

            if (queryResult != null && queryResult.Count > 0)
            {
				foreach(BraviVia.PMC.Base.EPG.EPGEntry entry in queryResult)
				{
					entriesForChannel.Add(entry.StartTime.Ticks, entry);
				}
			}
            ticks = DateTime.Now.Ticks - ticks;
            _timeEntryQuery += ticks;
            _timeGetChannelFT -= ticks;
        }

        private void RaiseNearEGPEntryFoundEvent(BraviVia.PMC.Base.EPG.EPGEntry entry)
		{
		}
		#endregion Real Decoding


		/// <summary>
		/// Gets the channel for the given transmission info.
		/// </summary>
		/// <param name="transmissionType">Transmission type.</param>
		/// <param name="countryAndNetworkId">Country and network ID.</param>
		/// <param name="originalNetworkId">Original network ID.</param>
		/// <param name="transportStreamId">Transport stream ID.</param>
		/// <param name="serviceId">Service ID.</param>
		/// <returns>The channel found for the given info.</returns>
		BraviVia.PMC.Base.MediaItems.Channel GetChannel(int transmissionType, int countryAndNetworkId, int originalNetworkId, int transportStreamId, int serviceId)
		{
			// Builds the configuration's hash key from the row's network identifiers and looks it
			// up in the table from InitializeChannelHashing; a null key or a miss returns null,
			// and the caller counts the row as ignored.
			long start = System.DateTime.Now.Ticks;
           
            string hashKey = null;

            hashKey = this._pvrComponent.Configuration.GetEPGChannelHashKey(countryAndNetworkId, serviceId, transportStreamId, originalNetworkId);

            if (hashKey != null && this._channelHash.ContainsKey(hashKey))
            {
                this._countGetChannelFH++;
                this._timeGetChannelFH += DateTime.Now.Ticks - start;
                BraviVia.PMC.Base.MediaItems.Channel channel;
                channel = this._channelHash[hashKey] as BraviVia.PMC.Base.MediaItems.Channel;
                PrepareEntryCache(channel);
                return channel;
            }
            else
            {
                this._countGetChannelFH++;
                this._timeGetChannelFH += DateTime.Now.Ticks - start;
                return null;
            }
		}

		/// <summary>
		/// Transport stream IDs already decoded in the current scan; reset by
		/// InitializeChannelHashing.
		/// </summary>
		ArrayList _transportStreams;

		/// <summary>
		/// Hash key to channel, built from the PVR's channel descriptors; rows only match when the
		/// configuration's key for a row equals the key the descriptor built.
		/// </summary>
		Hashtable _channelHash;

		/// <summary>
		/// Initialize the channel hashing algorithm.
		/// </summary>
		/// <param name="pvrComponent">PVR component.</param>
        public void InitializeChannelHashing(PvrComponent pvrComponent)
        {
            // Called at the start of each scan; descriptors with a null key are left out, and for
            // a duplicate key the first descriptor's channel is kept.
            long start = System.DateTime.Now.Ticks;
            _transportStreams = new ArrayList();
			_channelHash = new Hashtable();
			
			
			foreach(IPvrChannelDescriptor channelDescriptor in pvrComponent.ChannelDescriptors)
			{
                string hashKey = channelDescriptor.CreateHashkey();
				if (hashKey != null && !_channelHash.ContainsKey(hashKey))
				{
					_channelHash.Add(hashKey, channelDescriptor.Channel);
                    
				}
			}
            _countGetChannelFT++;
            this._timeGetChannelFT += DateTime.Now.Ticks - start;
		}

		string DatabasePath
		{
			get
			{
				// GetTempPath ends with a directory separator, so plain concatenation gives a
				// valid file path; each decode writes and reads this same file.
				return System.IO.Path.GetTempPath() + "EPG.mdb";
			}
		}

		#region utility routines

		/// <summary>
		/// Gets the channel descriptor for the given channel.
		/// </summary>
		/// <param name="channel">The channel.</param>
		/// <returns>The channel descriptor for the given channel.</returns>
		public IPvrChannelDescriptor GetChannelDescriptor(BraviVia.PMC.Base.MediaItems.Channel channel)
		{
			return _pvrComponent.GetChannelDescriptor(channel);
		}

        bool EnableComponent
        {
            get
            {
                // Reads an on/off switch from the current user's registry; a missing key, a
                // missing value or text bool.Parse rejects all leave decoding enabled.
                try
                {
                    object o;
                    RegistryKey subKey = Registry.CurrentUser.OpenSubKey("Software\\Example Vendor\\MediaCenter");
                    if (subKey != null)
                    {
                        o = subKey.GetValue("PVR.EPGDecoder.Enable");
                        subKey.Close();
                        return bool.Parse(o.ToString());
                    }

                }
                catch
                {
                }
                return true;
            }
        }

        /// <summary>
        /// Tick totals per phase, added up across every scan since construction and not reset by
        /// any shown member; WriteTrace reports them in milliseconds.
        /// </summary>
        long _timeDecode = 0L;
        long _timeReadSQL = 0L;
        long _timeGetChannelFT = 0L;
        long _timeGetChannelFH = 0L;
        long _timeEntryQuery = 0L;
        long _timeUpdate = 0L;
        long _timeUpdateCommit = 0L;
        long _timePrepareUpdate = 0L;
		long _timeGraphbuild = 0L;
        long _timeTotal = 0L;
        long _timeEntryUpdateOld = 0L;
        long _timeEntryUpdateSkip = 0L;
        long _timeEntryUpdateNew = 0L;

        long _countGetChannelFT = 0L;
        long _countGetChannelFH = 0L;

        /// <summary>
        /// Entry counters, cumulative across scans like the timers.
        /// </summary>
        long _entriesTotal = 0L;
        long _entriesIgnored = 0L;
        long _entriesCreated = 0L;
        long _entriesUpdated = 0L;
        long _entriesSkipped = 0L;
        long _entryCacheNew = 0L;
        long _entryCacheHits = 0L;
        
        public void WriteTrace()
        {
            // When no rows were imported at all, only the total time is reported.
            if (_entriesTotal == 0)
            {
                Console.WriteLine("No Entries - wasted time: " + (_timeTotal / (float)TimeSpan.TicksPerMillisecond).ToString());
                PTrace.D2(PTraceConfig.EPGTraceModule, "No Entries - wasted time: " + (_timeTotal / (float)TimeSpan.TicksPerMillisecond).ToString());
                return;
            }
            // Other is the part of the total no listed bucket claimed; _timeUpdateCommit is left
            // out because it was already taken off _timeUpdate.
            long _timeOther = _timeTotal - (_timeEntryQuery + _timeDecode + _timeReadSQL + _timeUpdate + _timeGetChannelFT + _timeGetChannelFH + this._timeGraphbuild + this._timePrepareUpdate);

            Console.WriteLine("Summary:");
            // Ticks become milliseconds by dividing by 10,000; for example 25,000,000 ticks prints
            // as 2500.000.
            Console.WriteLine("Decode    : " + (_timeDecode / (float)TimeSpan.TicksPerMillisecond).ToString("##########.000"));
            Console.WriteLine("GraphBuild: " + (_timeGraphbuild / (float)TimeSpan.TicksPerMillisecond).ToString("##########.000"));
            Console.WriteLine("Import    : " + (_timeReadSQL / (float)TimeSpan.TicksPerMillisecond).ToString("##########.000"));
            Console.WriteLine("GetChnFT  : " + (_timeGetChannelFT / (float)TimeSpan.TicksPerMillisecond).ToString("##########.000") + "(" + _countGetChannelFT + " calls)");
            Console.WriteLine("GetChnFH  : " + (_timeGetChannelFH / (float)TimeSpan.TicksPerMillisecond).ToString("##########.000") + "(" + _countGetChannelFH + " calls)");
            Console.WriteLine("PrepareUpd: " + (_timePrepareUpdate / (float)TimeSpan.TicksPerMillisecond).ToString("##########.000"));
            Console.WriteLine("EntryQuery: " + (_timeEntryQuery / (float)TimeSpan.TicksPerMillisecond).ToString("##########.000"));
            Console.WriteLine("Update    : " + (_timeUpdate / (float)TimeSpan.TicksPerMillisecond).ToString("##########.000"));
            Console.WriteLine("UpdateCmt : " + (_timeUpdateCommit / (float)TimeSpan.TicksPerMillisecond).ToString("##########.000"));
            Console.WriteLine("Other     : " + (_timeOther / (float)TimeSpan.TicksPerMillisecond).ToString("##########.000"));
            Console.WriteLine("==============================");
            Console.WriteLine("Total     : " + (_timeTotal / (float)TimeSpan.TicksPerMillisecond).ToString("##########.000"));

            Console.WriteLine();
            Console.WriteLine("Old : " + (_timeEntryUpdateOld / (float)TimeSpan.TicksPerMillisecond).ToString("##########.000"));
            Console.WriteLine("Skip: " + (_timeEntryUpdateSkip / (float)TimeSpan.TicksPerMillisecond).ToString("##########.000"));
            Console.WriteLine("New : " + (_timeEntryUpdateNew / (float)TimeSpan.TicksPerMillisecond).ToString("##########.000"));

            Console.WriteLine();
            Console.WriteLine("Total Entries: " + _entriesTotal);
            Console.WriteLine("Created      : " + _entriesCreated);
            Console.WriteLine("Updated      : " + _entriesUpdated);
            Console.WriteLine("Skipped      : " + _entriesSkipped);
            Console.WriteLine("Ignored      : " + _entriesIgnored);

            Console.WriteLine();
            Console.WriteLine("EntryCache: " + _entriesTotal);
            Console.WriteLine("New   : " + _entryCacheNew);
            Console.WriteLine("Hits  : " + _entryCacheHits);
            Console.WriteLine("Misses: " + _entryCacheMisses);
            
            PTrace.D2(PTraceConfig.EPGTraceModule, "Summary:");
            PTrace.D2(PTraceConfig.EPGTraceModule, "Decode    : " + (_timeDecode / (float)TimeSpan.TicksPerMillisecond).ToString("##########.000"));
            PTrace.D2(PTraceConfig.EPGTraceModule, "GraphBuild: " + (_timeGraphbuild / (float)TimeSpan.TicksPerMillisecond).ToString("##########.000"));
            PTrace.D2(PTraceConfig.EPGTraceModule, "Import    : " + (_timeReadSQL / (float)TimeSpan.TicksPerMillisecond).ToString("##########.000"));
            PTrace.D2(PTraceConfig.EPGTraceModule, "GetChnFT  : " + (_timeGetChannelFT / (float)TimeSpan.TicksPerMillisecond).ToString("##########.000"));
            PTrace.D2(PTraceConfig.EPGTraceModule, "GetChnFH  : " + (_timeGetChannelFH / (float)TimeSpan.TicksPerMillisecond).ToString("##########.000"));
            PTrace.D2(PTraceConfig.EPGTraceModule, "PrepareUpd: " + (_timePrepareUpdate / (float)TimeSpan.TicksPerMillisecond).ToString("##########.000"));
            PTrace.D2(PTraceConfig.EPGTraceModule, "EntryQuery: " + (_timeEntryQuery / (float)TimeSpan.TicksPerMillisecond).ToString("##########.000"));
            PTrace.D2(PTraceConfig.EPGTraceModule, "Update    : " + (_timeUpdate / (float)TimeSpan.TicksPerMillisecond).ToString("##########.000"));
            PTrace.D2(PTraceConfig.EPGTraceModule, "Other     : " + (_timeOther / (float)TimeSpan.TicksPerMillisecond).ToString("##########.000"));
            PTrace.D2(PTraceConfig.EPGTraceModule, "==============================");
            PTrace.D2(PTraceConfig.EPGTraceModule, "Total     : " + (_timeTotal / (float)TimeSpan.TicksPerMillisecond).ToString("##########.000"));

            PTrace.D2(PTraceConfig.EPGTraceModule, "");
            PTrace.D2(PTraceConfig.EPGTraceModule, "Total Entries: " + _entriesTotal);
            PTrace.D2(PTraceConfig.EPGTraceModule, "Created      : " + _entriesCreated);
            PTrace.D2(PTraceConfig.EPGTraceModule, "Updated      : " + _entriesUpdated);
            PTrace.D2(PTraceConfig.EPGTraceModule, "Skipped      : " + _entriesSkipped);
            PTrace.D2(PTraceConfig.EPGTraceModule, "Ignored      : " + _entriesIgnored);

            PTrace.D2(PTraceConfig.EPGTraceModule, "");
            PTrace.D2(PTraceConfig.EPGTraceModule, "EntryCache: " + _entriesTotal);
            PTrace.D2(PTraceConfig.EPGTraceModule, "New   : " + _entryCacheNew);
            PTrace.D2(PTraceConfig.EPGTraceModule, "Hits  : " + _entryCacheHits);
            PTrace.D2(PTraceConfig.EPGTraceModule, "Misses: " + _entryCacheMisses);
		}
		#endregion
	}
}

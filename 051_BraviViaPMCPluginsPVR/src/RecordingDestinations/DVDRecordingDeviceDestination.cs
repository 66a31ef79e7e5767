/*
 * Records a broadcast straight to a DVD, or to a folder on disk, through a disc maker and a disc
 * burner taken from the PVR destination named "DvdRtDestination". PrepareDestination stores the
 * PvrHook. StartRecording then builds the hook, the burner and the maker, and chooses between disc
 * and folder using the settings and checks on the burner and the media. It then starts streaming
 * and a polling timer. StopRecording waits for the written time to catch up, stops streaming,
 * polls the status until it reaches an end value, shuts the burner down and clears the hook, so
 * every recording needs its own PrepareDestination call.
 */
using System;

using DiscAPI;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.Record;
using BraviVia.PMC.Base.Schedule;
using BraviVia.PMC.Licensing;
using BraviVia.PMC.PMCSettingsManager;
using BraviVia.QUASL;
//using BraviVia.QUASL.FilterGraphTools; // declared nowhere, and nothing in this file uses it

using System.Timers;

namespace BraviVia.PMC.Plugins.PVR.RecordingDestinations
{
	/// <summary>Direct to disc destination</summary>
	public class DVDRecordingDeviceDestination : PropertyList, IRecordingDeviceDestination, System.ComponentModel.IComponent, IDisposable, IPvrRecordingDeviceDestination
	{
		/// <summary>
		/// Milliseconds between timer ticks, and between polls of the written time in
		/// StopRecording.
		/// </summary>
		private const int UpdateTimerDelay = 500;
		IDiscBurner _discBurner		= null;
		IDiscMaker  _discMaker		= null;
		object		_filterGraph	= null;

		/// <summary>
		/// True means burn to a physical disc and false means write to TargetPath. SetupDestination
		/// sets it from the settings, and a failed media check or a priming timeout can clear it
		/// afterwards.
		/// </summary>
		bool		_destBurner;

		PvrHook						_pvrHook          = null;
		System.Timers.Timer			_updateTimer      = null;

		RecordingQualityProperty	_recordingQuality = null;

		/// <summary>
		/// DateTime ticks taken when StartRecording begins. StopRecording turns them into the
		/// length the recording should have.
		/// </summary>
		long		_recordingStartTime = 0;

		#region Constructor/Destructor
		/// <summary>Creates a new instance of <see cref="DVDRecordingDeviceDestination"/></summary>
		public DVDRecordingDeviceDestination()
		{
			// Construction fails unless the direct-to-disc licence is present.
			if (! FeatureChecker.HasFeature(FeatureChecker.FeatureType.DirectToDiscRecording))
			{
				throw new Exception("Feature nor installed");
			}

			_recordingQuality = new RecordingQualityProperty();
			_recordingQuality.Add(RecordingQuality.High);
			if (FeatureChecker.HasFeature(FeatureChecker.FeatureType.MPEG2))
			{
				_recordingQuality.Add(RecordingQuality.Normal);
				_recordingQuality.Add(RecordingQuality.LongPlay);
				_recordingQuality.Add(RecordingQuality.Low);
			}

			// Without the MPEG2 feature only High is added, so the count stays at one and the
			// constructor throws.
			if (((object[]) _recordingQuality.PossibleValues).Length <= 1)
			{
				throw new Exception("Feature nor available because no encoders found");
			}

			this.Add(_recordingQuality);
		}
		#endregion Constructor/Destructor

		#region IRecordingDeviceDestination Members

		/// <summary>
		/// Always null; this destination hands no result object back.
		/// </summary>
		public object Result
		{
			get
			{
				return null;
			}
		}

		public string Name
		{
			get
			{
				return "DVDRecorder";
			}
		}

		public IRecordingFormat[] GetSupportedFormats(object recorder, object objToRecord)
		{
			return RecordingFormats.PvrRecordingFormatHelper.GetRecordingFormats( this, recorder, objToRecord );
		}

		/// <summary>
		/// InitializeRecording, CheckBeforeRecording and BeginRecording do nothing; all of the
		/// setup happens in StartRecording.
		/// </summary>
		public void InitializeRecording (SchedulerRecordTask task, DateTime startTime, IRecordingFormat format, RecordingQuality quality)
		{
		}

		public void CheckBeforeRecording ()
		{
		}

		public void BeginRecording ()
		{
		}

		/// <summary>
		/// Stamps the start time first, so the duration is measured even when setup fails later.
		/// Without a hook from PrepareDestination, or without the "DvdRtDestination" entry, nothing
		/// else runs.
		/// </summary>
		public void StartRecording()
		{
			_recordingStartTime = DateTime.Now.Ticks;

			if (_pvrHook == null) return;

			Interop.PcleDvdRtDestinationLib.IDvdRtDestination dvdDest = _pvrHook.Pvr.Destinations["DvdRtDestination"] as Interop.PcleDvdRtDestinationLib.IDvdRtDestination;
			if (dvdDest != null)
			{
				PTrace.D1(PTraceConfig.RecorderTraceModule, "begin D2D recording");

				object oHook = null;
				object oSourceDownstream = null;
				// Fills the filter graph, the hook and the downstream source, which are handed to
				// InitializeStreaming once every parameter has been set.
				dvdDest.CreateHook (ref _filterGraph, ref oHook, ref oSourceDownstream);

				object oDiscBurner = null;
				dvdDest.CreateDiscBurner (ref oDiscBurner);
				_discBurner = oDiscBurner as DiscAPI.IDiscBurner;
				_discBurner.SetBurnerMode(1);

				object oDiscMaker = null;
				dvdDest.CreateDiscMaker (ref oDiscMaker);
				_discMaker = oDiscMaker as DiscAPI.IDiscMaker;
				_discMaker.Create(2);

				// BurnerId and SetupDestination both call into _discBurner, so they must come
				// after CreateDiscBurner.
				int burnerID = this.BurnerId;
				this.SetupDestination(burnerID);

				if (_destBurner)
				{
					_discMaker.SetParam (0, 1);
					_discMaker.SetDiscVolumeName("PMC4");

					_discBurner.SetBurnerMode(1);
					_discMaker.SetBurner (_discBurner.GetBurnerId(burnerID));

					//burner and media ready?	
					if (IsMediaReady(burnerID))
					{
						// prime the disc only if the burner and media are ready
						EventManager.Instance.SendMessage("Command.Notification", "Information:@StartPrimingDisc");
						_discMaker.PrimeDiscMedia();
						// Counts 500 ms sleeps. The limit is checked after the increment, so the
						// loop gives up on the 241st pass, after about 120.5 s, and the recording
						// then falls back to the folder branch below.
						int timeOut = 0;
						while (!_discMaker.IsDiscMediaPrimed())
						{
							System.Threading.Thread.Sleep(500);
							timeOut++;

							// when you're stuck priming longer than 2 minutes, you're in trouble...
							if (240 < timeOut)
							{
								// you're in real trouble, so leave the loop...
								_destBurner = false;
								break;
							}
						}
						EventManager.Instance.SendMessage("Command.Notification", "Information:@FinishedPrimingDisc");
					}
					else
					{
						//Something goes wrong, do not burn
						_destBurner = false;
					}
				}

				// Reached when burning is turned off in the settings, when no burner is found,
				// when the media check fails or when priming times out. The output then goes to
				// TargetPath.
				if (!_destBurner)
				{
					_discMaker.SetParam (0, 0);
					_discMaker.SetDiscTargetPath (this.TargetPath);
					_discMaker.SetRootDir		 (this.TargetPath);
				}

				//set the quality
				_discMaker.SetParam (1, 4);

				if (IncludeChapter)
				{
					_discMaker.SetParam (3, ChapterPoints);
				}

				// 9 GB
				_discMaker.SetParam (2, 5);

				// Must follow every SetParam call, because streaming is set up from the parameters
				// already given.
				_discMaker.InitializeStreaming(oHook, oSourceDownstream, _filterGraph);

				PTrace.D1(PTraceConfig.RecorderTraceModule, "D2D recording prepared");
			}

			// With no DvdRtDestination, the start time is the only thing recorded.
			if (dvdDest == null) return;

			PTrace.D1(PTraceConfig.RecorderTraceModule, "D2D recording starting");
			_discMaker.StartStreaming();
			// Ticks every 500 ms on a thread-pool thread. StopRecording stops the timer and drops
			// it.
			_updateTimer = new System.Timers.Timer(UpdateTimerDelay);
			_updateTimer.Elapsed += new ElapsedEventHandler(_updateTimer_Elapsed);
			_updateTimer.Start();
			PTrace.D1(PTraceConfig.RecorderTraceModule, "D2D recording started");
		}

		public void RecordingTick()
		{
		}

		/// <summary>
		/// Does nothing if no hook is present. It stops the timer before any waiting, so the
		/// handler stops polling the maker while it is shut down.
		/// </summary>
		public void StopRecording()
		{
			if (_pvrHook == null) return;
			int retry;

			if (_updateTimer != null)
			{
				_updateTimer.Stop();
				_updateTimer = null;
			}

			Interop.PcleDvdRtDestinationLib.IDvdRtDestination dvdDest = _pvrHook.Pvr.Destinations["DvdRtDestination"] as Interop.PcleDvdRtDestinationLib.IDvdRtDestination;
			if (dvdDest != null)
			{
				PTrace.D1(PTraceConfig.RecorderTraceModule, "stop D2D recording");

				if (_destBurner)
				{
					EventManager.Instance.SendMessage("Command.Notification", "Information:@startFinalizingDVD");
				}
				else
				{
					EventManager.Instance.SendMessage("Command.Notification", "Information:@startFinalizingImage");
				}

				retry = 60;
				// Ticks are 100 ns, so dividing by 10,000 gives milliseconds. For example, 30
				// minutes is 18,000,000,000 ticks, which gives 1,800,000.
				long duration = (DateTime.Now.Ticks - _recordingStartTime) / (10 * 1000);		// in ms;
				long timeWritten = _discMaker.GetStreamingTime();
				long prevTimeWritten = -1;

				PTrace.D1(PTraceConfig.RecorderTraceModule, "DurationRecorded: " + duration);
				PTrace.D1(PTraceConfig.RecorderTraceModule, "DurationWritten : " + timeWritten);

				// Gives up after 60 passes of 500 ms (30 s) with no progress. The counter is reset
				// each time the written time grows, so the loop keeps going while data is still
				// being written. The watchdog is refreshed on every pass.
				while (timeWritten < duration && retry-- > 0)
				{
					_pvrHook.PvrComponent.WatchDog.Update();
					System.Threading.Thread.Sleep(UpdateTimerDelay);
					timeWritten = _discMaker.GetStreamingTime();
					PTrace.D1(PTraceConfig.RecorderTraceModule, "DurationWritten : " + timeWritten);

					// reset retry-counter
					if (timeWritten > prevTimeWritten)
					{
						retry = 60;
						prevTimeWritten = timeWritten;
					}

				}
				PTrace.D1(PTraceConfig.RecorderTraceModule, "DurationWritten(Final) : " + timeWritten);

				// 'StopStreaming' is asynchronous, so we're waiting until the streaming status
				// reports that it has finished; a cycle counter reports every five minutes spent waiting.
				PTrace.D1(PTraceConfig.RecorderTraceModule, "StopStreaming");
				// Both calls share one try, so if StopStreaming throws, WriteMenuInfo is skipped
				// and the status loop still runs.
				try
				{
					_discMaker.StopStreaming();
					_discMaker.WriteMenuInfo();
					PTrace.D1(PTraceConfig.RecorderTraceModule, "StopStreaming started");
				}
				catch (Exception)
				{
					PTrace.D1(PTraceConfig.RecorderTraceModule, "Exception during stop streaming");
				}

				int nrOfCycles = 0;
				long status;

				while (1==1)
				{
					// Starts from 8, which is one of the values that end the loop, so an exception
					// from GetStreamingStatus also ends the wait.
					status = 8;
					try
					{
						status = (long) _discMaker.GetStreamingStatus();
					} 
					catch (Exception)
					{
						PTrace.D1(PTraceConfig.RecorderTraceModule, "Exception during GetStreamStatus");
					}

					nrOfCycles++;

					// 600 passes of 500 ms make 300 s. The count is reset at that point, so the
					// value logged after the loop counts only the passes since the last reset.
					if (600 < nrOfCycles)
					{
						PTrace.D1(PTraceConfig.RecorderTraceModule, "\"StopStreaming\" took more than (another) five minutes");
						nrOfCycles = 0;
					}

					// Only a status of 8, 9 or above 23 ends the loop. There is no time limit, so
					// the watchdog refresh below keeps the component alive while it waits.
					if ( (status == 8)
						||
						(status == 9)
						||
						(status > 23)
						)
						break;

					System.Threading.Thread.Sleep(500);
					_pvrHook.PvrComponent.WatchDog.Update();
				}

				PTrace.D1(PTraceConfig.RecorderTraceModule, "StopStreaming completed: " + nrOfCycles.ToString());

				if (_destBurner && this.OpenBurnerTray)
				{
					PTrace.D1(PTraceConfig.RecorderTraceModule, "Open burner tray");
					try
					{
						// we need to do this after StopStreaming...
						System.Threading.Thread.Sleep(4000);

						int burnerID = this.BurnerId;
						_discBurner.OpenBurnerTray(burnerID);

						PTrace.D1(PTraceConfig.RecorderTraceModule, "Successfully opened burner tray");
					}
					catch (Exception)
					{
						PTrace.D1(PTraceConfig.RecorderTraceModule, "Exception during opening burner tray");
					}
				}
				PTrace.D1(PTraceConfig.RecorderTraceModule, "Shutting down burner...");
				// The maker is cleared before the burner shuts down. The timer handler returns
				// early when the maker is null.
				_discMaker = null;

				_discBurner.Shutdown();
				_discBurner = null;
				_filterGraph = null;
				PTrace.D1(PTraceConfig.RecorderTraceModule, "Shutting down burner completed");

				EventManager.Instance.SendMessage("Command.Notification", "Information:@stopFinalizingDVD");
				PTrace.D1(PTraceConfig.RecorderTraceModule, "DirectToDisc recording completed");
			}				
			// Runs even when no DvdRtDestination was found, so the next recording needs
			// PrepareDestination again.
			_pvrHook = null;
		}

		public void EndRecording()
		{
			PTrace.D1(PTraceConfig.RecorderTraceModule, "Release discMaker");
		}

		public void FinalizeRecording()
		{
		}

		#endregion IRecordingDeviceDestination Members

		#region IPvrRecordingDeviceDestination

		public void PrepareDestination(PvrHook pvrHook)
		{
			_pvrHook = pvrHook;
		}
		#endregion IPvrRecordingDeviceDestination

		#region Helper functions

		/// <summary>
		/// Starts from the BurnerDestination setting. An empty burner name turns burning off and
		/// sends a notification, and that includes the case where the lookup threw and left the
		/// name as "".
		/// </summary>
		private void SetupDestination(int burnerID)
		{
			this._destBurner = IsDiscDestination;
			string burnerName = "";
			try
			{
				burnerName = _discBurner.GetBurnerName (burnerID);
			}
			catch (Exception)
			{
				PTrace.D1(PTraceConfig.RecorderTraceModule, "Exception while extracting burnername");
			}

			if (burnerName.Equals(""))
			{
				EventManager.Instance.SendMessage("Command.Notification", "Information:@NoBurner");
				PTrace.D1(PTraceConfig.RecorderTraceModule, "No burner present");
				this._destBurner = false;
			}
		}

		/// <summary>
		/// If the burner is not ready, it opens the tray and polls once a second for up to 20 s,
		/// then closes the tray if the burner is still not ready. An erasable disc is accepted. A
		/// disc that is neither erasable nor blank is rejected, and any exception returns false.
		/// </summary>
		private bool IsMediaReady(int burnerID)
		{
			try
			{
				// the burner must be ready
				bool burnerReady = false;	
				if (! _discBurner.IsBurnerReady(burnerID))
				{
					EventManager.Instance.SendMessage("Command.Notification", "Information:@StartWaitforDVDBurnerReady");

					// open tray
					_discBurner.OpenBurnerTray(burnerID);		

					for ( int i=0; i<20; i++ )
					{
						System.Threading.Thread.Sleep(1000);	// wait
						if ( _discBurner.IsBurnerReady(burnerID) )
						{
							PTrace.D1(PTraceConfig.RecorderTraceModule, "Disc burner is ready now");
							burnerReady = true;	
							break;
						}
					}
				}
				else
				{
					burnerReady = true;	
				}

				EventManager.Instance.SendMessage("Command.Notification", "Information:@StopWaitforDVDBurnerReady");

				if (!burnerReady)
				{
					PTrace.D1(PTraceConfig.RecorderTraceModule, "Disc burner is not ready");
					//close tray
					_discBurner.CloseBurnerTray(burnerID);		
					return false;
				}

				//check whether the media is blank or not
				if (_discBurner.IsDiscErasable(burnerID))
				{
					// erasable disc
					EventManager.Instance.SendMessage("Command.Notification", "Information:@ErasingDisc");
					PTrace.D1(PTraceConfig.RecorderTraceModule, "DVD will be erased");
				}
				else if (!_discBurner.IsDiscBlank (burnerID))
				{
					//Notify user by overlay that disk is not blank and can not be erased
					EventManager.Instance.SendMessage("Command.Notification", "Information:@DVDNotBlank");
					PTrace.D1(PTraceConfig.RecorderTraceModule, "DVD is not blank and cannot be erased");
					return false;
				}

				return true;
			}
			catch (Exception)
			{
				PTrace.D1(PTraceConfig.RecorderTraceModule, "Exception during burner and DVD ready check");
			}
			return false;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Reads the setting on every call. An empty name gives index 1, and so does a failed
		/// lookup by name. Otherwise the index comes from _discBurner, so the burner must already
		/// exist.
		/// </summary>
		public int BurnerId
		{
			get
			{
				int burnerID=1;									// the first connected burner
				string burnerNameFromSettings = PmcSettingsManager.GetInstance().GetProperty("General.DVDBurner.Device");
				PTrace.D1(PTraceConfig.RecorderTraceModule, "Recorder to be used: " + burnerNameFromSettings);

				//No burner name specified, use the one with default index 1
				if ( burnerNameFromSettings.Equals("") ) 
				{
					return burnerID;
				}

				try
				{
					PTrace.D1(PTraceConfig.RecorderTraceModule, "Attempt to GetBurnerIndexFromName: " + burnerNameFromSettings);
					burnerID = _discBurner.GetBurnerIndexFromName(burnerNameFromSettings);
					PTrace.D1(PTraceConfig.RecorderTraceModule, "GetBurnerIndexFromName: " + burnerID.ToString());
				}
				catch (Exception)
				{
					PTrace.D1(PTraceConfig.RecorderTraceModule, "Exception during GetBurnerIndexFromName");
				}
				return burnerID;
			}
		}

		/// <summary>
		/// The built-in default path is used only if reading the setting throws. EnsureFilePath is
		/// then called on whichever path was chosen.
		/// </summary>
		public string TargetPath
		{
			get
			{
				string path = "C:\\temp\\D2D";

				try
				{
					path = PmcSettingsManager.GetInstance().GetProperty("General.DVDBurner.Path");
				}
				catch{}
				PmcSettingsManager.GetInstance().EnsureFilePath(path);

				return path;
			}
		}

		public bool IsDiscDestination
		{
			get
			{
				return PmcSettingsManager.GetInstance().GetPropertyAsBool("General.DVDBurner.BurnerDestination", false);
			}
		}

		public bool IncludeChapter
		{
			get
			{
				return PmcSettingsManager.GetInstance().GetPropertyAsBool("General.DVDBurner.Menus", false);
			}
		}

		/// <summary>
		/// Multiplies the "Chapter" setting by 60. The default of 5 gives 300, which StartRecording
		/// passes to the maker when menus are turned on.
		/// </summary>
		public int ChapterPoints
		{
			get
			{
				int interval = 5;
				try
				{
					interval = PmcSettingsManager.GetInstance().GetPropertyAsInt("General.DVDBurner.Chapter", 5);
				}
				catch {}
				return interval*60;
			}
		}

		/// <summary>
		/// Returns true by default, and also when reading the setting throws.
		/// </summary>
		public bool OpenBurnerTray
		{
			get
			{
				try
				{
					return PmcSettingsManager.GetInstance().GetPropertyAsBool("General.DVDBurner.OpenTray", true);
				}
				catch {}
				return true;
			}
		}
		#endregion Properties


		#region IRecordingDestination Members

		public RecordingQuality Quality
		{
			get
			{
				return _recordingQuality.Quality;
			}
			set
			{
				_recordingQuality.Quality = value;
			}
		}
		#endregion

		#region ISupportRecordingMethod Members

		/// <summary>
		/// Ignores the format. Low allows 134 minutes and Normal 110; High, LongPlay and any other
		/// value fall to 94. The third TimeSpan argument holds the minutes, so 134 is 2 h 14 min.
		/// </summary>
		public TimeSpan GetMaximumDuration (IRecordingFormat format, RecordingQuality quality)
		{
			switch (quality)
			{
				case RecordingQuality.Low:
					return new TimeSpan(0, 0, 134, 0, 0);

				case RecordingQuality.Normal:
					return new TimeSpan(0, 0, 110, 0, 0);

				default:
					return new TimeSpan(0, 0, 94, 0, 0);
			}
		}

		#endregion

		/// <summary>
		/// Reads the streaming status and throws it away. The only other work is the trace and the
		/// null check.
		/// </summary>
		void _updateTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			PTrace.D2("OOF", "timer elapsed");
			if (_discMaker == null)
				return;

			int status = _discMaker.GetStreamingStatus();
		}


		#region IDisposable Members

		public event EventHandler Disposed;

		/// <summary>
		/// Always returns null, and any value assigned to it is ignored.
		/// </summary>
		public System.ComponentModel.ISite Site
		{
			get { return null; }
			set {  }
		}

		public void Dispose()
		{

		}

		#endregion

		#region IPvrRecordingDeviceDestination Members


		/// <summary>
		/// Matches the Name of D2DMPEG.
		/// </summary>
		public string DefaultFormatName
		{
			get
			{
				return "MPEG";
			}
		}

		public RecordingQuality DefaultQuality
		{
			get
			{
				return RecordingQuality.Normal;
			}
		}

		#endregion
	}
}

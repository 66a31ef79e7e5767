/*
 * Adapter around the DirectShow COM component that opens a source, builds and tears down its
 * graph, and exposes playback, volume, mute and seek state. It registers itself for the
 * component's IDSCallback notifications, turning DVD domain, title, chapter, region and disc-state
 * callbacks into .NET events and caching the length and position the component reports. The
 * expected order is: assign GraphRender, call CreateDspc, then OpenSource for each file, and
 * finally DestroyDspc or Dispose. A one-second WinForms timer, started by OpenSource and stopped
 * when the graph is destroyed, raises PositionChanged and FileCompleted from the cached values.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using PCLEDSPC;
using LORRETOR.Logging;

namespace LORRETOR.DSPC.Facade.Adapter
{
    internal class DspcObject : IDSCallback, IGraphObject, IDisposable
    {
        private static LORRETOR.Logging.ILogger logger = LORRETOR.Logging.Logger.GetLogger(typeof(DspcObject));


        /// <summary>
        /// Tick interval of the position timer, in milliseconds.
        /// </summary>
        private const int POSITION_UPDATE_INTERVAL = 1000;

        public event System.EventHandler PositionChanged = null;
        public event EventHandler FileCompleted = null;
        public event IntValueChangedEventHandler CurrentTitleChanged = null;
        public event EventHandlerDiscStateChanged DiscStateChanged = null;
        public event VoidEventHandler DiscEjected = null;
        public event DvdDomainChangedEventHandler CurrentDomainChanged = null;
        public event IntValueChangedEventHandler CurrentChapterChanged = null;
        public event WrongDvdRegionCodeEventHandler DvdWrongRegionCode = null;
        public event AspectRatioChangedHandler AspectRatioChanged = null;


        /// <summary>
        /// Token returned by Advise in CreateDspc and needed by Unadvise in DestroyDspc.
        /// </summary>
        private ushort callbackCookie = 0;
        private IGraphRender graphRenderer = null;
        private DirectShow directShow = null;
        private IGraphBuilder graphBuilder = null;
        private System.Windows.Forms.Timer positionUpdatedTimer = null;
        /// <summary>
        /// Volume and mute are kept here so they survive graph rebuilds and can be reapplied by
        /// OpenSource; volume is a percentage converted by VolumeAdapter.
        /// </summary>
        private int volumeValue = 50;
        private bool muteState = false;
        /// <summary>
        /// Both use the units reported by the Length and Position callbacks; a duration of 0 means
        /// unknown and disables FileCompleted.
        /// </summary>
        private double currentPosition = 0;
        private double duration = 0;
        private double fastSpeed = 1;
        private bool videoAvailable = false;
        private bool audioAvailable = false;


        public DspcObject()
        {
            // A WinForms timer raises Tick on the thread that pumps messages, so the tick handler
            // runs on the UI thread.
            this.positionUpdatedTimer = new Timer();
            this.positionUpdatedTimer.Interval = POSITION_UPDATE_INTERVAL;
            this.positionUpdatedTimer.Tick += new EventHandler(OnPositionUpdatedTimer);
        }

        #region Call Backs implementations
        void IDSCallback.ButtonAutoActivated(int Button)
        {
            logger.Debug("IDSCallback.ButtonAutoActivated " + Button);
        }
        void IDSCallback.ButtonChange(int Button)
        {
            logger.Debug("IDSCallback.ButtonChange " + Button);
        }
        /// <summary>
        /// Each new length restarts the cached position at 0.
        /// </summary>
        void IDSCallback.Length(double Len)
        {
            this.currentPosition = 0;
            this.duration = Len;
            logger.Debug("IDSCallback.Length " + duration);
        }
        /// <summary>
        /// Only caches the value; listeners learn of it on the next timer tick through
        /// PositionChanged.
        /// </summary>
        void IDSCallback.Position(double Len)
        {
            this.currentPosition = Len;
        }
        /// <summary>
        /// The domain is cast straight to DvdDomains, so the two enumerations must share numeric
        /// values.
        /// </summary>
        void IDSCallback.DomainChange(PCLEDSPC.tagDVD_DOMAIN Domain)
        {
            logger.Debug("IDSCallback.DomainChange " + Domain);
            if (CurrentDomainChanged != null)
			{
                this.CurrentDomainChanged((DvdDomains)Domain);
			}
			logger.Debug(Domain.ToString()); 
			// After domain, title and chapter changes the DVD aspect ratio is read again so
			// AspectRatioChanged follows these changes.
			CheckAspectRatio();
        }
        void IDSCallback.TitleChange(int TitleNr)
        {
            logger.Debug("handled: IDSCallback.TitleChange " + TitleNr);
            if (this.CurrentTitleChanged != null)
			{
                this.CurrentTitleChanged(TitleNr);
			}
			logger.Debug(string.Format("Title {0}", TitleNr));
			CheckAspectRatio();
        }
        void IDSCallback.ChapterChange(int ChapterNr)
        {
            logger.Debug("IDSCallback.ChapterChange " + ChapterNr);
            if (this.CurrentChapterChanged != null)
			{
                this.CurrentChapterChanged(ChapterNr);
			}
			logger.Debug(string.Format("Chapter {0}", ChapterNr));
			CheckAspectRatio();
        }
        void IDSCallback.FileCompete()
        {
            logger.Debug("IDSCallback.FileCompete");
        }
        void IDSCallback.AngleChange(int Angle)
        {
            logger.Debug("IDSCallback.AngleChange " + Angle);
        }
        void IDSCallback.SubPictureChange(int SubPicture)
        {
            logger.Debug("IDSCallback.SubPictureChange " + SubPicture);
        }
        void IDSCallback.AudioChange(int Audio)
        {
            logger.Debug("IDSCallback.AudioChange " + Audio);
        }
        void IDSCallback.ParentalLevelChange(int Level)
        {
            logger.Debug("IDSCallback.ParentalLevelChange " + Level);
        }
        void IDSCallback.Warning(int Code)
        {
            logger.Debug("IDSCallback.Warning " + Code);
        }
        void IDSCallback.Error(int Code)
        {
            logger.Debug("IDSCallback.Error " + Code);
        }
        void IDSCallback.WrongRegionCode(
            int DiscRegion,
            int SystemRegion,
            int Mode)
        {
            logger.Debug("IDSCallback.WrongRegionCode DiskRegion="+DiscRegion+", SystemRegion="+SystemRegion+", Mode="+Mode);
            // Forwards the three region values unchanged and synchronously from inside the
            // callback.
            if (this.DvdWrongRegionCode != null)
            {
                this.DvdWrongRegionCode(DiscRegion, SystemRegion, Mode);
            }
        }
        void IDSCallback.DiscEjected()
        {
            logger.Debug("handled: IDSCallback.DiskEjected");
            if (this.DiscEjected != null)
			{
                this.DiscEjected();
			}
        }
        void IDSCallback.KaraokeMode(bool on_)
        {
            logger.Debug("IDSCallback.KaraokeMode " + on_);
        }
        void IDSCallback.AnglesAvailable(int AngelAvailable)
        {
            logger.Debug("IDSCallback.AnglesAvailable " + AngelAvailable);
        }

        void IDSCallback.NewAudioPin(IPin audioPin, ref int result)
        {
            logger.Debug("IDSCallback.NewAudioPin " + result);
        }

        void IDSCallback.NewVideoPin(IPin videoPin, ref int result)
        {
            logger.Debug("IDSCallback.NewVideoPin " + result);
        }

        void IDSCallback.CD_Ejected(string drive)
        {
            logger.Debug("IDSCallback.CD_Ejected " + drive);
            // Insert and eject are both reported through DiscStateChanged, with the bool false for
            // eject and true for insert.
            if (DiscStateChanged != null)
			{
                DiscStateChanged(this, drive, false);
			}
        }

        void IDSCallback.CD_Insert(string drive)
        {
            logger.Debug("IDSCallback.CD_Insert " + drive);
            if (DiscStateChanged != null)
			{
                DiscStateChanged(this, drive, true);
			}
        }

        void IDSCallback.Drive_Added(string drive)
        {
            logger.Debug("IDSCallback.Drive_Added " + drive);
        }

        void IDSCallback.Drive_Removed(string drive)
        {
            logger.Debug("IDSCallback.Drive_Removed " + drive);
        }

		/// <summary>
		/// Raises AspectRatioChanged only for DVD sources whose component exposes IVideoInfo and
		/// reports non-zero X and Y values; a 16 and 9 pair is passed as two numbers, not reduced
		/// to a ratio.
		/// </summary>
		private void CheckAspectRatio()
		{
			if (directShow == null)
			{
				return;
			}
			if (tagSourceType.SourceTypeDVD != directShow.SourceType)
			{
				return;
			}
			IVideoInfo videoInfo = directShow as IVideoInfo;
			if (videoInfo == null)
			{
				return;
			}
            tagDVD_VideoAttributes videoAttributes = new tagDVD_VideoAttributes();
			videoInfo.GetCurrentVideoAttributes(ref videoAttributes);
			if (videoAttributes.ulAspectX == 0 || videoAttributes.ulAspectY == 0)
			{
				return;
			}
			if (AspectRatioChanged != null)
			{
				AspectRatioChanged(videoAttributes.ulAspectX, videoAttributes.ulAspectY);
			}
			logger.Debug(string.Format("AspectRatio {0}:{1}", videoAttributes.ulAspectX, videoAttributes.ulAspectY));
		}
		#endregion.

		#region IDspcConfigurable Members
		public virtual void Dispose()
		{
            // Tears down the graph and COM component first, then stops and releases the timer; a
            // second call does nothing because each step checks its own state.
            DestroyDspc(); // destroy current uninit dspc
            if (this.positionUpdatedTimer != null)
            {
                this.positionUpdatedTimer.Stop();
                this.positionUpdatedTimer.Tick -= new EventHandler(OnPositionUpdatedTimer);
                this.positionUpdatedTimer.Dispose();
                this.positionUpdatedTimer = null;
            }
		}
		#endregion

		#region IDspcPlayable

        public IGraphRender GraphRender
        {
            set { this.graphRenderer = value; }
            get
            {
                if (this.graphRenderer == null)
                {
                    // Throws rather than returning null, so BuildGraph and Snapshot fail with a
                    // clear message when no renderer was assigned.
                    throw new InvalidOperationException("First, you must set a valid Graph render!");
                }
                return this.graphRenderer;
            }
        }
        public bool DspcCreated
        {
            get { return (this.directShow != null); }
        }
		public DirectShow DirectShow
		{
			get
			{
				// Every member that goes through this property throws when CreateDspc has not run;
				// some of those callers catch and swallow it.
				if (!this.DspcCreated)
				{
					throw new Exception("DspcWrapperBase - not initialized");
				}
				return this.directShow;
			}
		}
        public IGraphBuilder GraphBuilder
        {
            get
            {
                if (this.graphBuilder == null)
                {
                    // Unlike the other accessors this only logs and returns null when no graph is
                    // built.
                    logger.Error("The graph builder not initializated yet!(no source attached to it).");
                }
                return this.graphBuilder;
            }
        }
        public MMediaItemType MediaType
        {
            // Casts the component's source type numerically to MMediaItemType.
            get { return (MMediaItemType)this.DirectShow.SourceType; }
        }

        public bool Mute
        {
            get { return this.muteState; }
            set
            {
                try
                {
                    // The flag is stored before the component call, so it is kept even if the call
                    // throws and the exception is swallowed. SetDspcVolume then reapplies the
                    // stored volume after unmuting and does nothing while muted.
                    this.muteState = value;
                    this.DirectShow.Volume.Mute = value;

                    this.SetDspcVolume(this.volumeValue);
                }
                catch
                { }
            }
        }
        public int Volume
        {
            get { return this.volumeValue; }
            set
            {
                // While muted the new value is only stored; it reaches the device when mute is
                // turned off.
                this.volumeValue = value;
                this.SetDspcVolume(this.volumeValue);
            }
        }
        public double Position
        {
            get { return this.currentPosition; }
            set
            {
                try
                {
                    // Clamps to [0, duration]: with duration 120, 150 becomes 120 and -5 becomes
                    // 0; while duration is still 0 every value becomes 0. The cache is updated
                    // only after the component accepts the seek.
                    if (value < 0) value = 0;
                    else if (value > this.duration) value = duration;

                    this.DirectShow.Controls.Position = value;
                    this.currentPosition = value;
                }
                catch (Exception e)
                {
                    logger.Error("Exception thrown in Position:", e);
                }
            }
        }
        public double Duration
        {
            get
            {
                return this.duration;
            }
        }
		public bool Paused
		{
			get
			{
				bool paused = false;
				try
				{
					// Any failure, including an uncreated component, reads as not paused.
					paused = this.DirectShow.Controls.Pause;
				}
				catch (Exception e)
				{
					logger.Error("Exception thrown in Paused_get", e); 
				}
				return paused;
			}
			set
			{
				try
				{
					this.DirectShow.Controls.Pause = value;
				}
				catch (Exception e)
				{
					logger.Error("Exception thrown in Paused_set", e); 
					throw e;
				}
				// Pumps pending window messages after the state change; skipped when the setter
				// throws.
				DoEvents();
			}
		}
		public double FastSpeed
		{
			get { return this.fastSpeed; }
			set
			{
				try
				{
					// Negative speeds select fast backward with their magnitude, so -4 sets
					// FastBackward to 4; zero and positive values go to FastForward. The cached
					// speed changes only when the component call succeeds.
					if (value < 0)
					{
						this.DirectShow.Controls.FastBackward = (-value);
					}
					else
					{
						this.DirectShow.Controls.FastForward = value;
					}
					this.fastSpeed = value;
				}
				catch (Exception e)
				{
					logger.Error("Exception thrown in FastSpeed_set", e);
				}
			}
		}

        public bool IsAudioAvailable
        {
            get { return this.audioAvailable; }
        }
        public bool IsVideoAvailable
        {
            get { return this.videoAvailable; }
        }
		#endregion

		#region IDspcPlayer Members
		public void CreateDspc()
        {
            // Does nothing if a component already exists. Failures in creation and in Advise are
            // both reported as NotInstalledDscpException; if Advise fails, directShow stays set.
            if (this.DspcCreated)
            {
                return;
            }
            try
            {
                this.directShow = new DirectShowClass();
                this.callbackCookie = this.directShow.Advise(this);
            }
            catch (Exception e)
            {
                logger.Error("Dspc component not registred!", e);
                throw new NotInstalledDscpException(e);
            }
		}
        public void DestroyDspc()
        {
            if (!this.DspcCreated)
            {
                return;
            }
            // The graph is torn down while directShow is still set, because DestroyGraph uses it.
            this.DestroyGraph();
            try
            {
                this.directShow.Unadvise(this.callbackCookie);
                this.callbackCookie = 0;
                this.directShow = null;
                // Forces a collection and waits for finalizers so the dropped COM wrapper is
                // finalized now.
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            catch (Exception e)
            {
                logger.Error("Exception thrown in DestroyDspc", e); 
            }
            // Cached playback state is reset even if unadvising failed.
            this.currentPosition = 0;
            this.duration = 0;
            this.fastSpeed = 1;
        }

		/// <summary>
		/// If you are playing a audio or cd track you should pass renderVideo = false. 
		/// If you are playing a movie or dvd you should pass renderVideo = true. 
		/// Never set renderAudio = false, except for some debugging purposes !!!. 
		/// </summary>
		/// <param name="filePath"></param>
		/// <param name="renderVideo"></param>
		/// <param name="renderAudio"></param>
        public void OpenSource(string filePath, bool renderVideo, bool renderAudio)
        {
            // Any previous graph is removed first, because BuildGraph refuses to run over an
            // existing one. directShow is used directly, so CreateDspc must have succeeded;
            // otherwise the resulting exception is reported as UnsupportedFileDspcException.
            this.DestroyGraph();
            try
            {
                this.directShow.SourceType = tagSourceType.SourceTypeUnknown; 
                this.directShow.Source = filePath;
                this.BuildGraph(renderVideo, renderAudio);

                // DVD and DVD-title sources skip the duration query and keep whatever the Length
                // callback sets.
                switch (this.DirectShow.SourceType)
                {
                    case tagSourceType.SourceTypeDVD:
                        break;
                    case tagSourceType.SourceTypeDVD_Title:
                        break; 
                    default:
                        try
                        {
                            IControls controls = this.directShow as IControls;
                            if (controls != null)
                            {
                                controls.GetDuration(out this.duration);
                            }
                        }
                        catch (Exception e)
                        {
                            logger.Error("IMediaPosition - not all items support this interface.", e);
                            System.Threading.Thread.Sleep(100);
                        }
                        break;
                }
                if (this.IsAudioAvailable)
                {
                    // Assigning the properties to themselves pushes the stored mute and volume
                    // into the newly built graph.
                    Mute = this.Mute;
                    Volume = this.Volume;
                }
                // Every new source starts at forward speed 1, and the position timer runs only
                // while a source is open.
                FastSpeed = 1;
                this.positionUpdatedTimer.Start();
            }
            catch (Exception e)
            {
                // On any failure the partly built graph is torn down before the exception is
                // wrapped with the file path.
                this.DestroyGraph();
                logger.Error("Dspc component cannot play specified file! FilePath=" + filePath, e);
                throw new UnsupportedFileDspcException(filePath, e);
            }
        }
        /// <summary>
        /// Wraps Application.DoEvents so an exception thrown while pumping messages is logged
        /// instead of propagated.
        /// </summary>
        public static void DoEvents()
        {
            try
            {
                Application.DoEvents();
            }
            catch (Exception e)
            {
                logger.Error("DspcAdapter::MyDoEvents() - an error has occured: ", e);
            }
        }
        public void Play()
        {
            this.DirectShow.Controls.Play();
        }

        private void BuildGraph(bool renderVideo, bool renderAudio)
        {
            // Callers must go through DestroyGraph before building a new graph.
            if (this.graphBuilder !=null)
                throw new InvalidOperationException("First destroy current graph!");

            this.videoAvailable = false;
            this.audioAvailable = false;

            IPin pVideo = null, pAudio = null;
            this.graphBuilder = null;

            try
            {
                // Init errors are only logged; the null checks below decide whether the source is
                // usable.
                this.directShow.Init(out this.graphBuilder, out pVideo, out pAudio);
            }
            catch (Exception e)
            {
                logger.Error(String.Format("Direct show initialization error: {0}", e));
            }

            // A source needs a graph and at least one of a video or audio pin.
            if (this.graphBuilder == null || (pVideo == null && pAudio == null))
            {
                throw new Exception("Source is invalid.");
            }

            this.GraphRender.AspectRatio = 0;
            // Pins the caller did not ask to render are passed as null, but the flags below record
            // which pins exist, so a file opened with renderVideo false still reports video as
            // available.
            this.GraphRender.Render(renderVideo? pVideo : null, renderAudio? pAudio : null);
            this.videoAvailable = (pVideo != null);
            this.audioAvailable = (pAudio != null);
        }

        public bool Snapshot(string filename)
        {
            return this.GraphRender.Snapshot(filename); 
        }


        private void DestroyGraph()
        {
            // Does nothing when no graph exists. graphBuilder is cleared only after GraphDestroy
            // returns, so an earlier exception leaves it set; the timer is stopped even when
            // teardown throws.
            if (this.graphBuilder == null)
            {
                return;
            }
            try
            {
                // "empty" source. - unload currently file!
                this.directShow.SourceType = tagSourceType.SourceTypeUnknown; 
                this.directShow.Source = null;
                try
                {
                    // A failing Stop is logged and teardown continues.
                    this.directShow.Controls.Stop();
                }
                catch (Exception e)
                {
                    logger.Error("Exception thrown in DestroyGraph(1)", e); 
                }
				this.GraphRender.DestroyRender();
                // destroy graph
                this.directShow.GraphDestroy();
                this.graphBuilder = null;
            }
            catch (Exception e)
            {
                logger.Error("Exception thrown in DestroyGraph(2)", e); 
            }

            this.positionUpdatedTimer.Stop();
        }
        private void SetDspcVolume(int percentageValue)
        {
            // Does nothing while muted, so volume changes never undo mute; errors setting the
            // device volume are swallowed.
            if (this.Mute)
            {
                return;
            }
            int deviceVolume = VolumeAdapter.GetDeviceVolume(percentageValue);
            try
            {
                this.DirectShow.Volume.Volume = deviceVolume;
            }
            catch
            { }
        }
        
        private void OnPositionUpdatedTimer(object source, EventArgs e)
        {
            // Runs once per second; while paused nothing is raised.
            if (this.Paused)
			{
                return;
			}
            if (this.PositionChanged != null)
            {
                this.PositionChanged(this, EventArgs.Empty);
            }
            // FileCompleted needs a known non-zero duration and fires on every tick while the
            // position is at or past it; with duration 300 and position 300 it repeats each second
            // until the position or source changes.
            if (this.currentPosition >= this.duration && this.duration != 0 && this.FileCompleted != null)
            {
                this.FileCompleted(this, EventArgs.Empty);
            }
        }
		#endregion
    }
}

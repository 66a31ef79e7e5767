/*
 * Drives the photo player from a playlist. The base MediaPlayerController obtains the player and
 * the playback controller through the overrides here. InitializePlayer wires player events and
 * applies the transition, filter, duration and video-format settings. Starting playback shows a
 * slideshow when the playlist has more than one item and a single slide otherwise. Player
 * exceptions are turned into unsupported-file or unknown-error events. Slide changes update the
 * playlist's current index, and outside a slideshow a new current playlist item is shown. Handlers
 * attached in the Initialize overrides are detached in the matching Uninitialize overrides.
 */
using System.Collections;
using BraviVia.PMC.PMCSettingsManager;
using LORRETOR.Controller.Base;
using LORRETOR.Controller.Media;
using LORRETOR.DSPC.Facade;
using LORRETOR.Logging;
using System;

namespace LORRETOR.Controller.Photo
{       
	/// <summary>
	/// The controller class which controls the photo player.
	/// </summary>
	public class PhotoPlayerController : MediaPlayerController
    {
        #region Private members
        // register the logger for this class
        private ILogger mLogger = Logger.GetLogger(typeof(PhotoPlayerController));
        #endregion

        #region Constants
        /// <summary>
        /// Fallback passed with the "Photo.TransitionType" setting. It is cast to
        /// SlideTransitionID.
        /// </summary>
        private const int DEFAULT_SLIDE_TRANSITION_ID = 0;

        /// <summary>
        /// Fallback passed with the "Photo.Duration" setting.
        /// </summary>
        private const double DEFAULT_SLIDE_DURATION = 4.0;  // in seconds

        /// <summary>
        /// Applied unconditionally in InitializePlayer, since no setting is read for it.
        /// </summary>
        private const double DEFAULT_TRANSITION_DURATION = 2.0; // in seconds

        /// <summary>
        /// Fallback passed with the "Photo.DisplayCaption" setting.
        /// </summary>
        private const bool DEFAULT_DISPLAY_CAPTION = true;
        #endregion

        public PhotoPlayerController()
            : base( "Photo.Display.StartFullSize" )
        { }

        #region Public methods

        /// <summary>
        /// Provides a way for the PhotoMenugPage to subscribe directly to the event instead of having
        /// an explicit delegate in PhotoPlayerController.
        /// </summary>
        public event EventHandler SlideShowFinished;

        /// <summary>
        /// Reads the setting on every access, so a changed setting is seen without recreating the
        /// controller.
        /// </summary>
        public static bool IsCaptionDisplayed
        {
            get { return PmcSettingsManager.GetInstance().GetPropertyAsBool( "Photo.DisplayCaption", DEFAULT_DISPLAY_CAPTION ); }
        }

        /// <summary>
        /// Photo playback offers no volume control, so any access throws.
        /// </summary>
        public override VolumeController Volume
        {
            get { throw new NotSupportedException(); }
        }

        #endregion

        #region Public properties

        public bool IsSlideShow
        {
            get { return Player.IsSlideShow; }
        }
        public bool IsPlaying
        {
            get { return Player.IsPlaying; }
        }

        #endregion

        #region Public methods

        public void Stop()
        {
            Player.Stop();
        }

        #endregion
        #region Overrides

        protected override bool StartPlayingImpl()
        {
            // Regular starts pass singleSlide false, so a playlist of more than one item plays as
            // a slideshow.
            return StartPlayingImpl( false );
        }

        protected override IPlayer CreatePlayer()
        {
            return PlayerFactory.Instance.CreatePhotoPlayer();
        }

        protected override PlaybackController CreatePlaybackController()
        {
            return new PhotoPlaybackController( this );
        }

        /// <summary>
        /// When not activated nothing restarts, and StartSlideShow reads the new playlist on the
        /// next start.
        /// </summary>
        protected override void OnPlaylistRefreshed()
        {
            // If activated restart the slide show with the new playlist.
            if( Activated )
                Playback.StartPlaying();
        }

        protected override void InitializePlayer()
        {
            base.InitializePlayer();

            // UninitializePlayer removes these same two handlers, so the two lists must stay
            // paired.
            Player.CurrentSlideChanged += OnPlayerCurrentSlideChanged;
            Player.SlideShowFinished += OnSlideShowFinished;            

            // Initialize the player properties.
            var settings = PmcSettingsManager.GetInstance();
            // The stored int is cast straight to SlideTransitionID.
            Player.TransionID = (SlideTransitionID)settings.GetPropertyAsInt( "Photo.TransitionType", DEFAULT_SLIDE_TRANSITION_ID );
            
            Player.Filters = GetSlideFilterID();

            Player.SlideDuration = settings.GetPropertyAsDouble( "Photo.Duration", DEFAULT_SLIDE_DURATION );

            Player.TransitionDuration = DEFAULT_TRANSITION_DURATION;

            Player.VideoFormat = GetVideoFormat();
        }

        protected override void UninitializePlayer()
        {
            // Returns early when no player exists.
            if( Player == null )
                return;

            Player.CurrentSlideChanged -= OnPlayerCurrentSlideChanged;
            Player.SlideShowFinished -= OnSlideShowFinished;

            base.UninitializePlayer();
        }

        protected override void InitializePlaylist()
        {
            base.InitializePlaylist();

            // Removed again in UninitializePlaylist.
            Playlist.CurrentItemChanged += OnPlaylistCurrentItemChanged;
        }

        protected override void UninitializePlaylist()
        {
            if( Playlist == null )
                return;

            Playlist.CurrentItemChanged -= OnPlaylistCurrentItemChanged;
            
            base.UninitializePlaylist();
        }

        internal IPhotoPlayer Player
        {
            get { return (IPhotoPlayer)base.Player; }
        }

        #endregion
        #region Start a slide show

        /// <summary>
        /// Returns true only when starting did not throw. UnsupportedFileDspcException is caught
        /// before the general Exception so it raises the unsupported-file event instead of the
        /// unknown-error one.
        /// </summary>
        private bool StartPlayingImpl( bool singleSlide )
        {
            try
            {
                // For example, 5 items with singleSlide false start a slideshow. One item, or
                // singleSlide true, shows a single slide.
                if( Playlist.Count > 1 && !singleSlide )
                    StartSlideShow();
                else
                    StartSingleSlide();

                return true;
            }
            catch( UnsupportedFileDspcException )
            {
                InvokeUnsupportedFileEvent();
            }
            catch( Exception )
            {
                InvokeUnknownErrorEvent();
            }

            return false;
        }
        #endregion

        #region Update player on playlist changes
        private void OnPlaylistCurrentItemChanged()
        {
            // Without a current item there is nothing to show, so the change is only logged.
            if( !Playlist.ExistsCurrentItem )
            {
                mLogger.Debug( "No photo is selected for playback." );
                return;
            }
            
            // Update the slide show in case it is already playing.
            if( !Activated )
                return;

            // A running slideshow advances on its own, so only a single-slide display is replaced
            // by the new current item.
            if( IsSlideShow )
                return;

            StartPlayingImpl( true );
        }

        private void OnPlayerCurrentSlideChanged( object source, EventArgs e )
        {
            // This keeps the playlist's current index following the player, so a later
            // StartSlideShow begins at the slide last shown. Any resulting current-item change
            // returns early in OnPlaylistCurrentItemChanged while the slideshow runs.
            Playlist.CurrentIndex = Player.CurrentSlideIndex;
        }

        private void OnSlideShowFinished( object sender, EventArgs e )
        {
            // Playback is stopped before SlideShowFinished is raised, so subscribers see the
            // stopped state.
            Playback.StopPlaying();
            if (null != SlideShowFinished)
                SlideShowFinished(this, EventArgs.Empty);
        }
        #endregion

        #region Single slide

        private void StartSlideShow()
        {
            // The slideshow begins at the current item, or at index 0 when none is selected.
            int startIndex = Playlist.ExistsCurrentItem ? Playlist.CurrentIndex : 0;
            ArrayList itemNames = new ArrayList( Playlist.Count );
            ArrayList itemImageRotations = new ArrayList( Playlist.Count );
            
            // Paths and rotations are filled in the same pass, so index i of both arrays describes
            // the same item. For example, the third item's path and rotation both sit at index 2.
            foreach( LORRETOR.Typedefs.IItem item in Playlist.GetItemsInCurrentOrder() )
            {
                itemNames.Add( item.FullPath );
                itemImageRotations.Add( GetItemRotation(item) );
            }
            
            string[] filenames = (string[])itemNames.ToArray( typeof( string ) );
            int[] imageRotations = (int[])itemImageRotations.ToArray(typeof(int));
            Player.PlaySlideShow( startIndex, filenames, imageRotations, Playlist.Repeat );
        }

        private void StartSingleSlide()
        {
            // Without a current item nothing is shown, and StartPlayingImpl still returns true.
            if( !Playlist.ExistsCurrentItem )
                return;

            var item = Playlist.CurrentItem;

            Player.Play( item.FullPath,  GetItemRotation(item) );
        }

        #endregion

        #region DSPL functions

        /// <summary>
        /// Retrurn a list of the SlideFilter.
        /// </summary>
        /// <returns></returns>
        private SlideFilterID[] GetSlideFilterID()
        {
            // Starts as an empty array, so a missing or unreadable "Photo.Filters" setting yields
            // no filters instead of null.
            SlideFilterID[] slideFilterArray = new SlideFilterID[0];
            try
            {                
                ArrayList filterList = PmcSettingsManager.GetInstance().GetCsvListProperty( "Photo.Filters" );
                if (filterList != null && filterList.Count > 0)
                    slideFilterArray = (SlideFilterID[])filterList.ToArray( typeof( SlideFilterID ) );
            }
            catch( Exception exp )
            {
                mLogger.Error( "Error setting photo filter list." + exp.Message );
            }
            return slideFilterArray;
        }

        private DSVideoFormat GetVideoFormat()
        {
            string mode = PmcSettingsManager.GetInstance().GetProperty( "Video.Standard" );
            // NTSC is the default. ToUpper makes the match case-insensitive, so "pal" selects PAL
            // and any other value keeps NTSC.
            DSVideoFormat format = DSVideoFormat.NTSC;
            if( mode.ToUpper() == "PAL" )
                format = DSVideoFormat.PAL;
            else if( mode.ToUpper() == "NTSC" )
                format = DSVideoFormat.NTSC;
            return format;
        }

        /// <summary>
        /// Gets the rotation value (0, 90, 180 or 270 degrees) for a given item.
        /// </summary>
        /// <param name="anItem"></param>
        /// <returns>The item's rotation, or 0 (no rotation) if the Item is not a database item.</returns>
        private int GetItemRotation( LORRETOR.Typedefs.IItem anItem )
        {
            // Items that are not DbItem get rotation 0.
            if (!(anItem is Browser.DbItem))
                return 0;

            return ((Browser.DbItem)anItem).ImageRotation;
        }

        #endregion
	}
}

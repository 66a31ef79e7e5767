using System.Windows.Forms;

using LORRETOR.Typedefs;

using BraviVia.PMC.PMCSettingsManager;

using LORRETOR.Controller.Base;
using LORRETOR.Controller.Browser;
using LORRETOR.Controller.ChannelPlayer;

using LORRETOR.PVR.Facade;

namespace LORRETOR.Controller.Tv
{
    /// <summary>
    /// Controller for TV.
    /// </summary>
    public class TvController : ChannelPlayerController
    {
        #region Variables

        /// <summary>
        /// The teletext controller.
        /// </summary>
        private TeletextController teletextController;

        /// <summary>
        /// PiP flag.
        /// </summary>
        private bool pipLocked;
        #endregion

        public TvController()
        {
            teletextController = new TeletextController();
            pipLocked = false;
        }

        public override void Dispose()
        {
            teletextController.Dispose();
            base.Dispose();
        }

        public static bool HaveChannels()
        {
            return TvFacade.HaveChannels();
        }

        public static void ReleaseTv()
        {
            // This disposes the whole player manager, not just the TV facade, so it affects every
            // player it owns.
            PlayerManager.Instance.Dispose();
        }

        public static bool IsRecording(bool instant)
        {
            return TvFacade.IsRecording(instant);
        }

        public static bool IsRecording(bool instant, Control aPlayer)
        {
            return TvFacade.IsRecording(instant, aPlayer);
        }


        /// <summary>
        /// Check if the given channel item is an TV channel.
        /// </summary>
        /// <param name="aChannelItem">A PMC channel.</param>
        /// <returns>True if the given channel is a TV channel, false otherwise.</returns>
        public static bool IsTvChannel(IChannelItem aChannelItem)
        {
            // A channel item that is not a ChannelItem makes the cast give null and the member
            // access throw.
            return TvFacade.IsTvChannel((aChannelItem as ChannelItem).ItemChannel);
        }


        /// <summary>
        /// Method takes snapshot.
        /// </summary>
        /// <returns>TRUE if the snapshot was taken, FALSE otherwise.</returns>
        public bool TakeSnapshot()
        {
            // GetFacade may return a facade that is not a TvFacade; the soft cast turns that into
            // a false result instead of an exception.
            TvFacade tvFacade = (GetFacade() as TvFacade);
            if (tvFacade == null)
                return false;
            return tvFacade.TakeSnapshot();
        }

        /// <summary>
        /// Method switcher input channel to tv channel.
        /// </summary>
        public void SwitchToVideoInput()
        {
            TvFacade tvFacade = (GetFacade() as TvFacade);
            if (tvFacade == null)
                return;
            tvFacade.SwitchToVideoInput();
        }

        /// <summary>
        /// Gets the possibility of free player.
        /// </summary>
        /// <param name="startPip">Parameter shows pip or full size mode</param>
        /// <returns>True if video is possible, otherwise is false</returns>
        /// <remarks>
        /// If pip is false
        /// we may switch to fullsize when recording
        /// in full hd mode (free on playback), or in hd mode if we
        /// already have at least one recorder.
        /// No speculations about free player here -
        /// recorders can be played back, so to show what we recorded.
        /// </remarks>
        public override bool HaveFreePlayer(bool startPip)
        {
            // If the facade can start the requested mode, there is a free player.
            if (GetFacade().CanStartPip(startPip))
                return true;
            // A picture-in-picture request that the facade refused gets no second chance.
            if (startPip)
                return false; // pip already exists
            // A full-size request can still succeed while a non-instant recording runs, since the
            // recorder can be played back.
            if (!startPip && TvController.IsRecording(false))
                return true; // free add-player
            return false;
        }

        /// <summary>
        /// We override base implementation to handle teletext reset.
        /// </summary>
        /// <param name="aPlayer">Parameter shows new active player</param>
        /// <returns>True if new player is set, false otherwise</returns>
        public override bool SetActivePlayer(Control aPlayer)
        {
            bool ret = base.SetActivePlayer(aPlayer);
            // The teletext controller follows the new player even when the base call returns
            // false.
            teletextController.SetActivePlayer(aPlayer);

            return ret;
        }

        /// <summary>
        /// The teletext controller.
        /// </summary>
        public TeletextController Teletext
        {
            get
            {
                return teletextController;
            }
        }

        /// <summary>
        /// Gets if the player holds a snapshot of TV.
        /// </summary>
        /// <value>True if snapshot available, false otherwise.</value>
        public bool HasSnapshot
        {
            get
            {
                TvFacade tvFacade = (GetFacade() as TvFacade);
                if (tvFacade == null)
                    return false;
                return tvFacade.HasSnapshot;
            }
        }

        /// <summary>
        /// Gets/sets the interlace mode of the player.
        /// </summary>
        /// <value>Interlace mode. True if interlaced, false otherwise.</value>
        public bool Interlaced
        {
            get
            {
                // Unlike the snapshot members, these use the facade without a type check or null
                // check.
                return GetFacade().Interlaced;
            }
            set
            {
                GetFacade().Interlaced = value;
            }
        }

        /// <summary>
        /// The value is only stored; this class never reads it itself.
        /// </summary>
        public bool LockPip
        {
            get { return pipLocked; }
            set { pipLocked = value; }
        }

        /// <summary>
        /// Gets the TV facade.
        /// </summary>
        protected override ChannelPlayerFacade GetFacade()
        {
            return PlayerManager.Instance.TvFacade;
        }

        /// <summary>
        /// Gets a new volume controller.
        /// </summary>
        /// <param name="aFacade">The facade the created volume controller will deal with.</param>
        /// <returns>The volume controller.</returns>
        protected override PlayerVolumeController GetVolumeController(ChannelPlayerFacade aFacade)
        {
            return new TvVolumeController(aFacade);
        }

        /// <summary>
        /// Gets the common 'Overlay fill windows' setting.
        /// </summary>
        /// <returns>The registry value.</returns>
        protected override bool GetRegistryOverlayFillsWindowValue()
        {
            // Missing settings fall back to false, so video does not start at full size.
            return PmcSettingsManager.GetInstance().GetPropertyAsBool(
                "Video.Display.StartFullSize", false);
        }

        /// <summary>
        /// Handles changed channels
        /// </summary>
        protected override void OnChannelChanged()
        {
            // Teletext state is reset before the base handling so old page data is not shown for
            // the new channel.
            teletextController.Reset();
            base.OnChannelChanged();
        }

        /// <summary>
        /// Handles new players
        /// </summary>
        /// <param name="aPlayer">The new player</param>
        protected override void OnActivePlayerChanged(Control aPlayer)
        {
            // Teletext is pointed at the new player before the base class reacts to the change.
            teletextController.SetActivePlayer(aPlayer);
            base.OnActivePlayerChanged(aPlayer);
        }

    }
}

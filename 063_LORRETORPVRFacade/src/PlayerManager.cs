/*
 * Keeps one lazily created manager that owns a single VideoControl shared by a TV facade and a
 * radio facade, each built on first access. Construction reads a country value from the registry
 * and starts the live stream EPG decoder process unless that value is 1. Dispose stops that
 * process, disposes whichever facades exist and clears the singleton, so the next Instance access
 * builds a new manager with a new VideoControl.
 */
using System;
using System.Windows.Forms;
using BraviVia.OOF;
using BraviVia.PMC.Base.EPG;
//using BraviVia.PMC.PVR.Entry.Configuration; // declared nowhere
//using BraviVia.PMC.PVR.Player; // declared nowhere

namespace LORRETOR.PVR.Facade
{
 public class PlayerManager : IDisposable
    {


        #region Protected Members
        private TvFacade tvFacade = null;
        private RadioFacade radioFacade = null;
        private VideoControl videoControl = null;
        private static PlayerManager instance = null;
     #endregion
       #region Constructor
        private PlayerManager()
        {
            // 
            // create video control
            //

            videoControl = new VideoControl();

            // READ COUNTRYCODE FROM REGISTRY.
            bool isInsideSweden = false;
            // The root key name is shared static state, so the previous value is saved here and
            // restored on both the success and the failure path; otherwise later registry reads
            // elsewhere would use this root.
            string oldkey = BraviVia.PMC.PMCSettingsManager.RegistryAccess.PcleRootKeyName;
            try
            {
                BraviVia.PMC.PMCSettingsManager.RegistryAccess.PcleRootKeyName = @"Software\Elreno Systems";
                string strCountry = BraviVia.PMC.PMCSettingsManager.RegistryAccess.GetLocalMachineKey("TVCountry");
                BraviVia.PMC.PMCSettingsManager.RegistryAccess.PcleRootKeyName = oldkey;
                // Only a value of 1 sets the flag; a value that cannot be converted throws into
                // the catch and leaves it false, so the EPG process still starts.
                isInsideSweden = Convert.ToInt32(strCountry) == 1;
            }
            catch
            {
                BraviVia.PMC.PMCSettingsManager.RegistryAccess.PcleRootKeyName = oldkey;
            }
            if (!isInsideSweden)
            {
                // start live stream epg process which fetches data from data providers
                LiveStreamEPGDecoderProcess.Instance.Start();
            }
        }
        #endregion
        #region IDisposable Members

        public void Dispose()
        {
            // Stopped even if the constructor never started it.
            LiveStreamEPGDecoderProcess.Instance.Stop();

            if (tvFacade != null)
            {
                tvFacade.Dispose();
                tvFacade = null;

            }
            if (radioFacade != null)
            {
                radioFacade.Dispose();
                radioFacade = null;

            }
            // Clearing the static field lets Instance construct a fresh manager afterwards.
            instance = null;
        }

        #endregion
        #region Public Properties

        public static PlayerManager Instance
        {
            get
            {
                if (instance == null)
                {

                    instance = new PlayerManager();

                }
                return instance;
            }
        }
        public TvFacade TvFacade
        {
            get
            {
                if (tvFacade == null)
                {
                    // Both facades receive the same VideoControl, so TV and radio output go
                    // through one control.
                    tvFacade = new TvFacade(videoControl);
                }
                return tvFacade;
            }
        }
        public RadioFacade RadioFacade
        {
            get
            {
                if (radioFacade == null)
                {
                    radioFacade = new RadioFacade(videoControl);
                }
                return radioFacade;
            }
        }
        #endregion
        #region Public Methods
 
        public static void PreloadTv()
        {
            PlayerManager pm = PlayerManager.Instance;
            // Switches to the stored channel, then mutes before shutting the player down and
            // unmutes afterwards, so the TV facade ends up created with its mute state reset to
            // false.
            pm.TvFacade.SwitchToStoredChannel();
            pm.TvFacade.Mute = true;
            pm.TvFacade.ShutdownCurrentPlayer();
            pm.TvFacade.Mute = false;
        }
        #endregion
    }
}

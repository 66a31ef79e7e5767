/*
 * Keeps mute state and volume level in the settings manager and applies each change to a device
 * through abstract members a subclass supplies. Each setter stores the value first, then applies
 * it to the device, then raises LevelChanged or MuteChanged only when the stored value differs
 * from before.
 */
using System;
using BraviVia.PMC;
using PMCSettingsManager = BraviVia.PMC.PMCSettingsManager;
using LORRETOR.Logging;

namespace LORRETOR.Controller.Base
{
    public abstract class VolumeController : BaseController
    {
        public abstract bool DeviceMute { get; set; }

        protected abstract void SetDeviceVolumeLevel(int value);

        protected abstract int Volume2Device(int volume);
	    protected abstract int Device2Volume(int value);

        public virtual void InitializeState()
        {
        }

		public bool Mute
		{
            get
            {
                // Reads as unmuted when no value is stored.
                return PMCSettingsManager.PmcSettingsManager.GetInstance().GetPropertyAsBool(MUTE_FIELD, false);
            }
			set
			{
                // Read before writing so the change test compares old and new stored state;
                // setting the same state again raises no event.
                var originalMute = Mute;
                PMCSettingsManager.PmcSettingsManager.GetInstance().SetPropertyAsBool(MUTE_FIELD, value);
                this.DeviceMute = value;
                if (originalMute != Mute)
			    if (MuteChanged != null)
                        MuteChanged(this, EventArgs.Empty);
			}
		}

		public int Level
		{
            get
            {
                // Reads as 100 when nothing is stored.
                int volume = PMCSettingsManager.PmcSettingsManager.GetInstance().GetPropertyAsInt(LEVEL_FIELD, DEFAULT_VOLUME);
                Logger.GetLogger().Debug("Reading volume level from registry. Value=" + volume);
                return volume;
            }
			set
			{
                var originalLevel = Level;
				// Clamps to 0..100, so 130 stores 100 and -5 stores 0.
				if (value > MAX_VOLUME)
				{
					value = MAX_VOLUME;
				}

				if (value < MIN_VOLUME)
				{
					value = MIN_VOLUME;
				}

                PMCSettingsManager.PmcSettingsManager.GetInstance().SetProperty(LEVEL_FIELD, value.ToString());
                Logger.GetLogger().Debug("Writing volume level to registry. Value=" + value);

                // The subclass converts the 0..100 level to its device scale before it is applied.
                int result = this.Volume2Device(value);

                this.SetDeviceVolumeLevel(result);
                // Compares stored values after clamping, so Increase at 100 stores 100 again and
                // raises no event.
                if (originalLevel != Level)
                    if (LevelChanged != null) 
                        LevelChanged(this, EventArgs.Empty);
			}
		}

        public void SaveChanges()
        {
            PMCSettingsManager.PmcSettingsManager.GetInstance().SetPMCSettings();
        }

        public event EventHandler LevelChanged;
        public event EventHandler MuteChanged;

        public void ToggleMute()
        {
            Mute = !Mute;
        }

	    /// <summary>
	    /// Steps by 10; from 95, Increase asks for 105, which is clamped to 100.
	    /// </summary>
	    public void Increase()
	    {
	        Level += VOLUME_STEP;
	    }
        
        public void Decrease()
	    {
	        Level -= VOLUME_STEP;
	    }

		private const int MAX_VOLUME = 100;
		private const int MIN_VOLUME = 0;
        private const int VOLUME_STEP = 10;
        private const int DEFAULT_VOLUME = 100;
        private const string MUTE_FIELD = "General.Mute";
        private const string LEVEL_FIELD = "General.VolumeLevel";
    }
}

/*
 * Works out which services are switched on and keeps the machine in step with each switch. The
 * constructor reads every flag once, combining the license check with the stored setting. Each
 * setter then saves its flag and syncs processes straight away. The EPG, scheduled recording and
 * DordaLin setters share one sync of the PMCS process. The Media setter drives the media server
 * host and SQL Server services instead.
 */
using System;
using BraviVia.PMC.PMCSettingsManager;
using BraviVia.PMC.Licensing;

namespace BraviVia.PMC.Services.Config
{
    public class ServicesConfig
    {
        /// <summary>
        /// Windows service names, used both for the startup-type registry values and for starting
        /// and stopping the services.
        /// </summary>
        private static readonly String PMS_HOST = "BraviVia.MediaServer";
        private static readonly String SQL_SERVER = "MSSQL$BRAVIVIA";
        
        /// <summary>
        /// Effective state: after construction each flag is license AND setting, but the setters
        /// store the given value without checking the license.
        /// </summary>
        private Boolean epgEnabled;
        private Boolean scheduledRecordingEnabled;
        private Boolean dordalinEnabled;
        private Boolean mediaEnabled;
        
        public ServicesConfig()
        {
            // Read here so every getter returns a real value as soon as the object exists.
            ReadConfig();
        }

        /// <summary>
        /// Enabled flag for EPG
        /// </summary>
        public Boolean EpgEnabled {
            get
            {
                return epgEnabled;
            }
            set
            {
                // The field must be set before UpdatePMCS, because UpdatePMCS reads all three
                // flags and would otherwise sync against the old value.
                epgEnabled = value;
                PmcSettingsManager.GetInstance().SetPropertyAsBool("Enable.Epg", value);
                UpdatePMCS();
            }
        }

        /// <summary>
        /// Enabled flag for scheduled recording
        /// </summary>
        public Boolean ScheduledRecordingEnabled {
            get
            {
                return scheduledRecordingEnabled;
            }
            set
            {
                scheduledRecordingEnabled = value;
                PmcSettingsManager.GetInstance().SetPropertyAsBool("Enable.ScheduleRecording", value);
                UpdatePMCS();
            }
        }

        /// <summary>
        /// Enabled flag for TV.TV
        /// </summary>
        public Boolean DordaLinEnabled
        {
            get
            {
                return dordalinEnabled;
            }
            set 
            {
                dordalinEnabled = value;
                PmcSettingsManager.GetInstance().SetPropertyAsBool("Enable.DORDALIN", value);
                UpdatePMCS();
            }
        }

        /// <summary>
        /// Enabled flag for Media
        /// </summary>
        public Boolean MediaEnabled
        {
            get
            {
                return mediaEnabled;
            }
            set 
            {
                // The field is set first because UpdatePMSHost decides start or stop from
                // mediaEnabled.
                mediaEnabled = value;
                PmcSettingsManager.GetInstance().SetPropertyAsBool("Enable.Media", value);
                UpdatePMSHost();
            }
        }

        private void ReadConfig()
        {
            PixieLicense license = new PixieLicense();

            // EPG is enabled if the license allows it and the config allows it
            epgEnabled = license.IsEpgAvailable() && PmcSettingsManager.GetInstance().GetPropertyAsBool("Enable.Epg", true);
            scheduledRecordingEnabled = license.IsScheduledRecordingAvailable() && PmcSettingsManager.GetInstance().GetPropertyAsBool("Enable.ScheduleRecording", true);
            dordalinEnabled = license.IsDordaLinAvailable() && PmcSettingsManager.GetInstance().GetPropertyAsBool("Enable.DORDALIN", true);
            // Media also needs both services to be neither disabled nor of unknown startup type; a
            // SQL Server Start value of 4 makes this false even when licensed and enabled.
            mediaEnabled = license.IsMediaManagerAvailable() && PmcSettingsManager.GetInstance().GetPropertyAsBool("Enable.Media", true) &&
                (ServicesConfigHelper.IsServiceEnabled(SQL_SERVER) && ServicesConfigHelper.IsServiceEnabled(PMS_HOST));
        }

        /// <summary>
        /// Syncs the PMC Settings with PMCS
        /// </summary>
        private void UpdatePMCS()
        {
            // PMCS stays up while any one of the three is on; turning EPG off with recording still
            // on re-adds the run key and calls StartPMCS, which returns early if PMCS already
            // runs.
            if (scheduledRecordingEnabled || epgEnabled || dordalinEnabled)
            {
                ServicesConfigHelper.AddPMCSToRunKey();
                ServicesConfigHelper.StartPMCS();
            }
            else
            {
                ServicesConfigHelper.RemovePMCSFromRunKey();
                // This overload sends a stop request rather than killing the process.
                ServicesConfigHelper.KillPMCS();
            }
        }

        /// <summary>
        /// Syncs the PMC Settings with PMS Host/Sql Server
        /// </summary>
        private void UpdatePMSHost()
        {
            if (mediaEnabled)
            {
                // SQL Server is started before the media server host, and the stop branch reverses
                // that order.
                ServicesConfigHelper.SetServiceStartupType(PMS_HOST, ServicesConfigHelper.ServiceStartupType.ServiceAutoStart);
                ServicesConfigHelper.SetServiceStartupType(SQL_SERVER, ServicesConfigHelper.ServiceStartupType.ServiceAutoStart);
				ServicesConfigHelper.StartService(SQL_SERVER);
                ServicesConfigHelper.StartService(PMS_HOST);
            }
            else
            {
                ServicesConfigHelper.StopService(PMS_HOST);
                ServicesConfigHelper.StopService(SQL_SERVER);
                // Demand start keeps both services from auto-starting, yet IsServiceEnabled still
                // counts it as enabled, so the next ReadConfig does not force Media off.
                ServicesConfigHelper.SetServiceStartupType(PMS_HOST, ServicesConfigHelper.ServiceStartupType.ServiceDemandStart);
                ServicesConfigHelper.SetServiceStartupType(SQL_SERVER, ServicesConfigHelper.ServiceStartupType.ServiceDemandStart);
            }
        }
    }
}

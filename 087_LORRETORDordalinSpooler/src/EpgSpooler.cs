using System;
using System.ComponentModel;
using System.ServiceProcess;
using System.IO;
using System.Timers;
using System.Windows.Forms;
using BraviVia.OOF;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Player;
using LORRETOR.Dordalin.Access;

namespace LORRETOR.Dordalin.Spooler
{
	/// <summary>
	/// Windows service that periodically runs the scheduled EPG jobs.
	/// </summary>
	public class EpgSpooler : System.ServiceProcess.ServiceBase
	{
        private System.Timers.Timer theTimer;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        private DateTime theTime = DateTime.Now;
        private static readonly double checkMiliseconds = 60000.0; // 1 minuut
        private static readonly double queryMinutes = 60.0; // 1 uur


		public EpgSpooler()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		// The main entry point for the process
		static void Main(string[] args)
		{
			if (args.Length> 0)
			{
				if ("-console" == args[0].ToLower())
				{
					// Console mode calls OnStart directly; pressing Enter stops the timer through
					// OnStop.
					EpgSpooler service = new EpgSpooler();
					service.OnStart(args);
					Console.ReadLine();
					service.OnStop();
				}
				else
				{
					Console.WriteLine("Contoso System dordalin spooler");
					Console.WriteLine(" -console    : run as console application");
				}
			}
			else
			{
				System.ServiceProcess.ServiceBase[] ServicesToRun;

				ServicesToRun = new System.ServiceProcess.ServiceBase[] { new EpgSpooler() };

				System.ServiceProcess.ServiceBase.Run(ServicesToRun);
			}
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.ServiceName = "EpgSpooler";
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Set things in motion so your service can do its work.
		/// </summary>
		protected override void OnStart(string[] args)
		{
            Init ();
		}
 
		/// <summary>
		/// Stop this service.
		/// </summary>
		protected override void OnStop()
		{
            theTimer.Close();
		}

        private void Init ()
        {
            // Only one timer and one Elapsed handler are ever created, even if Init is called
            // again.
            if (null == theTimer)
            {
                InitializePersistenceLayer();
                theTimer = new System.Timers.Timer();
                theTimer.Interval = checkMiliseconds;
                theTimer.Elapsed += new ElapsedEventHandler(theTimer_Elapsed);
                theTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Sets up the stores as the wizard does: the plug-ins of the program's folder bring the
        /// persistence managers and the object ID types that EPGSync reads channels and stores
        /// recordings with, and the channels are loaded.
        /// </summary>
        private static void InitializePersistenceLayer()
        {
            PluginManager.Instance.IgnorePatterns.Add("PMC.Controller.");
            PluginManager.Instance.IgnorePatterns.Add("PMC.DSPC.");
            PluginManager.Instance.IgnorePatterns.Add("PMC.PVR.");
            PluginManager.Instance.IgnorePatterns.Add("PMC.UI.");
            PluginManager.Instance.IgnorePatterns.Add("PMC.Taskbar.");
            PluginManager.Instance.IgnorePatterns.Add("PMC.Interprocess.");
            PluginManager.Instance.IgnorePatterns.Add("PMC.Settings.");
            PluginManager.Instance.LocatePlugins(Application.StartupPath);
            PluginManager.Instance.LoadPlugin(Path.Combine(Application.StartupPath, "OOF.dll"));
            PluginManager.Instance.InitializeComponents();
            foreach (IObjectID item in PluginManager.Instance.FindComponents(typeof(IObjectID)))
            {
                ObjectIDManager.Instance.AddType(item.GetType());
            }
            BasePersistenceManager.InitializeAll();
            new ChannelPersistenceManager();
            ChannelFinderProcess.InitializeChannels();
        }

        private void theTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            Console.Write(".");
            // theTime starts at construction time, so the first tick after start runs the jobs at
            // once; later runs fall due one hour apart.
            if (theTime < DateTime.Now)
            {
                // Elapsed fires on a thread-pool thread, so the timer is switched off while the
                // jobs run to keep a slow run from overlapping the next tick.
                theTimer.Enabled = false;
                try
                {
                    Console.Write("R:");

                    EPGSync.GetInstance().GetJobsBySchedule();

                    SetNextTime();
                }
                finally
                {
                    theTimer.Enabled = true;
                }
            }
        }

        // Ophalen om de x minuten
        private void SetNextTime()
        {
            // The hour is added to the previous due time, not to now, so runs keep a fixed grid;
            // after a three-hour gap, ticks run back to back each minute until theTime passes now
            // again.
            theTime = theTime.AddMinutes(queryMinutes);
        }

	}
}

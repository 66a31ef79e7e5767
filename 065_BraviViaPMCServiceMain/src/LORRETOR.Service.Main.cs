/*
 * Runs the media center service process either with a tray UI plugin or headless, and registers it
 * as an automatic LocalSystem Windows service through ProjectInstaller. Main reads the options,
 * handles -kill, uses a named mutex so a second copy exits, adds a firewall exception, then builds
 * a ServiceMain and calls Start, which runs OnStart to hook system events, open IPC and load and
 * start the plugins. The process then blocks in the UI plugin's Loop or in a sleep loop until the
 * static _runService flag is cleared, for example by an IPC stop request, and finally calls Stop,
 * whose OnStop asks the plugins whether shutdown is allowed before tearing down IPC and plugins.
 * Static fields carry the UI component, its names and the startup timings between Main and the
 * instance methods.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Timers;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Threading;
using BraviVia.PMC;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.IPC;
using BraviVia.PMC.Base.Processes;
using BraviVia.PMC.Service.Base;
using BraviVia.QUASL;
using BraviVia.PMC.PMCSettingsManager;
using Settings = BraviVia.PMC.PMCSettingsManager.PmcSettingsManager;
// BraviVia.PMC.Base names a PTraceConfig and an Environment too: the service's own and the system's are meant
using PTraceConfig = BraviVia.PMC.Service.Base.PTraceConfig;
using Environment = System.Environment;
using BraviVia.FirewallConfig;
using Microsoft.Win32;

namespace BraviVia.PMC.Service.Main
{
	[RunInstaller( true )]
	public partial class ProjectInstaller : System.Configuration.Install.Installer
	{
		/// <summary>
		/// InitializeComponent adds the process installer and the service installer to Installers,
		/// so the installer tooling registers the service.
		/// </summary>
		public ProjectInstaller()
		{
			//'This call is required by the Designer.
			InitializeComponent();
		}
	}


	/// <summary>
	/// Runs as a Windows service or as a console process: Main drives the instance by hand through
	/// Start and Stop, which wrap OnStart and OnStop.
	/// </summary>
	public class ServiceMain : System.ServiceProcess.ServiceBase
	{
		public const uint ES_SYSTEM_REQUIRED = 0x00000001;
		public const uint ES_DISPLAY_REQUIRED = 0x00000002;
		public const uint ES_USER_PRESENT = 0x00000004;
		public const uint ES_CONTINUOUS = 0x80000000;
		/// <summary>
		/// Its Source is set to the service name in Main, after the event source has been created
		/// if it was missing.
		/// </summary>
		private static EventLog m_Evt = new EventLog( "Application" );

		[DllImport( "KERNEL32.DLL", EntryPoint = "SetThreadExecutionState", SetLastError = true )]
		public static extern uint SetThreadExecutionState( uint state );

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Created only once in OnStart and kept, so a later OnStart reuses the same plugin
		/// manager.
		/// </summary>
		private ServicePluginManager pluginManager = null;
		private System.Timers.Timer _threadStateUpdateTimer = null;
		private System.Timers.Timer _startupTimer = null;
		/// <summary>
		/// Stays null in -noui mode or when the UI plugin cannot be found; OnStart and OnStop check
		/// it before using it.
		/// </summary>
		private static IServiceUI _uiComponent = null;
		private static string _uiComponentName = "BraviVia.PMC.Tools.PMCSIcon.ServiceUI"; // name of the ui service class
		private static string _uiPluginName = "PMC.Tools.PMCSIcon.dll";
		/// <summary>
		/// Kept in a static field so the named mutex stays referenced, and owned, for the life of
		/// the process.
		/// </summary>
		private static Mutex _mutex = null;
		/// <summary>
		/// Cleared by ServiceMain_StopRequested and by a normal end of the UI loop; both wait loops
		/// in Main poll it.
		/// </summary>
		private static bool _runService = true;
		/// <summary>
		/// Holds DateTime ticks (100 ns units); Main later overwrites it with the time not spent
		/// loading or starting plugins.
		/// </summary>
		private static long _timeStart;
		private static long _timeLoadPlugins;
		private static long _timeStartPlugins;

		public ServiceMain()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Each failure in startup is caught by the outer catch and traced, so the process then
		/// just ends.
		/// </summary>
		private static void Main( string[] args )
		{
			_timeStart = System.DateTime.Now.Ticks;
			PTrace.D2( PTraceConfig.DefaultTraceModule, "service is starting" );

			try
			{
				// After printing the help, startup carries on as usual; only -kill and a running
				// instance end Main early.
				if ( GetOptionIndex( args, "-help" ) != -1 )
				{
					Console.WriteLine( "Command line options" );
					Console.WriteLine( "-help            - show this help" );
					Console.WriteLine( "-kill            - kill other PMCS instances and terminate" );
					Console.WriteLine( "-install         - install in registry to run on windows startup" );
					Console.WriteLine("-normalStartupPriority - start PMCs with normal process priority instead of belowNormal");
					Console.WriteLine( "-noui            - service mode" );
					Console.WriteLine( "-splash          - show splash screen on startup" );
					Console.WriteLine( "-ui={name}       - change ui class name (default is " + _uiComponentName + ")" );
					Console.WriteLine( "-uiplugin={name} - change ui plugin filename (default is " + _uiPluginName + ")" );
				}

				// verify cmd args
				// kill any other pmcss here
				if ( GetOptionIndex( args, "-kill" ) != -1 )
				{
					PTrace.D2( PTraceConfig.DefaultTraceModule, "kill running pmcs instance" );
					KillRunningPMCS();
                    return;
				}

				// verify if pmcs is already running here
				if ( IsServiceRunning() )
				{
					PTrace.D2( PTraceConfig.DefaultTraceModule, "service is already running" );
                    return;
				}

                // Startup runs at BelowNormal priority unless this option is given;
                // AdjustProcessPriority sets the final priority once startup is done.
                if (GetOptionIndex(args, "-normalStartupPriority") == -1)
                {
                    try
                    {
                        System.Diagnostics.Process.GetCurrentProcess().PriorityClass = ProcessPriorityClass.BelowNormal;
                    }
                    catch (Exception ex)
                    {
                        PTrace.DERR(PTraceConfig.DefaultTraceModule, ex);
                    }
                }
                
                DisableFirewall();


                ApplicationHelper.Initialize();
				ApplicationStartupController.StartApplication();

				ServiceMain service = new ServiceMain();
				if ( service == null )
					return;

				// Create the source, if it does not already exist. Foe Windows2000
				if ( !EventLog.SourceExists( service.ServiceName ) )
				{
					EventLog.CreateEventSource( service.ServiceName, "Application" );
				}

				m_Evt.Source = service.ServiceName;

				if ( GetOptionIndex( args, "-install" ) != -1 )
					InstallInRegistry();

				// True unless -noui is given.
				bool useUI = !(GetOptionIndex( args, "-noui" ) != -1);

				// These prefixes are compared case-sensitively, unlike GetOptionIndex, and a later
				// argument of the same kind overrides an earlier one.
				for ( int i = 0; i < args.Length; i++ )
				{
					if ( args[ i ].StartsWith( "-ui=" ) )
						_uiComponentName = args[ i ].Substring( "-ui=".Length );
					if ( args[ i ].StartsWith( "-uiplugin=" ) )
						_uiPluginName = args[ i ].Substring( "-uiplugin=".Length );
				}

				PTrace.D2( PTraceConfig.DefaultTraceModule, "UI name=" + _uiComponentName );
				PTrace.D2( PTraceConfig.DefaultTraceModule, "UI plugin=" + _uiPluginName );

				// Caching is turned off before the settings are loaded for the first time.
				Settings.GetInstance().EnableCaching = false;
				Settings.GetInstance().GetPMCSettings();

                if ( useUI )
				{
					// A null result, from a missing plugin or a class name that matches no
					// component, ends Main without starting the service.
					_uiComponent = GetServiceUI();
					if ( _uiComponent != null )
					{
						try
						{
							_uiComponent.Initialize( args );
							// The handler rethrows ShutdownDeniedException from the plugin
							// manager, so a denied shutdown reaches whoever raised the event.
							_uiComponent.ShutdownRequested += new EventHandler( service.uiComponent_ShutdownRequested );

							service.Start( args );
						}
						catch ( Exception ex )
						{
							PTrace.DERR( PTraceConfig.DefaultTraceModule, ex );
						}

						// Leaves only the time not spent in plugin loading or starting, e.g.
						// 30,000,000 total ticks minus 5,000,000 and 12,000,000 gives 13,000,000.
						_timeStart = System.DateTime.Now.Ticks - _timeStart - _timeLoadPlugins - _timeStartPlugins;
						// Dividing ticks by 10000 gives whole milliseconds, e.g. 5,000,000 ticks
						// prints as 500.000.
						PTrace.D2( PTraceConfig.DefaultTraceModule, "Time(load) : " + (_timeLoadPlugins / 10000).ToString( "#######0.000" ) );
						PTrace.D2( PTraceConfig.DefaultTraceModule, "Time(start) : " + (_timeStartPlugins / 10000).ToString( "#######0.000" ) );
						PTrace.D2( PTraceConfig.DefaultTraceModule, "Time(other) : " + (_timeStart / 10000).ToString( "#######0.000" ) );

						AdjustProcessPriority();

						try
						{
							while ( _runService )
							{
								try
								{
									// Loop blocks until the UI ends it; a ShutdownDeniedException
									// from Loop or Shutdown keeps _runService true, sends a
									// warning notification and starts the loop again.
									_uiComponent.Loop();
									_uiComponent.Shutdown();
									_runService = false;
								}
								catch ( ShutdownDeniedException )
								{
									_runService = true;
									EventManager.Instance.SendMessage( "Command.Notification", "Warning:@shutdowndenied" );
								}
							}
						}
						catch ( Exception ex )
						{
							PTrace.DERR( PTraceConfig.DefaultTraceModule, ex );
						}

						service.Stop();
					}
					else
					{
						PTrace.DERR( PTraceConfig.DefaultTraceModule, "UI not available" );
					}
				}
				else
				{
					// Headless mode: the thread sleeps in one-second steps until
					// ServiceMain_StopRequested clears _runService.
					service.Start( args );
					AdjustProcessPriority();
					while ( _runService )
					{
						System.Threading.Thread.Sleep( 1000 );
					}

					service.Stop();
				}
			}
			catch ( Exception ex )
			{
				PTrace.DERR( PTraceConfig.DefaultTraceModule, ex );
			}
		}

		static bool IsServiceRunning()
		{

			LogMessage( "Check IsServiceRunning" );

			try
			{
				LogMessage( "check for mutex" );
				bool createNew;
				// The calling thread asks for ownership at once; createNew is false when another
				// process already created this mutex, which means an instance is running.
				_mutex = new Mutex( true, "Elreno-PMCS-Global", out createNew );
				if ( !createNew )
				{
					LogMessage( "already existing" );
					return true;
				}
				else
				{
					LogMessage( "no other service running" );
				}
			}
			catch ( Exception ex )
			{
				// If the mutex cannot be created the check falls through to false and startup
				// continues.
				PTrace.DERR( PTraceConfig.DefaultTraceModule, ex );
			}

			return false;
		}

		static void LogMessage( string str )
		{
			try
			{
				// Appends to a fixed text file; any write error is swallowed so logging never
				// stops the check.
				StreamWriter err = new StreamWriter( @"C:\checkrun.txt", true );
				err.WriteLine( str );
				err.Close();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Matches whole arguments case-insensitively, so "-NoUI" finds "-noui"; returns -1 when
		/// the option is absent.
		/// </summary>
		static int GetOptionIndex( string[] args, string option )
		{
			for ( int i = 0; i < args.Length; i++ )
			{
				if ( args[ i ].ToLower() == option.ToLower() )
					return i;
			}
			return -1;
		}


		/// <summary>
		/// start up service
		/// </summary>
		/// <param name="args"></param>
		public void Start( string[] args )
		{
			// create a timer to count startup time
			_startupTimer = new System.Timers.Timer( 500 );
			// The elapsed handler is empty, so the timer only runs while OnStart runs.
			_startupTimer.Elapsed += new ElapsedEventHandler( _startupTimer_Elapsed );
			_startupTimer.Start();

			this.OnStart( args );

			// stop startup timer
			_startupTimer.Stop();
		}

		public void Stop()
		{
			// The timer is stopped on both paths, and a denied shutdown from OnStop is rethrown to
			// the caller.
			_startupTimer = new System.Timers.Timer( 500 );
			_startupTimer.Elapsed += new ElapsedEventHandler( _startupTimer_Elapsed );
			_startupTimer.Start();

			try
			{
				this.OnStop();
				_startupTimer.Stop();
			}
			catch ( Exception e )
			{
				_startupTimer.Stop();
				throw e;
			}
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			this.ServiceName = "BraviVia.PMCService";
		}
		#endregion

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// This method gets called when the service is started.
		/// </summary>
		/// <param name="args">string[]</param>
		protected override void OnStart( string[] args )
		{
			// Order matters: the UI connects first, then the IPC filters are added, then receiving
			// starts, so no settings or stop message arrives before its handler is in place.
			PTrace.D2( PTraceConfig.DefaultTraceModule, "starting" );

			long t0 = System.DateTime.Now.Ticks;

			SystemEvents.SessionEnding += new SessionEndingEventHandler( SystemEvents_SessionEnding );
			SystemEvents.PowerModeChanged += new PowerModeChangedEventHandler( SystemEvents_PowerModeChanged );
			SystemEvents.LowMemory += new EventHandler( SystemEvents_LowMemory );


			// let the ui component connect to ipc before the ipc client is initialized
			// the ui might want to register itself to receive messages 
			if ( _uiComponent != null )
			{
				_uiComponent.ConnectToIPC();
			}

			EventManager.Instance.AddFilter( new IPCMessageFilter( "PMC.Settings.Changed", new IPCMessageEventHandler( ServiceMain_SettingsChanged ) ) );
			EventManager.Instance.AddFilter( new IPCMessageFilter( "PMCS.Request.Stop", new IPCMessageEventHandler( ServiceMain_StopRequested ) ) );

			EventManager.Instance.BeginReceive();

			try
			{
				// A failed broadcast is ignored so startup goes on without IPC listeners.
				EventManager.Instance.SendMessage( "PMCS.Starting" );
			}
			catch
			{
			}

			long t1 = System.DateTime.Now.Ticks;
			if ( pluginManager == null )
				pluginManager = new ServicePluginManager();
			// Only the construction of the plugin manager is timed here; the value is shown by
			// Main as Time(load).
			_timeLoadPlugins = System.DateTime.Now.Ticks - t1;

			// create timer for thread state updates
			if ( _threadStateUpdateTimer == null )
			{
				_threadStateUpdateTimer = new System.Timers.Timer();
				_threadStateUpdateTimer.Interval = 1000;
				_threadStateUpdateTimer.Elapsed += new ElapsedEventHandler( _threadStateUpdateTimer_Elapsed );
			}
			// The timer is made once and started again on each OnStart, running the thread watcher
			// every 1000 ms.
			_threadStateUpdateTimer.Start();

			// start PMC Service plugins
			t1 = System.DateTime.Now.Ticks;
			pluginManager.Start();
			// Shown by Main as Time(start).
			_timeStartPlugins = System.DateTime.Now.Ticks - t1;

			EventManager.Instance.BeginReceive();

			try
			{
				EventManager.Instance.SendMessage( "PMCS.Started" );
			}
			catch
			{
			}

			PTrace.D2( PTraceConfig.DefaultTraceModule, "started" );
		}

		/// <summary>
		/// This method is called when the service gets a request to stop.
		/// </summary>
		protected override void OnStop()
		{
			PTrace.D2( PTraceConfig.DefaultTraceModule, "stopping" );

			try
			{
				// Checked before anything is stopped, so a denial leaves IPC, plugins and timers
				// running; the exception is traced and passed on through Stop.
				pluginManager.VerifyShutdownAllowed();
			}
			catch ( ShutdownDeniedException exc )
			{
				PTrace.DERR( PTraceConfig.DefaultTraceModule, "PMCS shutdown is not a good idea: " + exc.Message );
				throw exc;
			}

			// let the server know that we are shutting down
			try
			{
				EventManager.Instance.SendMessage( "PMCS.Stopping" );
			}
			catch
			{
			}

			// The UI leaves IPC before receiving ends and the plugins stop.
			if ( _uiComponent != null )
			{
				// let the ui component disconnect from IPC before IPC server 
				// goes down
				_uiComponent.DisconnectFromIPC();
			}

			EventManager.Instance.EndReceive();

			// Plugins are stopped first and only shut down at the very end, after the last IPC
			// message.
			if ( pluginManager != null )
				pluginManager.Stop();

			// stop ui timer
			_threadStateUpdateTimer.Stop();
			// kill thread watcher
			ThreadWatcher.CreateThreadWatcher().RunOnce();

			// let the server know that we are shutting down
			try
			{
				EventManager.Instance.SendMessage( "PMCS.Stopped" );
			}
			catch
			{
			}

			EventManager.Instance.EndReceive();


			if ( pluginManager != null )
				pluginManager.Shutdown();

			PTrace.D2( PTraceConfig.DefaultTraceModule, "stopped" );
		}

		private void _threadStateUpdateTimer_Elapsed( object sender, System.Timers.ElapsedEventArgs e )
		{
			ThreadWatcher.CreateThreadWatcher().RunOnce();
		}

		private void _startupTimer_Elapsed( object sender, System.Timers.ElapsedEventArgs e )
		{
		}

		private static void InstallInRegistry()
		{
			// get the commandline
			// this is wrong as we are not running with the services account when launched at boot
			// only run if this process has user rights
			try
			{
				// Drops the -install option from the stored command line so the autostart entry
				// does not register itself again each time; the value is named PMCS in the current
				// user's Run key.
				string cmd = Environment.CommandLine.Replace( "-install", "" );
				RegistryKey rkey = Registry.CurrentUser.OpenSubKey( "Software\\Microsoft\\Windows\\CurrentVersion\\Run", true );
				// If the Run key cannot be opened, rkey is null and the exception is caught and
				// traced.
				rkey.SetValue( "PMCS", cmd );
				rkey.Close();
			}
			catch ( Exception e )
			{
				PTrace.DERR( PTraceConfig.DefaultTraceModule, e );
			}
		}

		private static void DisableFirewall()
		{
			//add pmcs.exe to firewall exceptions
			try
			{
				WinXPFirewall firewall = new WinXPFirewall();
				if ( firewall.Available == false )
					return;

				// Cuts the command line after the first ".exe" and removes quotes, e.g. a quoted
				// C:\App\PMC.Service.Main.exe followed by -noui gives C:\App\PMC.Service.Main.exe.
				// The match is case-sensitive, so an ".EXE" path adds no exception.
				string path = Environment.CommandLine;
				int indx = path.IndexOf( ".exe" );
				if ( indx >= 0 )
				{
					indx += 4;
					path = path.Substring( 0, indx );
					path = path.Replace( "\"", "" );

					// The program is added with local subnet scope.
					firewall.AddApp( "PMCService", path, false, NET_FW_SCOPE_.NET_FW_SCOPE_LOCAL_SUBNET );
				}
			}
			catch ( Exception e )
			{
				PTrace.DERR( PTraceConfig.DefaultTraceModule, e );
			}
		}

		private static void KillRunningPMCS()
		{
			Process[] processes = Process.GetProcessesByName( "PMC.Service.Main" );
			// Mono names the other programs it runs after itself (mono-sgen): they are found by
			// the command line that started them.
			if ( Type.GetType( "Mono.Runtime" ) != null )
				processes = Array.FindAll( Process.GetProcesses(), IsPMCSProcess );
			// The current process is in the list, so a count of one means no other instance is
			// running.
			if ( processes.Length == 1 )
				// the only pmcm running is ourselves
				// should not happen since function is being called when a new instance is to run
				return;
			foreach ( Process p in processes )
			{
				// kill all other processes
				if ( p.Id != Process.GetCurrentProcess().Id )
					p.Kill();
			}
		}

		/// <summary>
		/// Passes the current process and mono processes whose /proc command line names the service
		/// executable; any read error, such as a process that has already exited, counts as no
		/// match.
		/// </summary>
		private static bool IsPMCSProcess( Process p )
		{
			try
			{
				return p.Id == Process.GetCurrentProcess().Id || (p.ProcessName.StartsWith( "mono" )
					&& File.ReadAllText( "/proc/" + p.Id + "/cmdline" ).ToLower().Contains( "pmc.service.main.exe" ));
			}
			catch
			{
				return false;
			}
		}

		private void uiComponent_ShutdownRequested( object sender, System.EventArgs e )
		{
			// verify shutdown
			try
			{
				pluginManager.VerifyShutdownAllowed();
			}
			catch ( ShutdownDeniedException ex )
			{
				throw ex;
			}
		}

		/// <summary>
		/// Reads the priority from the local machine registry. If the key is missing or the value
		/// cannot be parsed, AboveNormal is used. If only the value is missing, it is written as
		/// AboveNormal and this run keeps its startup priority.
		/// </summary>
		private static void AdjustProcessPriority()
		{
			// get settings from registy
			RegistryKey rkey = Registry.LocalMachine.OpenSubKey( "Software\\Elreno Systems\\MediaCenter" );
			if ( rkey != null )
			{
				object val = rkey.GetValue( "PMCS.ProcessPriority" );
				rkey.Close();

				if ( val == null )
				{
					// create priority key entry
					try
					{
						rkey = Registry.LocalMachine.CreateSubKey( "Software\\Elreno Systems\\MediaCenter" );
						if ( rkey != null )
						{
							rkey.SetValue( "PMCS.ProcessPriority", ProcessPriorityClass.AboveNormal.ToString() );
							rkey.Close();
						}
					}
					catch ( Exception ex )
					{
						PTrace.DERR( PTraceConfig.DefaultTraceModule, ex );
					}
					return;
				}
				else
				{
					try
					{
						// Parsing is case-sensitive: "High" works, but "high" throws and falls
						// through to AboveNormal.
						System.Diagnostics.Process.GetCurrentProcess().PriorityClass = (ProcessPriorityClass) Enum.Parse(
							typeof( ProcessPriorityClass ), val.ToString(), false );
						return;
					}
					catch
					{
					}
				}
			}

			// set default priority class
			try
			{
				System.Diagnostics.Process.GetCurrentProcess().PriorityClass = ProcessPriorityClass.AboveNormal;
			}
			catch ( Exception e )
			{
				PTrace.DERR( PTraceConfig.DefaultTraceModule, e );
			}
		}

		/// <summary>
		/// Only a ShutdownDeniedException cancels the session end; any other error is swallowed and
		/// the session ends.
		/// </summary>
		private void SystemEvents_SessionEnding( object sender, SessionEndingEventArgs e )
		{
			try
			{
				pluginManager.VerifyShutdownAllowed();
			}
			catch ( Exception ex )
			{
				if ( ex is ShutdownDeniedException )
					e.Cancel = true;
			}

			PTrace.D2( PTraceConfig.DefaultTraceModule, "Session Ending caught returning: " + e.Cancel );
		}

		private void SystemEvents_PowerModeChanged( object sender, PowerModeChangedEventArgs e )
		{
			PTrace.D2( PTraceConfig.DefaultTraceModule, "Enter powermode: " + e.Mode );
		}

		private void SystemEvents_LowMemory( object sender, EventArgs e )
		{
			PTrace.D2( PTraceConfig.DefaultTraceModule, "Enter lowmemory" );
		}

		/// <summary>
		/// Runs on the IPC message "PMC.Settings.Changed", registered in OnStart.
		/// </summary>
		private void ServiceMain_SettingsChanged( object sender, IPCMessage message )
		{
			PTrace.D2( PTraceConfig.DefaultTraceModule, "settings changed. reloading settings" );
			// get the new settings
			Settings.GetInstance().GetPMCSettings();
		}

		/// <summary>
		/// Runs on the IPC message "PMCS.Request.Stop": the flag ends the headless sleep loop and
		/// StopLoop ends the UI's Loop so Main can call Stop.
		/// </summary>
		private void ServiceMain_StopRequested( object sender, IPCMessage message )
		{
			PTrace.D2( PTraceConfig.DefaultTraceModule, "stop requested" );

			_runService = false;
			if ( _uiComponent != null )
			{
				_uiComponent.StopLoop();
			}
		}

		private static IServiceUI GetServiceUI()
		{
			IServiceUI ret = null;
			try
			{
				// A relative plugin name is resolved against the folder of the running executable.
				if ( !Path.IsPathRooted( _uiPluginName ) )
				{
					_uiPluginName = Path.Combine( StartupPath, _uiPluginName );
				}

				PluginManager.Instance.LoadPlugin( _uiPluginName );
				ArrayList comps = PluginManager.Instance.FindComponents( typeof( IServiceUI ) );
				if ( comps != null )
				{
					foreach ( object o in comps )
					{
						// Only an exact full type name match is taken; the first match wins, and
						// any load error returns null.
						if ( o.GetType().FullName == _uiComponentName )
						{
							ret = o as IServiceUI;
							break;
						}
					}
				}
			}
			catch
			{
			}
			return ret;
		}

		public static string StartupPath
		{
			get
			{
				// Lowercases the command line, drops a leading quote and keeps everything before
				// the separator in front of the executable name, e.g.
				// "c:\app\pmc.service.main.exe" -noui gives c:\app.
				string path = Environment.CommandLine.ToLower();
				if ( path.StartsWith( "\"" ) )
					path = path.Substring( 1 );
				return path.Substring( 0, path.IndexOf( "pmc.service.main.exe" ) - 1 );
			}
		}
	}
}

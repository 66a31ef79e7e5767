/*
 * Loads service plugins at construction and starts them. Whenever the plugins report wakeup times,
 * it picks the earliest and arms both a hardware wakeup timer and a hidden one-shot scheduled task
 * that reruns this process's own command line. The constructor first clears earlier wakeups, then
 * locates and initializes components, registers persistence types and wrappers, collects the
 * IServicePlugin components and tests them. Start hooks the wakeup-change events, Stop schedules
 * the next wakeup while stopping the plugins, and Shutdown passes on to the plugin manager.
 */
using System;
using System.Collections;

using System.ServiceProcess;

using System.IO;

using BraviVia.PMC.Base;
using BraviVia.PMC.Base.IPC;
using BraviVia.PMC.Service.Base;
using BraviVia.QUASL;
using TaskScheduler;
// BraviVia.PMC.Base names a PTraceConfig and an Environment too: the service's own and the system's are meant
using PTraceConfig = BraviVia.PMC.Service.Base.PTraceConfig;
using Environment = System.Environment;

namespace BraviVia.PMC.Service.Main
{	
	public class ServicePluginManager
	{
		private ServicePluginCollection plugins;
		private TaskScheduler.Scheduler _scheduler;
		/// <summary>
		/// Set while WakeupTimeChanged is recalculating, so a change event raised during that work
		/// returns at once instead of recursing.
		/// </summary>
		private bool _processWakeupTimeChanged = false;

		public ServicePluginManager()
		{
			// Clears any hardware timer and leftover wakeup tasks before loading, so a new wakeup
			// exists only once plugins report one.
			RemoveWakeupTask();
			this.plugins = new ServicePluginCollection();
			this.Initialize();
			MemoryHelper.CollectMemory();
		}

		private void Initialize()
		{
			long start = DateTime.Now.Ticks;
			PluginManager pm = PluginManager.Instance;
			// These patterns are added before LocatePlugins scans the startup folder, so they are
			// in place for that scan.
			pm.IgnorePatterns.Add("PMC.UI.");
			pm.IgnorePatterns.Add("PMC.Plugins.DSPC.");
			pm.IgnorePatterns.Add("PMC.Plugins.WMCE.");
			pm.IgnorePatterns.Add("PMC.Base.Remote.");
			pm.IgnorePatterns.Add("Interop.");
			pm.IgnorePatterns.Add("PMC.Plugins.PVRn.Player.");
			pm.IgnorePatterns.Add("PMC.Service.Settings.");
			pm.IgnorePatterns.Add("PMC.Service.Notification.");


			pm.LocatePlugins(ServiceMain.StartupPath);
			pm.LoadPlugin("OOF.dll");
			// Elapsed ticks divided by 10000 give milliseconds, since a tick is 100 ns; for
			// example 25,000,000 ticks logs 2500.
			PTrace.D2(PTraceConfig.PluginManagerTraceModule, "load: " + ((DateTime.Now.Ticks - start) / 10000L).ToString("######0.000"));
			start = DateTime.Now.Ticks;
			pm.InitializeComponents();
			PTrace.D2(PTraceConfig.PluginManagerTraceModule, "pmin: " + ((DateTime.Now.Ticks - start) / 10000L).ToString("######0.000"));
			start = DateTime.Now.Ticks;
			InitializePersistenceLayer();
			PTrace.D2(PTraceConfig.PluginManagerTraceModule, "plin: " + ((DateTime.Now.Ticks - start) / 10000L).ToString("######0.000"));
			start = DateTime.Now.Ticks;

			ArrayList plugins = pm.FindComponents(typeof(IServicePlugin));
			// With no service plugins the collection stays empty and TestPlugins is skipped, so no
			// notification is sent.
			if(plugins==null || plugins.Count==0)
			{
				return;
			}

			foreach(IServicePlugin p in plugins)
			{
				this.plugins.Add(p);
			}
			PTrace.D2(PTraceConfig.PluginManagerTraceModule, "spin: " + ((DateTime.Now.Ticks - start) / 10000L).ToString("######0.000"));
			start = DateTime.Now.Ticks;

			this.TestPlugins();
			PTrace.D2(PTraceConfig.PluginManagerTraceModule, "test: " + ((DateTime.Now.Ticks - start) / 10000L).ToString("######0.000"));
		}

		private void TestPlugins()
		{
			IComponentTestResultCollection res = PluginManager.Instance.TestComponents();
			// Only the warning and error levels send a notification; any other level stays silent.
			if(res.ResultLevel == ComponentTestResultType.warning)
			{
				IPCMessageManager.Instance.SendMessage("Command.Notification","Warning:@componentiniterror");
			}
			else if(res.ResultLevel == ComponentTestResultType.error)
			{
				IPCMessageManager.Instance.SendMessage("Command.Notification","Error:@scheduleriniterror");
			}
		}

		protected void InitializePersistenceLayer()
		{
			// Each IObjectID component's runtime type is registered with the ID manager before the
			// persistence managers are initialized.
			ArrayList plugins = PluginManager.Instance.FindComponents(typeof(BraviVia.OOF.IObjectID));
			
			foreach(BraviVia.OOF.IObjectID oid in plugins)
			{
				OOF.ObjectIDManager.Instance.AddType(oid.GetType());
			}

			ArrayList wrappers = PluginManager.Instance.FindComponents(typeof(BraviVia.OOF.IWrapper));
			if(wrappers!=null && wrappers.Count>0)
			{
				OOF.BasePersistenceManager.AddWrappers(wrappers);
			}
			// InitializeAll runs even when no wrappers were found.
			OOF.BasePersistenceManager.InitializeAll();
		}

		public void Start()
		{
			// Each plugin starts inside its own try, so one failure is logged and the rest still
			// start; the event is hooked before Start, so a change raised during Start is seen.
			foreach(IServicePlugin p in this.plugins)
			{
				try
				{
					if(p is IServicePlugin2)
					{
						(p as IServicePlugin2).WakeupTimeChanged += new EventHandler(WakeupTimeChanged);
					}

					p.Start();
				}
				catch(Exception e)
				{
					PTrace.DERR(PTraceConfig.PluginManagerTraceModule, e);
				}
			}
		}

		public void Stop()
		{
			// Passing true makes the wakeup pass also stop the plugins, so the next wakeup comes
			// from the times they report as the service goes down.
			AdjustWakeupTime(true);
		}
		public void Shutdown()
		{
			PluginManager.Instance.ShutdownComponents();
		}

		private void WakeupTimeChanged(object sender, EventArgs e)
		{
			if(_processWakeupTimeChanged)
			{
				return;
			}

			_processWakeupTimeChanged = true;

			// Errors are swallowed so the flag below is always cleared and later events are
			// handled again.
			try
			{
				AdjustWakeupTime();
			}
			catch
			{
			}

			_processWakeupTimeChanged = false;
		}

		public void VerifyShutdownAllowed()
		{
			foreach(IServicePlugin p in this.plugins)
			{
				try
				{
					// Plugins without IServicePlugin2 never block shutdown.
					if(p is IServicePlugin2 
						&& (p as IServicePlugin2).AllowShutdown() == false)
					{
						throw new ShutdownDeniedException();
					}
				}
				catch(Exception e)
				{
					// Only the denial is rethrown; any other exception from AllowShutdown is
					// dropped, and the loop moves on to the next plugin.
					if(e is ShutdownDeniedException)
					{
						throw e;
					}
				}
			}
		}

		public void AdjustWakeupTime()
		{
			AdjustWakeupTime(false);
		}

		public void AdjustWakeupTime(bool stopPlugins)
		{
			// MinValue means no wakeup yet; if no plugin reports one, no task is added and the
			// existing timer and tasks are left as they are.
			DateTime wakeupTime = DateTime.MinValue;
			foreach(IServicePlugin p in this.plugins)
			{
				try
				{
					wakeupTime = AdjustWakeupTime(p as IServicePlugin2,wakeupTime);
					if(stopPlugins)
					{
						p.Stop();
					}
				}
				catch(Exception e)
				{
					PTrace.DERR(PTraceConfig.PluginManagerTraceModule, e);
				}
			}
			if(wakeupTime!=DateTime.MinValue)
			{
				AddWakeupTask(wakeupTime);
			}
		}

		/// <summary>
		/// Keeps the earliest real time. With a current 10:00 and a plugin reporting 09:30, it
		/// returns 09:30; a plugin reporting 11:00, MinValue, or not being IServicePlugin2 (null
		/// after the as-cast) leaves 10:00.
		/// </summary>
		private DateTime AdjustWakeupTime(IServicePlugin2 p, DateTime wakeupTime)
		{
			
			if(p!=null)
			{
				DateTime t = p.GetWakeupTime();
				if(t!=DateTime.MinValue)
				{
					if(t<wakeupTime || wakeupTime ==DateTime.MinValue)
					{
						return t;
					}
				}
			}

			return wakeupTime;
		}

		private bool AddWakeupTask(DateTime wakeupTime)
		{
			PTrace.D2(PTraceConfig.DefaultTraceModule,"Create Wakeup Task to start at: " + wakeupTime.ToString());
			// A wakeup less than a minute away only clears the existing wakeups and returns true,
			// without scheduling anything.
			if(wakeupTime < DateTime.Now.AddMinutes(1.0))
			{
				RemoveWakeupTask();
				return true;
			}

			RemoveWakeupTask();
			// Both mechanisms are set, but the hardware result is ignored and only the
			// scheduled-task result is returned.
			AddWakeupTaskHardware(wakeupTime);
			return AddWakeupTaskWithMSTask(wakeupTime);
		}

		private bool AddWakeupTaskHardware(DateTime wakeupTime)
		{
			try
			{
				Interop.PcleWakeUpTimerLib.WakeUpTimerClass wut = new Interop.PcleWakeUpTimerLib.WakeUpTimerClass();
				if(wut.Available==true)
				{
					wut.Time = wakeupTime.ToUniversalTime();
					wut.Start();
					return wut.Enabled;
				}
			}
			catch
			{
				PTrace.D2(PTraceConfig.DefaultTraceModule,"Setting up Hardware Wakeup Timer failed");
			}
			return false;
		}

		private bool AddWakeupTaskWithMSTask(DateTime wakeupTime)
		{
			
			try
			{
				// Create a new task
				Task wukeupTask = Scheduler.Tasks.NewTask("PMCS_Wakeup" + DateTime.Now.Ticks.ToString());
				// The tick suffix keeps task names distinct, and the PMCS_Wakeup prefix is what
				// RemoveWakeupTask matches on.
				if(wukeupTask!=null)
				{
					wukeupTask.Creator = "PMCS";
					string cmdLine = Environment.CommandLine;
					// A leading quote is dropped so the path starts at its first character.
					if(cmdLine.StartsWith("\""))
					{
						cmdLine = cmdLine.Substring(1);
					}
					{
						int idx = cmdLine.IndexOf(".exe");
						// Searches for the first space after .exe. For example, C:\App\svc.exe -x
						// gives ApplicationName C:\App\svc.exe, Parameters -x, and
						// WorkingDirectory C:\App, taken up to the last backslash before that
						// space.
						idx = cmdLine.IndexOf(" ",idx);
						if(idx>-1)
						{
							wukeupTask.ApplicationName = cmdLine.Substring(0,idx);
							wukeupTask.Parameters = cmdLine.Substring(idx+1);
							idx = cmdLine.LastIndexOf("\\",idx);
							wukeupTask.WorkingDirectory = cmdLine.Substring(0, idx);
						}
						else
						{
							// With no space the command line ends at the executable, and adding 4
							// keeps the .exe extension in the name.
							idx = cmdLine.IndexOf(".exe") + 4;
							wukeupTask.ApplicationName = cmdLine.Substring(0,idx);
							wukeupTask.Parameters = ""; 
							wukeupTask.WorkingDirectory = Path.GetDirectoryName(Path.GetFullPath(wukeupTask.ApplicationName));
						}
					}
				
					// The task runs under the identity of this process, with a null password.
					wukeupTask.SetAccountInformation(GetUserName(), null);	
				
					// SystemRequired lets the task wake the computer, and DeleteWhenDone removes
					// the task after its single run.
					wukeupTask.Flags |= TaskFlags.SystemRequired;
					wukeupTask.Flags |= TaskFlags.RunOnlyIfLoggedOn;
					wukeupTask.Flags |= TaskFlags.DeleteWhenDone;
					wukeupTask.Flags |= TaskFlags.Hidden;
					wukeupTask.DisableMaxRunTime();

					// Set the comment
					wukeupTask.Comment = "this task wakes up PMCS to continue scheduled recordings";

					// Remove any default triggers
					wukeupTask.Triggers.Clear();
					RunOnceTrigger trigger = new RunOnceTrigger(wakeupTime);
					wukeupTask.Triggers.Add(trigger);

					// Save
					wukeupTask.Save();

					return true;
				}
			}
			catch(Exception e)
			{
				PTrace.DERR(PTraceConfig.DefaultTraceModule,e.Message);
			}
			return false;
		}

		private void RemoveWakeupTask()
		{
			try
			{
				Interop.PcleWakeUpTimerLib.WakeUpTimerClass wut = new Interop.PcleWakeUpTimerLib.WakeUpTimerClass();
				// Hardware timer errors are ignored so that the scheduled-task cleanup below still
				// runs.
				if(wut.Available==true)
				{
					wut.Stop();
				}
			}
			catch
			{
			}

			try
			{
				ArrayList list = new ArrayList();
				// Names are gathered first and deleted in a second loop, so the task collection
				// isn't changed while it is being enumerated.
				foreach(Task t in this.Scheduler.Tasks)
				{
					if(t.Name.StartsWith("PMCS_Wakeup"))
					{
						list.Add(t.Name);
					}
				}

				foreach(string name in list)
				{
					this.Scheduler.Tasks.Delete(name);
				}
			}
			catch(Exception e)
			{
				PTrace.DERR(PTraceConfig.DefaultTraceModule, e.Message);
			}
		}

		private Scheduler Scheduler
		{
			get
			{
				// Created on first use and reused by later calls.
				if(_scheduler==null)
				{
					_scheduler = new TaskScheduler.Scheduler();
				}
				return _scheduler;
			}
		}

		private string GetUserName()
		{
            // Returns the domain-qualified name of the account this process runs under.
            return System.Security.Principal.WindowsIdentity.GetCurrent().Name;
        }
    }
}

/*
 * Builds the tray menu of scheduled processes. It queries every SchedulerProcessExecutorTask and
 * skips hidden ones. For each remaining task it adds a submenu holding a status title, then Stop
 * or Run with suspend and resume choices that depend on the suspension flags and the next run
 * time, and finally a shutdown-on-finish toggle. Null comes back when the query is empty, every
 * task is hidden, or anything throws.
 */
using System;
using System.Windows.Forms;

using BraviVia.OOF;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.Schedule;

namespace BraviVia.PMC.Tools.PMCSIcon
{
	/// <summary>
	/// Summary description for Processes.
	/// </summary>
	public class Processes: IPMCSIconPlugin
	{
		public MenuItem CreateMenu()
		{
			try
			{
				// search database for scheduled processes ...
                IQuery query = new Query(typeof(SchedulerProcessExecutorTask));

				IQueryResult queryResult = query.Execute();

				if (queryResult == null || queryResult.Count == 0)
					return null;

                MenuItem processes = new MenuItem();
                processes.Text = StringTranslator.GetText("Processes");

                // for each process create a menu entry.
				foreach (SchedulerProcessExecutorTask process in queryResult)
				{
					if (process.Hidden == true)
						continue;

					TaskMenuItem processMenu = new TaskMenuItem(process);
					processes.MenuItems.Add(processMenu);

					// Suspension flags override Status in the translation key, so a suspended task
					// looks up "Statussuspended".
					string statusName = process.Status.ToString();
					if (process.SuspendedNextRun == true)
						statusName = "suspendedNextRun";
					else if (process.Suspended == true)
						statusName = "suspended";
					TitleMenuItem statusMenu = new TitleMenuItem(StringTranslator.GetText("Status" + statusName));
					processMenu.MenuItems.Add(statusMenu);
					processMenu.MenuItems.Add(new MenuItem("-"));

					// A running task offers only Stop. Any other task gets Run plus the suspend
					// choices below.
					bool canStop = process.Status == SchedulerTaskStatus.running;
					if (canStop)
                        processMenu.MenuItems.Add(new TaskMenuItem(process, StringTranslator.GetText("Stop"), TaskMenuItemAction.Stop));
					else
					{
                        processMenu.MenuItems.Add(new TaskMenuItem(process, StringTranslator.GetText("Run"), TaskMenuItemAction.Run));

						// Starts at 2 and drops once for each suspend choice that applies; Resume
						// appears only when exactly one applied and a next run time exists.
						// Suspended with SuspendedNextRun false: only the second block applies,
						// giving 1, so Resume shows. Not suspended at all: both apply, giving 0,
						// so no Resume.
						int numSuspendMenus = 2;
						if (process.Suspended == false || process.SuspendedNextRun == true)
							if (process.NextRunTime != DateTime.MinValue)
							{
                                processMenu.MenuItems.Add(new TaskMenuItem(process, StringTranslator.GetText("Suspend"), TaskMenuItemAction.Suspend));
								numSuspendMenus--;
							}

						if (process.SuspendedNextRun == false)
						{
							// Daily and Weekly tasks get no SuspendForNextExecute item, but the
							// counter below still drops.
							if (process.Type != SchedulerTaskType.Daily && process.Type != SchedulerTaskType.Weekly)
                                processMenu.MenuItems.Add(new TaskMenuItem(process, StringTranslator.GetText("SuspendForNextExecute"), TaskMenuItemAction.SuspendNextRun));
							numSuspendMenus--;
						}

						if (numSuspendMenus == 1 && process.NextRunTime != DateTime.MinValue)
                            processMenu.MenuItems.Add(new TaskMenuItem(process, StringTranslator.GetText("Resume"), TaskMenuItemAction.Resume));
					}
					processMenu.MenuItems.Add(new MenuItem("-"));
                    processMenu.MenuItems.Add(new TaskMenuItem(process, StringTranslator.GetText("ToggleShutdownOnFinish"), TaskMenuItemAction.ToggleShutdownOnFinish));
				}

				if (processes.MenuItems.Count == 0)
					return null;
				// A single visible process is returned as its own submenu instead of under the
				// "Processes" wrapper.
				if (processes.MenuItems.Count == 1)
					return processes.MenuItems[0];

				return processes;
			}
			catch { }

			// Reached after an exception in the query or while building the menu; the exception is
			// discarded and no menu is shown.
			return null;
		}
	}
}

/*
 * Builds tray menu entries for scheduler tasks. One constructor makes a labelled entry describing
 * a task and its current or next run; the other binds a single action to a click handler. Handlers
 * take the task from the clicked item. They then either send an IPC command carrying the task's
 * ID, or change its suspend or shutdown flags and commit them. Deleting asks for confirmation
 * first.
 */
using System;
using System.Windows.Forms;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.IPC;
using BraviVia.PMC.Base.Schedule;
using BraviVia.QUASL;

namespace BraviVia.PMC.Tools.PMCSIcon
{

	public enum TaskMenuItemAction
	{
		None,
		Run,
		// start the task now

		Stop,
		// stop a running task now

		Suspend,
		// temporarily suspend the schedule

		SuspendNextRun,
		// temporarily suspend the next run of the schedule

		Resume,
		// resume a temporarily suspended schedule

		Delete,
		// delete the schedule

		ToggleShutdownOnFinish
		// toggle what action should be taken after task finished
	}


	// Summary:
	//  A menu with an embedded action
	public class TaskMenuItem : MenuItem
	{
		/// <summary>
		/// The task every handler acts on, set once by whichever constructor ran.
		/// </summary>
		AbstractSchedulerTask _task;

		public TaskMenuItem(AbstractSchedulerTask task, string text, TaskMenuItemAction action)
		{
			_task = task;
			Text = text;
			// Exactly one handler is attached per item, chosen by action; None attaches nothing,
			// leaving a label that does nothing when clicked.
			switch (action)
			{
				case TaskMenuItemAction.Delete:
					Click += new EventHandler(this.menuItemDelete_Click);
					break;
				case TaskMenuItemAction.Run:
					Click += new EventHandler(this.menuItemRun_Click);
					break;
				case TaskMenuItemAction.Stop:
					Click += new EventHandler(this.menuItemStop_Click);
					break;
				case TaskMenuItemAction.Suspend:
					Click += new EventHandler(this.menuItemSuspend_Click);
					break;
				case TaskMenuItemAction.SuspendNextRun:
					Click += new EventHandler(this.menuItemSuspendNextRun_Click);
					break;
				case TaskMenuItemAction.Resume:
					Click += new EventHandler(this.menuItemResume_Click);
					break;
				case TaskMenuItemAction.ToggleShutdownOnFinish:
					Click += new EventHandler(this.menuItemToggleShutdownOnFinish_Click);
					// The toggle shows the current shutdown flag as its check mark and is greyed
					// out while the task is suspended.
					Checked = task.ShutdownOnFinish;
					if (task.Suspended)
						Enabled = false;
					break;
			}
		}

		public TaskMenuItem(AbstractSchedulerTask task)
		{
			_task = task;

			bool isRunning = IsRunning(task);

			string displayname = "";

			// Record tasks use their title, else the channel name, else a translated placeholder;
			// process tasks use their translated process name; other task types start with an
			// empty name.
			if (task is SchedulerRecordTask)
			{
				SchedulerRecordTask rtask = task as SchedulerRecordTask;

				if ((rtask.Title != null) && (rtask.Title != ""))
				{
					displayname = rtask.Title;
				}
				else if (rtask.Channel != null)
				{
					displayname = rtask.Channel.Name;
				}
				else
				{
					displayname = StringTranslator.GetText("unknownchannel");
				}
			}
			else if (task is SchedulerProcessExecutorTask)
			{
				SchedulerProcessExecutorTask rtask = task as SchedulerProcessExecutorTask;
				displayname = StringTranslator.GetText(rtask.ProcessName);
			}

			try
			{
				// A running or preparing task shows its last start, an idle one its next run.
				// Either time is shifted by the preload offset unless that is TimeSpan.MinValue: a
				// 20:00 time with 5 minutes preload shows 20:05.
				if (isRunning)
				{
					if (task.LastRunTime != DateTime.MinValue)
					{
						long val = task.LastRunTime.Ticks;
						if (task.PreloadTime != TimeSpan.MinValue)
							val += task.PreloadTime.Ticks;
						displayname = displayname + " (" + GetDateString(task, new DateTime(val)) + ")";
					}
				}
				else if (task.NextRunTime != DateTime.MinValue)
				{
					long val = task.NextRunTime.Ticks;
					if (task.PreloadTime != TimeSpan.MinValue)
						val += task.PreloadTime.Ticks;

					displayname = displayname + " (" + GetDateString(task, new DateTime(val)) + ")";
				}
			}
			catch (Exception e)
			{
				// Errors only reach the console, so the item keeps the bare name without a time.
				Console.WriteLine("Error: " + e.Message);
				Console.WriteLine("Stacktrack: " + e.StackTrace);
			}

			Text = displayname;

			// Tasks whose status is none or missed, and suspended tasks, stay unchecked.
			if (!task.Suspended && task.Status != SchedulerTaskStatus.none && task.Status != SchedulerTaskStatus.missed)
			{	// Enable check flag, if task is active or waiting
				Checked = true;
			}
		}


		/// <summary>
		/// Task of this menu item
		/// </summary>
		public AbstractSchedulerTask Task
		{
			get { return _task; }
		}


		/// <summary>
		/// Preparing also counts as running.
		/// </summary>
		private bool IsRunning(AbstractSchedulerTask task)
		{
			return task.Status == SchedulerTaskStatus.running || task.Status == SchedulerTaskStatus.preparingToRun;
		}


		private string GetDateString(AbstractSchedulerTask task, DateTime time)
		{
			// A DateTime.MinValue time means no run, shown as the translated "runnever" text.
			if (time == DateTime.MinValue)
			{
				return StringTranslator.GetText("runnever");
			}
			// The time is built from raw ticks with unspecified kind, so ToLocalTime treats it as
			// UTC before converting.
			time = time.ToLocalTime();
			// Hourly, daily and weekday schedules show only the time of day after their phrase;
			// the others show the full date and time, with no phrase for unlisted types.
			switch (task.Type)
			{
				case SchedulerTaskType.RunOnce:
					return StringTranslator.GetText("onceat") + " "  + time.ToString();
				case SchedulerTaskType.Hourly:
					return StringTranslator.GetText("hourlyat") + " "  + time.TimeOfDay.ToString();
				case SchedulerTaskType.Daily:
					return StringTranslator.GetText("dailyat") + " " + time.TimeOfDay.ToString();
				case SchedulerTaskType.Monthly:
					return StringTranslator.GetText("monthlyat") + " "  + time.ToString();
				case SchedulerTaskType.Weekly: 
					return  StringTranslator.GetText("weeklyat") + " "  + time.ToString();
				case SchedulerTaskType.WeekDays:
					return StringTranslator.GetText("weekdaysat") + " " + time.TimeOfDay.ToString();
				default:
					return time.ToString();
			}
		}


		// =================================================================
		// Events
		// =================================================================

		private void menuItemRun_Click(object sender, EventArgs e)
		{
			// Each handler takes the task from the sender rather than the field, and returns
			// quietly if the sender is not a TaskMenuItem.
			TaskMenuItem item = sender as TaskMenuItem;
			if (item == null)
				return;

			AbstractSchedulerTask task = item.Task;

			try
			{
				IPCMessageManager manager = EventManager.CreateEventManager();
				// Running is requested from the service by an IPC message naming the task ID; any
				// failure is swallowed.
				manager.SendMessage("Command.Task.Run", task.ObjectID.IDToString());
			}
			catch
			{}
		}


		private void menuItemToggleShutdownOnFinish_Click(object sender, EventArgs args)
		{
			TaskMenuItem item = sender as TaskMenuItem;
			if (item == null)
				return;

			AbstractSchedulerTask task = item.Task;
			task.ShutdownOnFinish = !task.ShutdownOnFinish;
			// Each flag handler commits right after changing the task, so the new state is stored
			// at once.
			task.Commit();
		}


		private void menuItemSuspendNextRun_Click(object sender, EventArgs args)
		{
			TaskMenuItem item = sender as TaskMenuItem;
			if (item == null)
				return;

			AbstractSchedulerTask task = item.Task;
			task.SuspendedNextRun = true;
			task.Commit();
		}


		private void menuItemSuspend_Click(object sender, EventArgs args)
		{
			TaskMenuItem item = sender as TaskMenuItem;
			if (item == null)
				return;

			AbstractSchedulerTask task = item.Task;
			// Suspending clears any pending skip of the next run, so only the full suspension
			// remains.
			task.SuspendedNextRun = false;
			task.Suspended = true;
			task.Commit();
		}


		private void menuItemResume_Click(object sender, EventArgs args)
		{
			TaskMenuItem item = sender as TaskMenuItem;
			if (item == null)
				return;

			AbstractSchedulerTask task = item.Task;
			// Resuming clears both kinds of suspension.
			task.Suspended = false;
			task.SuspendedNextRun = false;
			task.Commit();
		}


		private void menuItemStop_Click(object sender, EventArgs args)
		{
			TaskMenuItem item = sender as TaskMenuItem;
			if (item == null)
				return;

			AbstractSchedulerTask task = item.Task;

			// The recorder and the task receive the same ID string; a failure in either send is
			// ignored.
			try
			{
				// stop attached recorder
				EventManager.Instance.SendMessage("Command.Recorder.Stop", task.ObjectID.IDToString());

				// stop task itself
				EventManager.Instance.SendMessage("Command.Task.Stop", task.ObjectID.IDToString());
			}
			catch
			{ }
		}


		private void menuItemDelete_Click(object sender, EventArgs args)
		{
			TaskMenuItem item = sender as TaskMenuItem;
			if (item == null)
				return;

			AbstractSchedulerTask task = item.Task;

			string mes = StringTranslator.GetText("ConfirmDeleteSchedule");
			string cap = "Northwind Media Center Service";

			// No is the default button, so pressing Enter keeps the schedule.
			DialogResult result = MessageBox.Show(null, mes, cap, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
			if (result == DialogResult.Yes)
			{
				try
				{
					task.Delete();
					// Delete is followed by Commit; a failure is traced under the tray's category
					// rather than shown to the user.
					task.Commit();
				}
				catch (Exception ex)
				{
					PTrace.DERR("PMCS.UI.SysTray", ex);
				}
			}
		}
	}
}

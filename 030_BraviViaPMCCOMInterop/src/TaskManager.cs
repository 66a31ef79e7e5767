/*
 * Exposes scheduler record tasks to COM clients, creating new ones and wrapping each queried
 * record in a Task. Count and GetTask each rerun the full query through GetTasks, so every call
 * reflects current state.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;

using BraviVia.OOF;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.Schedule;

namespace BraviVia.PMC.COMInterop
{
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces(typeof(ITaskManagerEvents))]
	[Guid("F64F62A7-BC15-4b06-9CF0-9678D378D362")]
	public class TaskManager : ITaskManager	
	{
		#region Singleton and constructor

		private static TaskManager instance;
		
		/// <summary>
		/// Created on first access, though the public constructor still allows separate instances.
		/// </summary>
		public static TaskManager Instance
		{
			get
			{
				if(instance == null)
				{
					instance = new TaskManager();
				}
				return instance;
			}
		}

		public  TaskManager()
		{
		}

		#endregion

		public ITask CreateTask()
		{
			Task task = new Task(null);
			task.InternalTask = new BraviVia.PMC.Base.Schedule.SchedulerRecordTask();
			task.InternalTask.Create();
			return task;
		}

		public ITask[] GetTasks()
		{
			Query query = new Query(typeof(BraviVia.PMC.Base.Schedule.SchedulerRecordTask));
			IQueryResult result = query.Execute();

			// A null query result yields null rather than an empty array; Count turns this into 0.
			if(result == null)
			{
				return null;
			}

			ArrayList tasks = new ArrayList();
			foreach(BraviVia.PMC.Base.Schedule.SchedulerRecordTask t in result)
			{
				tasks.Add(new Task(t));
			}

			return (ITask[])tasks.ToArray(typeof(ITask));
		}
		
		public int Count
		{
			get
			{
				ITask[] tasks = GetTasks();
				return tasks == null ? 0 : tasks.Length;
			}
		}

		public ITask GetTask(int ci)
		{
			ITask[] tasks = GetTasks();
			// With no result an empty array is indexed, so any ci throws; with 3 tasks, ci 3 also
			// throws.
			return (tasks == null ? new ITask[0] : tasks)[ci];
		}
	}
}

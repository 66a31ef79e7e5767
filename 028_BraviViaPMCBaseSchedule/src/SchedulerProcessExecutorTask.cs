using System;
using System.Collections;
using BraviVia.OOF;

namespace BraviVia.PMC.Base.Schedule
{
    /// <summary>
    /// Scheduler Task to execute background processes
    /// </summary>
	public class SchedulerProcessExecutorTask: AbstractSchedulerTask
	{
		#region member variables
		private string _processClassName;
		IBusinessProcess _process;
		#endregion

		#region construction
		public SchedulerProcessExecutorTask() : base()
		{
		}
		#endregion

		#region properties

		/// <summary>
		/// The process to execute
		/// </summary>
		[PersistentAttributeADO]
		[PersistentAttributeWinReg]
		public string ProcessClassName
		{
			get
			{
				return _processClassName;
			}
			set
			{
				if( _processClassName != value )
				{
					string old = _processClassName;
					_processClassName = value;
					FirePropertyChange( "ProcessClassName", old, value );
				}
			}
		}

		/// <summary>
		/// The name of the process class in the format AssemblyName.ClassName,
		/// without the assembly
		/// </summary>
		public string ProcessName
		{
			get
			{
				string className = ProcessClassName;
				
				// remove assembly name
				if( className != null )
				{
					// Everything after the last dot is taken. A name without a dot, or starting
					// with its only dot, is returned as is.
					int index = className.LastIndexOf(".");

					if( index > 0 )
					{
						className = className.Substring(index + 1);
					}
				}

				return className;
			}
		}

		/// <summary>
		/// The business process 
		/// </summary>
		public IBusinessProcess Process
		{
			get
			{
				// The lookup is cached. A failed lookup leaves the field null and is retried on
				// the next read.
				if( _process == null )
				{
					ArrayList processes = PluginManager.Instance.FindComponents( ProcessClassName );
					if( processes != null )
					{
						// The first component that implements IBusinessProcess is taken, and the
						// rest are ignored.
						for( int i = 0; _process == null && i < processes.Count; ++i )
						{
							_process = processes[i] as IBusinessProcess;
						}
					}
				}
				
				return _process;
			}
		}
        #endregion

        #region methods
        /// <summary>
        /// Execute the process
        /// </summary>
        public void Execute()
        {
            // When no plug-in matches ProcessClassName, nothing is started and no error is raised.
            if( Process != null )
            {
                Process.Start();
            }
        }
        #endregion
    }
}

using System;
using System.Threading;
using BraviVia.OOF;

namespace BraviVia.PMC.Base.Processes
{
	/// <summary>
	/// Process whose work, RunWorker, runs on a thread of its own from Start on. The thread raises
	/// WorkerStarting before and WorkerEnding after RunWorker, then counts the process as no
	/// longer running and raises WorkerDone; Stop does not wait for it.
	/// </summary>
	public abstract class PMCWorkerProcess : PMCProcess, IWorkerProcess, IProgressProvider
	{
		protected IProgress _progress = null;
		private Thread _worker = null;
		private ThreadPriority _priority = ThreadPriority.Normal;
		private IActionModel _abortModel = null;

		public PMCWorkerProcess(string name) : base(name)
		{
		}

		public event EventHandler WorkerStarting;
		public event EventHandler WorkerEnding;
		public event EventHandler WorkerDone;

		public IProgress Progress
		{
			get { return _progress; }
		}

		/// <summary>
		/// Priority of the worker thread, also of one already running.
		/// </summary>
		public ThreadPriority Priority
		{
			get { return _priority; }
			set
			{
				_priority = value;
				Thread worker = _worker;
				if (worker != null && worker.IsAlive)
					worker.Priority = value;
			}
		}

		/// <summary>
		/// Action that stops the process.
		/// </summary>
		public IActionModel AbortModel
		{
			get
			{
				if (_abortModel == null)
					_abortModel = new DefaultActionModel("Abort", this, new ActionModelExecuteMethod(Stop));
				return _abortModel;
			}
		}

		public override void StartImplementation()
		{
			base.StartImplementation();
			_worker = new Thread(new ThreadStart(Work));
			_worker.Name = GetType().Name;
			_worker.IsBackground = true;
			_worker.Priority = _priority;
			ThreadWatcher.CreateThreadWatcher().Add(_worker);
			_worker.Start();
		}

		protected abstract void RunWorker();

		private void Work()
		{
			RaiseWorkerStarting();
			RunWorker();
			RaiseWorkerEnding();
			_isRunning = false;
			RaiseWorkerDone();
		}

		protected void RaiseWorkerStarting()
		{
			Raise(WorkerStarting);
		}

		protected void RaiseWorkerEnding()
		{
			Raise(WorkerEnding);
		}

		protected void RaiseWorkerDone()
		{
			Raise(WorkerDone);
		}

		private void Raise(EventHandler handler)
		{
			if (handler != null)
			{
				try
				{
					handler(this, EventArgs.Empty);
				}
				catch (Exception)
				{
				}
			}
		}
	}
}

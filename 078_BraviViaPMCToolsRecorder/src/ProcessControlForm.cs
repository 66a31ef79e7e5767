using System;
using System.Windows.Forms;
using BraviVia.OOF;

namespace BraviVia.PMC.Base.Processes
{
	/// <summary>
	/// Window whose message loop lasts as long as a process: it is never shown, and closes itself
	/// once the process has ended (stopped, or a worker process's work is done).
	/// </summary>
	public class ProcessControlForm : Form
	{
		private IBusinessProcess _process = null;

		public ProcessControlForm(IBusinessProcess process)
		{
			_process = process;
			Text = process.Name;
			ShowInTaskbar = false;
			_process.ProcessEnding += new EventHandler(HandleProcessEnd);
			IWorkerProcess worker = process as IWorkerProcess;
			if (worker != null)
			{
				worker.WorkerDone += new EventHandler(HandleProcessEnd);
			}
		}

		/// <summary>
		/// Application.Run shows its form: the window is only created, so that it can be closed.
		/// </summary>
		protected override void SetVisibleCore(bool value)
		{
			if (!IsHandleCreated)
			{
				CreateHandle();
			}
			base.SetVisibleCore(false);
		}

		/// <summary>
		/// A process that ended before the window was there closes it at once.
		/// </summary>
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			if (!_process.IsRunning())
			{
				BeginInvoke(new MethodInvoker(Close));
			}
		}

		private void HandleProcessEnd(object sender, EventArgs e)
		{
			if (IsHandleCreated)
			{
				BeginInvoke(new MethodInvoker(Close));
			}
		}
	}
}

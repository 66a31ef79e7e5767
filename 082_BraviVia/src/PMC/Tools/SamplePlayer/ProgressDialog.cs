/*
 * Mirrors an IProgress onto a progress bar and a label. Setting CurrentProgress moves the
 * ProgressChange subscription to the new object. Each change is passed to the UI thread with
 * BeginInvoke once the window handle exists, or is applied directly before that. UpdateProgress
 * then reads Progress and LargeDescription. Closing the dialog clears CurrentProgress, so the old
 * progress object stops calling into it.
 */
using System;
using System.Windows.Forms;

using BraviVia.PMC.Base;

namespace BraviVia.PMC.Tools.SamplePlayer
{
	/// <summary>
	/// Shows the progress of a running process; its Abort button raises Aborted.
	/// </summary>
	public class ProgressDialog : Form
	{
		private Label labelDescription;
		private ProgressBar progressBar;
		private Button buttonAbort;
		private IProgress _progress;

		public event EventHandler Aborted;

		public ProgressDialog()
		{
			labelDescription = new Label();
			labelDescription.SetBounds(8, 8, 280, 20);
			progressBar = new ProgressBar();
			progressBar.SetBounds(8, 32, 280, 20);
			buttonAbort = new Button();
			buttonAbort.SetBounds(108, 60, 80, 24);
			buttonAbort.Text = "Abort";
			buttonAbort.Click += new EventHandler(buttonAbort_Click);
			ClientSize = new System.Drawing.Size(296, 92);
			Controls.AddRange(new Control[] { labelDescription, progressBar, buttonAbort });
			FormBorderStyle = FormBorderStyle.FixedDialog;
			Text = "Progress";
		}

		public IProgress CurrentProgress
		{
			get { return _progress; }
			set
			{
				if (_progress != null)
					_progress.ProgressChange -= new ProgressChangeEventHandler(progress_ProgressChange);
				_progress = value;
				if (_progress != null)
					_progress.ProgressChange += new ProgressChangeEventHandler(progress_ProgressChange);
			}
		}

		public float Value
		{
			// Turns the bar's 0..100 value back into a fraction; for example, 37 gives 0.37.
			get { return progressBar.Value / 100f; }
		}

		private void progress_ProgressChange(object sender, ProgressChangeEventArgs args)
		{
			// Changes come from the worker thread.
			if (IsHandleCreated)
				BeginInvoke(new MethodInvoker(UpdateProgress));
			else
				UpdateProgress();
		}

		private void UpdateProgress()
		{
			if (_progress == null)
				return;
			// IProgress.Progress runs from 0 to 1.
			progressBar.Value = Math.Max(0, Math.Min(100, (int)(_progress.Progress * 100)));
			labelDescription.Text = _progress.LargeDescription;
		}

		protected override void OnClosed(EventArgs e)
		{
			CurrentProgress = null;
			base.OnClosed(e);
		}

		private void buttonAbort_Click(object sender, EventArgs e)
		{
			if (Aborted != null)
				Aborted(this, EventArgs.Empty);
		}
	}
}

/*
 * Shows a 40 by 40 indicator in the top-right corner of a parent control, whose image reflects the
 * remote mode reported by an application-wide keyboard message filter. A mode change or a
 * multi-function key starts a fade-in on a 35 ms timer in steps of 0.1. When fully shown, the
 * indicator holds for the auto-hide timer, then fades out and hides. The parent's layout, resize
 * and child add and remove events keep it on top and anchored to the right edge. Dispose removes
 * the filter, handlers and timers and frees the cloned images.
 */
using System;
using System.Windows.Forms;
using Elreno.Spezi.Controls;
using LORRETOR.UI.Main;

namespace LORRETOR.UI.Forms
{
	/// <summary>
	/// Summary description for RemoteIcon.
	/// </summary>
	public class RemoteIcon : IDisposable
	{
		private Control parent;
		private GalrozaTextControl remoteModeTextControl;
		private System.Drawing.Image arrowsModeImage;
		private System.Drawing.Image digitsModeImage;
		private KeyboardMessageFilter keyFilter;
		private Timer fadingTimer;
		private OsdTimer autoHideTimer;
		/// <summary>
		/// Signed per-tick change: +0.1 while fading in and -0.1 while fading out. StartFading sets
		/// it and OnFadingTimerTick applies it.
		/// </summary>
		private float transparencyStep;

		public RemoteIcon(Control aParent)
		{
			this.parent = aParent;
		
			this.remoteModeTextControl = new GalrozaTextControl();
			this.remoteModeTextControl.Size = new System.Drawing.Size(40,40);
			// Right-aligned, so x is the client right edge minus 40; a client width of 800 gives x
			// = 760. OnSizeChanged repeats this.
			this.remoteModeTextControl.Location = new System.Drawing.Point(parent.ClientRectangle.Right - this.remoteModeTextControl.Width, 0);
			this.remoteModeTextControl.Font = new System.Drawing.Font(this.remoteModeTextControl.Font, System.Drawing.FontStyle.Bold);
			this.remoteModeTextControl.StretchMode = GalrozaTextStretchModes.StretchToFit;
			this.remoteModeTextControl.Text = "";
			this.remoteModeTextControl.Visible = false;
			this.remoteModeTextControl.Parent = parent;

			// cache for performance 
			PiconTable piconTable = new PiconTable();
			// Each picon is cloned so the copy outlives piconTable.Dispose below. A missing picon
			// leaves its field null, and that mode then shows no image.
			System.Drawing.Image picon;

			picon = piconTable.GetPicon(PiconType.RemoteArrowsMode);
			this.arrowsModeImage = (picon == null ? null : (System.Drawing.Image)picon.Clone());

			picon = piconTable.GetPicon(PiconType.RemoteDigitsMode);
			this.digitsModeImage = (picon == null ? null : (System.Drawing.Image)picon.Clone());

			piconTable.Dispose();

			parent.Layout += new LayoutEventHandler(OnLayout);
			parent.ControlAdded += new ControlEventHandler(OnControlAddedRemoved);
			parent.ControlRemoved += new ControlEventHandler(OnControlAddedRemoved);
			parent.SizeChanged += new EventHandler(OnSizeChanged);

			this.keyFilter = new KeyboardMessageFilter();
			this.keyFilter.RemoteModeChanged += new EventHandler(DoOnRemoteModeChanged);
			this.keyFilter.MultiFunctionKeyPressed += new EventHandler(DoOnRemoteModeChanged);
			// Filters messages for the whole application, so Dispose must remove it or the filter
			// keeps raising events.
			Application.AddMessageFilter(this.keyFilter);

			this.fadingTimer = new Timer();
			this.fadingTimer.Interval = 35;
			this.fadingTimer.Tick += new EventHandler(OnFadingTimerTick);

			this.autoHideTimer = new OsdTimer();
			this.autoHideTimer.Tick += new EventHandler(OnAutoHideTimerTick);
		}



		public void Dispose()
		{
			Application.RemoveMessageFilter(this.keyFilter);

			this.parent.Layout -= new LayoutEventHandler(OnLayout);
			this.parent.ControlAdded -= new ControlEventHandler(OnControlAddedRemoved);
			this.parent.ControlRemoved -= new ControlEventHandler(OnControlAddedRemoved);
			this.parent.SizeChanged -= new EventHandler(OnSizeChanged);

			this.fadingTimer.Tick -= new EventHandler(OnFadingTimerTick);
			this.autoHideTimer.Tick -= new EventHandler(OnAutoHideTimerTick);

			this.fadingTimer.Stop();
			this.autoHideTimer.Stop();

			this.fadingTimer.Dispose();
			this.autoHideTimer.Dispose();

			if (this.arrowsModeImage != null)
			{
				this.arrowsModeImage.Dispose();
			}
			if (this.digitsModeImage != null)
			{
				this.digitsModeImage.Dispose();
			}

			this.remoteModeTextControl.Dispose();

			this.parent = null;
		}


		private void OnSizeChanged(object sender, EventArgs e)
		{
			this.remoteModeTextControl.Location = new System.Drawing.Point(parent.ClientRectangle.Right - this.remoteModeTextControl.Width, 0);
			this.remoteModeTextControl.BringToFront();
		}


		private void OnLayout (object sender, LayoutEventArgs levent)
		{
			this.remoteModeTextControl.BringToFront();
		}


		private void OnControlAddedRemoved(object sender, ControlEventArgs e)
		{
			this.remoteModeTextControl.BringToFront();
		}


		/// <summary>
		/// Fading in from 0 takes about ten 35 ms ticks. At 1 or more the value is clamped, the
		/// fade stops and the hold period starts. At 0 or less it is clamped and the indicator is
		/// hidden.
		/// </summary>
		private void OnFadingTimerTick(object sender, EventArgs e)
		{
			this.remoteModeTextControl.Transparency += this.transparencyStep;
			
			if (this.remoteModeTextControl.Transparency <= 0.0f)
			{
				this.remoteModeTextControl.Transparency = 0.0f;
				this.remoteModeTextControl.Hide();
				StopFading();
			} 
			else if (this.remoteModeTextControl.Transparency >= 1.0f) 
			{
				this.remoteModeTextControl.Transparency = 1.0f;
				StopFading();
				this.autoHideTimer.Restart();
			}
		}


		/// <summary>
		/// The end of the hold period starts the fade-out.
		/// </summary>
		private void OnAutoHideTimerTick(object sender, EventArgs e)
		{
			StartFading(false);
		}


		private void UpdateRemoteMode()
		{
			// Any mode other than ArrowMode shows the digits image.
			this.remoteModeTextControl.BackgroundImage = (this.keyFilter.RemoteMode == RemoteMode.ArrowMode ? this.arrowsModeImage : this.digitsModeImage);
		}


		private void DoOnRemoteModeChanged(object sender, EventArgs e)
		{
			UpdateRemoteMode();

			//TRC ID 1130 Remote mode indicator on 2FT
			if(LORRETOR.UI.Forms.PmcForm.MainForm.Mode == LORRETOR.UI.Forms.FormMode.TwoFt)
			{
				this.remoteModeTextControl.Hide();

				return;
			}
			
			// While the indicator is held fully shown, another key only extends the hold.
			// Otherwise any running fade is stopped and a fade-in restarts from 0.
			if (this.autoHideTimer.Enabled == true)
			{
				this.autoHideTimer.Restart();
			} 
			else 
			{
				StopFading();
				StartFading(true);
			}
		}


		private void StopFading()
		{
			this.fadingTimer.Stop();
		}


		private void StartFading(bool visible)
		{
			// Stops the hold so a pending auto-hide tick cannot start a fade-out in the middle of
			// this fade.
			this.autoHideTimer.Stop();
			
			if (visible == true)
			{
				this.remoteModeTextControl.Transparency = 0;
				this.transparencyStep = 0.1f;
			} 
			else 
			{
				this.remoteModeTextControl.Transparency = 1;
				this.transparencyStep = -0.1f;
			}

			this.remoteModeTextControl.Show();
			
			this.fadingTimer.Start();
		}
	}
}

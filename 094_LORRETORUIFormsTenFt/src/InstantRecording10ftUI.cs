/*
 * Lets the viewer change how long the current instant recording runs, either as a duration or as a
 * stop hour and minute, and then save, discard or stop the recording. Initialize seeds a
 * ScheduleAdapter from the recording controller's task and caps the duration by free disc space.
 * The three navigators then stay in step through their Navigate handlers, with the adapter
 * converting between duration and stop time. A text snapshot of the duration navigator decides
 * whether closing needs a save prompt, and CommitChanges pushes the chosen duration back to the
 * controller.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Elreno.Spezi.Controls;
using NavigateHandler = Elreno.Elrivia.Controls.NavigateHandler;

using BraviVia.Translation;
using LORRETOR.Typedefs;
using LORRETOR.Logging;
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.Controller.Tv;
using LORRETOR.Controller;

namespace LORRETOR.UI.Forms.TenFt
{
	public class InstantRecording10ftUI : BaseForm
	{
		#region Variables
		private DurationNavigator durationNavigator;
		private HourNavigator stopHourNavigator;
		private MinuteNavigator stopMinuteNavigator;
		private GalrozaTextControl channelText;
		private GalrozaTextControl formatText;
		private GalrozaRadioButton okButton;
		private GalrozaTextControl recordStopTime;
		private GalrozaRadioButton cancelButton;
		private GalrozaTextControl recordShowFormat;
		private GalrozaTextControl recordShowDuration;
		private GalrozaTextControl recordShowChannel;
		private GalrozaRadioButton stopButton;
		private System.ComponentModel.IContainer components;
		private RecordingController recordingController;
		/// <summary>
		/// Set by whichever navigator started or stopped numeric entry; HandleKeyDown sends keys to
		/// it while its timer is enabled.
		/// </summary>
		private NumericInput numericInput;
		/// <summary>
		/// Holds the start day, hour and minute plus the duration, and gives the stop hour and
		/// minute derived from them.
		/// </summary>
		private ScheduleAdapter adapter;
		/// <summary>
		/// True while a stop-time handler writes to durationNavigator, so the duration handler
		/// skips its cascade instead of rewriting the stop fields.
		/// </summary>
		private bool sentinel;		
		private GalrozaTextControl colonStatic;
		/// <summary>
		/// Longest duration the free space on the recording destination allows; stop-time edits are
		/// clamped to it.
		/// </summary>
		private TimeSpan maxDuration;
		/// <summary>
		/// Duration text at the last snapshot; a different current text means there are unsaved
		/// changes.
		/// </summary>
		private string originalDurationText;
		/// <summary>
		/// Set by Stop and Cancel so CanClose lets the form go without asking to save.
		/// </summary>
		private bool ignoreCanClose;
		#endregion
		#region BaseForm overrides
		/// <summary>
		/// The requested default action is ignored; the work-area panel is registered and its first
		/// control gets focus.
		/// </summary>
		public override void SelectDefaultControl(string aDefaultAction)	{
			Navigator.AddWorkAreaControlCollection( panel );
			Navigator.SelectFirstWorkAreaControl();
		} 

		public override void Initialize()
		{
			base.Initialize();
			// Created before the try block, so a failure reading the task still leaves a
			// controller for the buttons to use.
			recordingController = ControllerManager.GetInstance().CreateRecordingController();
			try
			{
				#region Initialize data
				adapter = new ScheduleAdapter();
				adapter.Day = recordingController.Task.StartTime.Date;
				adapter.StartHour = recordingController.Task.StartTime.Hour;
				adapter.StartMinute = recordingController.Task.StartTime.Minute;
				adapter.Duration = recordingController.Task.Duration;

				//Get free space to cap max duration
				RecordingDiscSpace discSpace = new RecordingDiscSpace();

                // DVD recordings are capped by free DVD space and all other destinations by
                // hard-disc space, both measured for the task's quality.
                if (recordingController.Task.Destination.Equals(RecordingController.DEST_DVD_RECORDER))
                {
                    maxDuration = discSpace.GetFreeDVDSpace(recordingController.Task.Quality);
                }
                else maxDuration = discSpace.GetFreeHDSpace(recordingController.Task.Quality);


                //if the recording task has a duration
                if (recordingController.Task.Duration != TimeSpan.Zero)
                {
                    //Cap duration to max duration
                    CaptureDuration cd = new CaptureDuration();
                    // The cast drops fractional minutes, so 90.7 free minutes becomes a cap of 90.
                    string durationList = cd.SetupCapSize((int)maxDuration.TotalMinutes, false);
                    durationNavigator.RefillList(durationList);
                }
				#endregion
				#region Step durationNavigator
				// Handlers are attached only after the initial values are set, so seeding the
				// controls does not start the cascade.
				durationNavigator.SetDurationInMinutes(adapter.DurationInMinutes);
				durationNavigator.Navigate += new NavigateHandler(OnNavigateDurationNavigator);
				#endregion
				#region Step stopHourNavigator
				// The stop hour is used directly as the list index.
				stopHourNavigator.SelectedIndex = adapter.StopHour;
				stopHourNavigator.Navigate += new NavigateHandler(OnNavigateStopHourNavigator);
				#endregion
				#region Step stopMinuteNavigator
				// The "00" format pads to two digits, so minute 5 shows as "05"; the stop-minute
				// handler parses this text back.
				stopMinuteNavigator.Text = adapter.StopMinute.ToString("00");
				stopMinuteNavigator.Navigate += new NavigateHandler(OnNavigateStopMinuteNavigator);
				#endregion
				#region Step info
				channelText.Text = recordingController.CurrentRecordingChannelName;
				formatText.Text = recordingController.CurrentRecordingFormatName;
				#endregion

				// Taken after every control holds its initial value, so an untouched form closes
				// without a prompt.
				MakeSnapshot();
			}
			catch(Exception err)
			{
				// On failure the form stays open with whatever values were set before the error.
				Logger.GetLogger().Error("Error getting instant recording task.", err);
				string errMessage = LanguageManager.GetInstance().GetString("ERR_READING_INSTANT_RECORDING");
   				SkinedMessageBox.ShowOkDialog(GetPanel(), errMessage, MessageBoxIconType.Error);
			}
		}	

		public override void Uninitialize()
		{
			durationNavigator.Navigate -= new NavigateHandler(OnNavigateDurationNavigator);
			stopHourNavigator.Navigate -= new NavigateHandler(OnNavigateStopHourNavigator);
			base.Uninitialize();
		}	

		public override bool CanClose()
		{
			if ( ignoreCanClose )
			{
				return true;
			}

			// Only the duration text is compared; a stop-time edit that leaves the duration text
			// the same is not treated as a change.
			if( !IsDurationChanged() )
			{
				return true;
			}

			string message  = LanguageManager.GetInstance().GetString("MSG_SAVE_SETTINGS");

			MessageBoxResult result = SkinedMessageBox.ShowYesNoCancelDialog(GetPanel(), message);
			// Yes saves and closes only if the save succeeds, No closes without saving, and Cancel
			// keeps the form open; any other result closes.
			if( result == MessageBoxResult.FirstButton )
			{
				return CommitChanges();
			}

			if( result == MessageBoxResult.SecondButton )
			{
				return true;
			}
			
			if( result == MessageBoxResult.ThirdButton )
			{
				return false;
			}
			
			return true;
		}
		#endregion
		#region Topology stuff
		protected override BaseFormTopology CreateTopology()
		{
			Epg10ftFormTopology topology = new Epg10ftFormTopology(this);
			// The progress bar is hidden on this form.
			topology.IsProgressBarVisible = false;
			return topology;
		} 
		#endregion
		#region Handling of key events
		protected override void HandleKeyDown(object sender, KeyEventArgs e)
		{
			Logger.GetLogger().Info("Key received");
			// Digits typed during numeric entry go to the active navigator first, and then the key
			// still takes the normal path.
			if(numericInput != null && numericInput.TimerEnable)
			{
				Logger.GetLogger().Info("handling by numeric input");
				numericInput.HandleKeys(e);
			}

			base.HandleKeyDown(sender,e);
		} 
		#endregion
		#region Dispose 
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion
		#region Duration navigator
		private void OnNavigateDurationNavigator(object sender, object currentObject)
		{			
			// Returns at once when a stop-time handler is already updating the duration, which
			// keeps the two handlers from feeding each other.
			if (sentinel) return;
			sentinel = true;
			// The adapter recomputes the stop time from start plus the new duration, and that
			// result is copied into both stop fields.
			adapter.Duration = durationNavigator.Duration;
			
			//Cascade update on stop hour and stop minute
            stopHourNavigator.SelectedIndex = adapter.StopHour;
			stopMinuteNavigator.Text = adapter.StopMinute.ToString("00");
			sentinel = false;
		}
		#endregion
		#region Stop hour navigator
		private void OnNavigateStopHourNavigator(object sender, object currentObject)
		{	
			// Unlike the duration handler this does not check sentinel; it sets the stop hour, and
			// the adapter derives a new duration from it.
			adapter.StopHour = stopHourNavigator.SelectedIndex;
			sentinel = true;

			//Cascade update on duration
			durationNavigator.Duration = adapter.Duration;

			//Cap max duration to schedule controlls!
			if(maxDuration <durationNavigator.Duration)
			{
				durationNavigator.Duration = adapter.Duration = maxDuration;
				//Cascade update on stop hour & minute
                stopHourNavigator.SelectedIndex = adapter.StopHour;
				stopMinuteNavigator.Text = adapter.StopMinute.ToString("00");
			}
			
			sentinel = false;
		}
		#endregion
		#region Stop minute navigator
		private void OnNavigateStopMinuteNavigator(object sender, object currentObject)
		{	
			// Reads the two-digit text written by the other handlers, such as "05" to 5.
			adapter.StopMinute = Convert.ToInt32(stopMinuteNavigator.Text);
			sentinel = true;

			//Cascade update on duration
			durationNavigator.Duration = adapter.Duration;

			//Cap max duration to schedule controlls!
			if(maxDuration <durationNavigator.Duration)
			{
				durationNavigator.Duration = adapter.Duration = maxDuration;
				//Cascade update on stop hour & minute
                stopHourNavigator.SelectedIndex = adapter.StopHour;
				stopMinuteNavigator.Text = adapter.StopMinute.ToString("00");
			}
			
			sentinel = false;
		}
		#endregion
		private void OnClickStopButton(object sender, EventArgs e)
		{
            // The recording is stopped before leaving, and no save prompt follows because
            // ignoreCanClose is set.
            recordingController.StopRecording();
			ignoreCanClose = true;
			Back();
		}

		private void OnClickCancelButton(object sender, EventArgs e)
		{
			ignoreCanClose = true;
			Back();
		}

		private void OnClickOkButton(object sender, EventArgs e)
		{
			// A failed commit shows its own error and keeps the form open.
			if( CommitChanges() )
			{
				Back();
			}
		}

		#region InitializeNavigators
		/// <summary>
		/// Initialize reads and writes these navigators, so they must be created here before
		/// Initialize runs.
		/// </summary>
		private void InitializeNavigators()
		{
			#region Step durationNavigator
			this.durationNavigator = new DurationNavigator();
			this.durationNavigator.BackColor = Color.Transparent;
            this.durationNavigator.CircularNavigation = true;
			this.durationNavigator.ControlID = "14";
			this.durationNavigator.DoubleBuffer = true;
			this.durationNavigator.Font = new System.Drawing.Font("Verdana", 18F, FontStyle.Bold);
			this.durationNavigator.ForeColor = Color.White;
			// Arrow keys do not move focus away; Down or Right step to the next value and Up or
			// Left to the previous one, wrapping at either end.
			this.durationNavigator.IgnoreArrowKeys = true;
			this.durationNavigator.Location = new System.Drawing.Point(304, 200);
			this.durationNavigator.Name = "durationNavigator";
			this.durationNavigator.Navigable = false;
			this.durationNavigator.NextKeys = new Keys[] {Keys.Down, Keys.Right};
			this.durationNavigator.PrevKeys = new Keys[] {Keys.Up, Keys.Left};
			// Nothing is selected until Initialize sets the value from the recording task.
			this.durationNavigator.SelectedIndex = -1;
			this.durationNavigator.TabIndex = 1;
			this.panel.Controls.Add(this.durationNavigator);
			this.durationNavigator.NumericInputStarted += new NumericInputEvent(this.NavigatorNumericInputStarted);
			this.durationNavigator.NumericInputStopped += new NumericInputEvent(this.NavigatorNumericInputStopped);
			#endregion
			#region Step stopHourNavigator
			this.stopHourNavigator = new HourNavigator();
			this.stopHourNavigator.BackColor = Color.Transparent;
            this.stopHourNavigator.CircularNavigation = true;
			this.stopHourNavigator.ControlID = "15";
			this.stopHourNavigator.DoubleBuffer = true;
			this.stopHourNavigator.Font = new System.Drawing.Font("Verdana", 18F, FontStyle.Bold);
			this.stopHourNavigator.ForeColor = Color.White;
			this.stopHourNavigator.IgnoreArrowKeys = true;
			this.stopHourNavigator.Location = new System.Drawing.Point(272, 272);
			this.stopHourNavigator.Name = "stopHourNavigator";
			this.stopHourNavigator.Navigable = false;
			this.stopHourNavigator.NextKeys = new Keys[] {Keys.Down, Keys.Right};
			this.stopHourNavigator.PrevKeys = new Keys[] {Keys.Up, Keys.Left};
			this.stopHourNavigator.SelectedIndex = -1;
			this.stopHourNavigator.Size = new System.Drawing.Size(96, 40);
			this.stopHourNavigator.TabIndex = 2;
			this.panel.Controls.Add(this.stopHourNavigator);
			this.stopHourNavigator.NumericInputStarted += new NumericInputEvent(this.NavigatorNumericInputStarted);
			this.stopHourNavigator.NumericInputStopped += new NumericInputEvent(this.NavigatorNumericInputStopped);
			#endregion
			#region Step stopMinuteNavigator
			this.stopMinuteNavigator = new MinuteNavigator();
			this.stopMinuteNavigator.BackColor = Color.Transparent;
            this.stopMinuteNavigator.CircularNavigation = true;
			this.stopMinuteNavigator.ControlID = "16";
			this.stopMinuteNavigator.DoubleBuffer = true;
			this.stopMinuteNavigator.Font = new System.Drawing.Font("Verdana", 18F, FontStyle.Bold);
			this.stopMinuteNavigator.ForeColor = Color.White;
			this.stopMinuteNavigator.IgnoreArrowKeys = true;
			this.stopMinuteNavigator.Location = new System.Drawing.Point(408, 272);
			this.stopMinuteNavigator.Name = "stopMinuteNavigator";
			this.stopMinuteNavigator.Navigable = false;
			this.stopMinuteNavigator.NextKeys = new Keys[] {Keys.Down, Keys.Right};
			this.stopMinuteNavigator.PrevKeys = new Keys[] {Keys.Up, Keys.Left};
			this.stopMinuteNavigator.SelectedIndex = -1;
			this.stopMinuteNavigator.Size = new System.Drawing.Size(104, 40);
			this.stopMinuteNavigator.TabIndex = 3;
			this.stopMinuteNavigator.NumericInputStarted += new NumericInputEvent(this.NavigatorNumericInputStarted);
			this.stopMinuteNavigator.NumericInputStopped += new NumericInputEvent(this.NavigatorNumericInputStopped);
			this.panel.Controls.Add(this.stopMinuteNavigator);
			#endregion
		}
		#endregion
		#region Numeric input
		private void NavigatorNumericInputStarted(NumericInput aNumericInput)
		{
			// Started and Stopped both store the instance; HandleKeyDown uses it only while its
			// TimerEnable is set.
			this.numericInput = aNumericInput;
		}

		private void NavigatorNumericInputStopped(NumericInput aNumericInput)
		{
			this.numericInput = aNumericInput;
		}	
		#endregion
		#region Settings management stuff
		private void MakeSnapshot()
		{
			// Uses the displayed text, so any change that alters the text counts as a change.
			this.originalDurationText = durationNavigator.Text;
		}

		private bool CommitChanges()
		{
			try
			{	
				// Only the duration is saved; the stop time reaches the controller only through
				// the duration it produced.
				recordingController.CurrentRecordingDuration = durationNavigator.Duration;
				recordingController.UpdateCurrentRecording();
				// A new snapshot after a successful save means a later CanClose sees no change and
				// does not prompt again.
				MakeSnapshot();
				return true;
			}
			catch(Exception err)
			{
				Logger.GetLogger().Error("Error updating instant recording task.", err);

				string errMessage = LanguageManager.GetInstance().GetString("ERR_FAILED_TO_UPDATE_INSTANT_RECORDING");
				SkinedMessageBox.ShowOkDialog(GetPanel(), errMessage, MessageBoxIconType.Error);
			}	
			
			// Reached only when the update threw, which tells callers to keep the form open.
			return false;
		}


		private bool IsDurationChanged()
		{
			return originalDurationText != durationNavigator.Text;
		}
		#endregion
		#region InitializeComponent

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.okButton = new Elreno.Spezi.Controls.GalrozaRadioButton();
			this.recordStopTime = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.cancelButton = new Elreno.Spezi.Controls.GalrozaRadioButton();
			this.recordShowFormat = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.recordShowDuration = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.recordShowChannel = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.stopButton = new Elreno.Spezi.Controls.GalrozaRadioButton();
			this.channelText = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.formatText = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.colonStatic = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.panel.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel
			// 
			this.panel.Controls.Add(this.colonStatic);
			this.panel.Controls.Add(this.formatText);
			this.panel.Controls.Add(this.channelText);
			this.panel.Controls.Add(this.stopButton);
			this.panel.Controls.Add(this.okButton);
			this.panel.Controls.Add(this.recordStopTime);
			this.panel.Controls.Add(this.cancelButton);
			this.panel.Controls.Add(this.recordShowFormat);
			this.panel.Controls.Add(this.recordShowDuration);
			this.panel.Controls.Add(this.recordShowChannel);
			this.panel.Name = "panel";
			this.panel.Size = new System.Drawing.Size(752, 592);
			// 
			// okButton
			// 
			this.okButton.BackColor = System.Drawing.Color.Transparent;
			this.okButton.CaptionAntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.AntiAliasGridFit;
			this.okButton.CaptionStretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.AspectFill;
			this.okButton.Checked = false;
			this.okButton.ClickSound = "";
			this.okButton.ControlID = "23";
			this.okButton.DoubleBuffer = false;
			this.okButton.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.okButton.ForeColor = System.Drawing.Color.White;
			this.okButton.ForeColorChecked = System.Drawing.Color.White;
			this.okButton.ForeColorDisabled = System.Drawing.Color.White;
			this.okButton.ForeColorDisabledChecked = System.Drawing.Color.White;
			this.okButton.ForeColorDown = System.Drawing.Color.White;
			this.okButton.ForeColorDownChecked = System.Drawing.Color.White;
			this.okButton.ForeColorMouseOver = System.Drawing.Color.White;
			this.okButton.ForeColorMouseOverChecked = System.Drawing.Color.White;
			this.okButton.GotFocusSound = "";
			this.okButton.HotkeyUnderline = false;
			this.okButton.IgnoreArrowKeys = true;
			this.okButton.ImageChecked = null;
			this.okButton.ImageCheckedDisabled = null;
			this.okButton.ImageCheckedDown = null;
			this.okButton.ImageCheckedMouseOver = null;
			this.okButton.ImageDisabled = null;
			this.okButton.ImageDown = null;
			this.okButton.ImageMouseOver = null;
			this.okButton.ImageNormal = null;
			this.okButton.ImageStretch = true;
			this.okButton.Location = new System.Drawing.Point(392, 528);
			this.okButton.LostFocusSound = "";
			this.okButton.Name = "okButton";
			this.okButton.Selectable = true;
			this.okButton.Size = new System.Drawing.Size(100, 30);
			this.okButton.TabIndex = 6;
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.OnClickOkButton);
			// 
			// recordStopTime
			// 
			this.recordStopTime.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.AntiAliasGridFit;
			this.recordStopTime.BackColor = System.Drawing.Color.Transparent;
			this.recordStopTime.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.recordStopTime.ControlID = "5";
			this.recordStopTime.DoubleBuffer = true;
			this.recordStopTime.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.recordStopTime.ForeColor = System.Drawing.Color.White;
			this.recordStopTime.HorizontalAlign = System.Drawing.StringAlignment.Far;
			this.recordStopTime.Location = new System.Drawing.Point(136, 272);
			this.recordStopTime.MaxVisibleLines = 1;
			this.recordStopTime.Name = "recordStopTime";
			this.recordStopTime.Offset = new System.Drawing.Point(0, 0);
			this.recordStopTime.Selectable = false;
			this.recordStopTime.Size = new System.Drawing.Size(130, 26);
			this.recordStopTime.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Scale;
			this.recordStopTime.TabIndex = 25;
			this.recordStopTime.Text = "Stop time:";
			this.recordStopTime.TextTransparency = 0.5;
			this.recordStopTime.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// cancelButton
			// 
			this.cancelButton.BackColor = System.Drawing.Color.Transparent;
			this.cancelButton.CaptionAntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.AntiAliasGridFit;
			this.cancelButton.CaptionStretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.AspectFill;
			this.cancelButton.Checked = false;
			this.cancelButton.ClickSound = "";
			this.cancelButton.ControlID = "24";
			this.cancelButton.DoubleBuffer = false;
			this.cancelButton.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cancelButton.ForeColor = System.Drawing.Color.White;
			this.cancelButton.ForeColorChecked = System.Drawing.Color.White;
			this.cancelButton.ForeColorDisabled = System.Drawing.Color.White;
			this.cancelButton.ForeColorDisabledChecked = System.Drawing.Color.White;
			this.cancelButton.ForeColorDown = System.Drawing.Color.White;
			this.cancelButton.ForeColorDownChecked = System.Drawing.Color.White;
			this.cancelButton.ForeColorMouseOver = System.Drawing.Color.White;
			this.cancelButton.ForeColorMouseOverChecked = System.Drawing.Color.White;
			this.cancelButton.GotFocusSound = "";
			this.cancelButton.HotkeyUnderline = false;
			this.cancelButton.IgnoreArrowKeys = true;
			this.cancelButton.ImageChecked = null;
			this.cancelButton.ImageCheckedDisabled = null;
			this.cancelButton.ImageCheckedDown = null;
			this.cancelButton.ImageCheckedMouseOver = null;
			this.cancelButton.ImageDisabled = null;
			this.cancelButton.ImageDown = null;
			this.cancelButton.ImageMouseOver = null;
			this.cancelButton.ImageNormal = null;
			this.cancelButton.ImageStretch = true;
			this.cancelButton.Location = new System.Drawing.Point(280, 528);
			this.cancelButton.LostFocusSound = "";
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Selectable = true;
			this.cancelButton.Size = new System.Drawing.Size(100, 30);
			this.cancelButton.TabIndex = 5;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.Click += new System.EventHandler(this.OnClickCancelButton);
			// 
			// recordShowFormat
			// 
			this.recordShowFormat.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.AntiAliasGridFit;
			this.recordShowFormat.BackColor = System.Drawing.Color.Transparent;
			this.recordShowFormat.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.recordShowFormat.ControlID = "6";
			this.recordShowFormat.DoubleBuffer = true;
			this.recordShowFormat.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.recordShowFormat.ForeColor = System.Drawing.Color.White;
			this.recordShowFormat.HorizontalAlign = System.Drawing.StringAlignment.Far;
			this.recordShowFormat.Location = new System.Drawing.Point(144, 352);
			this.recordShowFormat.MaxVisibleLines = 1;
			this.recordShowFormat.Name = "recordShowFormat";
			this.recordShowFormat.Offset = new System.Drawing.Point(0, 0);
			this.recordShowFormat.Selectable = false;
			this.recordShowFormat.Size = new System.Drawing.Size(130, 26);
			this.recordShowFormat.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Scale;
			this.recordShowFormat.TabIndex = 27;
			this.recordShowFormat.Text = "Format:";
			this.recordShowFormat.TextTransparency = 0.5;
			this.recordShowFormat.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// recordShowDuration
			// 
			this.recordShowDuration.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.AntiAliasGridFit;
			this.recordShowDuration.BackColor = System.Drawing.Color.Transparent;
			this.recordShowDuration.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.recordShowDuration.ControlID = "4";
			this.recordShowDuration.DoubleBuffer = true;
			this.recordShowDuration.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.recordShowDuration.ForeColor = System.Drawing.Color.White;
			this.recordShowDuration.HorizontalAlign = System.Drawing.StringAlignment.Far;
			this.recordShowDuration.Location = new System.Drawing.Point(136, 200);
			this.recordShowDuration.MaxVisibleLines = 1;
			this.recordShowDuration.Name = "recordShowDuration";
			this.recordShowDuration.Offset = new System.Drawing.Point(0, 0);
			this.recordShowDuration.Selectable = false;
			this.recordShowDuration.Size = new System.Drawing.Size(130, 26);
			this.recordShowDuration.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Scale;
			this.recordShowDuration.TabIndex = 26;
			this.recordShowDuration.Text = "Duration:";
			this.recordShowDuration.TextTransparency = 0.5;
			this.recordShowDuration.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// recordShowChannel
			// 
			this.recordShowChannel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.AntiAliasGridFit;
			this.recordShowChannel.BackColor = System.Drawing.Color.Transparent;
			this.recordShowChannel.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.recordShowChannel.ControlID = "3";
			this.recordShowChannel.DoubleBuffer = true;
			this.recordShowChannel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.recordShowChannel.ForeColor = System.Drawing.Color.White;
			this.recordShowChannel.HorizontalAlign = System.Drawing.StringAlignment.Far;
			this.recordShowChannel.Location = new System.Drawing.Point(136, 136);
			this.recordShowChannel.MaxVisibleLines = 1;
			this.recordShowChannel.Name = "recordShowChannel";
			this.recordShowChannel.Offset = new System.Drawing.Point(0, 0);
			this.recordShowChannel.Selectable = false;
			this.recordShowChannel.Size = new System.Drawing.Size(130, 26);
			this.recordShowChannel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Scale;
			this.recordShowChannel.TabIndex = 24;
			this.recordShowChannel.Text = "Channel:";
			this.recordShowChannel.TextTransparency = 0.5;
			this.recordShowChannel.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// stopButton
			// 
			this.stopButton.BackColor = System.Drawing.Color.Transparent;
			this.stopButton.CaptionAntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.AntiAliasGridFit;
			this.stopButton.CaptionStretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Scale;
			this.stopButton.Checked = false;
			this.stopButton.ClickSound = "";
			this.stopButton.ControlID = "22";
			this.stopButton.DoubleBuffer = false;
			this.stopButton.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
			this.stopButton.ForeColor = System.Drawing.Color.White;
			this.stopButton.ForeColorChecked = System.Drawing.Color.White;
			this.stopButton.ForeColorDisabled = System.Drawing.Color.White;
			this.stopButton.ForeColorDisabledChecked = System.Drawing.Color.White;
			this.stopButton.ForeColorDown = System.Drawing.Color.White;
			this.stopButton.ForeColorDownChecked = System.Drawing.Color.White;
			this.stopButton.ForeColorMouseOver = System.Drawing.Color.White;
			this.stopButton.ForeColorMouseOverChecked = System.Drawing.Color.White;
			this.stopButton.GotFocusSound = "";
			this.stopButton.HotkeyUnderline = false;
			this.stopButton.IgnoreArrowKeys = true;
			this.stopButton.ImageChecked = null;
			this.stopButton.ImageCheckedDisabled = null;
			this.stopButton.ImageCheckedDown = null;
			this.stopButton.ImageCheckedMouseOver = null;
			this.stopButton.ImageDisabled = null;
			this.stopButton.ImageDown = null;
			this.stopButton.ImageMouseOver = null;
			this.stopButton.ImageNormal = null;
			this.stopButton.ImageStretch = true;
			this.stopButton.Location = new System.Drawing.Point(144, 528);
			this.stopButton.LostFocusSound = "";
			this.stopButton.Name = "stopButton";
			this.stopButton.Selectable = true;
			this.stopButton.Size = new System.Drawing.Size(100, 30);
			this.stopButton.TabIndex = 4;
			this.stopButton.Click += new System.EventHandler(this.OnClickStopButton);
			// 
			// channelText
			// 
			this.channelText.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.AntiAliasGridFit;
			this.channelText.BackColor = System.Drawing.Color.Transparent;
			this.channelText.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.channelText.ControlID = "13";
			this.channelText.DoubleBuffer = true;
			this.channelText.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
			this.channelText.ForeColor = System.Drawing.Color.White;
			this.channelText.HorizontalAlign = System.Drawing.StringAlignment.Center;
			this.channelText.Location = new System.Drawing.Point(328, 136);
			this.channelText.MaxVisibleLines = 1;
			this.channelText.Name = "channelText";
			this.channelText.Offset = new System.Drawing.Point(0, 0);
			this.channelText.Selectable = false;
			this.channelText.Size = new System.Drawing.Size(75, 23);
			this.channelText.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Scale;
			this.channelText.TabIndex = 35;
			this.channelText.TextTransparency = 0.5;
			this.channelText.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// formatText
			// 
			this.formatText.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.AntiAliasCleartype;
			this.formatText.BackColor = System.Drawing.Color.Transparent;
			this.formatText.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.formatText.ControlID = "17";
			this.formatText.DoubleBuffer = true;
			this.formatText.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
			this.formatText.ForeColor = System.Drawing.Color.White;
			this.formatText.HorizontalAlign = System.Drawing.StringAlignment.Center;
			this.formatText.Location = new System.Drawing.Point(328, 352);
			this.formatText.MaxVisibleLines = 1;
			this.formatText.Name = "formatText";
			this.formatText.Offset = new System.Drawing.Point(0, 0);
			this.formatText.Selectable = false;
			this.formatText.Size = new System.Drawing.Size(75, 23);
			this.formatText.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Scale;
			this.formatText.TabIndex = 36;
			this.formatText.TextTransparency = 0.5;
			this.formatText.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// colonStatic
			// 
			this.colonStatic.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.AntiAliasGridFit;
			this.colonStatic.BackColor = System.Drawing.Color.Transparent;
			this.colonStatic.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.colonStatic.ControlID = "10";
			this.colonStatic.DoubleBuffer = true;
			this.colonStatic.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold);
			this.colonStatic.ForeColor = System.Drawing.Color.White;
			this.colonStatic.HorizontalAlign = System.Drawing.StringAlignment.Center;
			this.colonStatic.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.colonStatic.Location = new System.Drawing.Point(339, 285);
			this.colonStatic.MaxVisibleLines = 1;
			this.colonStatic.Name = "colonStatic";
			this.colonStatic.Offset = new System.Drawing.Point(0, 0);
			this.colonStatic.Selectable = false;
			this.colonStatic.Size = new System.Drawing.Size(75, 23);
			this.colonStatic.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Scale;
			this.colonStatic.TabIndex = 37;
			this.colonStatic.Text = ":";
			this.colonStatic.TextTransparency = 0.5;
			this.colonStatic.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// InstantRecording10ftUI
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(792, 621);
			this.Name = "InstantRecording10ftUI";
			this.panel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

    }
}

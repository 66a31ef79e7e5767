/*
 * Shows the instant recording that is running and lets the user change how long it lasts, stop it,
 * or leave. Initialize reads the recording task from a RecordingController and copies its start
 * and duration into a ScheduleAdapter. The adapter then converts between the duration navigator
 * and the stop hour and minute navigators as either side is edited. The sentinel flag keeps those
 * updates from bouncing back, and stop-time edits are clamped to the task's initial duration.
 * Edits are detected by comparing the duration text with a snapshot, and CommitChanges writes the
 * duration back through the controller.
 */
using BraviVia.PMC.Base;
using LORRETOR.Controller;
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.Controller.Tv;
using LORRETOR.UI.Palettes;
using Elreno.Spezi.Controls;
using NavigateHandler = Elreno.Elrivia.Controls.NavigateHandler;
using BraviVia.QUASL;
using BraviVia.Translation;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace LORRETOR.UI.Forms
{
    public class InstantRecording10ftUI : BaseForm
    {
        /// <summary>
        /// Created in Initialize; its Task supplies the initial values, and every commit and stop
        /// goes through it.
        /// </summary>
        private RecordingController recordingController;

        /// <summary>
        /// Converts between duration and stop time: the handlers set Duration and read StopHour and
        /// StopMinute, or set a stop field and read Duration.
        /// </summary>
        LORRETOR.Controller.Tv.ScheduleAdapter adapter;
        /// <summary>
        /// Set while one handler updates the other navigators, so durationNavigator_Navigate
        /// returns early instead of recomputing the stop time.
        /// </summary>
        bool sentinel;

        GalrozaTextControl colonStatic;
        /// <summary>
        /// Upper bound for edits made through the stop-time navigators, taken from the task's
        /// duration when the form is initialized.
        /// </summary>
        TimeSpan maxDuration;

        private System.ComponentModel.IContainer components;

        public override void SelectDefaultControl(string aDefaultAction)
        {
            // The panel's controls must be registered as the work area before the first of them
            // can be selected.
            Navigator.AddWorkAreaControlCollection(panel);
            Navigator.SelectFirstWorkAreaControl();
        }

        public override void Initialize()
        {
            base.Initialize();

            recordingController = ControllerManager.GetInstance().CreateRecordingController();
            // When no instant recording is in progress this only logs and carries on; a failure
            // while reading the task below is caught and shown as an error dialog.
            if (!recordingController.InstantRecordingInProgress())
            {
                PTrace.DERR("No instant recording in progress.");
                Trace.WriteLine("No instant recording in progress.", "InstantRecording10ftUI");
            }

            try
            {
                adapter = new LORRETOR.Controller.Tv.ScheduleAdapter();

                adapter.Day = recordingController.Task.StartTime.Date;
                adapter.StartHour = recordingController.Task.StartTime.Hour;
                adapter.StartMinute = recordingController.Task.StartTime.Minute;
                adapter.Duration = maxDuration = recordingController.Task.Duration;

                // The duration list is rebuilt only for a non-zero duration, sized from its total
                // minutes (a 90-minute task passes 90); with zero, the navigator keeps its
                // existing list.
                if (recordingController.Task.Duration != new TimeSpan(0, 0, 0, 0, 0))
                {
                    CaptureDuration cd = new CaptureDuration();
                    string durationList = cd.SetupCapSize((int)recordingController.Task.Duration.TotalMinutes, false);
                    durationNavigator.RefillList(durationList);
                }

                // Each handler is attached only after its navigator has its initial value, so
                // setting those values here cannot reach the handlers.
                durationNavigator.SetDurationInMinutes(adapter.DurationInMinutes);
                durationNavigator.Navigate += new NavigateHandler(durationNavigator_Navigate);

                stopHourNavigator.SelectedIndex = adapter.StopHour;
                stopHourNavigator.Navigate += new NavigateHandler(stopHourNavigator_Navigate);

                // Two-digit text, so 5 shows as "05"; stopMinuteNavigator_Navigate parses this
                // text back into a number.
                stopMinuteNavigator.Text = adapter.StopMinute.ToString("00");
                stopMinuteNavigator.Navigate += new NavigateHandler(stopMinuteNavigator_Navigate);

                channelText.Text = recordingController.CurrentRecordingChannelName;
                formatText.Text = recordingController.CurrentRecordingFormatName;

                // Taken after the duration navigator holds its initial text, so IsChanged stays
                // false until the user edits something.
                MakeSnapshot();
            }
            catch (Exception e)
            {
                // The form stays open with whatever fields were filled in before the exception.
                PTrace.D2("Error getting instant recording task: " + e.Message);
                String msg = LanguageManager.GetInstance().GetString("ERR_READING_INSTANT_RECORDING");
                SkinedMessageBox.ShowOkDialog(GetPanel(), msg, MessageBoxIconType.Error);
            }
        }

        public override void Uninitialize()
        {
            // Removing a new delegate instance works because delegate removal matches on target
            // and method.
            durationNavigator.Navigate -= new NavigateHandler(durationNavigator_Navigate);
            stopHourNavigator.Navigate -= new NavigateHandler(stopHourNavigator_Navigate);
            stopMinuteNavigator.Navigate -= new NavigateHandler(stopMinuteNavigator_Navigate);
            base.Uninitialize();
        }

        private bool ignoreCanClose;
        /// <summary>
        /// Stop and Cancel set ignoreCanClose to skip the prompt, and an unchanged form closes at
        /// once.
        /// </summary>
        public override bool CanClose()
        {
            if (ignoreCanClose)
                return true;
    
            if (!IsChanged)
                return true;

            string question = LanguageManager.GetInstance().GetString("MSG_SAVE_SETTINGS");
            MessageBoxResult ret = SkinedMessageBox.ShowYesNoCancelDialog(GetPanel(), question);

            // Yes saves and closes only if the commit succeeds; No discards the edits; Cancel
            // keeps the form open.
            if (ret == MessageBoxResult.FirstButton)
            {
                return CommitChanges();
            }
            else if (ret == MessageBoxResult.SecondButton)
            {
                // Lose changes.
                return true;
            }
            else if (ret == MessageBoxResult.ThirdButton)
            {
                return false;
            }
            else
            {
                // Any other dialog result closes the form without saving.
                return true;
            }
        }

        protected override FormMode GetMode()
        {
            return FormMode.TenFt;
        }

        protected override BaseFormTopology CreateTopology()
        {
            EpgPip10ftFormTopology t = new EpgPip10ftFormTopology(this);

            t.IsProgressBarVisible = false;

            return t;
        }

        private NumericInput numericInput;
        protected override void HandleKeyDown(object sender, KeyEventArgs e)
        {
            Trace.WriteLine("Key received");
            // While a navigator's numeric input timer is running, that input sees the key first;
            // the key still goes on to the base handler afterwards.
            if (numericInput != null && numericInput.TimerEnable)
            {
                Trace.WriteLine("handling by numeric input");
                numericInput.HandleKeys(e);
            }

            base.HandleKeyDown(sender, e);
        }

        private void durationNavigator_Navigate(object sender, object currentObject)
        {
            // Guards against re-entry when a stop-time handler assigns durationNavigator.Duration.
            if (sentinel)
                return;

            sentinel = true;

            // The adapter recomputes the stop time from the new duration. The hour is used
            // directly as the hour navigator's index.
            adapter.Duration = durationNavigator.Duration;
            stopHourNavigator.SelectedIndex = adapter.StopHour;
            stopMinuteNavigator.Text = adapter.StopMinute.ToString("00");

            sentinel = false;
        }

        /// <summary>
        /// The designer components are disposed only on an explicit dispose, not during
        /// finalization.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            //Clean up any components being used.
            if (disposing && null != components)
                components.Dispose();

            base.Dispose(disposing);
        }

		#region Generated
		// Required designer method - do not modify this code using Visual Studio code editor.
		private void InitializeComponent() {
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
			this.okButton.CaptionAntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
			this.okButton.CaptionStretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.okButton.Checked = false;
			this.okButton.ClickSound = "";
			this.okButton.ControlID = "23";
			this.okButton.DoubleBuffer = false;
			this.okButton.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// recordStopTime
			// 
			this.recordStopTime.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
			this.recordStopTime.BackColor = System.Drawing.Color.Transparent;
			this.recordStopTime.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.recordStopTime.ControlID = "5";
			this.recordStopTime.DoubleBuffer = true;
			this.recordStopTime.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.recordStopTime.ForeColor = System.Drawing.Color.White;
			this.recordStopTime.HorizontalAlign = System.Drawing.StringAlignment.Far;
			this.recordStopTime.Location = new System.Drawing.Point(136, 272);
			this.recordStopTime.MaxVisibleLines = 1;
			this.recordStopTime.Name = "recordStopTime";
			this.recordStopTime.Offset = new System.Drawing.Point(0, 0);
			this.recordStopTime.Selectable = false;
			this.recordStopTime.Size = new System.Drawing.Size(130, 26);
			this.recordStopTime.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.recordStopTime.TabIndex = 25;
			this.recordStopTime.Text = "Stop time:";
			this.recordStopTime.TextTransparency = 0.5;
			this.recordStopTime.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// cancelButton
			// 
			this.cancelButton.BackColor = System.Drawing.Color.Transparent;
			this.cancelButton.CaptionAntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
			this.cancelButton.CaptionStretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.cancelButton.Checked = false;
			this.cancelButton.ClickSound = "";
			this.cancelButton.ControlID = "24";
			this.cancelButton.DoubleBuffer = false;
			this.cancelButton.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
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
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// recordShowFormat
			// 
			this.recordShowFormat.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
			this.recordShowFormat.BackColor = System.Drawing.Color.Transparent;
			this.recordShowFormat.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.recordShowFormat.ControlID = "6";
			this.recordShowFormat.DoubleBuffer = true;
			this.recordShowFormat.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.recordShowFormat.ForeColor = System.Drawing.Color.White;
			this.recordShowFormat.HorizontalAlign = System.Drawing.StringAlignment.Far;
			this.recordShowFormat.Location = new System.Drawing.Point(144, 352);
			this.recordShowFormat.MaxVisibleLines = 1;
			this.recordShowFormat.Name = "recordShowFormat";
			this.recordShowFormat.Offset = new System.Drawing.Point(0, 0);
			this.recordShowFormat.Selectable = false;
			this.recordShowFormat.Size = new System.Drawing.Size(130, 26);
			this.recordShowFormat.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.recordShowFormat.TabIndex = 27;
			this.recordShowFormat.Text = "Format:";
			this.recordShowFormat.TextTransparency = 0.5;
			this.recordShowFormat.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// recordShowDuration
			// 
			this.recordShowDuration.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
			this.recordShowDuration.BackColor = System.Drawing.Color.Transparent;
			this.recordShowDuration.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.recordShowDuration.ControlID = "4";
			this.recordShowDuration.DoubleBuffer = true;
			this.recordShowDuration.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.recordShowDuration.ForeColor = System.Drawing.Color.White;
			this.recordShowDuration.HorizontalAlign = System.Drawing.StringAlignment.Far;
			this.recordShowDuration.Location = new System.Drawing.Point(136, 200);
			this.recordShowDuration.MaxVisibleLines = 1;
			this.recordShowDuration.Name = "recordShowDuration";
			this.recordShowDuration.Offset = new System.Drawing.Point(0, 0);
			this.recordShowDuration.Selectable = false;
			this.recordShowDuration.Size = new System.Drawing.Size(130, 26);
			this.recordShowDuration.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.recordShowDuration.TabIndex = 26;
			this.recordShowDuration.Text = "Duration:";
			this.recordShowDuration.TextTransparency = 0.5;
			this.recordShowDuration.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// recordShowChannel
			// 
			this.recordShowChannel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
			this.recordShowChannel.BackColor = System.Drawing.Color.Transparent;
			this.recordShowChannel.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.recordShowChannel.ControlID = "3";
			this.recordShowChannel.DoubleBuffer = true;
			this.recordShowChannel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.recordShowChannel.ForeColor = System.Drawing.Color.White;
			this.recordShowChannel.HorizontalAlign = System.Drawing.StringAlignment.Far;
			this.recordShowChannel.Location = new System.Drawing.Point(136, 136);
			this.recordShowChannel.MaxVisibleLines = 1;
			this.recordShowChannel.Name = "recordShowChannel";
			this.recordShowChannel.Offset = new System.Drawing.Point(0, 0);
			this.recordShowChannel.Selectable = false;
			this.recordShowChannel.Size = new System.Drawing.Size(130, 26);
			this.recordShowChannel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.recordShowChannel.TabIndex = 24;
			this.recordShowChannel.Text = "Channel:";
			this.recordShowChannel.TextTransparency = 0.5;
			this.recordShowChannel.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// stopButton
			// 
			this.stopButton.BackColor = System.Drawing.Color.Transparent;
			this.stopButton.CaptionAntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
			this.stopButton.CaptionStretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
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
			this.stopButton.Click += new System.EventHandler(this.stopButton_Click);
			// 
			// channelText
			// 
			this.channelText.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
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
			this.channelText.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.channelText.TabIndex = 35;
			this.channelText.TextTransparency = 0.5;
			this.channelText.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// formatText
			// 
			this.formatText.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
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
			this.formatText.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.formatText.TabIndex = 36;
			this.formatText.TextTransparency = 0.5;
			this.formatText.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// colonStatic
			// 
			this.colonStatic.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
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
			this.colonStatic.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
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

		/// <summary>
		/// The recording is stopped before leaving; ignoreCanClose makes Back skip the save prompt,
		/// so any duration edit is dropped.
		/// </summary>
		void stopButton_Click(object sender, EventArgs e)
		{
			recordingController.StopRecording();
			ignoreCanClose = true;
			Back();
		}

		/// <summary>
		/// Leaves without the save prompt, discarding any edits.
		/// </summary>
		void cancelButton_Click(object sender, EventArgs e)
		{
			ignoreCanClose = true;
			Back();
		}

		void okButton_Click(object sender, EventArgs e)
		{
			// The form goes back only when the commit succeeds; on failure CommitChanges has
			// already shown the error and the form stays open.
			if (CommitChanges())
				Back();
		}

		DurationNavigator durationNavigator;
		HourNavigator stopHourNavigator;
		MinuteNavigator stopMinuteNavigator;
		GalrozaTextControl channelText;
		GalrozaRadioButton okButton;
		GalrozaTextControl recordStopTime;
		GalrozaRadioButton cancelButton;
		GalrozaTextControl recordShowFormat;
		GalrozaTextControl recordShowDuration;
		GalrozaTextControl recordShowChannel;
		GalrozaRadioButton stopButton;
		GalrozaTextControl formatText;

		/// <summary>
		/// Creates the duration, stop hour and stop minute navigators and adds them to the panel.
		/// All three report numeric-input start and stop to the same two handlers.
		/// </summary>
		private void InitializeNavigators()
		{
			this.durationNavigator = new DurationNavigator();
			this.durationNavigator.BackColor = System.Drawing.Color.Transparent;
			this.durationNavigator.CircularNavigation = true;
			this.durationNavigator.ControlID = "14";
			this.durationNavigator.DoubleBuffer = true;
			this.durationNavigator.Font = new System.Drawing.Font("Verdana", 18F, System.Drawing.FontStyle.Bold);
			this.durationNavigator.ForeColor = System.Drawing.Color.White;
			this.durationNavigator.IgnoreArrowKeys = true;
			this.durationNavigator.Location = new System.Drawing.Point(304, 200);
			this.durationNavigator.Name = "durationNavigator";
			this.durationNavigator.Navigable = false;
			this.durationNavigator.NextKeys = new Keys[] {
				Keys.Down,
				Keys.Right};
			this.durationNavigator.PrevKeys = new Keys[] {
				Keys.Up,
				Keys.Left};
			this.durationNavigator.SelectedIndex = -1;
			this.durationNavigator.TabIndex = 1;
			this.panel.Controls.Add(this.durationNavigator);
			this.durationNavigator.NumericInputStarted += new NumericInputEvent(this.NavigatorNumericInputStarted);
			this.durationNavigator.NumericInputStopped += new NumericInputEvent(this.NavigatorNumericInputStopped);
			this.stopHourNavigator = new HourNavigator();
			this.stopHourNavigator.BackColor = System.Drawing.Color.Transparent;
			this.stopHourNavigator.CircularNavigation = true;
			this.stopHourNavigator.ControlID = "15";
			this.stopHourNavigator.DoubleBuffer = true;
			this.stopHourNavigator.Font = new System.Drawing.Font("Verdana", 18F, System.Drawing.FontStyle.Bold);
			this.stopHourNavigator.ForeColor = System.Drawing.Color.White;
			this.stopHourNavigator.IgnoreArrowKeys = true;
			this.stopHourNavigator.Location = new System.Drawing.Point(272, 272);
			this.stopHourNavigator.Name = "stopHourNavigator";
			this.stopHourNavigator.Navigable = false;
			this.stopHourNavigator.NextKeys = new Keys[] {
				Keys.Down,
				Keys.Right};
			this.stopHourNavigator.PrevKeys = new Keys[] {
				Keys.Up,
				Keys.Left};
			this.stopHourNavigator.SelectedIndex = -1;
			this.stopHourNavigator.Size = new System.Drawing.Size(96, 40);
			this.stopHourNavigator.TabIndex = 2;
			this.panel.Controls.Add(this.stopHourNavigator);
			this.stopHourNavigator.NumericInputStarted += new NumericInputEvent(this.NavigatorNumericInputStarted);
			this.stopHourNavigator.NumericInputStopped += new NumericInputEvent(this.NavigatorNumericInputStopped);
			this.stopMinuteNavigator = new MinuteNavigator();
			this.stopMinuteNavigator.BackColor = System.Drawing.Color.Transparent;
			this.stopMinuteNavigator.CircularNavigation = true;
			this.stopMinuteNavigator.ControlID = "16";
			this.stopMinuteNavigator.DoubleBuffer = true;
			this.stopMinuteNavigator.Font = new System.Drawing.Font("Verdana", 18F, System.Drawing.FontStyle.Bold);
			this.stopMinuteNavigator.ForeColor = System.Drawing.Color.White;
			this.stopMinuteNavigator.IgnoreArrowKeys = true;
			this.stopMinuteNavigator.Location = new System.Drawing.Point(408, 272);
			this.stopMinuteNavigator.Name = "stopMinuteNavigator";
			this.stopMinuteNavigator.Navigable = false;
			this.stopMinuteNavigator.NextKeys = new Keys[] {
				Keys.Down,
				Keys.Right};
			this.stopMinuteNavigator.PrevKeys = new Keys[] {
				Keys.Up,
				Keys.Left};
			this.stopMinuteNavigator.SelectedIndex = -1;
			this.stopMinuteNavigator.Size = new System.Drawing.Size(104, 40);
			this.stopMinuteNavigator.TabIndex = 3;
			this.stopMinuteNavigator.NumericInputStarted += new NumericInputEvent(this.NavigatorNumericInputStarted);
			this.stopMinuteNavigator.NumericInputStopped += new NumericInputEvent(this.NavigatorNumericInputStopped);
			this.panel.Controls.Add(this.stopMinuteNavigator);
		}

		/// <summary>
		/// Stores the navigator's active numeric input so HandleKeyDown can route keys to it while
		/// its timer runs.
		/// </summary>
		private void NavigatorNumericInputStarted(NumericInput aNumericInput)
		{
			numericInput = aNumericInput;
		}

		/// <summary>
		/// Keeps the same object rather than clearing it; HandleKeyDown relies on TimerEnable to
		/// tell whether input is still active.
		/// </summary>
		private void NavigatorNumericInputStopped(NumericInput aNumericInput)
		{
			numericInput = aNumericInput;
		}

		void stopHourNavigator_Navigate(object sender, object currentObject)
		{
			// A new stop hour makes the adapter yield a new duration. That duration is pushed to
			// the duration navigator with the sentinel set, so its handler does not feed it back.
			adapter.StopHour = stopHourNavigator.SelectedIndex;

			sentinel = true;
			durationNavigator.Duration = adapter.Duration;

			// Clamp: with maxDuration at 120 minutes, an edit giving 150 minutes resets the
			// duration to 120 and re-reads the stop fields from the adapter.
			if (maxDuration < durationNavigator.Duration)
			{
				durationNavigator.Duration = adapter.Duration = maxDuration;
				stopHourNavigator.SelectedIndex = adapter.StopHour;
				stopMinuteNavigator.Text = adapter.StopMinute.ToString("00");
			}
			sentinel = false;
		}

		void stopMinuteNavigator_Navigate(object sender, object currentObject)
		{
			// The minute text, such as "05", is parsed back to 5 before the adapter recomputes the
			// duration.
			adapter.StopMinute = System.Convert.ToInt32(stopMinuteNavigator.Text);

			sentinel = true;
			durationNavigator.Duration = adapter.Duration;

			// Same clamp as for the stop hour: the duration cannot exceed maxDuration, and the
			// stop fields are then re-read to match.
			if (maxDuration < durationNavigator.Duration)
			{
				durationNavigator.Duration = adapter.Duration = maxDuration;
				stopHourNavigator.SelectedIndex = adapter.StopHour;
				stopMinuteNavigator.Text = adapter.StopMinute.ToString("00");
			}
			sentinel = false;
		}

		/// <summary>
		/// Only the duration text is recorded. Stop-time edits also change
		/// durationNavigator.Duration, so they show up in this text too.
		/// </summary>
		string originalDurationText;

		void MakeSnapshot()
		{
			originalDurationText = durationNavigator.Text;
		}

		bool IsChanged
		{
			get 
			{ 
				// Plain text comparison, so a duration changed and then changed back reads as
				// unchanged.
				return originalDurationText != durationNavigator.Text;
			}
		}

		/// <summary>
		/// Sends the duration to the controller and applies it to the running recording. On success
		/// the snapshot is refreshed, so CanClose no longer prompts. On an exception it logs, shows
		/// an error and returns false, and callers keep the form open.
		/// </summary>
		bool CommitChanges()
		{
			try
			{
				recordingController.CurrentRecordingDuration = durationNavigator.Duration;
				recordingController.UpdateCurrentRecording();
				MakeSnapshot();
				return true;
			}
			catch (Exception e)
			{
				PTrace.D2("Error updating instant recording task: " + e.Message);
				String msg = LanguageManager.GetInstance().GetString("ERR_FAILED_TO_UPDATE_INSTANT_RECORDING");
				SkinedMessageBox.ShowOkDialog(GetPanel(), msg, MessageBoxIconType.Error);
			}

			return false;
		}
	}
}

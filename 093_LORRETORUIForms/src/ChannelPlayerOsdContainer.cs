/*
 * Creates the OSD controls in InitializeComponent, each with a Name and a ControlID, and registers
 * them with the OsdContainer base. Each item has an Update method that writes text or a value into
 * its control. Volume, numeric input and timeshift are registered with AddControl, and numeric
 * input is also passed to AddHiddenControl. The twelve channel-detail controls get
 * CHANNEL_INFO_GROUP and are registered both with AddControl and as info controls. Some updates
 * also call ShowControl so the item appears at once. Mute and recording use ShowControl with false
 * and are hidden again when their flag clears.
 */
using System;
using System.Drawing;
using Elreno.Spezi.Controls;

namespace LORRETOR.UI.Forms
{
	/// <summary>
	/// On-screen display of the channel players (TV, radio): channel name and number, aspect
	/// ratio, audio mode, current and next show, clock, numeric input, recording, volume, mute
	/// and the timeshift bar. The channel details form the CHANNEL_INFO_GROUP, which the
	/// players invalidate and repaint as one.
	/// </summary>
	public class ChannelPlayerOsdContainer : OsdContainer
	{
		public const string CHANNEL_INFO_GROUP = "ChannelInfo";

		private GalrozaSlider volumeControl;
		private GalrozaTextControl muteControl;
		private GalrozaTextControl recordingControl;
		private GalrozaTextControl numericInputControl;
		private GalrozaTimeShift timeshiftControl;
		private GalrozaTextControl channelNameControl;
		private GalrozaTextControl channelNumberControl;
		private GalrozaTextControl aspectRatioControl;
		private GalrozaTextControl audioModeControl;
		private GalrozaTextControl datetimeControl;
		private GalrozaTextControl currentShowHourControl;
		private GalrozaTextControl currentShowTitleControl;
		private GalrozaTextControl currentShowDescriptionControl;
		private GalrozaProgressBar currentShowProgressControl;
		private GalrozaTextControl nextShowHourControl;
		private GalrozaTextControl nextShowTitleControl;
		private GalrozaTextControl nextShowDescriptionControl;

		public ChannelPlayerOsdContainer()
		{
			InitializeComponent();
			InitializeControls();

			// Registration needs the controls that InitializeComponent has already created, so it
			// comes after it.
			AddControl(volumeControl);
			AddControl(numericInputControl);
			AddControl(timeshiftControl);
			AddHiddenControl(numericInputControl);

			foreach (GalrozaControlBase control in new GalrozaControlBase[] { channelNameControl, channelNumberControl,
				aspectRatioControl, audioModeControl, datetimeControl, currentShowHourControl, currentShowTitleControl,
				currentShowDescriptionControl, currentShowProgressControl, nextShowHourControl, nextShowTitleControl,
				nextShowDescriptionControl })
			{
				// Every detail control in this array is added and registered as an info control
				// with the same group. A new channel-detail control joins the group by being added
				// to the array.
				control.OsdGroup = CHANNEL_INFO_GROUP;
				AddControl(control);
				AddInfoControl(control);
			}
		}

		public void UpdateChannelName(string aName)
		{
			channelNameControl.Text = aName;
			ShowControl(channelNameControl);
		}

		public void UpdateChannelNumber(string aNumber)
		{
			channelNumberControl.Text = aNumber;
			ShowControl(channelNumberControl);
		}

		public void UpdateAspectRatio(string aRatio)
		{
			// Unlike the name and number updates, aspect ratio and audio mode only change the text
			// and do not show the control.
			aspectRatioControl.Text = aRatio;
		}

		public void UpdateAudioMode(string anAudioMode)
		{
			audioModeControl.Text = anAudioMode;
		}

		public void UpdateDateTime()
		{
			datetimeControl.Text = DateTimeFormatter.GetFormatedCurrentDate();
		}

		public void UpdateCurrentShowHour(string anHour)
		{
			currentShowHourControl.Text = anHour;
		}

		public void UpdateCurrentShowTitle(string aTitle)
		{
			currentShowTitleControl.Text = aTitle;
		}

		public void UpdateCurrentShowDescription(string aDescription)
		{
			currentShowDescriptionControl.Text = aDescription;
		}

		/// <summary>
		/// Progress of the current show in percent (0..100).
		/// </summary>
		public void UpdateCurrentShowProgress(int aProgress)
		{
			// The value is clamped to the bar's Min and Max, which are 0 and 100 here: for
			// example, 130 becomes 100 and -5 becomes 0.
			currentShowProgressControl.Value = Math.Max(currentShowProgressControl.Min, Math.Min(currentShowProgressControl.Max, aProgress));
		}

		public void UpdateNextShowHour(string anHour)
		{
			nextShowHourControl.Text = anHour;
		}

		public void UpdateNextShowTitle(string aTitle)
		{
			nextShowTitleControl.Text = aTitle;
		}

		public void UpdateNextShowDescription(string aDescription)
		{
			nextShowDescriptionControl.Text = aDescription;
		}

		/// <summary>
		/// Shows the digits typed so far (or "A/V" for the external input).
		/// </summary>
		public void UpdateNumericInput(string anInput)
		{
			numericInputControl.Text = anInput;
			ShowControl(numericInputControl);
		}

		public void UpdateRecording(bool isRecording)
		{
			if (isRecording)
			{
				// Unlike the one-argument calls used elsewhere, this uses the two-argument
				// ShowControl with false. The control is hidden once isRecording is false.
				ShowControl(recordingControl, false);
			}
			else
			{
				HideControl(recordingControl);
			}
		}

		public void UpdateVolume(int aVolumeLevel)
		{
			// The slider's range is 0 to 100, set in InitializeComponent.
			volumeControl.Value = aVolumeLevel;
			ShowControl(volumeControl);
		}

		public void UpdateMute(bool isMuted)
		{
			if (isMuted)
			{
				ShowControl(muteControl, false);
			}
			else
			{
				HideControl(muteControl);
			}
		}

		/// <summary>
		/// Sets the start, the maximum and the current position only. The bar appears through
		/// DisplayTimeshift.
		/// </summary>
		public void UpdateTimeshift(DateTime aStartTime, TimeSpan aMaxDuration, TimeSpan aCurrentPosition)
		{
			timeshiftControl.StartTime = aStartTime;
			timeshiftControl.MaxDuration = aMaxDuration;
			timeshiftControl.CurrentDuration = aCurrentPosition;
		}

		public void UpdateTimeshift(DateTime aStartTime, TimeSpan aMaxDuration, TimeSpan aSeekIntervalLength, TimeSpan aCurrentPosition)
		{
			// The seek length is set first, and the three-argument overload then fills in the
			// rest.
			timeshiftControl.SeekIntervalLength = aSeekIntervalLength;
			UpdateTimeshift(aStartTime, aMaxDuration, aCurrentPosition);
		}

		public void DisplayTimeshift()
		{
			ShowControl(timeshiftControl);
		}

		public void HideTimeshift()
		{
			HideControl(timeshiftControl);
		}

		/// <summary>
		/// Every text control is transparent, shows one line fitted to its height, and is already
		/// in Controls on return.
		/// </summary>
		private GalrozaTextControl CreateTextControl(string aName, string aControlID)
		{
			GalrozaTextControl control = new GalrozaTextControl();
			control.Name = aName;
			control.ControlID = aControlID;
			control.BackColor = Color.Transparent;
			control.StretchMode = GalrozaTextStretchModes.FitHeightToRect;
			control.MaxVisibleLines = 1;
			this.Controls.Add(control);
			return control;
		}

		/// <summary>
		/// Layout stays suspended while all the controls are created and added, and resumes at the
		/// end without forcing a layout pass.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();

			this.volumeControl = new GalrozaSlider();
			this.volumeControl.Name = "volumeControl";
			this.volumeControl.ControlID = "200";
			this.volumeControl.Enabled = false;
			this.volumeControl.Min = 0;
			this.volumeControl.Max = 100;
			this.Controls.Add(this.volumeControl);

			this.timeshiftControl = new GalrozaTimeShift();
			this.timeshiftControl.Name = "timeshiftControl";
			this.timeshiftControl.ControlID = "204";
			this.Controls.Add(this.timeshiftControl);

			this.currentShowProgressControl = new GalrozaProgressBar();
			this.currentShowProgressControl.Name = "currentShowProgressControl";
			this.currentShowProgressControl.ControlID = "213";
			this.currentShowProgressControl.Min = 0;
			this.currentShowProgressControl.Max = 100;
			this.Controls.Add(this.currentShowProgressControl);

			this.muteControl = CreateTextControl("muteControl", "201");
			this.recordingControl = CreateTextControl("recordingControl", "202");
			this.numericInputControl = CreateTextControl("numericInputControl", "203");
			this.channelNameControl = CreateTextControl("channelNameControl", "205");
			this.channelNumberControl = CreateTextControl("channelNumberControl", "206");
			this.aspectRatioControl = CreateTextControl("aspectRatioControl", "207");
			this.audioModeControl = CreateTextControl("audioModeControl", "208");
			this.currentShowHourControl = CreateTextControl("currentShowHourControl", "209");
			this.currentShowTitleControl = CreateTextControl("currentShowTitleControl", "210");
			this.currentShowDescriptionControl = CreateTextControl("currentShowDescriptionControl", "211");
			this.datetimeControl = CreateTextControl("datetimeControl", "215");
			this.nextShowHourControl = CreateTextControl("nextShowHourControl", "216");
			this.nextShowTitleControl = CreateTextControl("nextShowTitleControl", "217");
			this.nextShowDescriptionControl = CreateTextControl("nextShowDescriptionControl", "218");

			this.Name = "ChannelPlayerOsdContainer";
			this.Transparency = 0D;
			this.ResumeLayout(false);
		}
	}
}

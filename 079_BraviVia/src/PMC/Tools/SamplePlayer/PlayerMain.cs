/*
 * Drives the shared player process from a small tool window. Action buttons take their models from
 * PlayerProcess.Instance, a position track bar seeks and is refreshed by a one-second timer, an
 * audio group sets volume and mute, and a combo box picks the active channel list. PlayerPrepared
 * and CurrentObjectChanged both run the same setup, which enables the audio controls only when
 * audio is available and shows the position bar only for media with a positive duration or the
 * Seekable capability. The _bSeeking flag is shared by the timer and the track bar handler, so a
 * bar value set by code is not sent back as a seek. Channel lists are loaded at construction and
 * reloaded on the UI thread whenever the persistence watcher reports a created, changed or deleted
 * list.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BraviVia.OOF;
using BraviVia.QUASL;
using BraviVia.PMC.Base.Player;
using BraviVia.LORRETOR.Base.Player;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Tools.SamplePlayer.EPGBrowser;
using Channels = BraviVia.LORRETOR.Tools.SamplePlayer.Channels;

namespace BraviVia.PMC.Tools.SamplePlayer
{
	public class PlayerMain : CustomizableToolbox
	{
    private BraviVia.PMC.Tools.SamplePlayer.Controls.ActionButton buttonBackward;
    private BraviVia.PMC.Tools.SamplePlayer.Controls.ActionButton buttonForward;
    private BraviVia.PMC.Tools.SamplePlayer.Controls.ActionButton buttonStop;
    private BraviVia.PMC.Tools.SamplePlayer.Controls.ActionButton buttonPause;
    private BraviVia.PMC.Tools.SamplePlayer.Controls.ActionButton buttonRecord;
    private BraviVia.PMC.Tools.SamplePlayer.Controls.ActionButton buttonStopRecord;
    private BraviVia.PMC.Tools.SamplePlayer.Controls.ActionButton buttonPlay;
    private BraviVia.PMC.Tools.SamplePlayer.Controls.ActionButton buttonNextPlayer;
    private BraviVia.PMC.Tools.SamplePlayer.Controls.ActionButton buttonClosePlayer;
    private BraviVia.PMC.Tools.SamplePlayer.Controls.ActionButton buttonSnapshot;
    private System.Windows.Forms.TrackBar trackBarPosition;
    private System.Windows.Forms.TrackBar trackBarAudioVolume;
    private System.Windows.Forms.Button buttonAudioMute;
    private System.Windows.Forms.GroupBox groupBoxAudio;
    private System.Windows.Forms.GroupBox groupBoxPlayer;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label labelPosition;
    private System.Windows.Forms.ComboBox comboBoxChannelListSelect;
    private System.Windows.Forms.ImageList imageListMuteIcons;
	private System.Windows.Forms.TextBox textBoxVolume;
    private System.ComponentModel.IContainer components;

		/// <summary>
		/// True while code sets the position bar or a seek is running, so
		/// trackBarPosition_ValueChanged ignores those value changes instead of seeking to the
		/// position it just read.
		/// </summary>
		bool _bSeeking = false;
		/// <summary>
		/// Created on the first prepared media that has a duration or is seekable, and set back to
		/// null when later media has neither; null means no position polling.
		/// </summary>
		System.Windows.Forms.Timer trackBarPositionTimer = null;


		public PlayerMain()
		{
			InitializeComponent();

			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;

			// The position controls stay hidden until Instance_PlayerPrepared finds media that has
			// a duration or can seek.
			labelPosition.Visible = false;
			trackBarPosition.Visible = false;

			// Volume stays disabled until a prepared player reports audio; a range of 0 to 100
			// with a tick every 10 gives eleven ticks.
			trackBarAudioVolume.Enabled = false;
			trackBarAudioVolume.SetRange( 0, 100 );
			trackBarAudioVolume.TickFrequency = 10;
			buttonAudioMute.Enabled = false;

      // Most buttons look up their command by name on the player process; the two record buttons
      // get their own action objects instead.
      buttonBackward.Model = PlayerProcess.Instance.GetAction("Backward");
      buttonForward.Model = PlayerProcess.Instance.GetAction("Forward");
      buttonPlay.Model = PlayerProcess.Instance.GetAction("Start");
      buttonStop.Model = PlayerProcess.Instance.GetAction("Stop");
      buttonPause.Model = PlayerProcess.Instance.GetAction("Pause");
      buttonRecord.Model = new BraviVia.PMC.Plugins.Record.RecordActionNow();
      buttonStopRecord.Model = new BraviVia.PMC.Plugins.Record.RecordActionStopAllRunning();
      buttonNextPlayer.Model = PlayerProcess.Instance.GetAction("ActivateNextPlayer");
      buttonClosePlayer.Model = PlayerProcess.Instance.GetAction("CloseCurrentPlayer");
      buttonSnapshot.Model = PlayerProcess.Instance.GetAction("Snapshot");

      // Centers the window horizontally on the primary screen and puts its bottom at the working
      // area height; for example, a screen width of 1920 and a Width of 522 give X = 699.
      this.Location = new System.Drawing.Point( (Screen.PrimaryScreen.Bounds.Width - Width) / 2, Screen.PrimaryScreen.WorkingArea.Height - Height);
			
			Layout += new LayoutEventHandler( PlayerMain_Layout );
			PlayerProcess.Instance.PlayerPrepared += new System.EventHandler(Instance_PlayerPrepared);
			PlayerProcess.Instance.CurrentObjectChanged += new EventHandler(Instance_CurrentObjectChanged);
            // Besides filling the combo box, this also subscribes to the channel list persistence
            // watcher.
            InitializeChannelLists();
		}

		
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PlayerMain));
            this.buttonBackward = new BraviVia.PMC.Tools.SamplePlayer.Controls.ActionButton();
            this.buttonForward = new BraviVia.PMC.Tools.SamplePlayer.Controls.ActionButton();
            this.buttonStop = new BraviVia.PMC.Tools.SamplePlayer.Controls.ActionButton();
            this.buttonPause = new BraviVia.PMC.Tools.SamplePlayer.Controls.ActionButton();
            this.buttonRecord = new BraviVia.PMC.Tools.SamplePlayer.Controls.ActionButton();
            this.buttonStopRecord = new BraviVia.PMC.Tools.SamplePlayer.Controls.ActionButton();
            this.buttonPlay = new BraviVia.PMC.Tools.SamplePlayer.Controls.ActionButton();
            this.buttonSnapshot = new BraviVia.PMC.Tools.SamplePlayer.Controls.ActionButton();
            this.trackBarPosition = new System.Windows.Forms.TrackBar();
            this.buttonNextPlayer = new BraviVia.PMC.Tools.SamplePlayer.Controls.ActionButton();
            this.buttonClosePlayer = new BraviVia.PMC.Tools.SamplePlayer.Controls.ActionButton();
            this.trackBarAudioVolume = new System.Windows.Forms.TrackBar();
            this.buttonAudioMute = new BraviVia.PMC.Tools.SamplePlayer.Controls.ActionButton();
            this.imageListMuteIcons = new System.Windows.Forms.ImageList(this.components);
            this.groupBoxAudio = new System.Windows.Forms.GroupBox();
            this.textBoxVolume = new System.Windows.Forms.TextBox();
            this.groupBoxPlayer = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.labelPosition = new System.Windows.Forms.Label();
            this.comboBoxChannelListSelect = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarPosition)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarAudioVolume)).BeginInit();
            this.groupBoxAudio.SuspendLayout();
            this.groupBoxPlayer.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonBackward
            // 
            this.buttonBackward.Image = ((System.Drawing.Image)(resources.GetObject("buttonBackward.Image")));
            this.buttonBackward.Location = new System.Drawing.Point(24, 24);
            this.buttonBackward.Model = null;
            this.buttonBackward.Name = "buttonBackward";
            this.buttonBackward.Size = new System.Drawing.Size(40, 24);
            this.buttonBackward.TabIndex = 2;
            // 
            // buttonForward
            // 
            this.buttonForward.Image = ((System.Drawing.Image)(resources.GetObject("buttonForward.Image")));
            this.buttonForward.Location = new System.Drawing.Point(184, 24);
            this.buttonForward.Model = null;
            this.buttonForward.Name = "buttonForward";
            this.buttonForward.Size = new System.Drawing.Size(40, 24);
            this.buttonForward.TabIndex = 3;
            // 
            // buttonStop
            // 
            this.buttonStop.Image = ((System.Drawing.Image)(resources.GetObject("buttonStop.Image")));
            this.buttonStop.Location = new System.Drawing.Point(64, 24);
            this.buttonStop.Model = null;
            this.buttonStop.Name = "buttonStop";
            this.buttonStop.Size = new System.Drawing.Size(40, 24);
            this.buttonStop.TabIndex = 4;
            // 
            // buttonPause
            // 
            this.buttonPause.Image = ((System.Drawing.Image)(resources.GetObject("buttonPause.Image")));
            this.buttonPause.Location = new System.Drawing.Point(104, 24);
            this.buttonPause.Model = null;
            this.buttonPause.Name = "buttonPause";
            this.buttonPause.Size = new System.Drawing.Size(40, 24);
            this.buttonPause.TabIndex = 5;
            // 
            // buttonRecord
            // 
            this.buttonRecord.Image = ((System.Drawing.Image)(resources.GetObject("buttonRecord.Image")));
            this.buttonRecord.Location = new System.Drawing.Point(232, 24);
            this.buttonRecord.Model = null;
            this.buttonRecord.Name = "buttonRecord";
            this.buttonRecord.Size = new System.Drawing.Size(40, 24);
            this.buttonRecord.TabIndex = 6;
            // 
            // buttonStopRecord
            // 
            this.buttonStopRecord.Image = ((System.Drawing.Image)(resources.GetObject("buttonStop.Image")));
            this.buttonStopRecord.Location = new System.Drawing.Point(272, 24);
            this.buttonStopRecord.Model = null;
            this.buttonStopRecord.Name = "buttonStop";
            this.buttonStopRecord.Size = new System.Drawing.Size(40, 24);
            this.buttonStopRecord.TabIndex = 7;
            // 
            // buttonPlay
            // 
            this.buttonPlay.Image = ((System.Drawing.Image)(resources.GetObject("buttonPlay.Image")));
            this.buttonPlay.Location = new System.Drawing.Point(144, 24);
            this.buttonPlay.Model = null;
            this.buttonPlay.Name = "buttonPlay";
            this.buttonPlay.Size = new System.Drawing.Size(40, 24);
            this.buttonPlay.TabIndex = 8;
            // 
            // buttonSnapshot
            // 
            this.buttonSnapshot.Image = ((System.Drawing.Image)(resources.GetObject("buttonRecord.Image")));
            this.buttonSnapshot.Location = new System.Drawing.Point(144, 24);
            this.buttonSnapshot.Model = null;
            this.buttonSnapshot.Name = "buttonSnapshot";
            this.buttonSnapshot.Size = new System.Drawing.Size(24, 24);
            this.buttonSnapshot.TabIndex = 8;
            // 
            // trackBarPosition
            // 
            this.trackBarPosition.Location = new System.Drawing.Point(16, 56);
            this.trackBarPosition.Name = "trackBarPosition";
            this.trackBarPosition.Size = new System.Drawing.Size(388, 45);
            this.trackBarPosition.TabIndex = 10;
            this.trackBarPosition.ValueChanged += new System.EventHandler(this.trackBarPosition_ValueChanged);
            // 
            // buttonNextPlayer
            // 
            this.buttonNextPlayer.Image = ((System.Drawing.Image)(resources.GetObject("buttonNextPlayer.Image")));
            this.buttonNextPlayer.Location = new System.Drawing.Point(356, 24);
            this.buttonNextPlayer.Model = null;
            this.buttonNextPlayer.Name = "buttonNextPlayer";
            this.buttonNextPlayer.Size = new System.Drawing.Size(24, 24);
            this.buttonNextPlayer.TabIndex = 16;
            // 
            // buttonClosePlayer
            // 
            this.buttonClosePlayer.Image = ((System.Drawing.Image)(resources.GetObject("buttonClosePlayer.Image")));
            this.buttonClosePlayer.Location = new System.Drawing.Point(380, 24);
            this.buttonClosePlayer.Model = null;
            this.buttonClosePlayer.Name = "buttonClosePlayer";
            this.buttonClosePlayer.Size = new System.Drawing.Size(24, 24);
            this.buttonClosePlayer.TabIndex = 16;
            // 
            // labelPosition
            // 
            this.labelPosition.Location = new System.Drawing.Point(16, 89);
            this.labelPosition.Name = "labelPosition";
            this.labelPosition.Size = new System.Drawing.Size(388, 14);
            this.labelPosition.TabIndex = 16;
            this.labelPosition.Text = "";
            this.labelPosition.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // trackBarAudioVolume
            // 
            this.trackBarAudioVolume.Location = new System.Drawing.Point(16, 16);
            this.trackBarAudioVolume.Name = "trackBarAudioVolume";
            this.trackBarAudioVolume.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.trackBarAudioVolume.Size = new System.Drawing.Size(45, 80);
            this.trackBarAudioVolume.TabIndex = 11;
            this.trackBarAudioVolume.ValueChanged += new System.EventHandler(this.trackBarAudioVolume_ValueChanged);
            // 
            // buttonAudioMute
            // 
            this.buttonAudioMute.ImageIndex = 0;
            this.buttonAudioMute.ImageList = this.imageListMuteIcons;
            this.buttonAudioMute.Location = new System.Drawing.Point(64, 72);
            this.buttonAudioMute.Name = "buttonAudioMute";
            this.buttonAudioMute.Size = new System.Drawing.Size(24, 23);
            this.buttonAudioMute.TabIndex = 12;
            this.buttonAudioMute.Click += new System.EventHandler(this.buttonAudioMute_Click);
            // 
            // imageListMuteIcons
            // 
            this.imageListMuteIcons.ImageSize = new System.Drawing.Size(16, 16);
            this.imageListMuteIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListMuteIcons.ImageStream")));
            // the ImageListStreamer resource cannot be made under Mono: blank placeholders stand in for the list's images
            if (this.imageListMuteIcons.Images.Count == 0) this.imageListMuteIcons.Images.AddRange(new System.Drawing.Image[] { new System.Drawing.Bitmap(16, 16), new System.Drawing.Bitmap(16, 16) });
            this.imageListMuteIcons.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // groupBoxAudio
            // 
            this.groupBoxAudio.Controls.Add(this.textBoxVolume);
            this.groupBoxAudio.Controls.Add(this.trackBarAudioVolume);
            this.groupBoxAudio.Controls.Add(this.buttonAudioMute);
            this.groupBoxAudio.Location = new System.Drawing.Point(420, 32);
            this.groupBoxAudio.Name = "groupBoxAudio";
            this.groupBoxAudio.Size = new System.Drawing.Size(96, 104);
            this.groupBoxAudio.TabIndex = 14;
            this.groupBoxAudio.TabStop = false;
            this.groupBoxAudio.Text = "Audio";
            // 
            // textBoxVolume
            // 
            this.textBoxVolume.Location = new System.Drawing.Point(64, 24);
            this.textBoxVolume.Name = "textBoxVolume";
            this.textBoxVolume.ReadOnly = true;
            this.textBoxVolume.Size = new System.Drawing.Size(24, 20);
            this.textBoxVolume.TabIndex = 13;
            this.textBoxVolume.Text = "";
            // 
            // groupBoxPlayer
            // 
            this.groupBoxPlayer.Controls.Add(this.labelPosition);
            this.groupBoxPlayer.Controls.Add(this.buttonBackward);
            this.groupBoxPlayer.Controls.Add(this.buttonStop);
            this.groupBoxPlayer.Controls.Add(this.buttonPause);
            this.groupBoxPlayer.Controls.Add(this.buttonPlay);
            this.groupBoxPlayer.Controls.Add(this.buttonForward);
            this.groupBoxPlayer.Controls.Add(this.buttonRecord);
            this.groupBoxPlayer.Controls.Add(this.buttonStopRecord);
            this.groupBoxPlayer.Controls.Add(this.trackBarPosition);
            this.groupBoxPlayer.Controls.Add(this.buttonNextPlayer);
            this.groupBoxPlayer.Controls.Add(this.buttonClosePlayer);
            this.groupBoxPlayer.Controls.Add(this.buttonSnapshot);
            this.groupBoxPlayer.Location = new System.Drawing.Point(0, 32);
            this.groupBoxPlayer.Name = "groupBoxPlayer";
            this.groupBoxPlayer.Size = new System.Drawing.Size(420, 104);
            this.groupBoxPlayer.TabIndex = 13;
            this.groupBoxPlayer.TabStop = false;
            this.groupBoxPlayer.Text = "Player";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(96, 21);
            this.label1.TabIndex = 16;
            this.label1.Text = "Active Channellist";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboBoxChannelListSelect
            // 
            this.comboBoxChannelListSelect.Location = new System.Drawing.Point(112, 0);
            this.comboBoxChannelListSelect.Name = "comboBoxChannelListSelect";
            this.comboBoxChannelListSelect.Size = new System.Drawing.Size(272, 21);
            this.comboBoxChannelListSelect.TabIndex = 17;
            this.comboBoxChannelListSelect.Text = "comboBox1";
            this.comboBoxChannelListSelect.SelectedIndexChanged += new System.EventHandler(this.comboBoxChannelListSelect_SelectedIndexChanged);
            // 
            // PlayerMain
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(516, 134);
            this.Controls.Add(this.comboBoxChannelListSelect);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.groupBoxAudio);
            this.Controls.Add(this.groupBoxPlayer);
            this.Name = "PlayerMain";
            this.Text = "PlayerMain";
            ((System.ComponentModel.ISupportInitialize)(this.trackBarPosition)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarAudioVolume)).EndInit();
            this.groupBoxAudio.ResumeLayout(false);
            this.groupBoxPlayer.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

  /// <summary>
  /// Runs on every layout pass and writes fixed coordinates, so any position set elsewhere is
  /// overwritten; moving a control means changing it here as well as in InitializeComponent.
  /// </summary>
  private void PlayerMain_Layout(object sender, System.Windows.Forms.LayoutEventArgs args)
  {
    buttonBackward.Location = new System.Drawing.Point(24, 24);
    buttonBackward.Size = new System.Drawing.Size(40, 24);
    buttonStop.Location = new System.Drawing.Point(64, 24);
    buttonStop.Size = new System.Drawing.Size(40, 24);
    buttonPause.Location = new System.Drawing.Point(104, 24);
    buttonPause.Size = new System.Drawing.Size(40, 24);
    buttonPlay.Location = new System.Drawing.Point(144, 24);
    buttonPlay.Size = new System.Drawing.Size(40, 24);
    buttonForward.Location = new System.Drawing.Point(184, 24);
    buttonForward.Size = new System.Drawing.Size(40, 24);
    buttonRecord.Location = new System.Drawing.Point(232, 24);
    buttonRecord.Size = new System.Drawing.Size(40, 24);
    buttonStopRecord.Location = new System.Drawing.Point(272, 24);
    buttonStopRecord.Size = new System.Drawing.Size(40, 24);
    buttonNextPlayer.Location = new System.Drawing.Point(332, 24);
    buttonNextPlayer.Size = new System.Drawing.Size(24, 23);
    buttonClosePlayer.Location = new System.Drawing.Point(356, 24);
    buttonClosePlayer.Size = new System.Drawing.Size(24, 23);
	buttonSnapshot.Location = new System.Drawing.Point(380, 24);
	buttonSnapshot.Size = new System.Drawing.Size(24, 23);
    trackBarPosition.Location = new System.Drawing.Point(16, 56);
    trackBarPosition.Size = new System.Drawing.Size(388, 45);
    labelPosition.Location = new System.Drawing.Point(16, 89);
    labelPosition.Size = new System.Drawing.Size(388, 14);
    trackBarAudioVolume.Orientation = System.Windows.Forms.Orientation.Horizontal;
    trackBarAudioVolume.Location = new System.Drawing.Point(16, 16);
    trackBarAudioVolume.Orientation = System.Windows.Forms.Orientation.Vertical;
    trackBarAudioVolume.Size = new System.Drawing.Size(45, 80);
    buttonAudioMute.Location = new System.Drawing.Point(64, 72);
    buttonAudioMute.Size = new System.Drawing.Size(24, 23);
	textBoxVolume.Location = new System.Drawing.Point(64, 24);
	textBoxVolume.Size = new System.Drawing.Size(24, 20);
    groupBoxAudio.Location = new System.Drawing.Point(420, 32);
    groupBoxAudio.Size = new System.Drawing.Size(96, 104);
    groupBoxPlayer.Location = new System.Drawing.Point(0, 32);
    groupBoxPlayer.Size = new System.Drawing.Size(420, 104);
    label1.Location = new System.Drawing.Point(8, 0);
    label1.Size = new System.Drawing.Size(96, 21);
    comboBoxChannelListSelect.Location = new System.Drawing.Point(112, 0);
    comboBoxChannelListSelect.Size = new System.Drawing.Size(272, 21);
    this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
    this.ClientSize = new System.Drawing.Size(516, 134);
  }
  
    /// <summary>
    /// Seeks when the user moves the bar; the value counts whole seconds, because the timer sets
    /// the range from the duration in seconds, so a value of 90 becomes TimeCode(90.0).
    /// </summary>
    private void trackBarPosition_ValueChanged(object sender, System.EventArgs e)
    {
      if(_bSeeking)
        return;
    
      // Exceptions from the player are swallowed, so a failed seek leaves playback as it was and
      // the next timer tick moves the bar back.
      _bSeeking = true;
      try 
      {
        PlayerProcess.Instance.Player.Position = new TimeCode((double)trackBarPosition.Value);
      }
      catch {}
      
      _bSeeking = false;
    
    }

    /// <summary>
    /// Writes the bar value to the player, then reads the volume back for the text box, so the box
    /// shows what the player accepted; image 1 marks muted and image 0 unmuted.
    /// </summary>
    private void trackBarAudioVolume_ValueChanged(object sender, System.EventArgs e)
    {
			// The player process itself serves as the audio control, and nothing changes when no
			// audio is available.
			IAudioControl audioPlayer = PlayerProcess.Instance;
			if(audioPlayer == null || !audioPlayer.IsAudioAvailable)
				return;
				
			audioPlayer.Volume = trackBarAudioVolume.Value;
			textBoxVolume.Text = audioPlayer.Volume.ToString();
			
			if( audioPlayer.Mute )
				buttonAudioMute.Image = imageListMuteIcons.Images[1];
			else
				buttonAudioMute.Image = imageListMuteIcons.Images[0];
    }
    
    /// <summary>
    /// Toggles mute on the player process and then picks the icon from the resulting state.
    /// </summary>
    private void buttonAudioMute_Click(object sender, System.EventArgs e)
    {
			IAudioControl audioPlayer = PlayerProcess.Instance;
			if(audioPlayer == null || !audioPlayer.IsAudioAvailable)
				return;
				
			audioPlayer.Mute = !audioPlayer.Mute;

			if( audioPlayer.Mute )
				buttonAudioMute.Image = imageListMuteIcons.Images[1];
			else
				buttonAudioMute.Image = imageListMuteIcons.Images[0];
    }
    
    /// <summary>
    /// Called once per second. It truncates duration and position to whole seconds and shows them
    /// as TimeSpan text; position 75 and duration 3600 give "00:01:15/01:00:00", since a second has
    /// 10,000,000 ticks.
    /// </summary>
    private void trackBarPositionTimer_Tick(object sender, System.EventArgs e)
    {
      IPlayer player = PlayerProcess.Instance.Player;
      if(player == null)
        return;
      
      try 
      {
        int duration = (int)player.Duration.ToDouble();
        int position = (int)player.Position.ToDouble();
        if(duration > 0)
          labelPosition.Text = new TimeSpan(position * (long)10000000).ToString() + "/" + new TimeSpan(duration *(long)10000000).ToString();
        else 
          labelPosition.Text = "";

        // Raising the duration to the position keeps Value inside the range; for example, position
        // 30 with duration 20 sets the range to 0..30.
        if(position > duration)
          duration = position;
        // The range changes only for positive durations or seekable media, and a zero duration
        // becomes 1 so the range is never empty.
        if(duration > 0 || (player.GetCapabilities(player.CurrentObject) & BraviVia.PMC.Base.Player.PlayerCapabilities.Seekable) != 0)
        {
          // special case if duration stays 0
          if(duration == 0)
            duration = 1;
          trackBarPosition.SetRange(0, duration);
        }
        // The flag stops this programmatic assignment from being taken as a user seek.
        _bSeeking = true;
        trackBarPosition.Value = position;
        _bSeeking = false;
      }
      catch(Exception ex)
      {
        // Errors are only traced, and the next tick tries again.
        PTrace.DERR(ex.Message);
      }
    }

		/// <summary>
		/// Switching the current object reconfigures the controls by running the prepare setup with
		/// the current player as sender.
		/// </summary>
		void Instance_CurrentObjectChanged(object sender, EventArgs e)
		{
			Instance_PlayerPrepared(PlayerProcess.Instance.Player, EventArgs.Empty);
		}

    /// <summary>
    /// Sets up the audio controls first, then the position controls; a sender that is not an
    /// IPlayer hides the position controls and stops polling.
    /// </summary>
    private void Instance_PlayerPrepared(object sender, System.EventArgs e)
    {
			// configure device control -----------------
			IAudioControl audioPlayer = PlayerProcess.Instance;
			if(audioPlayer != null && audioPlayer.IsAudioAvailable)
			{
				textBoxVolume.Text = audioPlayer.Volume.ToString();
				// The player's volume must lie in 0..100 or the TrackBar throws
				// ArgumentOutOfRangeException; the assignment also raises ValueChanged, which
				// writes the same volume back to the player.
				trackBarAudioVolume.Value = audioPlayer.Volume;
				trackBarAudioVolume.Enabled = true;
				buttonAudioMute.Enabled = true;
				
				if( audioPlayer.Mute )
					buttonAudioMute.Image = imageListMuteIcons.Images[1];
				else
					buttonAudioMute.Image = imageListMuteIcons.Images[0];
			}
			else
			{
				trackBarAudioVolume.Enabled = false;
				buttonAudioMute.Enabled = false;
			}


      // configure time code control ---------------
      IPlayer player = sender as IPlayer;
      if(player != null) 
      {			
				int duration = (int)player.Duration.ToDouble();
				if(duration > 0 || (player.GetCapabilities( player.CurrentObject ) & BraviVia.PMC.Base.Player.PlayerCapabilities.Seekable) != 0)
        {
          // special case if duration stays 0
          if(duration == 0)
            duration = 1;

					labelPosition.Visible = true;
					trackBarPosition.Visible = true;
	        trackBarPosition.SetRange(0, duration);
          // The range is in seconds, so a tick frequency of 60 puts one tick at each minute.
          trackBarPosition.TickFrequency = 60;

					// The timer is reused across preparations, and starting a timer that is
					// already running has no effect.
					if (trackBarPositionTimer == null)
					{
						trackBarPositionTimer = new System.Windows.Forms.Timer();
						trackBarPositionTimer.Interval = 1000;
						trackBarPositionTimer.Tick += new System.EventHandler(trackBarPositionTimer_Tick);
					}
						
          trackBarPositionTimer.Start();
          // Returning here skips the hiding code below, which runs only when there is no player or
          // the media has no duration and cannot seek.
          return;
        }
      }
			
			if(trackBarPositionTimer != null) 
			{
				trackBarPositionTimer.Stop();
				trackBarPositionTimer = null;		
			}
				
			trackBarPosition.Visible = false;
			labelPosition.Visible = false;		
    }
    #region channellist maintenance
    /// <summary>
    /// Fills the list first, attaches all three watcher events to one handler, and only then turns
    /// on the watcher.
    /// </summary>
    private void InitializeChannelLists()
    {
      UpdateChannelLists();
      IPersistenceManager pm = BasePersistenceManager.GetPersistenceManagerForObject(typeof(ChannelList));
      if(pm != null)
      {
        // update persistence manager
        pm.ObjectChangeDetected+=new ObjectPersistencyEventHandler ( pm_ChannelListChangeDetected );
        pm.ObjectCreateDetected+=new ObjectPersistencyEventHandler ( pm_ChannelListChangeDetected );
        pm.ObjectDeleteDetected+=new ObjectPersistencyEventHandler ( pm_ChannelListChangeDetected );
        pm.EnableWatcher = true;
      }
    }
    /// <summary>
    /// Invoke runs the rebuild on the form's UI thread and waits for it; any exception, for example
    /// when the form has no handle, is swallowed.
    /// </summary>
    private void pm_ChannelListChangeDetected(object sender, ObjectPersistencyEventArgs args)
    {
      try
      {
        Invoke (new UpdateChannelListsDelegate( UpdateChannelLists ) );
      }
      catch
      {}
    }
    private delegate void UpdateChannelListsDelegate();

    /// <summary>
    /// Rebuilds the list from every stored ChannelList that has at least one channel. The current
    /// list stays selected if it is still present; otherwise the first such list becomes current.
    /// An empty or null query result leaves the combo box empty and no list current.
    /// </summary>
    public void UpdateChannelLists()
    {
      // The previous list is kept so the selection survives the rebuild; it is matched by
      // reference against the query results.
      ChannelList previous = _currentChannelList;
      _currentChannelList = null;
      comboBoxChannelListSelect.Items.Clear();
      IQuery q = new BraviVia.OOF.Query( typeof (ChannelList));
      IQueryResult qr = q.Execute();

      if(qr == null || qr.Count == 0)
        return;

      foreach(ChannelList cln in qr)
      {
        if(cln.Channels.Count > 0)
        {
          Channels.ChannelListListViewItem newItem = new Channels.ChannelListListViewItem(cln );
          comboBoxChannelListSelect.Items.Add( newItem );
          if(cln == previous)
          {
            _currentChannelList = cln;
            // The handler is detached while the selection is restored, so restoring the same list
            // does not restart playback.
            comboBoxChannelListSelect.SelectedIndexChanged -= new System.EventHandler(this.comboBoxChannelListSelect_SelectedIndexChanged);
            comboBoxChannelListSelect.SelectedItem = newItem;
            comboBoxChannelListSelect.SelectedIndexChanged += new System.EventHandler(this.comboBoxChannelListSelect_SelectedIndexChanged);
          }
        }
      }
      // Assigning through the property selects item 0 with the handler attached; if a channel is
      // playing, that switches playback to the first channel of that list.
      if(CurrentChannelList == null && comboBoxChannelListSelect.Items.Count > 0)
        CurrentChannelList = ((Channels.ChannelListListViewItem)comboBoxChannelListSelect.Items[0]).ChannelList;
    }
    /// <summary>
    /// Makes the selected list current, and when the player is showing a channel, starts the first
    /// channel of the new list; playback failures are ignored.
    /// </summary>
    private void comboBoxChannelListSelect_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      if(comboBoxChannelListSelect.SelectedItem is Channels.ChannelListListViewItem)
      {
        CurrentChannelList = ((Channels.ChannelListListViewItem)comboBoxChannelListSelect.SelectedItem).ChannelList;
        if(PlayerProcess.Instance.CurrentObject is Channel || PlayerProcess.Instance.CurrentObject is IChannelDescriptor)
        {
          Channel newChannel = CurrentChannelList.GetFirst();
          if(newChannel != null)
          {
            try
            {
              PlayerProcess.Instance.AddPlaybackObject( newChannel );
              PlayerProcess.Instance.StartPlayback();
            }
            catch
            {}
          }
        }
      }
    }
    /// <summary>
    /// The setter does nothing when the value is unchanged, and otherwise selects the matching
    /// combo item; a list not found among the items still becomes current but leaves the selection
    /// as it was.
    /// </summary>
    public ChannelList CurrentChannelList
    {
      get
      {
        return _currentChannelList;
      }
      set
      {
        if(value != _currentChannelList)
        {
          _currentChannelList = value;
          foreach ( Channels.ChannelListListViewItem item in comboBoxChannelListSelect.Items)
          {
            if(item.ChannelList == _currentChannelList)
            {
              comboBoxChannelListSelect.SelectedItem = item;
              break;
            }
          }
        }
      }
    }
    /// <summary>
    /// Null when no stored list has any channels or the query returned nothing.
    /// </summary>
    private ChannelList _currentChannelList = null;
    #endregion
	}
}

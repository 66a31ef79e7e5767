/*
 * Implements the 10-foot radio player OSD with two extra actions: open the radio channel list, and
 * toggle instant recording. The constructor registers both actions and keeps only the recording
 * button. Its caption is refreshed on Localize and after each toggle. Its enabled state is
 * refreshed on Initialize and on each ChannelSwitched event, which is subscribed after
 * base.Initialize and unsubscribed before base.Uninitialize. Recording only toggles when the
 * form's topology is a RadioPipFormTopology.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using BraviVia.PMC.PMCSettingsManager;
using LORRETOR.Controller;
using LORRETOR.Controller.Browser;
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.Controller.Radio;

namespace LORRETOR.UI.Forms
{
  /// <summary>
  /// Radioplayer OSD (TenFt).
  /// </summary>
  public class RadioPlayer10ftUI : RadioPlayerUI
  {
    private System.Windows.Forms.Control instantRecordingButton;

    #region Windows Forms Designer generated code
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;
    #endregion

    public RadioPlayer10ftUI()
    {
      //
      // The InitializeComponent() call is required for Windows Forms designer support.
      //
      InitializeComponent();

      AddAction(MappedAction.ACTION_CHANNEL_LIST_RADIO, "CHANNEL_LIST_RADIO", "1", OnChannelList);
      // Only this returned control is kept, so its text and enabled state can be changed later.
      this.instantRecordingButton = AddAction("no action", "startRecordingButton", "2", OnInstantRecording);
    }

    #region IWindow interface
    public override void Initialize()
    {
      base.Initialize();
      // Must follow base.Initialize because it reads channelPlayerController.
      SetInstantRecordingButtonAvailability();
      channelPlayerController.ChannelSwitched += new EventHandler(OnChannelSwitched);
    }

    public override void Uninitialize()
    {
      channelPlayerController.ChannelSwitched -= new EventHandler(OnChannelSwitched);
      base.Uninitialize();
    }   
    #endregion

    #region BaseForm implementation
    protected override void Localize()
    {
      base.Localize();
      // The caption depends on the current recording state, so it is set after the base
      // localization.
      SetInstantRecordingCaption();
    }

    protected override FormMode GetMode()
    {
      return FormMode.TenFt;
    }
    #endregion

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #region Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      panel.SuspendLayout();
      SuspendLayout();
      // 
      // panel
      // 
      panel.Name = "panel";
      // 
      // AutoScaleBaseSize
      // 
      AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      ClientSize = new System.Drawing.Size(560, 373);
      Name = "RadioPlayer10ftUI";
      Text = "RadioPlayer10ftUI";
      panel.ResumeLayout(false);
      ResumeLayout(false);
    }
    #endregion

    #region Event handling
    private void OnChannelList(object sender, System.EventArgs e)
    {
      // A channel browser controller is obtained, and its current folder is set to a new radio
      // folder named by the translated RADIO_CHANNELS string.
      BrowserController controller = ControllerManager.GetInstance().CreateChannelBrowserController();
      controller.CurrentFolder = new RadioChannelFolder(BraviVia.Translation.LanguageManager.GetInstance().GetString("RADIO_CHANNELS"), true);
      // A ChannelBrowserController can preselect the playing item within the active list, whose
      // name is first translated to a device name. Any other controller can only select by channel
      // name.
      if (controller is ChannelBrowserController)
      {
        (controller as ChannelBrowserController).PreSelectItem(this.channelPlayerController.CurrentChannelItem,
          ChannelPlayerController.TranslateDeviceName(this.channelPlayerController.ActiveChannelList));
      }
      else
      {
        controller.SetSelectedItem(this.channelPlayerController.CurrentChannelName);
      }
      // After the browser is prepared, the same sender and arguments are forwarded to OnAction.
      OnAction(sender, e);
    }

    private void OnInstantRecording(object sender, EventArgs e)
    {
      // Any other topology leaves recording and the caption unchanged.
      RadioPipFormTopology topology = Topology as RadioPipFormTopology;
      if (topology == null)
      {
        return;
      }

      topology.ToggleRecord();

      // Refreshed after the toggle so the text matches the new recording state.
      SetInstantRecordingCaption();
    }

    private void OnChannelSwitched(object sender, System.EventArgs e)
    {
      SetInstantRecordingButtonAvailability();
    }
    #endregion

    #region Methods
    private void SetInstantRecordingCaption()
    {
      if (ChannelPlayerUI.IsInstantRecording())
      {
        this.instantRecordingButton.Text = BraviVia.Translation.LanguageManager.GetInstance().GetString("STOP_RECORDING");
      }
      else
      {
        this.instantRecordingButton.Text = BraviVia.Translation.LanguageManager.GetInstance().GetString("startRecordingButton.Text");
      }
    }

    private void SetInstantRecordingButtonAvailability()
    {
      // Re-evaluated on each channel switch, because whether recording is possible depends on the
      // current channel.
      this.instantRecordingButton.Enabled = this.channelPlayerController.CanRecordCurrentChannel();
    }
    #endregion
  }
}

/*
 * Shows the DVB details of one TV channel as two columns on the inherited panel: fixed captions on
 * the left and values on the right, with two sliders for signal strength and quality.
 * InitializeComponent builds and lays out every control once, at construction. ShowChannelInfo
 * later fills in the values from an IChannelInfo, after the base class has shown its own part.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using LORRETOR.Typedefs;
using BraviVia.Translation;


namespace LORRETOR.UI.Forms
{
	public class TvDvbChannelInfo2ftUI : BaseChannelInfo2ftUI
	{

		#region label controls
		/// <summary>
		/// Caption column at x=24, one row every 24 pixels, left-aligned; its Text values are fixed
		/// strings set in InitializeComponent.
		/// </summary>
		private Elreno.Spezi.Controls.GalrozaTextControl tvDvbSignalTypeLabel;
		private Elreno.Spezi.Controls.GalrozaTextControl tvDvbDeviceLabel;
		private Elreno.Spezi.Controls.GalrozaTextControl tvDvbLanguageLabel;
		private Elreno.Spezi.Controls.GalrozaTextControl tvDvbScrambledLabel;
		private Elreno.Spezi.Controls.GalrozaTextControl tvDvbServiceIdLabel;
		private Elreno.Spezi.Controls.GalrozaTextControl tvDvbOriginalNetworkIdLabel;
		private Elreno.Spezi.Controls.GalrozaTextControl tvDvbTransportStreamIdLabel;
		private Elreno.Spezi.Controls.GalrozaTextControl tvDvbVideoPidLabel;
		private Elreno.Spezi.Controls.GalrozaTextControl tvDvbAudioPidLabel;
		private Elreno.Spezi.Controls.GalrozaTextControl tvDvbTeletextPidLabel;
		private Elreno.Spezi.Controls.GalrozaTextControl tvDvbSignalStrengthLabel;
		private Elreno.Spezi.Controls.GalrozaTextControl tvDvbSignalQualityLabel;
		#endregion

		#region tvDvbtInfo controls
		/// <summary>
		/// Value column at x=216 on the same rows as the captions, right-aligned, written only by
		/// ShowChannelInfo.
		/// </summary>
		private Elreno.Spezi.Controls.GalrozaTextControl tvDvbSignalTypeTextControl;
		private Elreno.Spezi.Controls.GalrozaTextControl tvDvbDeviceTextControl;
		private Elreno.Spezi.Controls.GalrozaTextControl tvDvbLanguageTextControl;
		private Elreno.Spezi.Controls.GalrozaTextControl tvDvbScrambledTextControl;
		private Elreno.Spezi.Controls.GalrozaTextControl tvDvbServiceIdTextControl;
		private Elreno.Spezi.Controls.GalrozaTextControl tvDvbOriginalNetworkIdTextControl;
		private Elreno.Spezi.Controls.GalrozaTextControl tvDvbTransportStreamIdTextControl;
		private Elreno.Spezi.Controls.GalrozaTextControl tvDvbVideoPidTextControl;
		private Elreno.Spezi.Controls.GalrozaTextControl tvDvbAudioPidTextControl;
		private Elreno.Spezi.Controls.GalrozaTextControl tvDvbTeletextPidTextControl;
		/// <summary>
		/// Sliders are disabled and skip tab focus, so they only display values.
		/// </summary>
		private Elreno.Spezi.Controls.GalrozaSlider tvDvbSignalStrengthSlider;
		private Elreno.Spezi.Controls.GalrozaSlider tvDvbSignalQualitySlider;
		#endregion

		public TvDvbChannelInfo2ftUI(IChannelInfo aChannelInfo) : base(aChannelInfo)
		{
			InitializeComponent();
		}

		protected override void ShowChannelInfo(IChannelInfo channelInfo)
		{
			// The base class fills its controls first, then this override adds the DVB-specific
			// values.
			base.ShowChannelInfo(channelInfo);

			// Only the signal type goes through LanguageManager, using its enum name as the key;
			// the other values are shown untranslated.
			this.tvDvbSignalTypeTextControl.Text = LanguageManager.GetInstance().GetString(channelInfo.SignalType.ToString());
			this.tvDvbDeviceTextControl.Text = channelInfo.DeviceName;
			this.tvDvbLanguageTextControl.Text = channelInfo.Language;
			this.tvDvbScrambledTextControl.Text = channelInfo.Scrambled.ToString();
			// ToString() prints the identifiers as plain decimal numbers, or the "NotAvailable" text.
			this.tvDvbServiceIdTextControl.Text = channelInfo.ServiceId.ToString();
			this.tvDvbOriginalNetworkIdTextControl.Text = channelInfo.OriginalNetworkId.ToString();
			this.tvDvbTransportStreamIdTextControl.Text = channelInfo.TransportStreamId.ToString();
			// Maps the value onto the slider by multiplying by (Max - Min) and dividing by 100;
			// with Min 0 and Max 6, a value of 50 gives 300 / 100 = 3.
			this.tvDvbSignalStrengthSlider.Value = (channelInfo.SignalStrength.Value * (this.tvDvbSignalStrengthSlider.Max - this.tvDvbSignalStrengthSlider.Min)) / 100;
			this.tvDvbSignalQualitySlider.Value = (channelInfo.SignalQuality.Value * (this.tvDvbSignalQualitySlider.Max - this.tvDvbSignalQualitySlider.Min)) / 100;
			this.tvDvbAudioPidTextControl.Text = channelInfo.AudioPid.ToString();
			this.tvDvbVideoPidTextControl.Text = channelInfo.VideoPid.ToString();
			this.tvDvbTeletextPidTextControl.Text = channelInfo.TeletextPid.ToString();
		}

		protected override LORRETOR.Controller.ChannelPlayer.ChannelPlayerController CreateChannelPlayerController()
		{
			// Returns the TV controller created by the shared ControllerManager instance.
			return LORRETOR.Controller.ControllerManager.GetInstance().CreateTvController();
		}

		/// <summary>
		/// Layout is suspended while the controls are created and added to the panel, then resumed
		/// without an immediate layout pass.
		/// </summary>
		private void InitializeComponent()
		{
			this.tvDvbSignalTypeLabel = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.tvDvbDeviceLabel = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.tvDvbLanguageLabel = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.tvDvbScrambledLabel = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.tvDvbServiceIdLabel = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.tvDvbOriginalNetworkIdLabel = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.tvDvbTransportStreamIdLabel = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.tvDvbVideoPidLabel = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.tvDvbAudioPidLabel = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.tvDvbTeletextPidLabel = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.tvDvbSignalStrengthLabel = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.tvDvbSignalQualityLabel = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.tvDvbSignalTypeTextControl = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.tvDvbDeviceTextControl = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.tvDvbLanguageTextControl = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.tvDvbScrambledTextControl = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.tvDvbServiceIdTextControl = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.tvDvbOriginalNetworkIdTextControl = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.tvDvbTransportStreamIdTextControl = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.tvDvbVideoPidTextControl = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.tvDvbAudioPidTextControl = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.tvDvbTeletextPidTextControl = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.tvDvbSignalStrengthSlider = new Elreno.Spezi.Controls.GalrozaSlider();
			this.tvDvbSignalQualitySlider = new Elreno.Spezi.Controls.GalrozaSlider();
			this.panel.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel
			// 
			this.panel.Controls.Add(this.tvDvbSignalQualitySlider);
			this.panel.Controls.Add(this.tvDvbSignalStrengthSlider);
			this.panel.Controls.Add(this.tvDvbTeletextPidTextControl);
			this.panel.Controls.Add(this.tvDvbAudioPidTextControl);
			this.panel.Controls.Add(this.tvDvbVideoPidTextControl);
			this.panel.Controls.Add(this.tvDvbTransportStreamIdTextControl);
			this.panel.Controls.Add(this.tvDvbOriginalNetworkIdTextControl);
			this.panel.Controls.Add(this.tvDvbServiceIdTextControl);
			this.panel.Controls.Add(this.tvDvbScrambledTextControl);
			this.panel.Controls.Add(this.tvDvbLanguageTextControl);
			this.panel.Controls.Add(this.tvDvbDeviceTextControl);
			this.panel.Controls.Add(this.tvDvbSignalTypeTextControl);
			this.panel.Controls.Add(this.tvDvbSignalQualityLabel);
			this.panel.Controls.Add(this.tvDvbSignalStrengthLabel);
			this.panel.Controls.Add(this.tvDvbTeletextPidLabel);
			this.panel.Controls.Add(this.tvDvbAudioPidLabel);
			this.panel.Controls.Add(this.tvDvbVideoPidLabel);
			this.panel.Controls.Add(this.tvDvbTransportStreamIdLabel);
			this.panel.Controls.Add(this.tvDvbOriginalNetworkIdLabel);
			this.panel.Controls.Add(this.tvDvbServiceIdLabel);
			this.panel.Controls.Add(this.tvDvbScrambledLabel);
			this.panel.Controls.Add(this.tvDvbLanguageLabel);
			this.panel.Controls.Add(this.tvDvbDeviceLabel);
			this.panel.Controls.Add(this.tvDvbSignalTypeLabel);
			this.panel.Name = "panel";
			// 
			// tvDvbSignalTypeLabel
			// 
			this.tvDvbSignalTypeLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
			this.tvDvbSignalTypeLabel.BackColor = System.Drawing.Color.Transparent;
			this.tvDvbSignalTypeLabel.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.tvDvbSignalTypeLabel.ControlID = "53";
			this.tvDvbSignalTypeLabel.DoubleBuffer = true;
			this.tvDvbSignalTypeLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tvDvbSignalTypeLabel.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.tvDvbSignalTypeLabel.Location = new System.Drawing.Point(24, 8);
			this.tvDvbSignalTypeLabel.MaxVisibleLines = 1;
			this.tvDvbSignalTypeLabel.Name = "tvDvbSignalTypeLabel";
			this.tvDvbSignalTypeLabel.Offset = new System.Drawing.Point(0, 0);
			this.tvDvbSignalTypeLabel.Selectable = false;
			this.tvDvbSignalTypeLabel.Size = new System.Drawing.Size(120, 23);
			this.tvDvbSignalTypeLabel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
			this.tvDvbSignalTypeLabel.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.tvDvbSignalTypeLabel.TabIndex = 0;
			this.tvDvbSignalTypeLabel.Text = "SignalType";
			this.tvDvbSignalTypeLabel.TextTransparency = 1.0;
			this.tvDvbSignalTypeLabel.ToolTip = "";
			this.tvDvbSignalTypeLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// tvDvbDeviceLabel
			// 
			this.tvDvbDeviceLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
			this.tvDvbDeviceLabel.BackColor = System.Drawing.Color.Transparent;
			this.tvDvbDeviceLabel.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.tvDvbDeviceLabel.ControlID = "54";
			this.tvDvbDeviceLabel.DoubleBuffer = true;
			this.tvDvbDeviceLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tvDvbDeviceLabel.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.tvDvbDeviceLabel.Location = new System.Drawing.Point(24, 32);
			this.tvDvbDeviceLabel.MaxVisibleLines = 1;
			this.tvDvbDeviceLabel.Name = "tvDvbDeviceLabel";
			this.tvDvbDeviceLabel.Offset = new System.Drawing.Point(0, 0);
			this.tvDvbDeviceLabel.Selectable = false;
			this.tvDvbDeviceLabel.Size = new System.Drawing.Size(120, 23);
			this.tvDvbDeviceLabel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
			this.tvDvbDeviceLabel.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.tvDvbDeviceLabel.TabIndex = 1;
			this.tvDvbDeviceLabel.Text = "DeviceChannel";
			this.tvDvbDeviceLabel.TextTransparency = 1.0;
			this.tvDvbDeviceLabel.ToolTip = "";
			this.tvDvbDeviceLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// tvDvbLanguageLabel
			// 
			this.tvDvbLanguageLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
			this.tvDvbLanguageLabel.BackColor = System.Drawing.Color.Transparent;
			this.tvDvbLanguageLabel.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.tvDvbLanguageLabel.ControlID = "55";
			this.tvDvbLanguageLabel.DoubleBuffer = true;
			this.tvDvbLanguageLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tvDvbLanguageLabel.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.tvDvbLanguageLabel.Location = new System.Drawing.Point(24, 56);
			this.tvDvbLanguageLabel.MaxVisibleLines = 1;
			this.tvDvbLanguageLabel.Name = "tvDvbLanguageLabel";
			this.tvDvbLanguageLabel.Offset = new System.Drawing.Point(0, 0);
			this.tvDvbLanguageLabel.Selectable = false;
			this.tvDvbLanguageLabel.Size = new System.Drawing.Size(120, 23);
			this.tvDvbLanguageLabel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
			this.tvDvbLanguageLabel.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.tvDvbLanguageLabel.TabIndex = 2;
			this.tvDvbLanguageLabel.Text = "Lang";
			this.tvDvbLanguageLabel.TextTransparency = 1.0;
			this.tvDvbLanguageLabel.ToolTip = "";
			this.tvDvbLanguageLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// tvDvbScrambledLabel
			// 
			this.tvDvbScrambledLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
			this.tvDvbScrambledLabel.BackColor = System.Drawing.Color.Transparent;
			this.tvDvbScrambledLabel.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.tvDvbScrambledLabel.ControlID = "56";
			this.tvDvbScrambledLabel.DoubleBuffer = true;
			this.tvDvbScrambledLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tvDvbScrambledLabel.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.tvDvbScrambledLabel.Location = new System.Drawing.Point(24, 80);
			this.tvDvbScrambledLabel.MaxVisibleLines = 1;
			this.tvDvbScrambledLabel.Name = "tvDvbScrambledLabel";
			this.tvDvbScrambledLabel.Offset = new System.Drawing.Point(0, 0);
			this.tvDvbScrambledLabel.Selectable = false;
			this.tvDvbScrambledLabel.Size = new System.Drawing.Size(120, 23);
			this.tvDvbScrambledLabel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
			this.tvDvbScrambledLabel.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.tvDvbScrambledLabel.TabIndex = 3;
			this.tvDvbScrambledLabel.Text = "ScrambledCh";
			this.tvDvbScrambledLabel.TextTransparency = 1.0;
			this.tvDvbScrambledLabel.ToolTip = "";
			this.tvDvbScrambledLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// tvDvbServiceIdLabel
			// 
			this.tvDvbServiceIdLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
			this.tvDvbServiceIdLabel.BackColor = System.Drawing.Color.Transparent;
			this.tvDvbServiceIdLabel.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.tvDvbServiceIdLabel.ControlID = "57";
			this.tvDvbServiceIdLabel.DoubleBuffer = true;
			this.tvDvbServiceIdLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tvDvbServiceIdLabel.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.tvDvbServiceIdLabel.Location = new System.Drawing.Point(24, 104);
			this.tvDvbServiceIdLabel.MaxVisibleLines = 1;
			this.tvDvbServiceIdLabel.Name = "tvDvbServiceIdLabel";
			this.tvDvbServiceIdLabel.Offset = new System.Drawing.Point(0, 0);
			this.tvDvbServiceIdLabel.Selectable = false;
			this.tvDvbServiceIdLabel.Size = new System.Drawing.Size(120, 23);
			this.tvDvbServiceIdLabel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
			this.tvDvbServiceIdLabel.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.tvDvbServiceIdLabel.TabIndex = 4;
			this.tvDvbServiceIdLabel.Text = "ServiceID";
			this.tvDvbServiceIdLabel.TextTransparency = 1.0;
			this.tvDvbServiceIdLabel.ToolTip = "";
			this.tvDvbServiceIdLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// tvDvbOriginalNetworkIdLabel
			// 
			this.tvDvbOriginalNetworkIdLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
			this.tvDvbOriginalNetworkIdLabel.BackColor = System.Drawing.Color.Transparent;
			this.tvDvbOriginalNetworkIdLabel.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.tvDvbOriginalNetworkIdLabel.ControlID = "58";
			this.tvDvbOriginalNetworkIdLabel.DoubleBuffer = true;
			this.tvDvbOriginalNetworkIdLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tvDvbOriginalNetworkIdLabel.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.tvDvbOriginalNetworkIdLabel.Location = new System.Drawing.Point(24, 128);
			this.tvDvbOriginalNetworkIdLabel.MaxVisibleLines = 1;
			this.tvDvbOriginalNetworkIdLabel.Name = "tvDvbOriginalNetworkIdLabel";
			this.tvDvbOriginalNetworkIdLabel.Offset = new System.Drawing.Point(0, 0);
			this.tvDvbOriginalNetworkIdLabel.Selectable = false;
			this.tvDvbOriginalNetworkIdLabel.Size = new System.Drawing.Size(120, 23);
			this.tvDvbOriginalNetworkIdLabel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
			this.tvDvbOriginalNetworkIdLabel.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.tvDvbOriginalNetworkIdLabel.TabIndex = 5;
			this.tvDvbOriginalNetworkIdLabel.Text = "OriginalNetworkID";
			this.tvDvbOriginalNetworkIdLabel.TextTransparency = 1.0;
			this.tvDvbOriginalNetworkIdLabel.ToolTip = "";
			this.tvDvbOriginalNetworkIdLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// tvDvbTransportStreamIdLabel
			// 
			this.tvDvbTransportStreamIdLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
			this.tvDvbTransportStreamIdLabel.BackColor = System.Drawing.Color.Transparent;
			this.tvDvbTransportStreamIdLabel.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.tvDvbTransportStreamIdLabel.ControlID = "59";
			this.tvDvbTransportStreamIdLabel.DoubleBuffer = true;
			this.tvDvbTransportStreamIdLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tvDvbTransportStreamIdLabel.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.tvDvbTransportStreamIdLabel.Location = new System.Drawing.Point(24, 152);
			this.tvDvbTransportStreamIdLabel.MaxVisibleLines = 1;
			this.tvDvbTransportStreamIdLabel.Name = "tvDvbTransportStreamIdLabel";
			this.tvDvbTransportStreamIdLabel.Offset = new System.Drawing.Point(0, 0);
			this.tvDvbTransportStreamIdLabel.Selectable = false;
			this.tvDvbTransportStreamIdLabel.Size = new System.Drawing.Size(120, 23);
			this.tvDvbTransportStreamIdLabel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
			this.tvDvbTransportStreamIdLabel.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.tvDvbTransportStreamIdLabel.TabIndex = 6;
			this.tvDvbTransportStreamIdLabel.Text = "TransportStreamID";
			this.tvDvbTransportStreamIdLabel.TextTransparency = 1.0;
			this.tvDvbTransportStreamIdLabel.ToolTip = "";
			this.tvDvbTransportStreamIdLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// tvDvbVideoPidLabel
			// 
			this.tvDvbVideoPidLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
			this.tvDvbVideoPidLabel.BackColor = System.Drawing.Color.Transparent;
			this.tvDvbVideoPidLabel.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.tvDvbVideoPidLabel.ControlID = "60";
			this.tvDvbVideoPidLabel.DoubleBuffer = true;
			this.tvDvbVideoPidLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tvDvbVideoPidLabel.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.tvDvbVideoPidLabel.Location = new System.Drawing.Point(24, 176);
			this.tvDvbVideoPidLabel.MaxVisibleLines = 1;
			this.tvDvbVideoPidLabel.Name = "tvDvbVideoPidLabel";
			this.tvDvbVideoPidLabel.Offset = new System.Drawing.Point(0, 0);
			this.tvDvbVideoPidLabel.Selectable = false;
			this.tvDvbVideoPidLabel.Size = new System.Drawing.Size(120, 23);
			this.tvDvbVideoPidLabel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
			this.tvDvbVideoPidLabel.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.tvDvbVideoPidLabel.TabIndex = 7;
			this.tvDvbVideoPidLabel.Text = "VideoPID";
			this.tvDvbVideoPidLabel.TextTransparency = 1.0;
			this.tvDvbVideoPidLabel.ToolTip = "";
			this.tvDvbVideoPidLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// tvDvbAudioPidLabel
			// 
			this.tvDvbAudioPidLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
			this.tvDvbAudioPidLabel.BackColor = System.Drawing.Color.Transparent;
			this.tvDvbAudioPidLabel.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.tvDvbAudioPidLabel.ControlID = "61";
			this.tvDvbAudioPidLabel.DoubleBuffer = true;
			this.tvDvbAudioPidLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tvDvbAudioPidLabel.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.tvDvbAudioPidLabel.Location = new System.Drawing.Point(24, 200);
			this.tvDvbAudioPidLabel.MaxVisibleLines = 1;
			this.tvDvbAudioPidLabel.Name = "tvDvbAudioPidLabel";
			this.tvDvbAudioPidLabel.Offset = new System.Drawing.Point(0, 0);
			this.tvDvbAudioPidLabel.Selectable = false;
			this.tvDvbAudioPidLabel.Size = new System.Drawing.Size(120, 23);
			this.tvDvbAudioPidLabel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
			this.tvDvbAudioPidLabel.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.tvDvbAudioPidLabel.TabIndex = 8;
			this.tvDvbAudioPidLabel.Text = "AudioPID";
			this.tvDvbAudioPidLabel.TextTransparency = 1.0;
			this.tvDvbAudioPidLabel.ToolTip = "";
			this.tvDvbAudioPidLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// tvDvbTeletextPidLabel
			// 
			this.tvDvbTeletextPidLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
			this.tvDvbTeletextPidLabel.BackColor = System.Drawing.Color.Transparent;
			this.tvDvbTeletextPidLabel.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.tvDvbTeletextPidLabel.ControlID = "62";
			this.tvDvbTeletextPidLabel.DoubleBuffer = true;
			this.tvDvbTeletextPidLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tvDvbTeletextPidLabel.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.tvDvbTeletextPidLabel.Location = new System.Drawing.Point(24, 224);
			this.tvDvbTeletextPidLabel.MaxVisibleLines = 1;
			this.tvDvbTeletextPidLabel.Name = "tvDvbTeletextPidLabel";
			this.tvDvbTeletextPidLabel.Offset = new System.Drawing.Point(0, 0);
			this.tvDvbTeletextPidLabel.Selectable = false;
			this.tvDvbTeletextPidLabel.Size = new System.Drawing.Size(120, 23);
			this.tvDvbTeletextPidLabel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
			this.tvDvbTeletextPidLabel.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.tvDvbTeletextPidLabel.TabIndex = 9;
			this.tvDvbTeletextPidLabel.Text = "TeletextPID";
			this.tvDvbTeletextPidLabel.TextTransparency = 1.0;
			this.tvDvbTeletextPidLabel.ToolTip = "";
			this.tvDvbTeletextPidLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// tvDvbSignalStrengthLabel
			// 
			this.tvDvbSignalStrengthLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
			this.tvDvbSignalStrengthLabel.BackColor = System.Drawing.Color.Transparent;
			this.tvDvbSignalStrengthLabel.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.tvDvbSignalStrengthLabel.ControlID = "63";
			this.tvDvbSignalStrengthLabel.DoubleBuffer = true;
			this.tvDvbSignalStrengthLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tvDvbSignalStrengthLabel.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.tvDvbSignalStrengthLabel.Location = new System.Drawing.Point(24, 248);
			this.tvDvbSignalStrengthLabel.MaxVisibleLines = 1;
			this.tvDvbSignalStrengthLabel.Name = "tvDvbSignalStrengthLabel";
			this.tvDvbSignalStrengthLabel.Offset = new System.Drawing.Point(0, 0);
			this.tvDvbSignalStrengthLabel.Selectable = false;
			this.tvDvbSignalStrengthLabel.Size = new System.Drawing.Size(120, 23);
			this.tvDvbSignalStrengthLabel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
			this.tvDvbSignalStrengthLabel.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.tvDvbSignalStrengthLabel.TabIndex = 10;
			this.tvDvbSignalStrengthLabel.Text = "SignalStrength";
			this.tvDvbSignalStrengthLabel.TextTransparency = 1.0;
			this.tvDvbSignalStrengthLabel.ToolTip = "";
			this.tvDvbSignalStrengthLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// tvDvbSignalQualityLabel
			// 
			this.tvDvbSignalQualityLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
			this.tvDvbSignalQualityLabel.BackColor = System.Drawing.Color.Transparent;
			this.tvDvbSignalQualityLabel.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.tvDvbSignalQualityLabel.ControlID = "64";
			this.tvDvbSignalQualityLabel.DoubleBuffer = true;
			this.tvDvbSignalQualityLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tvDvbSignalQualityLabel.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.tvDvbSignalQualityLabel.Location = new System.Drawing.Point(24, 272);
			this.tvDvbSignalQualityLabel.MaxVisibleLines = 1;
			this.tvDvbSignalQualityLabel.Name = "tvDvbSignalQualityLabel";
			this.tvDvbSignalQualityLabel.Offset = new System.Drawing.Point(0, 0);
			this.tvDvbSignalQualityLabel.Selectable = false;
			this.tvDvbSignalQualityLabel.Size = new System.Drawing.Size(120, 23);
			this.tvDvbSignalQualityLabel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
			this.tvDvbSignalQualityLabel.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.tvDvbSignalQualityLabel.TabIndex = 11;
			this.tvDvbSignalQualityLabel.Text = "SignalQuality";
			this.tvDvbSignalQualityLabel.TextTransparency = 1.0;
			this.tvDvbSignalQualityLabel.ToolTip = "";
			this.tvDvbSignalQualityLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// tvDvbSignalTypeTextControl
			// 
			this.tvDvbSignalTypeTextControl.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
			this.tvDvbSignalTypeTextControl.BackColor = System.Drawing.Color.Transparent;
			this.tvDvbSignalTypeTextControl.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.tvDvbSignalTypeTextControl.ControlID = "73";
			this.tvDvbSignalTypeTextControl.DoubleBuffer = true;
			this.tvDvbSignalTypeTextControl.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tvDvbSignalTypeTextControl.HorizontalAlign = System.Drawing.StringAlignment.Far;
			this.tvDvbSignalTypeTextControl.Location = new System.Drawing.Point(216, 8);
			this.tvDvbSignalTypeTextControl.MaxVisibleLines = 1;
			this.tvDvbSignalTypeTextControl.Name = "tvDvbSignalTypeTextControl";
			this.tvDvbSignalTypeTextControl.Offset = new System.Drawing.Point(0, 0);
			this.tvDvbSignalTypeTextControl.Selectable = false;
			this.tvDvbSignalTypeTextControl.Size = new System.Drawing.Size(128, 23);
			this.tvDvbSignalTypeTextControl.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
			this.tvDvbSignalTypeTextControl.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.tvDvbSignalTypeTextControl.TabIndex = 12;
			this.tvDvbSignalTypeTextControl.TextTransparency = 1.0;
			this.tvDvbSignalTypeTextControl.ToolTip = "";
			this.tvDvbSignalTypeTextControl.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// tvDvbDeviceTextControl
			// 
			this.tvDvbDeviceTextControl.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
			this.tvDvbDeviceTextControl.BackColor = System.Drawing.Color.Transparent;
			this.tvDvbDeviceTextControl.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.tvDvbDeviceTextControl.ControlID = "74";
			this.tvDvbDeviceTextControl.DoubleBuffer = true;
			this.tvDvbDeviceTextControl.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tvDvbDeviceTextControl.HorizontalAlign = System.Drawing.StringAlignment.Far;
			this.tvDvbDeviceTextControl.Location = new System.Drawing.Point(216, 32);
			this.tvDvbDeviceTextControl.MaxVisibleLines = 1;
			this.tvDvbDeviceTextControl.Name = "tvDvbDeviceTextControl";
			this.tvDvbDeviceTextControl.Offset = new System.Drawing.Point(0, 0);
			this.tvDvbDeviceTextControl.Selectable = false;
			this.tvDvbDeviceTextControl.Size = new System.Drawing.Size(128, 23);
			this.tvDvbDeviceTextControl.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
			this.tvDvbDeviceTextControl.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.tvDvbDeviceTextControl.TabIndex = 13;
			this.tvDvbDeviceTextControl.TextTransparency = 1.0;
			this.tvDvbDeviceTextControl.ToolTip = "";
			this.tvDvbDeviceTextControl.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// tvDvbLanguageTextControl
			// 
			this.tvDvbLanguageTextControl.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
			this.tvDvbLanguageTextControl.BackColor = System.Drawing.Color.Transparent;
			this.tvDvbLanguageTextControl.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.tvDvbLanguageTextControl.ControlID = "75";
			this.tvDvbLanguageTextControl.DoubleBuffer = true;
			this.tvDvbLanguageTextControl.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tvDvbLanguageTextControl.HorizontalAlign = System.Drawing.StringAlignment.Far;
			this.tvDvbLanguageTextControl.Location = new System.Drawing.Point(216, 56);
			this.tvDvbLanguageTextControl.MaxVisibleLines = 1;
			this.tvDvbLanguageTextControl.Name = "tvDvbLanguageTextControl";
			this.tvDvbLanguageTextControl.Offset = new System.Drawing.Point(0, 0);
			this.tvDvbLanguageTextControl.Selectable = false;
			this.tvDvbLanguageTextControl.Size = new System.Drawing.Size(128, 23);
			this.tvDvbLanguageTextControl.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
			this.tvDvbLanguageTextControl.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.tvDvbLanguageTextControl.TabIndex = 14;
			this.tvDvbLanguageTextControl.TextTransparency = 1.0;
			this.tvDvbLanguageTextControl.ToolTip = "";
			this.tvDvbLanguageTextControl.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// tvDvbScrambledTextControl
			// 
			this.tvDvbScrambledTextControl.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
			this.tvDvbScrambledTextControl.BackColor = System.Drawing.Color.Transparent;
			this.tvDvbScrambledTextControl.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.tvDvbScrambledTextControl.ControlID = "76";
			this.tvDvbScrambledTextControl.DoubleBuffer = true;
			this.tvDvbScrambledTextControl.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tvDvbScrambledTextControl.HorizontalAlign = System.Drawing.StringAlignment.Far;
			this.tvDvbScrambledTextControl.Location = new System.Drawing.Point(216, 80);
			this.tvDvbScrambledTextControl.MaxVisibleLines = 1;
			this.tvDvbScrambledTextControl.Name = "tvDvbScrambledTextControl";
			this.tvDvbScrambledTextControl.Offset = new System.Drawing.Point(0, 0);
			this.tvDvbScrambledTextControl.Selectable = false;
			this.tvDvbScrambledTextControl.Size = new System.Drawing.Size(128, 23);
			this.tvDvbScrambledTextControl.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
			this.tvDvbScrambledTextControl.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.tvDvbScrambledTextControl.TabIndex = 15;
			this.tvDvbScrambledTextControl.TextTransparency = 1.0;
			this.tvDvbScrambledTextControl.ToolTip = "";
			this.tvDvbScrambledTextControl.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// tvDvbServiceIdTextControl
			// 
			this.tvDvbServiceIdTextControl.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
			this.tvDvbServiceIdTextControl.BackColor = System.Drawing.Color.Transparent;
			this.tvDvbServiceIdTextControl.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.tvDvbServiceIdTextControl.ControlID = "77";
			this.tvDvbServiceIdTextControl.DoubleBuffer = true;
			this.tvDvbServiceIdTextControl.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tvDvbServiceIdTextControl.HorizontalAlign = System.Drawing.StringAlignment.Far;
			this.tvDvbServiceIdTextControl.Location = new System.Drawing.Point(216, 104);
			this.tvDvbServiceIdTextControl.MaxVisibleLines = 1;
			this.tvDvbServiceIdTextControl.Name = "tvDvbServiceIdTextControl";
			this.tvDvbServiceIdTextControl.Offset = new System.Drawing.Point(0, 0);
			this.tvDvbServiceIdTextControl.Selectable = false;
			this.tvDvbServiceIdTextControl.Size = new System.Drawing.Size(128, 23);
			this.tvDvbServiceIdTextControl.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
			this.tvDvbServiceIdTextControl.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.tvDvbServiceIdTextControl.TabIndex = 16;
			this.tvDvbServiceIdTextControl.TextTransparency = 1.0;
			this.tvDvbServiceIdTextControl.ToolTip = "";
			this.tvDvbServiceIdTextControl.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// tvDvbOriginalNetworkIdTextControl
			// 
			this.tvDvbOriginalNetworkIdTextControl.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
			this.tvDvbOriginalNetworkIdTextControl.BackColor = System.Drawing.Color.Transparent;
			this.tvDvbOriginalNetworkIdTextControl.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.tvDvbOriginalNetworkIdTextControl.ControlID = "78";
			this.tvDvbOriginalNetworkIdTextControl.DoubleBuffer = true;
			this.tvDvbOriginalNetworkIdTextControl.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tvDvbOriginalNetworkIdTextControl.HorizontalAlign = System.Drawing.StringAlignment.Far;
			this.tvDvbOriginalNetworkIdTextControl.Location = new System.Drawing.Point(216, 128);
			this.tvDvbOriginalNetworkIdTextControl.MaxVisibleLines = 1;
			this.tvDvbOriginalNetworkIdTextControl.Name = "tvDvbOriginalNetworkIdTextControl";
			this.tvDvbOriginalNetworkIdTextControl.Offset = new System.Drawing.Point(0, 0);
			this.tvDvbOriginalNetworkIdTextControl.Selectable = false;
			this.tvDvbOriginalNetworkIdTextControl.Size = new System.Drawing.Size(128, 23);
			this.tvDvbOriginalNetworkIdTextControl.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
			this.tvDvbOriginalNetworkIdTextControl.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.tvDvbOriginalNetworkIdTextControl.TabIndex = 17;
			this.tvDvbOriginalNetworkIdTextControl.TextTransparency = 1.0;
			this.tvDvbOriginalNetworkIdTextControl.ToolTip = "";
			this.tvDvbOriginalNetworkIdTextControl.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// tvDvbTransportStreamIdTextControl
			// 
			this.tvDvbTransportStreamIdTextControl.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
			this.tvDvbTransportStreamIdTextControl.BackColor = System.Drawing.Color.Transparent;
			this.tvDvbTransportStreamIdTextControl.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.tvDvbTransportStreamIdTextControl.ControlID = "79";
			this.tvDvbTransportStreamIdTextControl.DoubleBuffer = true;
			this.tvDvbTransportStreamIdTextControl.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tvDvbTransportStreamIdTextControl.HorizontalAlign = System.Drawing.StringAlignment.Far;
			this.tvDvbTransportStreamIdTextControl.Location = new System.Drawing.Point(216, 152);
			this.tvDvbTransportStreamIdTextControl.MaxVisibleLines = 1;
			this.tvDvbTransportStreamIdTextControl.Name = "tvDvbTransportStreamIdTextControl";
			this.tvDvbTransportStreamIdTextControl.Offset = new System.Drawing.Point(0, 0);
			this.tvDvbTransportStreamIdTextControl.Selectable = false;
			this.tvDvbTransportStreamIdTextControl.Size = new System.Drawing.Size(128, 23);
			this.tvDvbTransportStreamIdTextControl.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
			this.tvDvbTransportStreamIdTextControl.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.tvDvbTransportStreamIdTextControl.TabIndex = 18;
			this.tvDvbTransportStreamIdTextControl.TextTransparency = 1.0;
			this.tvDvbTransportStreamIdTextControl.ToolTip = "";
			this.tvDvbTransportStreamIdTextControl.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// tvDvbVideoPidTextControl
			// 
			this.tvDvbVideoPidTextControl.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
			this.tvDvbVideoPidTextControl.BackColor = System.Drawing.Color.Transparent;
			this.tvDvbVideoPidTextControl.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.tvDvbVideoPidTextControl.ControlID = "80";
			this.tvDvbVideoPidTextControl.DoubleBuffer = true;
			this.tvDvbVideoPidTextControl.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tvDvbVideoPidTextControl.HorizontalAlign = System.Drawing.StringAlignment.Far;
			this.tvDvbVideoPidTextControl.Location = new System.Drawing.Point(216, 176);
			this.tvDvbVideoPidTextControl.MaxVisibleLines = 1;
			this.tvDvbVideoPidTextControl.Name = "tvDvbVideoPidTextControl";
			this.tvDvbVideoPidTextControl.Offset = new System.Drawing.Point(0, 0);
			this.tvDvbVideoPidTextControl.Selectable = false;
			this.tvDvbVideoPidTextControl.Size = new System.Drawing.Size(128, 23);
			this.tvDvbVideoPidTextControl.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
			this.tvDvbVideoPidTextControl.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.tvDvbVideoPidTextControl.TabIndex = 19;
			this.tvDvbVideoPidTextControl.TextTransparency = 1.0;
			this.tvDvbVideoPidTextControl.ToolTip = "";
			this.tvDvbVideoPidTextControl.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// tvDvbAudioPidTextControl
			// 
			this.tvDvbAudioPidTextControl.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
			this.tvDvbAudioPidTextControl.BackColor = System.Drawing.Color.Transparent;
			this.tvDvbAudioPidTextControl.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.tvDvbAudioPidTextControl.ControlID = "81";
			this.tvDvbAudioPidTextControl.DoubleBuffer = true;
			this.tvDvbAudioPidTextControl.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tvDvbAudioPidTextControl.HorizontalAlign = System.Drawing.StringAlignment.Far;
			this.tvDvbAudioPidTextControl.Location = new System.Drawing.Point(216, 200);
			this.tvDvbAudioPidTextControl.MaxVisibleLines = 1;
			this.tvDvbAudioPidTextControl.Name = "tvDvbAudioPidTextControl";
			this.tvDvbAudioPidTextControl.Offset = new System.Drawing.Point(0, 0);
			this.tvDvbAudioPidTextControl.Selectable = false;
			this.tvDvbAudioPidTextControl.Size = new System.Drawing.Size(128, 23);
			this.tvDvbAudioPidTextControl.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
			this.tvDvbAudioPidTextControl.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.tvDvbAudioPidTextControl.TabIndex = 20;
			this.tvDvbAudioPidTextControl.TextTransparency = 1.0;
			this.tvDvbAudioPidTextControl.ToolTip = "";
			this.tvDvbAudioPidTextControl.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// tvDvbTeletextPidTextControl
			// 
			this.tvDvbTeletextPidTextControl.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.Video;
			this.tvDvbTeletextPidTextControl.BackColor = System.Drawing.Color.Transparent;
			this.tvDvbTeletextPidTextControl.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.tvDvbTeletextPidTextControl.ControlID = "82";
			this.tvDvbTeletextPidTextControl.DoubleBuffer = true;
			this.tvDvbTeletextPidTextControl.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tvDvbTeletextPidTextControl.HorizontalAlign = System.Drawing.StringAlignment.Far;
			this.tvDvbTeletextPidTextControl.Location = new System.Drawing.Point(216, 224);
			this.tvDvbTeletextPidTextControl.MaxVisibleLines = 1;
			this.tvDvbTeletextPidTextControl.Name = "tvDvbTeletextPidTextControl";
			this.tvDvbTeletextPidTextControl.Offset = new System.Drawing.Point(0, 0);
			this.tvDvbTeletextPidTextControl.Selectable = false;
			this.tvDvbTeletextPidTextControl.Size = new System.Drawing.Size(128, 23);
			this.tvDvbTeletextPidTextControl.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
			this.tvDvbTeletextPidTextControl.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.tvDvbTeletextPidTextControl.TabIndex = 21;
			this.tvDvbTeletextPidTextControl.TextTransparency = 1.0;
			this.tvDvbTeletextPidTextControl.ToolTip = "";
			this.tvDvbTeletextPidTextControl.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// tvDvbSignalStrengthSlider
			// 
			this.tvDvbSignalStrengthSlider.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.tvDvbSignalStrengthSlider.BackColor = System.Drawing.Color.Transparent;
			this.tvDvbSignalStrengthSlider.BackgroundImage = null;
			this.tvDvbSignalStrengthSlider.ControlID = "223";
			this.tvDvbSignalStrengthSlider.CursorBounds = new System.Drawing.Rectangle(10, 0, 19, 28);
			this.tvDvbSignalStrengthSlider.Enabled = false;
			this.tvDvbSignalStrengthSlider.Image = null;
			this.tvDvbSignalStrengthSlider.ImageActivated = null;
			this.tvDvbSignalStrengthSlider.ImageCursor = null;
			this.tvDvbSignalStrengthSlider.ImageCursorFocused = null;
			this.tvDvbSignalStrengthSlider.ImageTick = null;
			this.tvDvbSignalStrengthSlider.IntervalBounds = new System.Drawing.Rectangle(10, 0, 130, 30);
			this.tvDvbSignalStrengthSlider.Location = new System.Drawing.Point(216, 248);
			this.tvDvbSignalStrengthSlider.Min = 0;
			this.tvDvbSignalStrengthSlider.Max = 6;
			this.tvDvbSignalStrengthSlider.Name = "tvDvbSignalStrengthSlider";
			this.tvDvbSignalStrengthSlider.Size = new System.Drawing.Size(128, 23);
			this.tvDvbSignalStrengthSlider.TabIndex = 0;
			this.tvDvbSignalStrengthSlider.TabStop = false;
			// 
			// tvDvbSignalQualitySlider
			// 
			this.tvDvbSignalQualitySlider.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.tvDvbSignalQualitySlider.BackColor = System.Drawing.Color.Transparent;
			this.tvDvbSignalQualitySlider.BackgroundImage = null;
			this.tvDvbSignalQualitySlider.ControlID = "226";
			this.tvDvbSignalQualitySlider.CursorBounds = new System.Drawing.Rectangle(10, 0, 19, 28);
			this.tvDvbSignalQualitySlider.Enabled = false;
			this.tvDvbSignalQualitySlider.Image = null;
			this.tvDvbSignalQualitySlider.ImageActivated = null;
			this.tvDvbSignalQualitySlider.ImageCursor = null;
			this.tvDvbSignalQualitySlider.ImageCursorFocused = null;
			this.tvDvbSignalQualitySlider.ImageTick = null;
			this.tvDvbSignalQualitySlider.IntervalBounds = new System.Drawing.Rectangle(10, 0, 130, 30);
			this.tvDvbSignalQualitySlider.Location = new System.Drawing.Point(216, 272);
			this.tvDvbSignalQualitySlider.Min = 0;
			this.tvDvbSignalQualitySlider.Max = 6;
			this.tvDvbSignalQualitySlider.Name = "tvDvbSignalQualitySlider";
			this.tvDvbSignalQualitySlider.Size = new System.Drawing.Size(128, 23);
			this.tvDvbSignalQualitySlider.TabIndex = 0;
			this.tvDvbSignalQualitySlider.TabStop = false;
			// 
			// TvDvbtChannelInfo2ftUI
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(568, 397);
			this.Name = "TvDvbtChannelInfo2ftUI";
			this.panel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

	}
}

/*
 * Shows the details of an analog TV channel as caption/value rows in the panel that comes from the
 * base channel-info form. The constructor builds the controls, ShowChannelInfo copies the
 * channel's fields into the value controls, and CreateChannelPlayerController gets a TV controller
 * from the controller manager.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Elreno.Spezi.Controls;

using BraviVia.Translation;

using LORRETOR.Typedefs;
using LORRETOR.Controller.ChannelPlayer;
using LORRETOR.UI.Controls;

namespace LORRETOR.UI.Forms
{
    public class TvAnalogChannelInfo2ftUI : BaseChannelInfo2ftUI
    {
        /// <summary>
        /// Caption controls with fixed text in the left column at x=24; the matching value controls
        /// below sit at x=208 in the same rows.
        /// </summary>
        private GalrozaTextControl tvAnalogSignalTypeLabel;
        private GalrozaTextControl tvAnalogDeviceLabel;
        private GalrozaTextControl tvAnalogBandNameLabel;
        private GalrozaTextControl tvAnalogCountryCodeLabel;
        private GalrozaTextControl tvAnalogTvStandardLabel;
        private GalrozaTextControl tvAnalogCNILabel;
        private GalrozaTextControl tvAnalogVbiDataRateLabel;
        private GalrozaTextControl tvAnalogCountryNameLabel;
        private GalrozaTextControl tvAnalogSignalTypeTextControl;
        private GalrozaTextControl tvAnalogDeviceTextControl;
        private GalrozaTextControl tvAnalogBandNameTextControl;
        private GalrozaTextControl tvAnalogCountryCodeTextControl;
        private GalrozaTextControl tvAnalogTvStandardTextControl;
        private GalrozaTextControl tvAnalogTvCniTextControl;
        private GalrozaTextControl tvAnalogVbiRateTextControl;
        private GalrozaTextControl tvAnalogCountryNameTextControl;

		public TvAnalogChannelInfo2ftUI( IChannelInfo aChannelInfo ) :
            base( aChannelInfo )
        {
            InitializeComponent();
        }

        /// <summary>
        /// Calls the base implementation first, then writes the analog-specific values.
        /// </summary>
        protected override void ShowChannelInfo( IChannelInfo channelInfo )
        {
            base.ShowChannelInfo( channelInfo );

            string notAvailable = LanguageManager.GetInstance().GetString( "NotAvailable" );

            tvAnalogCountryNameTextControl.Text = channelInfo.CountryName;
            // The signal type's enum name is used as the translation key, so the shown text is the
            // translation of that name.
            tvAnalogSignalTypeTextControl.Text = LanguageManager.GetInstance().GetString( channelInfo.SignalType.ToString() );
            tvAnalogDeviceTextControl.Text = channelInfo.DeviceName;
            tvAnalogBandNameTextControl.Text = channelInfo.BandName;
            tvAnalogCountryCodeTextControl.Text = channelInfo.CountryCode.ToString();
            tvAnalogTvStandardTextControl.Text = channelInfo.TvStandard;
            // CNID and SymbolRate are shown only when IsAvailable is set; otherwise the localized
            // NotAvailable text appears. The VBI rate control displays SymbolRate.
            tvAnalogTvCniTextControl.Text = channelInfo.CNID.IsAvailable ? channelInfo.CNID.Value.ToString() : notAvailable;
            tvAnalogVbiRateTextControl.Text = channelInfo.SymbolRate.IsAvailable ? channelInfo.SymbolRate.Value.ToString() : notAvailable;
        }

        protected override ChannelPlayerController CreateChannelPlayerController()
        {
            return LORRETOR.Controller.ControllerManager.GetInstance().CreateTvController();
        }

        #region Designer generated code
        /// <summary>
        /// Rows are 24 pixels apart starting at y=56, with y=152 left empty between band name and
        /// country code. For the base form's audio mode controls only the ControlID is set.
        /// </summary>
        private void InitializeComponent()
        {
            tvAnalogCountryNameLabel = new GalrozaTextControl();
            tvAnalogCountryNameTextControl = new GalrozaTextControl();
            tvAnalogSignalTypeLabel = new GalrozaTextControl();
            tvAnalogDeviceLabel = new GalrozaTextControl();
            tvAnalogBandNameLabel = new GalrozaTextControl();
            tvAnalogCountryCodeLabel = new GalrozaTextControl();
            tvAnalogTvStandardLabel = new GalrozaTextControl();
            tvAnalogCNILabel = new GalrozaTextControl();
            tvAnalogVbiDataRateLabel = new GalrozaTextControl();
            tvAnalogSignalTypeTextControl = new GalrozaTextControl();
            tvAnalogDeviceTextControl = new GalrozaTextControl();
            tvAnalogBandNameTextControl = new GalrozaTextControl();
            tvAnalogCountryCodeTextControl = new GalrozaTextControl();
            tvAnalogTvStandardTextControl = new GalrozaTextControl();
            tvAnalogTvCniTextControl = new GalrozaTextControl();
            tvAnalogVbiRateTextControl = new GalrozaTextControl();
            panel.SuspendLayout();
            SuspendLayout();
            // 
            // panel
            // 
            panel.Controls.Add( tvAnalogCountryNameTextControl );
            panel.Controls.Add( tvAnalogCountryNameLabel );
            panel.Controls.Add( tvAnalogVbiRateTextControl );
            panel.Controls.Add( tvAnalogTvCniTextControl );
            panel.Controls.Add( tvAnalogTvStandardTextControl );
            panel.Controls.Add( tvAnalogCountryCodeTextControl );
            panel.Controls.Add( tvAnalogBandNameTextControl );
            panel.Controls.Add( tvAnalogDeviceTextControl );
            panel.Controls.Add( tvAnalogSignalTypeTextControl );
            panel.Controls.Add( tvAnalogVbiDataRateLabel );
            panel.Controls.Add( tvAnalogCNILabel );
            panel.Controls.Add( tvAnalogTvStandardLabel );
            panel.Controls.Add( tvAnalogCountryCodeLabel );
            panel.Controls.Add( tvAnalogBandNameLabel );
            panel.Controls.Add( tvAnalogDeviceLabel );
            panel.Controls.Add( tvAnalogSignalTypeLabel );
            panel.Name = "panel";
            // 
            // tvAnalogCountryNameLabel
            // 
            tvAnalogCountryNameLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            tvAnalogCountryNameLabel.BackColor = System.Drawing.Color.Transparent;
            tvAnalogCountryNameLabel.CaptionScale = new System.Drawing.Size( 1000, 1000 );
            tvAnalogCountryNameLabel.ControlID = "53";
            tvAnalogCountryNameLabel.DoubleBuffer = true;
            tvAnalogCountryNameLabel.Font = new System.Drawing.Font( "Verdana", 8.25F );
            tvAnalogCountryNameLabel.HorizontalAlign = System.Drawing.StringAlignment.Near;
            tvAnalogCountryNameLabel.Location = new System.Drawing.Point( 24, 56 );
            tvAnalogCountryNameLabel.MaxVisibleLines = 1;
            tvAnalogCountryNameLabel.Name = "tvAnalogCountryNameLabel";
            tvAnalogCountryNameLabel.Offset = new System.Drawing.Point( 0, 0 );
            tvAnalogCountryNameLabel.Selectable = false;
            tvAnalogCountryNameLabel.Size = new System.Drawing.Size( 144, 24 );
            tvAnalogCountryNameLabel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
            tvAnalogCountryNameLabel.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            tvAnalogCountryNameLabel.TabIndex = 2;
            tvAnalogCountryNameLabel.Text = "CountryName";
            tvAnalogCountryNameLabel.TextTransparency = 1;
            tvAnalogCountryNameLabel.ToolTip = "";
            tvAnalogCountryNameLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // tvAnalogSignalTypeLabel
            // 
            tvAnalogSignalTypeLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            tvAnalogSignalTypeLabel.BackColor = System.Drawing.Color.Transparent;
            tvAnalogSignalTypeLabel.CaptionScale = new System.Drawing.Size( 1000, 1000 );
            tvAnalogSignalTypeLabel.ControlID = "55";
            tvAnalogSignalTypeLabel.DoubleBuffer = true;
            tvAnalogSignalTypeLabel.Font = new System.Drawing.Font( "Verdana", 8.25F );
            tvAnalogSignalTypeLabel.HorizontalAlign = System.Drawing.StringAlignment.Near;
            tvAnalogSignalTypeLabel.Location = new System.Drawing.Point( 24, 80 );
            tvAnalogSignalTypeLabel.MaxVisibleLines = 1;
            tvAnalogSignalTypeLabel.Name = "tvAnalogSignalTypeLabel";
            tvAnalogSignalTypeLabel.Offset = new System.Drawing.Point( 0, 0 );
            tvAnalogSignalTypeLabel.Selectable = false;
            tvAnalogSignalTypeLabel.Size = new System.Drawing.Size( 144, 24 );
            tvAnalogSignalTypeLabel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
            tvAnalogSignalTypeLabel.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            tvAnalogSignalTypeLabel.TabIndex = 3;
            tvAnalogSignalTypeLabel.Text = "SignalType";
            tvAnalogSignalTypeLabel.TextTransparency = 1;
            tvAnalogSignalTypeLabel.ToolTip = "";
            tvAnalogSignalTypeLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // tvAnalogDeviceLabel
            // 
            tvAnalogDeviceLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            tvAnalogDeviceLabel.BackColor = System.Drawing.Color.Transparent;
            tvAnalogDeviceLabel.CaptionScale = new System.Drawing.Size( 1000, 1000 );
            tvAnalogDeviceLabel.ControlID = "56";
            tvAnalogDeviceLabel.DoubleBuffer = true;
            tvAnalogDeviceLabel.Font = new System.Drawing.Font( "Verdana", 8.25F );
            tvAnalogDeviceLabel.HorizontalAlign = System.Drawing.StringAlignment.Near;
            tvAnalogDeviceLabel.Location = new System.Drawing.Point( 24, 104 );
            tvAnalogDeviceLabel.MaxVisibleLines = 1;
            tvAnalogDeviceLabel.Name = "tvAnalogDeviceLabel";
            tvAnalogDeviceLabel.Offset = new System.Drawing.Point( 0, 0 );
            tvAnalogDeviceLabel.Selectable = false;
            tvAnalogDeviceLabel.Size = new System.Drawing.Size( 144, 24 );
            tvAnalogDeviceLabel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
            tvAnalogDeviceLabel.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            tvAnalogDeviceLabel.TabIndex = 4;
            tvAnalogDeviceLabel.Text = "DeviceCh";
            tvAnalogDeviceLabel.TextTransparency = 1;
            tvAnalogDeviceLabel.ToolTip = "";
            tvAnalogDeviceLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // tvAnalogBandNameLabel
            // 
            tvAnalogBandNameLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            tvAnalogBandNameLabel.BackColor = System.Drawing.Color.Transparent;
            tvAnalogBandNameLabel.CaptionScale = new System.Drawing.Size( 1000, 1000 );
            tvAnalogBandNameLabel.ControlID = "57";
            tvAnalogBandNameLabel.DoubleBuffer = true;
            tvAnalogBandNameLabel.Font = new System.Drawing.Font( "Verdana", 8.25F );
            tvAnalogBandNameLabel.HorizontalAlign = System.Drawing.StringAlignment.Near;
            tvAnalogBandNameLabel.Location = new System.Drawing.Point( 24, 128 );
            tvAnalogBandNameLabel.MaxVisibleLines = 1;
            tvAnalogBandNameLabel.Name = "tvAnalogBandNameLabel";
            tvAnalogBandNameLabel.Offset = new System.Drawing.Point( 0, 0 );
            tvAnalogBandNameLabel.Selectable = false;
            tvAnalogBandNameLabel.Size = new System.Drawing.Size( 144, 24 );
            tvAnalogBandNameLabel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
            tvAnalogBandNameLabel.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            tvAnalogBandNameLabel.TabIndex = 5;
            tvAnalogBandNameLabel.Text = "BandName";
            tvAnalogBandNameLabel.TextTransparency = 1;
            tvAnalogBandNameLabel.ToolTip = "";
            tvAnalogBandNameLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // tvAnalogCountryCodeLabel
            // 
            tvAnalogCountryCodeLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            tvAnalogCountryCodeLabel.BackColor = System.Drawing.Color.Transparent;
            tvAnalogCountryCodeLabel.CaptionScale = new System.Drawing.Size( 1000, 1000 );
            tvAnalogCountryCodeLabel.ControlID = "58";
            tvAnalogCountryCodeLabel.DoubleBuffer = true;
            tvAnalogCountryCodeLabel.Font = new System.Drawing.Font( "Verdana", 8.25F );
            tvAnalogCountryCodeLabel.HorizontalAlign = System.Drawing.StringAlignment.Near;
            tvAnalogCountryCodeLabel.Location = new System.Drawing.Point( 24, 176 );
            tvAnalogCountryCodeLabel.MaxVisibleLines = 1;
            tvAnalogCountryCodeLabel.Name = "tvAnalogCountryCodeLabel";
            tvAnalogCountryCodeLabel.Offset = new System.Drawing.Point( 0, 0 );
            tvAnalogCountryCodeLabel.Selectable = false;
            tvAnalogCountryCodeLabel.Size = new System.Drawing.Size( 144, 24 );
            tvAnalogCountryCodeLabel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
            tvAnalogCountryCodeLabel.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            tvAnalogCountryCodeLabel.TabIndex = 7;
            tvAnalogCountryCodeLabel.Text = "CountryCode";
            tvAnalogCountryCodeLabel.TextTransparency = 1;
            tvAnalogCountryCodeLabel.ToolTip = "";
            tvAnalogCountryCodeLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // tvAnalogTvStandardLabel
            // 
            tvAnalogTvStandardLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            tvAnalogTvStandardLabel.BackColor = System.Drawing.Color.Transparent;
            tvAnalogTvStandardLabel.CaptionScale = new System.Drawing.Size( 1000, 1000 );
            tvAnalogTvStandardLabel.ControlID = "59";
            tvAnalogTvStandardLabel.DoubleBuffer = true;
            tvAnalogTvStandardLabel.Font = new System.Drawing.Font( "Verdana", 8.25F );
            tvAnalogTvStandardLabel.HorizontalAlign = System.Drawing.StringAlignment.Near;
            tvAnalogTvStandardLabel.Location = new System.Drawing.Point( 24, 200 );
            tvAnalogTvStandardLabel.MaxVisibleLines = 1;
            tvAnalogTvStandardLabel.Name = "tvAnalogTvStandardLabel";
            tvAnalogTvStandardLabel.Offset = new System.Drawing.Point( 0, 0 );
            tvAnalogTvStandardLabel.Selectable = false;
            tvAnalogTvStandardLabel.Size = new System.Drawing.Size( 144, 24 );
            tvAnalogTvStandardLabel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
            tvAnalogTvStandardLabel.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            tvAnalogTvStandardLabel.TabIndex = 8;
            tvAnalogTvStandardLabel.Text = "TvStandard";
            tvAnalogTvStandardLabel.TextTransparency = 1;
            tvAnalogTvStandardLabel.ToolTip = "";
            tvAnalogTvStandardLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // tvAnalogCNILabel
            // 
            tvAnalogCNILabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            tvAnalogCNILabel.BackColor = System.Drawing.Color.Transparent;
            tvAnalogCNILabel.CaptionScale = new System.Drawing.Size( 1000, 1000 );
            tvAnalogCNILabel.ControlID = "60";
            tvAnalogCNILabel.DoubleBuffer = true;
            tvAnalogCNILabel.Font = new System.Drawing.Font( "Verdana", 8.25F );
            tvAnalogCNILabel.HorizontalAlign = System.Drawing.StringAlignment.Near;
            tvAnalogCNILabel.Location = new System.Drawing.Point( 24, 224 );
            tvAnalogCNILabel.MaxVisibleLines = 1;
            tvAnalogCNILabel.Name = "tvAnalogCNILabel";
            tvAnalogCNILabel.Offset = new System.Drawing.Point( 0, 0 );
            tvAnalogCNILabel.Selectable = false;
            tvAnalogCNILabel.Size = new System.Drawing.Size( 144, 24 );
            tvAnalogCNILabel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
            tvAnalogCNILabel.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            tvAnalogCNILabel.TabIndex = 9;
            tvAnalogCNILabel.Text = "tvCNI";
            tvAnalogCNILabel.TextTransparency = 1;
            tvAnalogCNILabel.ToolTip = "";
            tvAnalogCNILabel.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // tvAnalogVbiDataRateLabel
            // 
            tvAnalogVbiDataRateLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            tvAnalogVbiDataRateLabel.BackColor = System.Drawing.Color.Transparent;
            tvAnalogVbiDataRateLabel.CaptionScale = new System.Drawing.Size( 1000, 1000 );
            tvAnalogVbiDataRateLabel.ControlID = "61";
            tvAnalogVbiDataRateLabel.DoubleBuffer = true;
            tvAnalogVbiDataRateLabel.Font = new System.Drawing.Font( "Verdana", 8.25F );
            tvAnalogVbiDataRateLabel.HorizontalAlign = System.Drawing.StringAlignment.Near;
            tvAnalogVbiDataRateLabel.Location = new System.Drawing.Point( 24, 248 );
            tvAnalogVbiDataRateLabel.MaxVisibleLines = 1;
            tvAnalogVbiDataRateLabel.Name = "tvAnalogVbiDataRateLabel";
            tvAnalogVbiDataRateLabel.Offset = new System.Drawing.Point( 0, 0 );
            tvAnalogVbiDataRateLabel.Selectable = false;
            tvAnalogVbiDataRateLabel.Size = new System.Drawing.Size( 144, 24 );
            tvAnalogVbiDataRateLabel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
            tvAnalogVbiDataRateLabel.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            tvAnalogVbiDataRateLabel.TabIndex = 10;
            tvAnalogVbiDataRateLabel.Text = "VbiDataRate";
            tvAnalogVbiDataRateLabel.TextTransparency = 1;
            tvAnalogVbiDataRateLabel.ToolTip = "";
            tvAnalogVbiDataRateLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // tvAnalogCountryNameTextControl
            // 
            tvAnalogCountryNameTextControl.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            tvAnalogCountryNameTextControl.BackColor = System.Drawing.Color.Transparent;
            tvAnalogCountryNameTextControl.CaptionScale = new System.Drawing.Size( 1000, 1000 );
            tvAnalogCountryNameTextControl.ControlID = "73";
            tvAnalogCountryNameTextControl.DoubleBuffer = true;
            tvAnalogCountryNameTextControl.Font = new System.Drawing.Font( "Verdana", 8.25F );
            tvAnalogCountryNameTextControl.HorizontalAlign = System.Drawing.StringAlignment.Far;
            tvAnalogCountryNameTextControl.Location = new System.Drawing.Point( 208, 56 );
            tvAnalogCountryNameTextControl.MaxVisibleLines = 1;
            tvAnalogCountryNameTextControl.Name = "tvAnalogCountryNameTextControl";
            tvAnalogCountryNameTextControl.Offset = new System.Drawing.Point( 0, 0 );
            tvAnalogCountryNameTextControl.Selectable = false;
            tvAnalogCountryNameTextControl.Size = new System.Drawing.Size( 144, 24 );
            tvAnalogCountryNameTextControl.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
            tvAnalogCountryNameTextControl.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            tvAnalogCountryNameTextControl.TabIndex = 15;
            tvAnalogCountryNameTextControl.TextTransparency = 1;
            tvAnalogCountryNameTextControl.ToolTip = "";
            tvAnalogCountryNameTextControl.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // tvAnalogSignalTypeTextControl
            // 
            tvAnalogSignalTypeTextControl.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            tvAnalogSignalTypeTextControl.BackColor = System.Drawing.Color.Transparent;
            tvAnalogSignalTypeTextControl.CaptionScale = new System.Drawing.Size( 1000, 1000 );
            tvAnalogSignalTypeTextControl.ControlID = "75";
            tvAnalogSignalTypeTextControl.DoubleBuffer = true;
            tvAnalogSignalTypeTextControl.Font = new System.Drawing.Font( "Verdana", 8.25F );
            tvAnalogSignalTypeTextControl.HorizontalAlign = System.Drawing.StringAlignment.Far;
            tvAnalogSignalTypeTextControl.Location = new System.Drawing.Point( 208, 80 );
            tvAnalogSignalTypeTextControl.MaxVisibleLines = 1;
            tvAnalogSignalTypeTextControl.Name = "tvAnalogSignalTypeTextControl";
            tvAnalogSignalTypeTextControl.Offset = new System.Drawing.Point( 0, 0 );
            tvAnalogSignalTypeTextControl.Selectable = false;
            tvAnalogSignalTypeTextControl.Size = new System.Drawing.Size( 144, 24 );
            tvAnalogSignalTypeTextControl.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
            tvAnalogSignalTypeTextControl.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            tvAnalogSignalTypeTextControl.TabIndex = 14;
            tvAnalogSignalTypeTextControl.TextTransparency = 1;
            tvAnalogSignalTypeTextControl.ToolTip = "";
            tvAnalogSignalTypeTextControl.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // tvAnalogDeviceTextControl
            // 
            tvAnalogDeviceTextControl.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            tvAnalogDeviceTextControl.BackColor = System.Drawing.Color.Transparent;
            tvAnalogDeviceTextControl.CaptionScale = new System.Drawing.Size( 1000, 1000 );
            tvAnalogDeviceTextControl.ControlID = "76";
            tvAnalogDeviceTextControl.DoubleBuffer = true;
            tvAnalogDeviceTextControl.Font = new System.Drawing.Font( "Verdana", 8.25F );
            tvAnalogDeviceTextControl.HorizontalAlign = System.Drawing.StringAlignment.Far;
            tvAnalogDeviceTextControl.Location = new System.Drawing.Point( 208, 104 );
            tvAnalogDeviceTextControl.MaxVisibleLines = 1;
            tvAnalogDeviceTextControl.Name = "tvAnalogDeviceTextControl";
            tvAnalogDeviceTextControl.Offset = new System.Drawing.Point( 0, 0 );
            tvAnalogDeviceTextControl.Selectable = false;
            tvAnalogDeviceTextControl.Size = new System.Drawing.Size( 144, 24 );
            tvAnalogDeviceTextControl.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
            tvAnalogDeviceTextControl.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            tvAnalogDeviceTextControl.TabIndex = 15;
            tvAnalogDeviceTextControl.TextTransparency = 1;
            tvAnalogDeviceTextControl.ToolTip = "";
            tvAnalogDeviceTextControl.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // tvAnalogBandNameTextControl
            // 
            tvAnalogBandNameTextControl.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            tvAnalogBandNameTextControl.BackColor = System.Drawing.Color.Transparent;
            tvAnalogBandNameTextControl.CaptionScale = new System.Drawing.Size( 1000, 1000 );
            tvAnalogBandNameTextControl.ControlID = "77";
            tvAnalogBandNameTextControl.DoubleBuffer = true;
            tvAnalogBandNameTextControl.Font = new System.Drawing.Font( "Verdana", 8.25F );
            tvAnalogBandNameTextControl.HorizontalAlign = System.Drawing.StringAlignment.Far;
            tvAnalogBandNameTextControl.Location = new System.Drawing.Point( 208, 128 );
            tvAnalogBandNameTextControl.MaxVisibleLines = 1;
            tvAnalogBandNameTextControl.Name = "tvAnalogBandNameTextControl";
            tvAnalogBandNameTextControl.Offset = new System.Drawing.Point( 0, 0 );
            tvAnalogBandNameTextControl.Selectable = false;
            tvAnalogBandNameTextControl.Size = new System.Drawing.Size( 144, 24 );
            tvAnalogBandNameTextControl.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
            tvAnalogBandNameTextControl.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            tvAnalogBandNameTextControl.TabIndex = 16;
            tvAnalogBandNameTextControl.TextTransparency = 1;
            tvAnalogBandNameTextControl.ToolTip = "";
            tvAnalogBandNameTextControl.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // tvAnalogCountryCodeTextControl
            // 
            tvAnalogCountryCodeTextControl.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            tvAnalogCountryCodeTextControl.BackColor = System.Drawing.Color.Transparent;
            tvAnalogCountryCodeTextControl.CaptionScale = new System.Drawing.Size( 1000, 1000 );
            tvAnalogCountryCodeTextControl.ControlID = "78";
            tvAnalogCountryCodeTextControl.DoubleBuffer = true;
            tvAnalogCountryCodeTextControl.Font = new System.Drawing.Font( "Verdana", 8.25F );
            tvAnalogCountryCodeTextControl.HorizontalAlign = System.Drawing.StringAlignment.Far;
            tvAnalogCountryCodeTextControl.Location = new System.Drawing.Point( 208, 176 );
            tvAnalogCountryCodeTextControl.MaxVisibleLines = 1;
            tvAnalogCountryCodeTextControl.Name = "tvAnalogCountryCodeTextControl";
            tvAnalogCountryCodeTextControl.Offset = new System.Drawing.Point( 0, 0 );
            tvAnalogCountryCodeTextControl.Selectable = false;
            tvAnalogCountryCodeTextControl.Size = new System.Drawing.Size( 144, 24 );
            tvAnalogCountryCodeTextControl.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
            tvAnalogCountryCodeTextControl.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            tvAnalogCountryCodeTextControl.TabIndex = 18;
            tvAnalogCountryCodeTextControl.TextTransparency = 1;
            tvAnalogCountryCodeTextControl.ToolTip = "";
            tvAnalogCountryCodeTextControl.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // tvAnalogTvStandardTextControl
            // 
            tvAnalogTvStandardTextControl.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            tvAnalogTvStandardTextControl.BackColor = System.Drawing.Color.Transparent;
            tvAnalogTvStandardTextControl.CaptionScale = new System.Drawing.Size( 1000, 1000 );
            tvAnalogTvStandardTextControl.ControlID = "79";
            tvAnalogTvStandardTextControl.DoubleBuffer = true;
            tvAnalogTvStandardTextControl.Font = new System.Drawing.Font( "Verdana", 8.25F );
            tvAnalogTvStandardTextControl.HorizontalAlign = System.Drawing.StringAlignment.Far;
            tvAnalogTvStandardTextControl.Location = new System.Drawing.Point( 208, 200 );
            tvAnalogTvStandardTextControl.MaxVisibleLines = 1;
            tvAnalogTvStandardTextControl.Name = "tvAnalogTvStandardTextControl";
            tvAnalogTvStandardTextControl.Offset = new System.Drawing.Point( 0, 0 );
            tvAnalogTvStandardTextControl.Selectable = false;
            tvAnalogTvStandardTextControl.Size = new System.Drawing.Size( 144, 24 );
            tvAnalogTvStandardTextControl.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
            tvAnalogTvStandardTextControl.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            tvAnalogTvStandardTextControl.TabIndex = 19;
            tvAnalogTvStandardTextControl.TextTransparency = 1;
            tvAnalogTvStandardTextControl.ToolTip = "";
            tvAnalogTvStandardTextControl.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // tvAnalogTvCniTextControl
            // 
            tvAnalogTvCniTextControl.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            tvAnalogTvCniTextControl.BackColor = System.Drawing.Color.Transparent;
            tvAnalogTvCniTextControl.CaptionScale = new System.Drawing.Size( 1000, 1000 );
            tvAnalogTvCniTextControl.ControlID = "80";
            tvAnalogTvCniTextControl.DoubleBuffer = true;
            tvAnalogTvCniTextControl.Font = new System.Drawing.Font( "Verdana", 8.25F );
            tvAnalogTvCniTextControl.HorizontalAlign = System.Drawing.StringAlignment.Far;
            tvAnalogTvCniTextControl.Location = new System.Drawing.Point( 208, 224 );
            tvAnalogTvCniTextControl.MaxVisibleLines = 1;
            tvAnalogTvCniTextControl.Name = "tvAnalogTvCniTextControl";
            tvAnalogTvCniTextControl.Offset = new System.Drawing.Point( 0, 0 );
            tvAnalogTvCniTextControl.Selectable = false;
            tvAnalogTvCniTextControl.Size = new System.Drawing.Size( 144, 24 );
            tvAnalogTvCniTextControl.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
            tvAnalogTvCniTextControl.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            tvAnalogTvCniTextControl.TabIndex = 20;
            tvAnalogTvCniTextControl.TextTransparency = 1;
            tvAnalogTvCniTextControl.ToolTip = "";
            tvAnalogTvCniTextControl.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // tvAnalogVbiRateTextControl
            // 
            tvAnalogVbiRateTextControl.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            tvAnalogVbiRateTextControl.BackColor = System.Drawing.Color.Transparent;
            tvAnalogVbiRateTextControl.CaptionScale = new System.Drawing.Size( 1000, 1000 );
            tvAnalogVbiRateTextControl.ControlID = "81";
            tvAnalogVbiRateTextControl.DoubleBuffer = true;
            tvAnalogVbiRateTextControl.Font = new System.Drawing.Font( "Verdana", 8.25F );
            tvAnalogVbiRateTextControl.HorizontalAlign = System.Drawing.StringAlignment.Far;
            tvAnalogVbiRateTextControl.Location = new System.Drawing.Point( 208, 248 );
            tvAnalogVbiRateTextControl.MaxVisibleLines = 1;
            tvAnalogVbiRateTextControl.Name = "tvAnalogVbiRateTextControl";
            tvAnalogVbiRateTextControl.Offset = new System.Drawing.Point( 0, 0 );
            tvAnalogVbiRateTextControl.Selectable = false;
            tvAnalogVbiRateTextControl.Size = new System.Drawing.Size( 144, 24 );
            tvAnalogVbiRateTextControl.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.StretchToFit;
            tvAnalogVbiRateTextControl.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
            tvAnalogVbiRateTextControl.TabIndex = 21;
            tvAnalogVbiRateTextControl.TextTransparency = 1;
            tvAnalogVbiRateTextControl.ToolTip = "";
            tvAnalogVbiRateTextControl.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // audioModeLabel
            // 
            audioModeLabel.ControlID = "54";
            // 
            // audioModeTextControl
            // 
            audioModeTextControl.ControlID = "74";
            // 
            // TvAnalogChannelInfo2ftUI
            // 
            AutoScaleBaseSize = new System.Drawing.Size( 5, 13 );
            ClientSize = new System.Drawing.Size( 568, 397 );
            Name = "TvAnalogChannelInfo2ftUI";
            panel.ResumeLayout( false );
            ResumeLayout( false );
        }
        #endregion
    }
}

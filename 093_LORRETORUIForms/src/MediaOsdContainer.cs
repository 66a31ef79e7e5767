/*
 * Builds the media playback on-screen display from text, slider and time-shift controls, and gives
 * callers Update methods that write mute, volume, item index, titles, info and playback position
 * into those controls. The constructor registers the controls with the base container. The volume
 * slider and the standalone title display go in as plain controls, and the title display is also
 * added as hidden. Previous, date, index, current, info, next and position go in as both info
 * controls and plain controls. A one-second timer keeps the date text current until Dispose stops
 * it. The standalone title is shown only while the info set is not visible.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using LORRETOR.Typedefs;
using Elreno.Spezi.Controls;
// using Elreno.Spezi.UserInterface; (no such namespace)
using BraviVia.Translation;

namespace LORRETOR.UI.Forms
{
    public class MediaOsdContainer : OsdContainer
    {
        private GalrozaTextControl muteControl;
        private GalrozaSlider volumeControl;
        private GalrozaTextControl previousItemControl;
        private GalrozaTextControl datetimeControl;
        private GalrozaTextControl itemIndexControl;
        private GalrozaTextControl currentItemControl;
        private GalrozaTextControl currentItemInfoControl;
        private GalrozaTextControl nextItemControl;
        protected GalrozaTimeShift currentItemPositionControl;
        private GalrozaTextControl displayCurrentItemControl;
        private System.Windows.Forms.Timer datetimeTimer;

        public MediaOsdContainer()
        {
            // InitializeComponent creates the control fields, so it has to run before
            // InitializeControls and before the Add calls below; otherwise those calls would get
            // null controls.
            InitializeComponent();
            InitializeControls();

            // A Windows Forms timer raises Tick on the UI thread, so the handler can set control
            // text directly. The date text stays unset until the first tick, one second after
            // Start.
            this.datetimeTimer = new System.Windows.Forms.Timer();
            this.datetimeTimer.Interval = 1000;
            this.datetimeTimer.Tick += new System.EventHandler(this.OnDatetimeTimerTick);

            AddControl(this.volumeControl);

            AddControl(this.displayCurrentItemControl);
            AddHiddenControl(this.displayCurrentItemControl);

            AddInfoControl(this.previousItemControl);
            AddInfoControl(this.datetimeControl);
            AddInfoControl(this.itemIndexControl);
            AddInfoControl(this.currentItemControl);
            AddInfoControl(this.currentItemInfoControl);
            AddInfoControl(this.nextItemControl);
            AddInfoControl(this.currentItemPositionControl);

            AddControl(this.previousItemControl);
            AddControl(this.datetimeControl);
            AddControl(this.itemIndexControl);
            AddControl(this.currentItemControl);
            AddControl(this.currentItemInfoControl);
            AddControl(this.nextItemControl);
            AddControl(this.currentItemPositionControl);

            // The timer is started last, after every control it writes to exists and has been
            // registered.
            this.datetimeTimer.Start();
        }

        /// <summary>
        /// Only the volume slider is hidden here; Update forces it to repaint at once.
        /// </summary>
        public void HideActiveControls()
        {
            volumeControl.OsdVisible = false;
            volumeControl.Update();
        }

        public void UpdateMute(bool muteValue)
        {
            if (muteValue)
            {
                ShowControl(this.muteControl);
            }
            else
            {
                HideControl(this.muteControl);
            }
        }

        public void UpdateVolume(int volumeLevel)
        {
            this.volumeControl.Value = volumeLevel;
            ShowControl(this.volumeControl);
        }

        public void UpdateIndex(int anIndex, int aCount)
        {
            // The incoming index is zero-based. For example, anIndex 0 and aCount 5 become "<index
            // label> 1 <detail label> 5".
            ++anIndex;
            string itemText = LanguageManager.GetInstance().GetString("LABEL_MEDIA_INFO_INDEX");
            string itemTextDetail = LanguageManager.GetInstance().GetString("LABEL_MEDIA_INFO_INDEX_DETAIL");
            this.itemIndexControl.Text = itemText + " " + anIndex.ToString() + " " + itemTextDetail + " " + aCount.ToString();
        }

        public void UpdateCurrentItem(string aTitle)
        {
            this.currentItemControl.Text = aTitle;
            this.displayCurrentItemControl.Text = aTitle;
            // While the info set is showing, the title already appears in currentItemControl, and
            // ShowInfo hides the standalone copy.
            if (InfoVisible == false)
            {
                ShowControl(this.displayCurrentItemControl);
            }
        }

        public void UpdateCurrentItemInfo(string someInfo)
        {
            this.currentItemInfoControl.Text = someInfo;
        }

        public void UpdatePreviousItem(string aTitle)
        {
            this.previousItemControl.Text = aTitle;
        }

        public void UpdateNextItem(string aTitle)
        {
            this.nextItemControl.Text = aTitle;
        }

        public void UpdateCurrentItemPosition(double position, double duration)
        {
            // The start is a DateTime of zero ticks, and position and duration are in seconds; for
            // example, duration 90.5 becomes a 1:30.5 maximum.
            this.currentItemPositionControl.StartTime = new System.DateTime(TimeSpan.FromSeconds(0).Ticks);
            this.currentItemPositionControl.MaxDuration = TimeSpan.FromSeconds(duration);
            this.currentItemPositionControl.CurrentDuration = TimeSpan.FromSeconds(position);
        }

        protected override void Dispose(bool disposing)
        {
            // Setting the field to null makes a second Dispose call skip the timer. Removing the
            // handler stops any further date updates.
            if (this.datetimeTimer != null)
            {
                this.datetimeTimer.Stop();
                this.datetimeTimer.Tick -= new EventHandler(OnDatetimeTimerTick);
                this.datetimeTimer.Dispose();
                this.datetimeTimer = null;
            }

            base.Dispose(disposing);
        }

        #region Overriden methods

        protected override void ShowInfo()
        {
            base.ShowInfo();

            // The standalone title is hidden after the base shows info, so the title appears only
            // once.
            HideControl(displayCurrentItemControl);
        }

        #endregion Overriden methods

        #region Event handling

        private void OnDatetimeTimerTick(object sender, EventArgs e)
        {
            this.datetimeControl.Text = DateTimeFormatter.GetFormatedCurrentDate();
        }

        #endregion Event handling

        #region Component Designer generated code

        /// <summary>
        /// Creates the ten child controls, gives each a ControlID, and adds them all inside
        /// SuspendLayout and ResumeLayout(false), so layout is not recomputed after each add.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();

            // muteControl
            this.muteControl = new GalrozaTextControl();
            this.muteControl.AntiAlias = GalrozaTextAntiAlias.Video;
            this.muteControl.BackColor = System.Drawing.Color.Transparent;
            this.muteControl.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.muteControl.ControlID = "201";
            this.muteControl.HorizontalAlign = StringAlignment.Center;
            this.muteControl.Location = new System.Drawing.Point(17, 17);
            this.muteControl.MaxVisibleLines = 1;
            this.muteControl.Name = "muteControl";
            this.muteControl.Offset = new System.Drawing.Point(0, 0);
            this.muteControl.StretchMode = GalrozaTextStretchModes.FitHeightToRect;
            this.muteControl.TabIndex = 0;
            this.muteControl.TextTransparency = 1;
            this.muteControl.VerticalAlign = StringAlignment.Center;

            // volumeControl
            this.volumeControl = new GalrozaSlider();
            this.volumeControl.Name = "volumeControl";
            this.volumeControl.ControlID = "200";
            this.volumeControl.Enabled = false;
            this.volumeControl.Min = 0;
            this.volumeControl.Max = 100;

            // previousItemControl
            this.previousItemControl = new GalrozaTextControl();
            this.previousItemControl.Name = "previousItemControl";
            this.previousItemControl.ControlID = "212";
            this.previousItemControl.StretchMode = GalrozaTextStretchModes.FitHeightToRect;

            // datetimeControl
            this.datetimeControl = new GalrozaTextControl();
            this.datetimeControl.Name = "datetimeControl";
            this.datetimeControl.ControlID = "215";
            this.datetimeControl.StretchMode = GalrozaTextStretchModes.FitHeightToRect;

            // itemIndexControl
            this.itemIndexControl = new GalrozaTextControl();
            this.itemIndexControl.Name = "itemIndexControl";
            this.itemIndexControl.ControlID = "207";
            this.itemIndexControl.StretchMode = GalrozaTextStretchModes.FitHeightToRect;

            // currentItemControl
            this.currentItemControl = new GalrozaTextControl();
            this.currentItemControl.Name = "currentItemControl";
            this.currentItemControl.ControlID = "210";
            this.currentItemControl.StretchMode = GalrozaTextStretchModes.FitHeightToRect;

            // currentItemInfoControl
            this.currentItemInfoControl = new GalrozaTextControl();
            this.currentItemInfoControl.Name = "currentItemInfoControl";
            this.currentItemInfoControl.ControlID = "211";
            this.currentItemInfoControl.StretchMode = GalrozaTextStretchModes.FitHeightToRect;

            // nextItemControl
            this.nextItemControl = new GalrozaTextControl();
            this.nextItemControl.Name = "nextItemControl";
            this.nextItemControl.ControlID = "213";
            this.nextItemControl.StretchMode = GalrozaTextStretchModes.FitHeightToRect;

            // currentItemPositionControl
            this.currentItemPositionControl = new GalrozaTimeShift();
            this.currentItemPositionControl.Name = "currentItemPositionControl";
            this.currentItemPositionControl.ControlID = "204";

            // displayCurrentItemControl
            this.displayCurrentItemControl = new GalrozaTextControl();
            this.displayCurrentItemControl.Name = "displayCurrentItemControl";
            this.displayCurrentItemControl.ControlID = "217";
            this.displayCurrentItemControl.StretchMode = GalrozaTextStretchModes.FitHeightToRect;

            this.Name = "MediaPlayerOsdContainer";
            this.Visible = true;
            this.Transparency = 0D;

            this.Controls.Add(this.muteControl);
            this.Controls.Add(this.volumeControl);
            this.Controls.Add(this.previousItemControl);
            this.Controls.Add(this.datetimeControl);
            this.Controls.Add(this.itemIndexControl);
            this.Controls.Add(this.currentItemControl);
            this.Controls.Add(this.currentItemInfoControl);
            this.Controls.Add(this.nextItemControl);
            this.Controls.Add(this.currentItemPositionControl);
            this.Controls.Add(this.displayCurrentItemControl);
            this.ResumeLayout(false);
        }

        #endregion Component Designer generated code
    }
}

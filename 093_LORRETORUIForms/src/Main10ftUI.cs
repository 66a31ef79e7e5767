/*
 * Shows the ten-foot main menu and swaps the panel's background picture to match the selected
 * action. The constructor adds seven action controls and, for each one, records a background image
 * path in a BitmapTable keyed by the control's name. Each selection stores that name and restarts
 * a one-shot 200 ms timer. When the timer fires, the handler runs on the panel's thread, looks up
 * the stored name's bitmap and applies it. Uninitialize stops and detaches the timer, and Dispose
 * releases the bitmap table.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using Elreno.Spezi.Controls;
using BraviVia.PMC.Base.IPC;
using BraviVia.Translation;
// using BraviVia.PlatformEvents; (no such namespace)
using BraviVia.PMC.Base.IPC;
// using BraviVia.PMC.CommandManager; (no such namespace)
// using BraviVia.PMC.Controller.Base; (no such namespace)
using BraviVia.PMC.PMCSettingsManager;
using BraviVia.QUASL;
// using BraviVia.XmlForms.XF_System; (no such namespace)
using Timer = System.Timers.Timer;

namespace LORRETOR.UI.Forms
{
    public class Main10ftUI : BaseForm
    {
        private Timer backgroundTimer;
        private Container components = null;
        private string currentControlName;
        private BitmapTable buttonTable;

        public Main10ftUI()
        {
            InitializeComponent();
            buttonTable = new BitmapTable();

            // The skinner supplies the directory that every background image path below is built
            // from.
            FormSkinner skinner = new FormSkinner ( this, GetSkinName ());
            string skinImageDir = skinner.FormSkinImageDirPath;

            AddActionControl(MappedAction.ACTION_TV, "TV", "1", Path.Combine(skinImageDir, "_bgd TV.png"));
            AddActionControl(MappedAction.ACTION_RADIO, "RADIO", "2", Path.Combine(skinImageDir, "_bgd Radio.png"));
            AddActionControl(MappedAction.ACTION_MUSIC, "MUSIC", "3", Path.Combine(skinImageDir, "_bgd Music.png"));
            AddActionControl(MappedAction.ACTION_MOVIE, "MOVIES", "4", Path.Combine(skinImageDir, "_bgd Movies.png"));
            AddActionControl(MappedAction.ACTION_PHOTO, "PHOTOS", "5", Path.Combine(skinImageDir, "_bgd Photos.png"));
            AddActionControl(MappedAction.ACTION_TOV, "TOV", "6", Path.Combine(skinImageDir, "_bgd TOV.png"));
            AddActionControl ( MappedAction.ACTION_SETTINGS, "SETTINGS", "7", Path.Combine ( skinImageDir, "_bgd Settings.png" ) );
        }

        public override void Uninitialize()
        {
            if (backgroundTimer != null)
            {
                backgroundTimer.Stop();
                // Detaching the handler keeps a pending Elapsed from reaching this form after it
                // is uninitialized.
                backgroundTimer.Elapsed -= OnTimeElapsed;
                backgroundTimer = null;
            }
            base.Uninitialize();
        }

        protected override void HandleSelectedControl(Control aControl)
        {

            // The timer is created lazily on the first selection, and again after Uninitialize has
            // cleared it.
            if (backgroundTimer == null)
            {
                backgroundTimer = new Timer(200);
                // Setting SynchronizingObject makes Elapsed run on the panel's thread, so the
                // handler can set panel properties directly.
                backgroundTimer.SynchronizingObject = GetPanel();
                backgroundTimer.Elapsed += OnTimeElapsed;
                backgroundTimer.Enabled = true;
                // With AutoReset false, each Start gives exactly one Elapsed call.
                backgroundTimer.AutoReset = false;
            }
            else
            {
                // Stopping and then restarting delays the image change. If three controls are
                // selected within 200 ms, only the last one's background is shown, 200 ms after
                // that selection.
                backgroundTimer.Stop();
            }

            // The name must be stored before Start, because OnTimeElapsed reads this field rather
            // than receiving the control.
            currentControlName = aControl.Name;
            backgroundTimer.Start();
        }

        protected override void Skin()
        {
            base.Skin();
            // TOV visibility is reapplied after the base skinning, so the setting is checked on
            // every skin pass.
            SetActionControlVisibleProperty("TOV", IsTOVEnabled());
        }

        protected override FormMode GetMode()
        {
            return FormMode.TenFt;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // Nulling the field keeps a second Dispose call from disposing the table twice.
                if (buttonTable != null)
                {
                    buttonTable.Dispose();
                    buttonTable = null;
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            this.Text = "Main10ftUI";
        }

        // set enable use of TOV Button
        private bool IsTOVEnabled()
        {
            PmcSettingsManager setting = PmcSettingsManager.GetInstance();
            string tovEnable = setting.GetProperty("TOV.Enable");
            // A missing "TOV.Enable" property hides the TOV control. Otherwise bool.Parse accepts
            // "true" or "false" in any letter case.
            if (tovEnable == null)
            {
                return false;
            }
            else
            {
                return bool.Parse(tovEnable);
            }
        }

        private void AddActionControl(string aName, string aControlName, string aControlID, string aBackgroundImage)
        {
            // The key for the image is the Name of the control that AddAction returns, so
            // OnTimeElapsed can find it from the selected control's Name.
            Control aControl = AddAction(aName, aControlName, aControlID);
            buttonTable.AddBitmap(aControl.Name, aBackgroundImage);
        }

        /// <summary>
        /// Runs on the UI thread through the timer's SynchronizingObject, and reads
        /// whatever control name was stored last.
        /// </summary>
        private void OnTimeElapsed(object source, ElapsedEventArgs e)
        {
            try
            {
                // The name stays null until the first selection.
                if (currentControlName == null)
                {
                    return;
                }

                Bitmap background = buttonTable.GetBitmap(currentControlName);
                if (background == null)
                {
                    return;
                }

                // A GalrozaPanel parent is made transparent so the new background image shows
                // through it.
                if (GetPanel().Parent is GalrozaPanel)
                {
                    GetPanel().Parent.BackColor = Color.Transparent;
                }

                GetPanel().BackgroundImage = background;
            }
            catch (Exception exp)
            {
                // Errors are logged and not rethrown, because this runs from the timer's event.
                PTrace.WriteLine("Exception " + exp.GetType() + " in OnTimeElapsed: " + exp.Message + exp.StackTrace, TraceLevel.Error);
            }
        }
    }
    /// <summary>
    /// The fields are in blue, green, red order, which matches the byte order in memory of a GDI+
    /// 24bpp RGB pixel.
    /// </summary>
    public struct Pixel24bppRgb
    {
        public byte B;
        public byte G;
        public byte R;
    }


    /// <summary>
    /// Four bytes in blue, green, red, alpha order match the memory layout of a GDI+ 32bpp ARGB
    /// pixel.
    /// </summary>
    public struct Pixel32bppArgb
    {
        public byte B;
        public byte G;
        public byte R;
        public byte A;
    }
}

/*
 * Base form for notification popups that fade in at the bottom right of the primary screen and
 * fade away instead of closing. The form starts hidden and fully transparent, topmost and out of
 * the taskbar. FadeIn raises opacity on a 5 ms timer. Once the form is opaque and AutoHide is set,
 * a second timer waits DisplayDuration, then FadeOut lowers opacity on a 10 ms timer and hides the
 * form. One _fadeTimer field carries each phase, and cancelling Closing turns a close into a
 * fade-out, so instances stay reusable.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using BraviVia.Translation;

namespace BraviVia.PMC.Service.Notification
{

    public abstract class NotificationWindow : System.Windows.Forms.Form
    {
        #region Fields ******************************************************

        private const int bottomOffset = 10;
        private const int rightOffset = 10;

        /// <summary>
        /// Static, so one language manager serves every notification window; NotificationManager
        /// assigns it in its constructor.
        /// </summary>
        private static LanguageManager _languageManager;
        private Timer _fadeTimer;
        private bool _autoHide;
        private TimeSpan _displayDuration;

        #endregion

        #region Properties **************************************************

        public static LanguageManager LanguageManager
        {
            set { _languageManager = value; }
            get { return _languageManager; }
        }

        #endregion

        #region Constructors and Destructors ********************************

        protected NotificationWindow()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(NotificationWindow));
            this.SuspendLayout();
            // 
            // NotificationWindow
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Info;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "NotificationWindow";
            this.Opacity = 0;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "PMCService Notification";
            this.TopMost = true;
            this.Visible = false;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.NotificationWindow_Closing);
            this.ResumeLayout(false);

        }

        #endregion

        #region Methods *****************************************************

        public bool AutoHide
        {
            get { return _autoHide; }
            // Turning AutoHide on while visible starts the close timer at once, replacing any
            // running timer, including an unfinished fade-in. Turning it on while hidden takes
            // effect at the end of the next FadeIn.
            set
            {
                if (value != _autoHide)
                {
                    _autoHide = value;
                    if (value == true && Visible == true)
                    {
                        if (_fadeTimer != null)
                        {
                            _fadeTimer.Stop();
                            _fadeTimer.Dispose();
                            _fadeTimer = null;
                        }
                        _fadeTimer = new Timer();
                        // Timer.Interval rejects values below 1, so DisplayDuration must be at
                        // least one millisecond before a close timer starts.
                        _fadeTimer.Interval = (int)this.DisplayDuration.TotalMilliseconds;
                        _fadeTimer.Tick += new EventHandler(Close_Tick);
                        _fadeTimer.Start();
                    }
                }
            }
        }

        public TimeSpan DisplayDuration
        {
            set { _displayDuration = value; }
            get { return _displayDuration; }
        }

        public void FadeIn()
        {
            //Move window to bottom right corner
            Location = new Point(Screen.PrimaryScreen.Bounds.Width - Width - rightOffset, Screen.PrimaryScreen.WorkingArea.Height - Height - bottomOffset);
            // Opacity is reset only for a hidden window; on a visible one the fade continues from
            // its current opacity.
            if (Visible == false)
            {
                Opacity = 0;
                Visible = true;
                Show();
            }

            // Any timer already held here is stopped and released first.
            if (_fadeTimer != null)
            {
                _fadeTimer.Stop();
                _fadeTimer.Dispose();
                _fadeTimer = null;
            }
            _fadeTimer = new Timer();
            _fadeTimer.Interval = 5;
            _fadeTimer.Tick += new EventHandler(FadeIn_Tick);
            _fadeTimer.Start();
        }

        public void FadeOut()
        {
            _fadeTimer = new Timer();
            _fadeTimer.Interval = 10;
            _fadeTimer.Tick += new EventHandler(FadeOut_Tick);
            _fadeTimer.Start();
        }

        private void FadeIn_Tick(object sender, EventArgs e)
        {
            // From 0 the first step is 0.01 and later steps are 0.05, giving 0, 0.01, 0.06, 0.11
            // and so on; about 21 ticks reach 1, where Form.Opacity clamps.
            Opacity += (Opacity < 0.01 ? 0.01 : 0.05);
            if (Opacity >= 1)
            {
                _fadeTimer.Stop();
                _fadeTimer.Dispose();
                _fadeTimer = null;
                if (AutoHide == true)
                {
                    _fadeTimer = new Timer();
                    _fadeTimer.Interval = (int)this.DisplayDuration.TotalMilliseconds;
                    _fadeTimer.Tick += new EventHandler(Close_Tick);
                    _fadeTimer.Start();
                }
            }
        }

        private void FadeOut_Tick(object sender, EventArgs e)
        {
            // Form.Opacity clamps negative values to 0, which lets the equality test end the fade;
            // starting from 1 it takes about 20 ticks.
            Opacity -= 0.05;
            if (Opacity == 0)
            {
                if (_fadeTimer != null)
                {
                    _fadeTimer.Stop();
                    _fadeTimer.Dispose();
                    _fadeTimer = null;
                }
                Hide();
            }
        }

        /// <summary>
        /// Cancelling the close keeps the form alive for reuse, and the fade-out then hides it. Any
        /// running fade or close timer is dropped first so it cannot start another phase.
        /// </summary>
        private void NotificationWindow_Closing(object sender, CancelEventArgs e)
        {
            if (_fadeTimer != null)
            {
                _fadeTimer.Stop();
                _fadeTimer.Dispose();
                _fadeTimer = null;
            }
            if (e != null)
            {
                e.Cancel = true;
            }

            FadeOut();
        }

        /// <summary>
        /// Fires when DisplayDuration has passed after a completed fade-in, or after AutoHide was
        /// switched on while visible.
        /// </summary>
        private void Close_Tick(object sender, EventArgs e)
        {
            if (_fadeTimer != null)
            {
                _fadeTimer.Stop();
                _fadeTimer.Dispose();
                _fadeTimer = null;
            }
            FadeOut();
        }

        protected string GetFormatedText(string str)
        {
            if (str.StartsWith("@") == false)
            {
                return str;
            }
            if (LanguageManager == null)
            {
                return str;
            }
            ArrayList list = new ArrayList();
            // Starting at 1 skips the @; empty pieces between adjacent semicolons are kept, so
            // argument positions stay aligned.
            int start = 1;
            int sep;
            do
            {
                sep = str.IndexOf(";", start);
                if (sep == -1)
                {
                    list.Add(str.Substring(start));
                    start = -1;
                }
                else
                {
                    list.Add(str.Substring(start, sep - start));
                    start = sep + 1;
                }
            } while (start != -1);

            if (list.Count == 0)
            {
                return str;
            }
            string ret = LanguageManager.GetString("Notification.Format." + list[0]);
            if (ret == null || ret == "")
            {
                return str;
            }
            for (int i = 0; i < list.Count - 1; i++)
            {
                ret = ret.Replace("{" + i + "}", list[i + 1].ToString());
            }

            return ret;
        }

        #endregion
    }

}

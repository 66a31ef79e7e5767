/*
 * Puts two text controls on the form's panel and keeps them current: one shows the current date
 * and time, and the other shows a translated label built from the form's type and stored action.
 * The constructor creates both controls and writes the time once. Initialize fills in the label
 * and starts the timer. Uninitialize detaches the controls and disposes the timer, and it needs
 * Initialize to have run first because only Initialize creates the timer. Each tick refreshes the
 * clock and then passes the tick on to TimerTick subscribers.
 */
using System;
using System.Windows.Forms;
using System.Text;
using System.Drawing;

using Elreno.Spezi.Controls;

using BraviVia.Translation;

namespace LORRETOR.UI.Forms
{
    /// <summary>
    /// Base contract with two phases for a form's shared controls: Initialize sets them up and
    /// Uninitialize tears them down.
    /// </summary>
    public abstract class CommonControls
    {
        #region Init & Dispose

        public abstract void Initialize();
        public abstract void Uninitialize();

        #endregion
    }

    public class Common10ftControls : CommonControls
    {
        #region Fields

        BaseForm baseForm;

        GalrozaTextControl navigationPathControl, dateTimeControl;
        Timer refreshTimer;

        #endregion

        #region Events

        /// <summary>
        /// Raised on each tick after the clock has been refreshed, with the timer as sender, so
        /// subscribers can run periodic work on the same interval.
        /// </summary>
        public event EventHandler TimerTick;

        #endregion

        #region Init & Dispose

        public Common10ftControls(BaseForm aBaseForm)
        {
            baseForm = aBaseForm;

            ControlFactory factory = new ControlFactory("DateTime", "31");
            dateTimeControl = factory.CreateTextControl() as GalrozaTextControl;
            dateTimeControl.Parent = baseForm.GetPanel();
            SetCurrentTime();

            factory = new ControlFactory("NavigationPath", "32");
            navigationPathControl = factory.CreateTextControl() as GalrozaTextControl;
            navigationPathControl.StretchMode = GalrozaTextStretchModes.Normal;
            navigationPathControl.Trimming = StringTrimming.EllipsisCharacter;
            navigationPathControl.Parent = baseForm.GetPanel();
        }

        public override void Initialize()
        {
            navigationPathControl.Text = GetNavigationPath();

            // A new timer is created on every call, so calling Initialize twice leaves the first
            // timer running.
            refreshTimer = new Timer();
            refreshTimer.Tick += OnTimerTick;
            refreshTimer.Interval = 900; // update every n milliseconds
            refreshTimer.Start();
        }

        public override void Uninitialize()
        {
            // Clearing Parent removes each control from the panel before its reference is dropped.
            navigationPathControl.Parent = null;
            navigationPathControl = null;

            dateTimeControl.Parent = null;
            dateTimeControl = null;

            // The timer is stopped and unhooked before Dispose so that no later tick reaches
            // SetCurrentTime after dateTimeControl is null.
            refreshTimer.Stop();
            refreshTimer.Tick -= OnTimerTick;
            refreshTimer.Dispose();
            refreshTimer = null;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Builds a lookup key from the form's runtime type name, adding "_" and the stored action
        /// when there is one, and translates that key. For example, a form of type XForm with
        /// action "Play" gives the key "XForm_Play", and a null action gives just "XForm".
        /// </summary>
        private string GetNavigationPath()
        {
            string path = baseForm.GetType().Name;
            string action = baseForm.TransitionHelper.StoredAction;
            if (action != null) {
                path += "_";
                path += action;
            }

            return LanguageManager.GetInstance().GetString(path);
        }

        private void SetCurrentTime()
        {
            dateTimeControl.Text = DateTimeFormatter.GetFormatedCurrentDate();
        }

        private void OnTimerTick(object sender, EventArgs e)
        {
            SetCurrentTime();

            if (TimerTick != null) {
                TimerTick(sender, e);
            }
        }

        #endregion
    }
}

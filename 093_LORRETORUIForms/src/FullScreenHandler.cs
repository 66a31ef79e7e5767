/*
 * Moves a player control and an OSD container between a normal panel and a fullscreen panel, and
 * toggles the main window between maximized and restored. Setting either panel or
 * OverlayFillsWindow runs SetControlMode, which acts only once both panels are set. With overlay
 * fill, it hides the normal panel and moves both controls onto the fullscreen panel. Otherwise,
 * the player goes to the normal panel and the OSD container to the main form's container.
 * InitializeControls hooks the controls stored by SetControls, so SetControls must come first.
 * Subclasses decide whether a switch toggles overlay fill or maximization.
 */
using System;

using System.Windows.Forms;
using System.Drawing;

using Elreno.Spezi.Controls;

namespace LORRETOR.UI.Forms
{
    #region Events

    // declared in Interfaces.cs: public delegate void OverlayFillModeChangedEventHandler(bool overlayFillsWindow);
    // declared in Interfaces.cs: public delegate void WindowMaximizedStateChangedEventHandler(bool windowIsMaximized);
    // declared in Interfaces.cs: public delegate void ControlParentChangedEventHandler(Control parent);

    #endregion

    public abstract class FullScreenHandler
    {
        #region Event Memebers

        public event OverlayFillModeChangedEventHandler OverlayFillModeChanged;
        public event WindowMaximizedStateChangedEventHandler WindowMaximizedStateChanged;

        public event ControlParentChangedEventHandler ControlParentChanged;

        #endregion

        #region Fields

        Elreno.Spezi.Controls.GalrozaPanel normalPanel = null;
        Elreno.Spezi.Controls.GalrozaPanel fullscreenPanel = null;

        protected Control playerControl = null;
        protected Control osdContainer = null;

        private bool overlayFillsWindow = false;
        /// <summary>
        /// True when the latest switch came from the full-screen key; a double click or the upper
        /// palette sets it false.
        /// </summary>
        private bool isSwitchingByKeyboard = false;

        #endregion

        #region Init & Dispose

        public FullScreenHandler()
        {
            isSwitchingByKeyboard = true;

            // ensure controls are in their place.
            FullscreenPanel = null;
            NormalPanel = null;
        }

        public Elreno.Spezi.Controls.GalrozaPanel NormalPanel
        {
            set
            {
                normalPanel = value;
                // A null panel is stored without any relayout; SetControlMode needs both panels
                // and would return anyway.
                if (normalPanel == null) {
                    return;
                }
                SetControlMode();
            }

            get
            {
                return normalPanel;
            }
        }

        public Elreno.Spezi.Controls.GalrozaPanel FullscreenPanel
        {
            set
            {
                fullscreenPanel = value;
                if (fullscreenPanel == null) {
                    return;
                }
                SetControlMode();
            }

            get
            {
                return fullscreenPanel;
            }
        }

        #endregion

        #region Properties

        public bool OverlayFillsWindow
        {
            set
            {
                // The field is set before SetControlMode so the relayout reads the new value. The
                // main form and listeners are then told, even when the value did not change.
                overlayFillsWindow = value;
                SetControlMode();
                PmcForm.MainForm.OverlayFillsTheWindow = value;

                if (OverlayFillModeChanged != null) {
                    OverlayFillModeChanged(value);
                }
            }
            get
            {
                return overlayFillsWindow;
            }
        }

        public bool IsSwitchingByKeyboard
        {
            get {
                return isSwitchingByKeyboard;
            }
        }

        #endregion

        #region Operations

        protected abstract void SwitchModeByMouse();
        protected abstract void SwitchModeByKeyboard();

        public void InitializeControls()
        {
            if (playerControl != null)
            {
                // Both controls share the same handlers, so a double click or key on either one
                // causes the same switch. Calling this again without UninitializeControls
                // subscribes the handlers twice.
                playerControl.DoubleClick += OnDoubleClickControl;
                playerControl.KeyDown += OnControlKeyDown;
            }

            if (osdContainer != null)
            {
                osdContainer.DoubleClick += OnDoubleClickControl;
                osdContainer.KeyDown += OnControlKeyDown;
            }
        }

        public void UninitializeControls()
        {
            if (playerControl != null)
            {
                playerControl.DoubleClick -= OnDoubleClickControl;
                playerControl.KeyDown -= OnControlKeyDown;
            }

            if (osdContainer != null)
            {
                osdContainer.Parent = null; // this needs to be taken in mind because the Osd Container is a shared resources
                osdContainer.DoubleClick -= OnDoubleClickControl;
                osdContainer.KeyDown -= OnControlKeyDown;
            }
        }

        public void SwitchModeByUpperPalette()
        {
            isSwitchingByKeyboard = false;
            SwitchWindowMode();
        }

        public virtual void SetControls(Control aPlayerControl, Control anOsdContainer)
        {
            // A null argument keeps the control already stored, so one control can be replaced
            // alone. Nothing moves until the next SetControlMode.
            if (aPlayerControl != null)
            {
                playerControl = aPlayerControl;
            }

            if (anOsdContainer != null)
            {
                osdContainer = anOsdContainer;
            }
        }

        public virtual void HandleKeyDown(KeyEventArgs e)
        {
            // Keys already handled are skipped, so subclasses that call the base first can check
            // e.Handled afterwards.
            if (e.Handled)
            {
                return;
            }

            if (MappedKey.FULLSCREEN.IsEqual(e))
            {
                isSwitchingByKeyboard = true;
                SwitchModeByKeyboard();
                e.Handled = true;
            }
        }

        #endregion

        #region Helper

        protected bool WindowIsMaximized
        {
            get
            {
                return PmcForm.MainForm.IsMaximized();
            }

            set
            {
                if (value)
                {
                    PmcForm.MainForm.Maximize(false);
                }
                else
                {
                    PmcForm.MainForm.Restore();
                }

                // The event reports the state read back from the main form after the call, not the
                // requested value.
                if (WindowMaximizedStateChanged != null)
                {
                    WindowMaximizedStateChanged(WindowIsMaximized);
                }
            }
        }

        protected void SwitchWindowMode()
        {
            // The current state is read from the main form, so the toggle follows maximize changes
            // made elsewhere.
            WindowIsMaximized = !WindowIsMaximized;
        }

        protected void SwitchControlMode()
        {
            OverlayFillsWindow = ! OverlayFillsWindow;
        }

        #endregion

        #region Event Handlers

        private void OnDoubleClickControl(object sender, EventArgs e)
        {
            isSwitchingByKeyboard = false;
            SwitchModeByMouse();
        }

        private void OnControlKeyDown(object sender, KeyEventArgs e)
        {
            HandleKeyDown(e);
        }

        private void SetControlMode()
        {
            if (NormalPanel == null || FullscreenPanel == null)
            {
                return;
            }

            // SmoothResize is off on the fullscreen panel while it hosts the controls and on again
            // when they leave.
            if (overlayFillsWindow)
            {
                NormalPanel.Hide();
                FullscreenPanel.SmoothResize = false;

                SetControlsParent(FullscreenPanel, FullscreenPanel);
            } else {
                FullscreenPanel.SmoothResize = true;

                SetControlsParent(NormalPanel, PmcForm.MainForm.GetContainer());
                NormalPanel.Show();
            }
        }

        private void SetControlsParent(Control aPlayerParent, Control anOsdContainerParent)
        {
            // player controller
            if (aPlayerParent != null && playerControl != null)
            {
                // Layout is suspended so that parent, location, size and dock are applied
                // together; ResumeLayout(false) does not force an immediate layout pass.
                aPlayerParent.SuspendLayout();
                playerControl.Parent = aPlayerParent;
                playerControl.Location = new Point(0, 0);
                playerControl.Size = aPlayerParent.Size;

                playerControl.Dock = DockStyle.Fill;
                playerControl.BringToFront();

                aPlayerParent.ResumeLayout(false);
            }

            // osd container
            if (anOsdContainerParent == null)
            {
                return;
            }

            anOsdContainerParent.SuspendLayout();

            if (osdContainer != null)
            {
                osdContainer.Parent = anOsdContainerParent;
                osdContainer.Location = new Point(0, 0);
                // When both controls share the fullscreen panel, the player is brought to the
                // front and the OSD container is sent to the back.
                osdContainer.SendToBack();
            }

            if (ControlParentChanged != null)
            {
                // Listeners receive the player's new parent, not the OSD container's.
                ControlParentChanged(aPlayerParent);
            }

            anOsdContainerParent.ResumeLayout(false);
        }

        #endregion
    }
}

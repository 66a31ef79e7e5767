using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using BraviVia.PMC.Base;
using BraviVia.PMC.Base.Remote;
using BraviVia.PMC.Base.Player;
using BraviVia.LORRETOR.Base.Player;
using BraviVia.PMC.Base.MediaItems;

using PT = BraviVia.QUASL.PTrace;

namespace BraviVia.PMC.Tools.SamplePlayer
    {
    /// <summary>
    /// Summary description for PlayerWindow.
    /// </summary>
    public class PlayerWindow: DockbarForm, IPlayerAllocator, IOverlayAllocator, IComparer
        {
        private System.ComponentModel.Container components = null;
        private Panel _secondaryPanel = null;
        private bool _singlePlayer = false;
        private Point oldLocation;
        private Size  oldSize;
        private FormBorderStyle oldBorderStyle;
        
        
        /// <summary>
        /// Class constructor
        /// </summary>
        public PlayerWindow()
            {
            InitializeComponent();

            this.MinimumSize = new Size(160, 120);

            Closing += new System.ComponentModel.CancelEventHandler(PlayerWindow_Closing);

            // All four dockbars stay permanently shown; nothing in this class turns auto-hide back
            // on.
            this.GetDockbar(DockbarPosition.Top).AutoHide = false;
            this.GetDockbar(DockbarPosition.Bottom).AutoHide = false;
            this.GetDockbar(DockbarPosition.Left).AutoHide = false;
            this.GetDockbar(DockbarPosition.Right).AutoHide = false;

            // Register as a special player allocator               
            PlayerProcess.Instance.OverlayAllocator = this;
            // This window becomes the allocator for players and overlays, so candidate ordering
            // follows Compare below.
            PlayerProcess.Instance.PlayerAllocator = this;
            
            // monitor player events           
            PlayerProcess.Instance.PlayerActivated += new EventHandler(Instance_PlayerActivated);
            PlayerProcess.Instance.PlayerDeactivated += new EventHandler(Instance_PlayerDeactivated);
            PlayerProcess.Instance.PlayerClosed += new EventHandler(Instance_PlayerClosed);
               
            // monitor CF events
            ChannelFinderProcess.Instance.CurrentChannelFinderChanged += new EventHandler(Instance_CurrentChannelFinderChanged);
             
            // register as IR interpreter
            IRCManager.Instance.IRCKeyPressed += new IRCEventHandler(Instance_IRCKeyPressed);
            }


           

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
            {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
            }

        /// <summary>
        /// This property controls whether we display more than one player at a time. If false, 
        /// we allow more than one player, otherwise we shut down the other players when a new one 
        /// gets activated.
        /// </summary>
        public bool SinglePlayer
            {
            get { return _singlePlayer; }
            set 
                {
                _singlePlayer = value;
                // Turning single-player mode on shuts down whatever player sits in the inset. The
                // panel itself stays. An empty panel makes Controls[0] throw, which is swallowed.
                // Setting it back to false restores nothing.
                if (_singlePlayer && (_secondaryPanel != null))
                    {
                    try
                        {
                        // Only first control should be the player
                        IPlayer player = _secondaryPanel.Controls[0] as IPlayer;
                        if (player != null) 
                            player.ShutdownPlayer();      
                        }
                    catch {;}
                    }
                }
            }

        
        /// <summary>
        /// This event is raised when the form switches to or from full screen mode.
        /// </summary>
        public event EventHandler FullScreenSwitched;
        

        /// <summary>
        /// This method toggles full screen mode.
        /// </summary>
        public bool FullScreen
            {
            get { return FormBorderStyle == FormBorderStyle.None; }
            set 
                {
                // Saving and restoring happen only on a real change. Otherwise setting true twice
                // would overwrite the saved bounds with the full-screen bounds.
                if (value != FullScreen)
                    {
                    DockToInside = value;

                    if (value)
                        {
                        // Captured before the border is removed, since removing it changes how
                        // Location and ClientSize relate. ClientSize rather than Size is saved so
                        // the restored window keeps the same inner area once its border returns.
                        oldBorderStyle = this.FormBorderStyle;
                        oldLocation    = this.Location;
                        oldSize        = this.ClientSize;

                        FormBorderStyle = FormBorderStyle.None;
                        // Fills the monitor the window is currently on, not necessarily the
                        // primary one.
                        this.Bounds = Screen.FromControl(this).Bounds;
                        }
                    else 
                        {
                        FormBorderStyle = oldBorderStyle;
                        this.Location   = oldLocation;
                        this.ClientSize = oldSize;
                        }
                    if (FullScreenSwitched != null)
                        {
                        try
                            {
                            // Subscriber exceptions are swallowed, so a failing handler does not
                            // reach the setter's caller, such as the remote-key handler. The mode
                            // switch has already happened by then.
                            FullScreenSwitched(this, EventArgs.Empty);
                            }
                        catch {;}
                        }
                    }
                }
            }


        /// <summary>
        /// This method initializes the form's controls.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PlayerWindow));
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Location = new Point((Screen.PrimaryScreen.Bounds.Width-this.Width)/2, (Screen.PrimaryScreen.Bounds.Height-this.Height)/2);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "PlayerWindow";
            this.ShowInTaskbar = true;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "PlayerWindow";
        }

        #region IPlayerAllocator Members
        /// <summary>
        /// This method retrieves a list of players, to be used to play a given object.
        /// If any player has been activated and can play the object, the player is inserted as
        /// first in the returned list.
        /// </summary>
        /// <param name="o">A reference to the object to be played.</param>
        public IPlayer[] AllocatePlayer(object o)
            {
            // Returns null, not an empty array, when no plugin accepts o.
            ArrayList candidates = new ArrayList();

            // find all IPlayer components that can play this object
            ArrayList players = PluginManager.Instance.FindComponents(typeof(IPlayer));
            if ((players != null) && (players.Count > 0))
                {
                foreach (IPlayer player in players)
                if (player.CanAccept(o))
                    candidates.Add(player);
                }

            if (candidates.Count > 0)
                {
                // Compare takes no object argument, so the item is stored here and must be set
                // before Sort. It keeps its last value afterwards.
                _objectToBePlayed = o;
                candidates.Sort(this);

                return (IPlayer[]) candidates.ToArray(typeof(IPlayer));
                }
            else return null;
            }

        /// <summary>
        /// Strict greater-than, so equal capabilities return false in both directions and Compare
        /// falls through to the inset tiebreak.
        /// </summary>
        private bool HasBetterCaps(IPlayer player, IPlayer preferredPlayer, object objectToBePlayed)
            {
            if (player.GetCapabilities(objectToBePlayed) > preferredPlayer.GetCapabilities(objectToBePlayed)) 
                return true;
            else 
                return false;
            }

        /// <summary>
        /// Primary means a direct child of the form; inset players are children of the panel. A
        /// non-Control player becomes null here, and Contains(null) is false.
        /// </summary>
        private bool IsPrimaryPlayer(IPlayer player)
            {
            return Controls.Contains(player as Control);
            }

        private bool IsSecondaryPlayer(IPlayer player)
            {
            return (this._secondaryPanel != null) && 
                   (_secondaryPanel.Contains(player as Control));
            }
        
        #endregion
        
        #region IOverlayAllocator Members
        /// <summary>
        /// This method retrieves a player, to be used as overlay for another player.
        /// It will typically be used by players that are used to graphically display
        /// a hollywood overlay.
        /// </summary>
        public IOverlayPlayer AllocateOverlay(object o)
            {
            // Returns the first candidate, in FindComponents order, that can overlay o, or null if
            // none can. A bare control is wrapped in a new visible form that it fills. A Form
            // candidate is returned unshown.
            ArrayList candidates = PluginManager.Instance.FindComponents(typeof(IOverlayPlayer));

            foreach (IOverlayPlayer p in candidates)
                if (p.CanOverlay(o)) 
                    {
                    if (p is Control && !(p is Form))
                        {
                        Control ctrl = p as Control;
                        ctrl.Dock = System.Windows.Forms.DockStyle.Fill;
                        Form form = new Form();
                        form.Controls.Add(ctrl);
                        form.Show();
                        }

                    return p;
                    }

            return null;
            }


        #endregion
        #region Plugin event handlers

        /// <summary>
        /// This method gets called when any player is deactivated. Note that the player is not really
        /// activated until we actually start playback, so we make sure that we don't listen to events
        /// that are caused by the player allocation process.
        /// </summary>
        private void Instance_PlayerDeactivated(object sender, EventArgs e)
            {
            PT.D2("Deactivate Player");
            // Only players hosted here, in the main area or the inset, are remembered. The next
            // activation uses this to decide what moves into the inset.
            IPlayer player = sender as IPlayer;
            if (IsPrimaryPlayer(player) || 
                IsSecondaryPlayer(player))
                this.deactivatedControl = sender as Control;
            }   

        Control deactivatedControl = null;

        private void Instance_PlayerActivated(object sender, EventArgs e)
            {
            PT.D2("Activate Player");
            Control ctrl = sender as Control;
            // An activation from the control just deactivated is a re-activation, not a switch. It
            // is ignored and the marker is cleared.
            if (ctrl == deactivatedControl)
                {
                PT.D2("Skipped cause previously deactivated");
                deactivatedControl = null;
                }
            else if (IsPrimaryPlayer(ctrl as IPlayer))
                PT.D2("skipped cause already activated");
            else
                {
                IPlayer deactivatedPlayer = null;

                if (deactivatedControl != null)
                    {
                    // Unhooked before removal so the outgoing player no longer forwards mouse
                    // movement to the form.
                    deactivatedControl.MouseMove -= new System.Windows.Forms.MouseEventHandler(ctrl_MouseMove);
                    // remove deactivated player
                    Controls.Remove(deactivatedControl);
                   
                    if (!SinglePlayer)
                        {
                        // The inset is created lazily at 120x90, the same 4:3 shape as the 160x120
                        // minimum window size.
                        if (_secondaryPanel == null)
                            {
                            _secondaryPanel = new Panel();    
                            _secondaryPanel.Size = new Size(120, 90);    
                            Controls.Add(_secondaryPanel);   
                            }

                        // if another player is in the secondary panel - it's about to be "deactivated"
                        if (!_secondaryPanel.Contains(ctrl) && (_secondaryPanel.Controls.Count > 0))
                            {
                            // Only first control should be the player
                            deactivatedPlayer = _secondaryPanel.Controls[0] as IPlayer;    
                            _secondaryPanel.Controls.Clear();
                            // don't send notification to activated player
                            if (deactivatedPlayer == (IPlayer) ctrl)
                                deactivatedPlayer = null;
                            }
                        }
                    else 
                        {
                        deactivatedPlayer = this.deactivatedControl as IPlayer;
                        // don't send notification to activated player
                        if (deactivatedPlayer == (IPlayer) ctrl)
                            deactivatedPlayer = null;
                        }
                    }

                // The new player fills the main area. BringToFront keeps the inset drawn above it.
                if (ctrl != null && !Controls.Contains(ctrl))
                    {
                    Controls.Add(ctrl);
                    ctrl.MouseMove += new System.Windows.Forms.MouseEventHandler(ctrl_MouseMove);
                    if (_secondaryPanel != null)
                        _secondaryPanel.BringToFront();
                    }

                // The outgoing player moves into the inset. The panel is non-null here because the
                // block above creates it whenever deactivatedControl is set and SinglePlayer is
                // false.
                if (!SinglePlayer &&
                    this.deactivatedControl != null &&
                    !_secondaryPanel.Contains(deactivatedControl)) 
                    _secondaryPanel.Controls.Add(deactivatedControl);
                deactivatedControl = null;

                // call Shutdown on deactivated control
                if (deactivatedPlayer != null) 
                    deactivatedPlayer.ShutdownPlayer();
                }
            }
    

        private void Instance_PlayerClosed(object sender, EventArgs e)
            {
            Control ctrl = sender as Control;
            if (ctrl == null)
                {
                PT.DW("Player closed that is no Control");
                return;
                }

            // Cleared so the next activation does not treat a closed control as a pending
            // deactivation.
            if (ctrl == deactivatedControl)
                deactivatedControl = null;

            try
                {
                //  remove control
                Controls.Remove(ctrl);
                ctrl.MouseMove -= new System.Windows.Forms.MouseEventHandler(ctrl_MouseMove);

                if (_secondaryPanel != null)
                    {
                    _secondaryPanel.Controls.Remove(ctrl);

                    // When the main area has lost its player, the inset player is promoted into
                    // it. With an empty inset, Controls[0] throws and the catch below logs it.
                    if (!HasPrimaryPlayer())
                        {                        
                        ctrl = _secondaryPanel.Controls[0];
                        _secondaryPanel.Controls.Clear();
                        Controls.Add(ctrl);
                        }

                    // An empty inset is removed and disposed; the next switch recreates it.
                    if (_secondaryPanel.Controls.Count == 0)
                        {
                        Controls.Remove(_secondaryPanel);
                        _secondaryPanel.Dispose();
                        _secondaryPanel = null;
                        }
                    }
                }
            catch (Exception x)
                {
                PT.DERR(x.Message);
                }

            DumpControls(this);
            DumpControls(_secondaryPanel);
            }


        /// <summary>
        /// Only direct children count. The inset panel itself is not an IPlayer.
        /// </summary>
        private bool HasPrimaryPlayer()
            {
            foreach (Control ctrl in Controls)
            if (ctrl is IPlayer)
                return true;

            return false;
            }


        private void DumpControls(Control ctrl) 
            {
            if (ctrl == null) return;

            PT.D2("Control: " + ctrl.Name);
            PT.D2("Subcontrols=" + ctrl.Controls.Count);
            foreach (Control c in ctrl.Controls)
                PT.D2(" * " + c.Name + "(" + c.GetType().FullName + ")" );
            }
            
        #endregion
        #region Misc event handlers
        
        private void PlayerWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
            {
            // Close all players when we close so the video will release (if we put
            // a delegate here to check for UserClosing, we don't need to do it in every
            // video player)
            while (PlayerProcess.Instance.Player != null)
                PlayerProcess.Instance.CloseActivePlayer();
            }


        private void ctrl_MouseMove(object sender, MouseEventArgs e) 
            {
            // Movement over a hosted player is forwarded so the form's own MouseMove handling
            // still sees it.
            OnMouseMove(e);
            }


        void Instance_CurrentChannelFinderChanged(object sender, EventArgs e)
            {
            // Invoke marshals the change onto the UI thread and blocks until it has run.
            Invoke(new ChannelFinderChangedMethod(ChannelFinderChanged));
            }
        
        void ChannelFinderChanged()
            {
            try
                {
                // While scanning, channel changes do not start playback, so a scan does not tune
                // each channel it passes.
                if (ChannelFinderProcess.Instance.IsRunning()) return;
                PlayerProcess.Instance.AddPlaybackObject(ChannelFinderProcess.Instance.CurrentChannelFinder);
                PlayerProcess.Instance.StartPlayback();
                }
            catch (Exception x)
                {
                PT.DERR(x.Message);
                }
            }
        
        private delegate void ChannelFinderChangedMethod();

        /// <summary>
        /// We listen to certain IRC keys to close the window or toggle full screen mode.
        /// </summary>
        private void Instance_IRCKeyPressed(object sender, IRCEventArgs args)
            {
            // Only Power and Live are handled; all other keys are ignored here.
            switch (args.Message)
                {
                case IRCMessage.Power: 
                    Close();
                    break;
       
                case IRCMessage.LiveTV:
                    // Switch player to full screen mode
                    FullScreen = !FullScreen;
                    break;
                }
            }
        #endregion
    
        /// <summary>
        /// This method toggles a dockbar.
        /// </summary>
        void ToggleDockbar(DockbarPosition position)
            {
            Dockbar dockbar = this.GetDockbar(position);

            // Flips the dockbar between expanded and hidden.
            if (!dockbar.IsExpanded())
                dockbar.ExpandDockbar();
            else 
                dockbar.HideDockbar();
            }

        #region IComparer Members


        /// <summary>
        /// Private field used to capture media object type when sorting.
        /// </summary>
        private object _objectToBePlayed;
        
        /// <summary>
        /// This method compares two players to decide what to use for playback.
        /// </summary>
        public int Compare(object x, object y)
            {
            // Precedence: the player already holding the object first, then a player in the main
            // area, then higher capability, then a player in the inset; otherwise equal. For
            // example, a main-area player with capability 2 sorts before an unhosted one with 5.
            if (x == y) return 0;


            IPlayer player = x as IPlayer;

            if (player.CurrentObject == _objectToBePlayed) 
                return -1;

            IPlayer otherPlayer = y as IPlayer;

            if (otherPlayer.CurrentObject == _objectToBePlayed) 
                return 1;            

            
            if (IsPrimaryPlayer(player)) return -1;
            if (IsPrimaryPlayer(otherPlayer)) return 1;

            bool x_is_better = HasBetterCaps(player, otherPlayer, _objectToBePlayed);
            if (x_is_better) return -1;

            // maybe it's the opposite
            if (HasBetterCaps(otherPlayer, player, _objectToBePlayed))                
                return 1;
                      
            if (IsSecondaryPlayer(player))
                return -1;

            if (IsSecondaryPlayer(otherPlayer))
                return 1;

            // they are equal
            return 0;
            }   
        #endregion            
        }
    }

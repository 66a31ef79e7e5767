/*
 * Hosts a Browser control that fills the form and hands it a plugin to run. The Plugin property
 * must be set before the form loads, because the Load handler activates the browser's plugin host
 * and then passes the plugin on. The Closing handler clears the plugin again. FullScreen switches
 * between a borderless window covering its screen and the saved border, position and client size,
 * and raises FullScreenSwitched after each change. Remote-control key events are subscribed to but
 * produce no action.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using BraviVia.PMC.WMCEConnector;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.Remote;
using BraviVia.PMC.Base.Player;
using BraviVia.LORRETOR.Base.Player;

namespace BraviVia.PMC.Tools.SamplePlayer
    {
    /// <summary>
    /// This implements a form that can host all our MCEControl objects. 
    /// </summary>
    public class PluginWindow : CustomizableToolbox  
        {
        private Browser _browser;

        private Plugin _plugin;
        
        //---------------------------------------------------------------------
        // Stuff borrowed from PlayerWindow
        private Point oldLocation;
        private Size  oldSize;
        private FormBorderStyle oldBorderStyle;


        /// <summary>
        /// Class constructor
        /// </summary>
        public PluginWindow()
            {
            InitializeComponent();

            ControlBox = true;

            // register as IR interpreter
            IRCManager.Instance.IRCKeyPressed += new IRCEventHandler(Instance_IRCKeyPressed);
            }


        public Plugin Plugin
            {
            get { return _plugin; }
            set 
                { 
                if (_plugin != value)
                    _plugin = value;
                }
            }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
            {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose (disposing);
            }


        private System.ComponentModel.Container components = null;
        private void InitializeComponent() 
            {
            this.components = new System.ComponentModel.Container();

        
            this._browser = new Browser();
            this._browser.Dock = DockStyle.Fill;
            Controls.Add(this._browser);



            this.Size = new System.Drawing.Size(1024, 768);
            this.Text = "Northwind MediaCenter";

            Load += new EventHandler(PluginWindow_Load);
            Closing += new System.ComponentModel.CancelEventHandler(PluginWindow_Closing);
            }


        private void PluginWindow_Load(object sender, EventArgs e)
            {
            // Runs on Load rather than in the constructor, so a Plugin assigned after construction
            // but before the form is shown still reaches the browser.
            _browser.ActivatePluginHost();
            _browser.Plugin = Plugin;
            }

        /// <summary>
        /// Remote control keys are not handled by this window.
        /// </summary>
        private void Instance_IRCKeyPressed(object sender, IRCEventArgs args)
            {
            }

        #region Plugin event handlers

        private void PluginWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
            {
            // Detaches the plugin from the browser before the form goes away.
            _browser.Plugin = null;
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
                // Skipping same-value assignments keeps a second switch to full screen from
                // overwriting the saved bounds with the full-screen ones.
                if (value != FullScreen)
                    {
                    DockToInside = value;

                    if (value)
                        {
                        oldBorderStyle = this.FormBorderStyle;
                        oldLocation    = this.Location;
                        // Client size rather than outer size is saved, matching the restore below,
                        // which runs after the border style is back.
                        oldSize        = this.ClientSize;

                        FormBorderStyle = FormBorderStyle.None;
                        // Screen.FromControl picks the display that holds most of the form, so
                        // full screen covers that monitor.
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
                        // A throwing subscriber is ignored, and the switch has already been
                        // applied.
                        try
                            {
                            FullScreenSwitched(this, EventArgs.Empty);
                            }
                        catch {;}
                        }
                    }
                }
            }        
        #endregion
        }
    }

/*
 * Runs a full channel scan from a settings page and rebuilds the channel lists from its results.
 * While the page is active, the host's "Next" button is relabelled to act as the scan start
 * button. Starting a scan opens a modal preview dialog whose Load starts the shared
 * ChannelFinderProcess. The process's start, done and end events are hooked on activation,
 * unhooked on deactivation, and passed to the UI thread through Invoke to lock or unlock the setup
 * panel. When the worker is done, inactive channels are purged unless the scan is additive; unless
 * stop was pressed, channel lists are rebuilt, committed, the cached channels in the editor and
 * favourites pages are reset, and the favourites page is shown.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using BraviVia.OOF;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.MediaItems.Queries;
using BraviVia.PMC.Base.Player;
using BraviVia.PMC.Base.Processes;
using BraviVia.PMC.PMCSettingsManager;
using BraviVia.PMC.Settings.Base;
using PTraceConfig = BraviVia.PMC.Settings.Base.PTraceConfig;
using BraviVia.PMC.Settings.Base.Controls;
using BraviVia.PMC.Settings.Channel.Editor;
using BraviVia.PMC.Settings.Channel.Favourites;
using BraviVia.QUASL;

#endregion

namespace BraviVia.PMC.Settings.Channel.Scan
{
    public class ScanPanel : SettingsPanel
    {
        private ScanSetupPanel scanSetupPanel1;
        private PageHeaderControl panelGeneral;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Cleared when a scan starts and set when the preview dialog relays a stop;
        /// process_WorkerDone reads it to skip list building and the page switch.
        /// </summary>
        private bool _stopPressed;

        #region Constructor

        public ScanPanel()
        {
            //
            // Required for Windows Form Designer support
            //
            this.InitializeComponent();

            // Hooked once in the constructor for the panel's whole life, unlike the process
            // events, which are hooked and unhooked on each activation.
            this.scanSetupPanel1.StartScan += new EventHandler(this.scanSetupPanel1_StartScan);
        }

        #endregion

        #region Activation

        public override void OnActivated()
        {
            base.OnActivated();

            PTrace.D2(PTraceConfig.DefaultTraceModule, "Activate and Connect");

            Global.Initialize();
            this.scanSetupPanel1.OnActivated();

            ChannelFinderProcess process = ChannelFinderProcess.Instance;

            this.UpdatePanels(false);

            // Paired with the removals in OnDeactivated; without them, each activation would add
            // another copy of these handlers and every process event would run them repeatedly.
            process.ProcessStarting   += this.process_WorkerStarting;
            process.WorkerDone        += this.process_WorkerDone;
            process.ProcessEnding     += this.process_WorkerEnding;

            this.Translate();

            // Turns the host's "Next" button into the scan start button for as long as this page
            // is active.
            this.FakeScanButtonIfNextButton(true);

            Global.Expand("Channels.Scan");
        }

        private void Translate()
        {
            this.panelGeneral.Translate("Channel.Scan.");
        }

        public override void OnDeactivated()
        {
            PTrace.D2(PTraceConfig.DefaultTraceModule, "Deactivate and Disconnect");

            base.OnDeactivated();

            this.scanSetupPanel1.OnDeactivated();

            ChannelFinderProcess process = ChannelFinderProcess.Instance;

            process.WorkerDone        -= this.process_WorkerDone;
            process.ProcessEnding     -= this.process_WorkerEnding;
            process.ProcessStarting   -= this.process_WorkerStarting;
            // Restores the host's "Next" button so other pages get its normal caption and
            // behaviour back.
            this.FakeScanButtonIfNextButton(false);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Hooked to MouseDown on the host's "Next" button, so the scan starts on mouse press
        /// rather than on a full click.
        /// </summary>
        private void StartButton_Click(object sender, MouseEventArgs e)
        {
            this.scanSetupPanel1.buttonStart_Click(sender, e);
        }

        /// <summary>
        /// Holds the "Next" button's own caption while it shows the start text, so the false branch
        /// can put it back; it stays empty until the first relabelling.
        /// </summary>
        private string sNext = "";

        /// <summary>
        /// With true, saves the "Next" caption, shows the translated start text, hides the setup
        /// panel's own start button and hooks MouseDown; with false, it reverses all three. If no
        /// control named "Next" is found under the top-level control, neither branch changes
        /// anything.
        /// </summary>
        protected void FakeScanButtonIfNextButton(bool b)
        {
            if (b)
            {
                Control cNext = Global.FindControl(this.TopLevelControl, "Next");

                if (cNext != null)
                {
                    this.sNext = cNext.Text;
                    cNext.Text = Global.LM.GetString("Channel.Scan.Setup.buttonStart.Text");
                    this.scanSetupPanel1.buttonStart.Visible = false;
                    cNext.MouseDown += new MouseEventHandler(this.StartButton_Click);
                }
            }
            else
            {
                Control cNext = Global.FindControl(this.TopLevelControl, "Next");

                if (cNext != null)
                {
                    cNext.Text = this.sNext;
                    // A newly created delegate still removes the earlier handler, because
                    // delegates with the same target and method compare equal.
                    cNext.MouseDown -= new MouseEventHandler(this.StartButton_Click);
                    this.scanSetupPanel1.buttonStart.Visible = true;
                }
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor.
        /// The Forms designer might not be able to load this method if it was changed.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ScanPanel));
            this.scanSetupPanel1 = new ScanSetupPanel();
            this.panelGeneral    = new PageHeaderControl();

            this.panelGeneral.SuspendLayout();
            this.SuspendLayout();

            this.panelGeneral.BackgroundImage = ((Image)(resources.GetObject("panelGeneral.BackgroundImage")));
            this.panelGeneral.Location        = new Point(0, 0);
            this.panelGeneral.Name            = "panelGeneral";
            this.panelGeneral.Size            = new Size(616, 68);
            this.panelGeneral.TabIndex        = 7;
            
            this.scanSetupPanel1.BackColor    = Color.FromArgb(202, 202, 204);
            this.scanSetupPanel1.Location     = new Point(8, 88);
            this.scanSetupPanel1.Name         = "scanSetupPanel1";
            this.scanSetupPanel1.Size         = new Size(592, 136);
            this.scanSetupPanel1.TabIndex     = 0;
            
            this.BackColor = Color.FromArgb(202, 202, 204);
            this.Controls.Add(this.scanSetupPanel1);
            this.Controls.Add(this.panelGeneral);
            this.Font = new Font("Arial", 9.75F, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
            this.Name = "ScanPanel";
            this.Size = new Size(616, 480);
            this.Layout += new LayoutEventHandler(this.ScanPanel_Layout);
            
            this.panelGeneral.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Stretches the header to the full width at its own height, then fills the rest with the
        /// setup panel, inset 10 pixels. With a 616x480 client and a 68-pixel header, the setup
        /// panel lands at (10, 78) with size 596x402.
        /// </summary>
        private void ScanPanel_Layout(object sender, LayoutEventArgs e)
        {
            this.panelGeneral.Location    = new Point(0, 0);
            this.panelGeneral.Size        = new Size(this.ClientSize.Width, this.panelGeneral.Height);
            this.scanSetupPanel1.Location = new Point(10, this.panelGeneral.Bottom + 10);
            this.scanSetupPanel1.Size     = new Size(this.ClientSize.Width - 20, this.ClientSize.Height - this.scanSetupPanel1.Top);
        }

        /// <summary>
        /// Restores the "Next" button first, so it cannot start a second scan, then blocks in the
        /// modal preview until that dialog closes.
        /// </summary>
        private void scanSetupPanel1_StartScan(object sender, EventArgs e)
        {
            this._stopPressed = false;
            this.FakeScanButtonIfNextButton(false);
            this.ShowPreviewDialog();
        }

        private void previewWindow_StopPressed(object sender, EventArgs e)
        {
            this._stopPressed = true;
        }

        #region Delegates

        private delegate void HidePreviewDialogDelegate();

        private delegate void ShowPageDelegate(string id);

        private delegate void ShowPreviewDialogDelegate();

        /// <summary>
        /// Matches UpdatePanels so the process handlers can pass it to Invoke, with the running
        /// flag boxed in an object array.
        /// </summary>
        private delegate void UpdatePanelsDelegate(bool running);

        #endregion

        #region Process EventHandlers

        private void process_WorkerStarting(object sender, EventArgs e)
        {
            PTrace.D2(PTraceConfig.DefaultTraceModule, "worker starting");

            // periodic controls must be updated in the right thread
            this.Invoke(new UpdatePanelsDelegate(this.UpdatePanels), new object [] {true});
        }

        /// <summary>
        /// Invoke is synchronous, so the setup panel is unlocked before cleanup starts. The UI
        /// thread can run it while the preview dialog is open, because a modal dialog keeps pumping
        /// messages.
        /// </summary>
        private void process_WorkerDone(object sender, EventArgs e)
        {
            PTrace.D2(PTraceConfig.DefaultTraceModule, "worker done");

            Thread.Sleep(100);
            this.Invoke(new UpdatePanelsDelegate(this.UpdatePanels), new object [] {false});

            // When adding not and old channel list must not be deleted!
            if (!BraviVia.PMC.PMCSettingsManager.PmcSettingsManager.GetInstance().GetPropertyAsBool("Scan.Additive", false))
                this.DeleteInactiveChannels();

            // A stopped scan still purges inactive channels above, but builds no lists and stays
            // on this page.
            if (!this._stopPressed)
            {
                // If Progress is not a DefaultProgress, the failed cast is swallowed and only this
                // description is lost.
                try
                {
                    ((DefaultProgress)ChannelFinderProcess.Instance.Progress).LargeDescription = "Channel.Scan.CreateChannelLists";
                }
                catch {}

                ChannelListHelper cHelp = new ChannelListHelper();

                cHelp.CreateAllChannelsLists();

                bool   CreateClValue    = Global.SM.GetPropertyAsBool("Scan.CreateMyFavourites", false);

                string[] cfNames        = this.scanSetupPanel1.GetEnableChannelFinderNames();
                bool     bIsDVBS        = false;

                // Any exception here abandons the remaining list work and the commit, but the
                // editor and favourites resets and the page switch below still run.
                try
                {
                    TransactionContext cTrans = new TransactionContext();

                    foreach (String s in cfNames)
                    {
                        if (ChannelFinderProcess.Instance.Name.ToLower().IndexOf("dvbstuner") >= 0)
                        {
                            PTrace.D2(PTraceConfig.DefaultTraceModule, "DVBS channel finder used");
                            bIsDVBS = true;
                        }

                        // Each enabled finder name gets its system list, pruned of inactive
                        // channels; then its device channel list is created and pruned again using
                        // that name.
                        ChannelList pcl = cHelp.GetChannelList(s, true);

                        pcl.Type = ChannelListType.SystemList;
                        cHelp.RemoveInactiveChannels(pcl);

                        cHelp.CreateDeviceChannelList(s);

                        cHelp.RemoveInactiveChannels(pcl, s);
                    }

                    // Empty system lists are deleted, and every list, deleted or kept, joins the
                    // one transaction, so a single commit saves both kinds of change.
                    foreach (ChannelList cl in cHelp.ChannelLists.Values)
                    {
                        if (cl.Type == ChannelListType.SystemList && cl.Channels.Count == 0)
                            cl.Delete();

                        cTrans.Add(cl);
                    }

                    cTrans.Commit();
                }
                catch {}

                EditorPanel.ResetChannels();
                FavouritesPanel.ResetChannels();

                // Default favourite lists are created only when the country is not the US.
                if (!Global.IsUSCountry)
                    FavouritesPanel.CreateDefaultChannellists(true);

                // Switching pages touches the UI, so it goes through Invoke like the panel updates
                // do.
                this.Invoke(new ShowPageDelegate(ShowPage), new object[] {"Channels.Favourites"});
            }
        }

        private void process_WorkerEnding(object sender, EventArgs e)
        {
            PTrace.D2(PTraceConfig.DefaultTraceModule, "worker ending");

            // periodic controls must be updated in the right thread
            this.Invoke(new UpdatePanelsDelegate(this.UpdatePanels), new object [] {false});
        }

        #endregion

        #region Member functions

        /// <summary>
        /// Locks the setup panel while the process runs, so scan settings cannot change mid-scan.
        /// </summary>
        private void UpdatePanels(bool running)
        {
            ChannelFinderProcess process = ChannelFinderProcess.Instance;

            this.scanSetupPanel1.Enabled = !running;
        }

        private void ShowPage(string id)
        {
            Global.ShowPage(id);
        }

        #region ScanPreview

        private void ShowPreviewDialog()
        {
            PTrace.D2(PTraceConfig.DefaultTraceModule, "create dialog");

            PreviewForm dialog = new PreviewForm();
            dialog.StopPressed += this.previewWindow_StopPressed;
            // Blocks until the dialog closes itself after the scan finishes; the stop flag may
            // have changed by then.
            dialog.ShowDialog();

            PTrace.D2(PTraceConfig.DefaultTraceModule, "finished");
        }

        /// <summary>
        /// A fixed dialog with no control box: it closes itself one second after the scan finishes,
        /// and relays stop presses to the outer panel.
        /// </summary>
        private class PreviewForm : Form
        {
            private ScanPreviewPanel previewPanel;

            public event EventHandler StopPressed;

            public PreviewForm()
            {
                this.previewPanel = new ScanPreviewPanel();

                this.BackColor = this.previewPanel.BackColor;

                this.FormBorderStyle = FormBorderStyle.FixedDialog;
                this.ControlBox      = false;
                this.MinimizeBox     = false;
                this.MaximizeBox     = false;
                // This resource key is swapped for its translation each time the form is
                // activated.
                this.Text            = "Scan.Preview.Window";
                this.Size            = new Size(600, 320);

                this.Controls.Add(this.previewPanel);
                this.ShowInTaskbar = false;

                this.previewPanel.ScanFinished   += this.previewPanel_ScanFinished;
                this.previewPanel.StopPressed    += this.previewPanel_StopPressed;
                // Activated during construction, before the form is shown; the close timer
                // deactivates it again.
                this.previewPanel.OnActivated();

                this.Load   += this.PreviewForm_Load;
                this.Layout += this.PreviewForm_Layout;
            }

            protected override void OnActivated(EventArgs e)
            {
                this.Text = Global.Translated("Scan.Preview.Window");
                base.OnActivated(e);
            }

            protected override void OnDeactivate(EventArgs e)
            {
                base.OnDeactivate(e);
            }

            private void PreviewForm_Layout(object sender, LayoutEventArgs e)
            {
                this.previewPanel.Location = new Point(10, 10);
                this.previewPanel.Size     = new Size(this.ClientSize.Width - 20, this.ClientSize.Height - 20);
            }

            /// <summary>
            /// Starting the process on Load means the process events, and this dialog's updates,
            /// begin only once the dialog exists.
            /// </summary>
            private void PreviewForm_Load(object sender, EventArgs e)
            {
                ChannelFinderProcess process = ChannelFinderProcess.Instance;

                process.ScanMode = ChannelFinderScanMode.Full;

                process.Start();
            }

            /// <summary>
            /// Stays null until the first scan-finished signal, and also works as a guard so only
            /// one timer is ever created.
            /// </summary>
            private System.Windows.Forms.Timer _closeTimer = null;

            private void previewPanel_ScanFinished(object sender, EventArgs e)
            {
                PTrace.D2(PTraceConfig.DefaultTraceModule, "scan finished");

                if (this._closeTimer != null)
                    return;

                this._closeTimer          =  new System.Windows.Forms.Timer();
                // Keeps the finished preview on screen for one second before closing.
                this._closeTimer.Interval =  1000;
                this._closeTimer.Tick     += this._closeTimer_Tick;
                this._closeTimer.Start();
            }

            private void previewPanel_StopPressed(object sender, EventArgs e)
            {
                if (this.StopPressed != null)
                    this.StopPressed(this, e);
            }

            /// <summary>
            /// Stops the timer so it fires only once, deactivates the preview, then closes the
            /// form, which ends ShowDialog in ShowPreviewDialog.
            /// </summary>
            private void _closeTimer_Tick(object sender, EventArgs e)
            {
                this._closeTimer.Stop();
                this.previewPanel.OnDeactivated();
                this.Close();
            }
        }

        #endregion

        #region Inactive channels

        /// <summary>
        /// Queries every Channel item and deletes the inactive ones in one transaction. A null
        /// result does nothing; an empty one commits an empty transaction.
        /// </summary>
        private void DeleteInactiveChannels()
        {
            IQuery query = new Query(typeof (BraviVia.PMC.Base.MediaItems.Channel));

            IQueryResult qr = query.Execute();
            if (qr != null)
            {
                TransactionContext cTrans = new TransactionContext();
                foreach (BraviVia.PMC.Base.MediaItems.Channel c in qr)
                {
                    if (!c.Active)
                    {
                        c.Delete();
                        cTrans.Add(c);
                    }
                }

                cTrans.Commit();
            }
        }

        #endregion

        #endregion

        #endregion
    }
}

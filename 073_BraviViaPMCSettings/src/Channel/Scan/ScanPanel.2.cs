/*
 * Settings page that starts a channel scan and hands the results to the favourites page. Pressing
 * start opens a modal preview form whose Load starts the singleton ChannelFinderProcess in
 * preview-only mode. The page listens to the process's starting, done and ending events only while
 * it is active, and marshals each onto the UI thread to disable or re-enable the setup panel. When
 * the worker finishes without a stop request, the handler rebuilds and prunes the channel lists,
 * then opens "Channels.Favourites". While the page is active, a top-level control named "Next" is
 * relabelled and wired to start the scan, and the setup panel's own start button is hidden.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using BraviVia.QUASL;
using Elreno.Spezi.Controls;

using BraviVia.OOF;
using PSSTObjects;
using BraviVia.Misc.Windows.Forms;

using BraviVia.PMC.Settings.Controls;
using BraviVia.PMC.Settings.Channel.Favourites;
using BraviVia.PMC.Base;
using BraviVia.PMC.Base.Teletext;
using BraviVia.PMC.Base.MediaItems;
using BraviVia.PMC.Base.Player;



namespace BraviVia.PMC.Settings.Channel.Scan
{
	/// <summary>
	/// Settings page that runs the channel scan.
	/// </summary>
	public class ScanPanel : SettingsPanel
	{

		#region ui components
		private ScanSetupPanel scanSetupPanel1;
		
		private PageHeaderControl panelGeneral;		
		private GalrozaTextControl textGeneralLabel;
		private GalrozaTextControl textGeneralDescription;
		private System.ComponentModel.IContainer components;
		#endregion


		
		public ScanPanel()
		{
			InitializeComponent();

			// Subscribed once for the control's lifetime, unlike the process events, which are
			// attached and detached on each activation.
			this.scanSetupPanel1.StartScan+=new EventHandler(scanSetupPanel1_StartScan);			
		}
		

		#region ui event handlers
		public override void OnActivated()
		{
			base.OnActivated();
			PTrace.D2("Activate and Connect");			

			//init
			Global.Initialize();
			this.scanSetupPanel1.OnActivated();

			//connect 
			
			ChannelFinderProcess process=ChannelFinderProcess.Instance;
			// Clears any disabled state left from an earlier scan before events can arrive.
			UpdatePanels(false);
			// These handlers are removed again in OnDeactivated, so the singleton's events reach
			// only an active page and never run a handler twice. Removing with fresh delegates
			// works because delegate equality compares target and method.
			process.ProcessStarting+=new EventHandler(process_WorkerStarting);	
			process.WorkerDone+=new EventHandler(process_WorkerDone);	
			process.ProcessEnding+=new EventHandler(process_WorkerEnding);	

			
			Translate();

			FakeScanButtonIfNextButton(true);

			
			Global.Expand("Channels.Scan");

		}

		
		private void Translate()
		{
			panelGeneral.Translate("Channel.Scan.");
		}

	

		public override void OnDeactivated()
		{
			PTrace.D2("Deactivate and Disconnect");

			base.OnDeactivated();
			
			//cleanup			
			this.scanSetupPanel1.OnDeactivated();


			//disconnect
			ChannelFinderProcess process=ChannelFinderProcess.Instance;
            process.WorkerDone-=new EventHandler(process_WorkerDone);	
            process.ProcessEnding-=new EventHandler(process_WorkerEnding);	
            process.ProcessStarting-=new EventHandler(process_WorkerStarting);	
		
			FakeScanButtonIfNextButton(false);
		}

		#endregion
	

		

		#region pre-scan preview dialog
		/// <summary>
		/// Modal dialog that runs the preview scan. It forwards the panel's Stop to the owning page
		/// and closes itself one second after the scan finishes.
		/// </summary>
		private class PreviewForm : Form
		{
			private ScanPreviewPanel previewPanel;
			public event EventHandler StopPressed;

			System.Windows.Forms.Timer _closeTimer=null;
			
			public PreviewForm()
			{
				this.previewPanel=new ScanPreviewPanel();				
				this.BackColor=this.previewPanel.BackColor;
				this.FormBorderStyle=FormBorderStyle.FixedDialog;
				this.ControlBox=false;
				this.MinimizeBox=false;
				this.MaximizeBox=false;
				this.Text="Scan.Preview.Window";
				this.Size=new Size(600,320);

				this.Controls.Add(this.previewPanel);

				this.previewPanel.ScanFinished+=new EventHandler(previewPanel_ScanFinished);
				this.previewPanel.StopPressed+=new EventHandler(previewPanel_StopPressed);
				this.previewPanel.OnActivated();
				
				this.Load+=new EventHandler(PreviewForm_Load);
				this.Layout+=new LayoutEventHandler(PreviewForm_Layout);
			}


			#region overrides: layout,load
			protected override void OnActivated(EventArgs e)
			{
				this.Text=Global.Translated("Scan.Preview.Window");
				base.OnActivated (e);
			}

			protected override void OnDeactivate(EventArgs e)
			{				
				base.OnDeactivate (e);
			}
		
			
			private void PreviewForm_Layout(object sender, LayoutEventArgs e)
			{
				this.previewPanel.Location=new Point(10,10);
				this.previewPanel.Size=new Size(this.ClientSize.Width-20,this.ClientSize.Height-20);
			}

			/// <summary>
			/// The scan is started on Load rather than in the constructor, so the process runs only
			/// once the dialog is actually being shown.
			/// </summary>
			private void PreviewForm_Load(object sender, EventArgs e)
			{
				
				//init scan
				ChannelFinderProcess process=ChannelFinderProcess.Instance;
				process.ScanMode=ChannelFinderScanMode.PreviewOnly;
                process.Start();                
			}
			#endregion

			#region preview panel event handlers
			private void previewPanel_ScanFinished(object sender, EventArgs e)
			{
				PTrace.D2("scan finished");
				//delay close
				if(this._closeTimer!=null) return;
				this._closeTimer=new System.Windows.Forms.Timer();
				this._closeTimer.Interval=1000;
				this._closeTimer.Tick+=new EventHandler(_closeTimer_Tick);
				this._closeTimer.Start();				
			}

			private void previewPanel_StopPressed(object sender, EventArgs e)
			{
				//forward event
				if(this.StopPressed!=null)
				{
					this.StopPressed(this,e);
				}
			}

			/// <summary>
			/// Stopping first keeps the tick from firing again on a closing form. Deactivating the
			/// panel before Close balances the OnActivated call in the constructor.
			/// </summary>
			private void _closeTimer_Tick(object sender, EventArgs e)
			{
				this._closeTimer.Stop();
				this.previewPanel.OnDeactivated();
				this.Close();						
			}
		
			#endregion
		}
		#endregion
			
		#region data members		
		/// <summary>
		/// Reset to false at each scan start and set by the dialog's Stop. process_WorkerDone reads
		/// it to skip saving lists.
		/// </summary>
		private bool _stopPressed=false;
		#endregion


		

		#region ui creation

		

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


        #region StartButton

        /// <summary>
        /// Reached through the Next button's MouseDown while FakeScanButtonIfNextButton(true) is in
        /// effect. It goes through the same start path as the hidden start button.
        /// </summary>
        private void StartButton_Click(object sender, MouseEventArgs e)
        {
            this.scanSetupPanel1.buttonStart_Click(sender, e);
        }
        #endregion

		#region InitializeComponent
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ScanPanel));
			this.scanSetupPanel1 = new ScanSetupPanel();
			this.panelGeneral = new PageHeaderControl();
			this.panelGeneral.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelGeneral
			// 
			this.panelGeneral.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelGeneral.BackgroundImage")));
			this.panelGeneral.Location = new System.Drawing.Point(0, 0);
			this.panelGeneral.Name = "panelGeneral";
			this.panelGeneral.Size = new System.Drawing.Size(616, 68);
			this.panelGeneral.TabIndex = 7;
			// 
			// scanSetupPanel1
			// 
			this.scanSetupPanel1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.scanSetupPanel1.Location = new System.Drawing.Point(8, 88);
			this.scanSetupPanel1.Name = "scanSetupPanel1";
			this.scanSetupPanel1.Size = new System.Drawing.Size(592, 136);
			this.scanSetupPanel1.TabIndex = 0;
			// 
			// ScanPanel
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.Controls.Add(this.scanSetupPanel1);
			this.Controls.Add(this.panelGeneral);
			this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Name = "ScanPanel";
			this.Size = new System.Drawing.Size(616, 480);
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.ScanPanel_Layout);
			this.panelGeneral.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// With the designer sizes, the header spans 616 wide by 68 high. The setup panel then sits
		/// at (10, 78) with size 596 by 402, because 616 - 20 = 596 and 480 - 78 = 402.
		/// </summary>
		private void ScanPanel_Layout(object sender, LayoutEventArgs e)
		{
			
			panelGeneral.Location=new Point(0,0);
			panelGeneral.Size=new Size(this.ClientSize.Width,panelGeneral.Height);
			
			scanSetupPanel1.Location=new Point(10,panelGeneral.Bottom+10);
			scanSetupPanel1.Size=new Size(this.ClientSize.Width-20,this.ClientSize.Height-scanSetupPanel1.Top);
			
			
		}
		#endregion

		#region methods
		/// <summary>
		/// Next is restored before the dialog opens, because ShowPreviewDialog blocks until the
		/// preview form closes.
		/// </summary>
		private void scanSetupPanel1_StartScan(object sender, EventArgs e)
		{
			this._stopPressed=false;

			
			FakeScanButtonIfNextButton(false);			
			ShowPreviewDialog();
		}


		private void previewWindow_StopPressed(object sender, EventArgs e)
		{
			//set scans stop flag
			this._stopPressed=true;
		}

	
		private void process_WorkerStarting(object sender, EventArgs e)
		{				
			PTrace.D2("worker starting");			
			// Invoke runs UpdatePanels on the control's thread and blocks the caller until it
			// returns.
			this.Invoke(new UpdatePanelsDelegate(this.UpdatePanels),new object[]{true});						
		}

		/// <summary>
		/// After a short 100 ms pause, this re-enables the panels. Unless Stop was pressed, it then
		/// saves the lists and waits 1000 ms, or 2000 ms for a DVB-S finder, before building
		/// default lists and switching page.
		/// </summary>
		private void process_WorkerDone(object sender, EventArgs e)
		{
			PTrace.D2("worker done");
			
			//exit update thread
			Thread.Sleep(100);

			//update panels so we get a preview of the scan results
			this.Invoke(new UpdatePanelsDelegate(this.UpdatePanels),new object[]{false});

			if(!_stopPressed==true)
			{
				//save the lists				

                #region ListHandling

                ChannelListHelper helper = new ChannelListHelper();
                helper.CreateAllChannelsLists();

                bool createMyFavourites =
                    Global.SM.GetPropertyAsBool("Scan.CreateMyFavourites", false);
                string[] scanNames = this.scanSetupPanel1.GetEnableChannelFinderNames();

                bool isDVBS = false;

                //save used channellists             
                foreach (string scanName in scanNames)
                {
                    // The test reads the process's Name, not scanName, so any enabled name sets
                    // isDVBS when that process name contains "dvbstuner".
                    if (ChannelFinderProcess.Instance.Name.ToLower().IndexOf("dvbstuner") >= 0)
                    {
                        PTrace.D2("DVBS channel finder used");
                        isDVBS = true;
                    }

                    // Each enabled finder's list is marked as imported automatically, which makes
                    // it eligible for the empty-list deletion below.
                    ChannelList list = helper.GetChannelList(scanName, true);
                    list.Type = ChannelListType.ImportedAutomatically;                                          
                    helper.RemoveInactiveChannels(list);

                    helper.RemoveInactiveChannels(list, scanName);
                }

                //delete empty channellists
                foreach (ChannelList list in helper.ChannelLists.Values)
                {
                    // Only automatically imported lists with zero channels are deleted. Every
                    // list, including deleted ones, is then committed.
                    if (list.Type == ChannelListType.ImportedAutomatically)
                        if (list.Channels.Count == 0)
                        {
                            list.Delete();
                        }

                    list.Commit();
                }

                #endregion

                //wait a second
                Thread.Sleep(isDVBS ? 2000 : 1000);

                //Full list should be as available as possible at this point
                FavouritesPanel.CreateDefaultChannellists(true);

                //show favourites				
                this.Invoke(new ShowPageDelegate(this.ShowPage), new object[] { "Channels.Favourites" });
			}
			
                          			
		}

		private void process_WorkerEnding(object sender, EventArgs e)
		{						
			PTrace.D2("worker ending");
			this.Invoke(new UpdatePanelsDelegate(this.UpdatePanels),new object[]{false});						
		}

		private delegate void UpdatePanelsDelegate(bool running);

		/// <summary>
		/// Disables the setup panel while a scan runs, so settings cannot change mid-scan.
		/// </summary>
		private void UpdatePanels(bool running)
		{
			//get worker process
			ChannelFinderProcess process=ChannelFinderProcess.Instance;						

			//show/hide
			this.scanSetupPanel1.Enabled=!running;
		}

		private delegate void ShowPreviewDialogDelegate();		
		/// <summary>
		/// ShowDialog blocks here until the form closes, whether by its one-second timer or
		/// otherwise, so "finished" is logged afterwards.
		/// </summary>
		private void ShowPreviewDialog()
		{
            PTrace.D2("create dialog");

			//create and open modal dialog with preview window
			PreviewForm dialog= new PreviewForm();
			dialog.StopPressed+=new EventHandler(previewWindow_StopPressed);
			dialog.ShowDialog();			
            PTrace.D2("finished");

		}


		private delegate void HidePreviewDialogDelegate();

		private delegate void ShowPageDelegate(string id);
        /// <summary>
        /// Called through Invoke from process_WorkerDone, so page navigation happens on the UI
        /// thread.
        /// </summary>
        private void ShowPage(string id)
        {                                                 
            Global.ShowPage(id);
        }


        /// <summary>
        /// Holds the Next button's original text between the faking and restoring calls.
        /// </summary>
        private string sNext = "";

        //Make Next and Start buttons work together (cosmetics)
        protected void FakeScanButtonIfNextButton(bool b)
        {
            // When no control named "Next" exists, nothing changes and the setup panel's own start
            // button stays visible.
            if (b)
            {
                //look for next and fake they are the same button....
                if (FormsHelper.FindControl(this.TopLevelControl, "Next") != null)
                {
                    sNext = FormsHelper.FindControl(this.TopLevelControl, "Next").Text;
                    FormsHelper.FindControl(this.TopLevelControl, "Next").Text =
                        Global.LM.GetString("Channel.Scan.Setup.buttonStart.Text");
                    this.scanSetupPanel1.buttonStart.Visible = false;
                    FormsHelper.FindControl(this.TopLevelControl, "Next").MouseDown +=
                        new MouseEventHandler(StartButton_Click);
                
                    return;
                }

            }
            else
            {
                if (FormsHelper.FindControl(this.TopLevelControl, "Next") != null)
                {
                    // The caption saved by the earlier true call is restored. The handler is
                    // removed so Next stops starting scans.
                    FormsHelper.FindControl(this.TopLevelControl, "Next").Text = sNext;
                    FormsHelper.FindControl(this.TopLevelControl, "Next").MouseDown -=
                        new MouseEventHandler(StartButton_Click);
                    this.scanSetupPanel1.buttonStart.Visible = true;
                }
            }
        }
        

		#endregion



      
	}
}

/*
 * Runs a full GIST EPG download from a wizard page and moves the wizard on to the mapping page
 * when it succeeds. The download button starts a UI-thread timer and a worker thread; the worker
 * asks the plugin manager for an EPGDecoder (creating one if none is found), hooks its progress
 * and channel events, and blocks in the decode call. Every UI change from the worker goes through
 * an Invoke wrapper. _parsePhase is written from the decoder's progress event and read by the
 * timer to choose how the bar moves. A non-null _downloadThread marks a running download.
 */
namespace BraviVia.PMC.Plugins.EPG.GIST.Settings
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.Threading;
	using System.ComponentModel;
	using System.Windows.Forms;

	using BraviVia.PMC.Settings;
	using BraviVia.PMC.Plugins.EPG.GIST.Settings;
	using BraviVia.PMC.Plugins.EPG.GIST;
	
	/// <summary>
	/// Summary description for GistWizardDownload.
	/// </summary>
	public class GistWizardDownload : BraviVia.PMC.Settings.SettingsPanel, IWizardPage
	{
		
		/// <summary>
		/// Filled on first access to Instance, so every caller shares one page and its download
		/// state.
		/// </summary>
		private static GistWizardDownload _instance = null;
		private bool				_cleanupPhase	= true;
		/// <summary>
		/// Reset to false at each download start; once true, the timer stops mapping
		/// Gist.DownloadProgress and cycles the bar instead.
		/// </summary>
		private bool				_parsePhase		= false;
		/// <summary>
		/// Backs EnableNext and is never set back to false here, so Next stays enabled once a
		/// download has succeeded or channels were found.
		/// </summary>
		private bool				_downloadFinished = false;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label labelDownloadInfo;
		private System.Windows.Forms.ProgressBar progressBarDownload;
		private Elreno.Spezi.Controls.GalrozaButton galrozaButtonDownload;
		private Elreno.Spezi.Controls.GalrozaPanel galrozaPanel1;
		private BraviVia.PMC.Settings.Base.Controls.PageHeaderControl panelGeneral;
		/// <summary>
		/// Non-null only while DownloadMethod runs; it blocks a second start and chooses the idle
		/// or busy layout when the page is activated.
		/// </summary>
		private Thread				_downloadThread	= null;
		private string				strDownload		= null;
		/// <summary>
		/// Used as a format string, with the channel name as argument {0}, by
		/// UpdateDownloadStateInternal.
		/// </summary>
		private string				strUpdate		= null;
		private string				strDataImport	= null;
		private string				strCleanup		= null;
		private System.Windows.Forms.Label labelProgressInfo;
		private Label label1;
		/// <summary>
		/// Copied onto the decoder just before each download starts.
		/// </summary>
		private bool				_enableDescription = true;


		public static GistWizardDownload Instance
		{
			get
			{
				if(null == _instance)
					_instance = new GistWizardDownload();
				return _instance;
			}
		}
		
        public GistWizardDownload()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Translate must run first because UpdateDownloadStateInternal reads the strings it fills.
        /// </summary>
        public override void OnActivated()
		{
			base.OnActivated();

			Translate();
			// Already on the UI thread here, so the internal method is called directly instead of
			// through Invoke.
			SetUIStatesInternal( _downloadThread==null );

			// Channels already in the store count as a finished download, so Next is enabled
			// without downloading again.
			if( GetGistChannelCount() > 0 )
				_downloadFinished = true;

			PerformLayout();
		}
		
		/// <summary>
		/// Counts every stored GistChannel; a null query result counts as zero.
		/// </summary>
		private int GetGistChannelCount()
		{
			BraviVia.OOF.IQuery q = new BraviVia.OOF.Query( typeof( GistChannel ) );
			BraviVia.OOF.IQueryResult result = q.Execute();
			if( null != result )
				return result.Count;
			return 0;
		}

		public bool EnableDescription
		{
			get{ return _enableDescription; }
			set{ _enableDescription = value; }
		}

		private void Translate()
		{
			panelGeneral.Translate( "GIST.Wizard.Download." );
			galrozaPanel1.GroupBoxCaption = Translator.Translated( "GIST.Wizard.Download.galrozaPanelDownload.Text" );			
			galrozaButtonDownload.Text = Translator.Translated( "GIST.Wizard.Download.galrozaButtonDownload.Text" );			
			labelDownloadInfo.Text = Translator.Translated( "GIST.Wizard.Download.labelDownloadInfo.Text" );
			strDownload = Translator.Translated( "GIST.Wizard.Download.Download.Text" );
			strUpdate = Translator.Translated( "GIST.Wizard.Download.Update.Text" );
			strCleanup = Translator.Translated( "GIST.Wizard.Download.Cleanup.Text" );
			strDataImport = Translator.Translated( "GIST.Wizard.Download.DataImport.Text" );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GistWizardDownload));
            this.panelGeneral = new BraviVia.PMC.Settings.Base.Controls.PageHeaderControl();
            this.labelDownloadInfo = new System.Windows.Forms.Label();
            this.progressBarDownload = new System.Windows.Forms.ProgressBar();
            this.galrozaButtonDownload = new Elreno.Spezi.Controls.GalrozaButton(this.components);
            this.galrozaPanel1 = new Elreno.Spezi.Controls.GalrozaPanel();
            this.labelProgressInfo = new System.Windows.Forms.Label();
            this.label1 = new Label();
            this.galrozaPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelGeneral
            // 
            this.panelGeneral.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.panelGeneral.BackColor = System.Drawing.Color.FromArgb(((byte)(202)), ((byte)(202)), ((byte)(204)));
            this.panelGeneral.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelGeneral.BackgroundImage")));
            this.panelGeneral.Location = new System.Drawing.Point(0, 0);
            this.panelGeneral.Name = "panelGeneral";
            this.panelGeneral.Size = new System.Drawing.Size(640, 68);
            this.panelGeneral.TabIndex = 0;
            // 
            // labelDownloadInfo
            // 
            this.labelDownloadInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.labelDownloadInfo.Location = new System.Drawing.Point(24, 24);
            this.labelDownloadInfo.Name = "labelDownloadInfo";
            this.labelDownloadInfo.Size = new System.Drawing.Size(352, 112);
            this.labelDownloadInfo.TabIndex = 1;
            this.labelDownloadInfo.Text = "labelPageHelp";
            // 
            // progressBarDownload
            // 
            this.progressBarDownload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.progressBarDownload.Location = new System.Drawing.Point(24, 32);
            this.progressBarDownload.Name = "progressBarDownload";
            this.progressBarDownload.Size = new System.Drawing.Size(344, 16);
            this.progressBarDownload.TabIndex = 2;
            // 
            // galrozaButtonDownload
            // 
            this.galrozaButtonDownload.BackColor = System.Drawing.Color.Transparent;
            this.galrozaButtonDownload.ClickSound = "";
            this.galrozaButtonDownload.ControlID = "";
            this.galrozaButtonDownload.DoubleBuffer = false;
            this.galrozaButtonDownload.GotFocusSound = "";
            this.galrozaButtonDownload.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaButtonDownload.ImageDisabled")));
            this.galrozaButtonDownload.ImageDown = ((System.Drawing.Image)(resources.GetObject("galrozaButtonDownload.ImageDown")));
            this.galrozaButtonDownload.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaButtonDownload.ImageMouseOver")));
            this.galrozaButtonDownload.ImageNormal = ((System.Drawing.Image)(resources.GetObject("galrozaButtonDownload.ImageNormal")));
            this.galrozaButtonDownload.ImageStretch = true;
            this.galrozaButtonDownload.Location = new System.Drawing.Point(120, 152);
            this.galrozaButtonDownload.LostFocusSound = "";
            this.galrozaButtonDownload.Name = "galrozaButtonDownload";
            this.galrozaButtonDownload.Selectable = true;
            this.galrozaButtonDownload.Size = new System.Drawing.Size(160, 29);
            this.galrozaButtonDownload.TabIndex = 3;
            this.galrozaButtonDownload.Text = "galrozaButtonDownload";
            this.galrozaButtonDownload.ToolTip = "";
            this.galrozaButtonDownload.Click += new System.EventHandler(this.galrozaButtonDownload_Click);
            // 
            // galrozaPanel1
            // 
            this.galrozaPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.galrozaPanel1.ControlID = "";
            this.galrozaPanel1.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                      this.labelProgressInfo,
                                                                                      this.galrozaButtonDownload,
                                                                                      this.labelDownloadInfo,
                                                                                      this.progressBarDownload});
            this.galrozaPanel1.GroupBoxCaption = "galrozaPanelDownload";
            this.galrozaPanel1.HasOutline = true;
            this.galrozaPanel1.Location = new System.Drawing.Point(240, 72);
            this.galrozaPanel1.Name = "galrozaPanel1";
            this.galrozaPanel1.OutlineColor = System.Drawing.Color.FromArgb(((byte)(144)), ((byte)(145)), ((byte)(153)));
            this.galrozaPanel1.OutlineWidth = 1F;
            this.galrozaPanel1.RescaleMode = false;
            this.galrozaPanel1.Size = new System.Drawing.Size(392, 400);
            this.galrozaPanel1.TabIndex = 4;
            this.galrozaPanel1.Text = "galrozaPanelDownload";
            this.galrozaPanel1.Transparency = 1;
            // 
            // labelProgressInfo
            // 
            this.labelProgressInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this.labelProgressInfo.Location = new System.Drawing.Point(24, 56);
            this.labelProgressInfo.Name = "labelProgressInfo";
            this.labelProgressInfo.Size = new System.Drawing.Size(344, 23);
            this.labelProgressInfo.TabIndex = 4;
            this.labelProgressInfo.Text = "label1";
            // 
            // label1
            // 
            this.label1.Image = ((System.Drawing.Image)(resources.GetObject("label1.Image")));
            this.label1.Location = new System.Drawing.Point(8, 72);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(232, 232);
            this.label1.TabIndex = 5;
            // 
            // GistWizardDownload
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((byte)(202)), ((byte)(202)), ((byte)(204)));
            this.Controls.Add(this.label1);
            this.Controls.Add(this.galrozaPanel1);
            this.Controls.Add(this.panelGeneral);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World, ((System.Byte)(0)));
            this.Name = "GistWizardDownload";
            this.Size = new System.Drawing.Size(640, 480);
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.GistWizardDownload_Layout);
            this.galrozaPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

		#region IWizardPage Members

		public event System.EventHandler PageStateChanged;

		/// <summary>
		/// _prevPage is fixed to the setup page by its field initializer.
		/// </summary>
		public IWizardPage PreviousPage
		{
			get { return _prevPage; }
		}
		
		public IWizardPage NextPage
		{
			get { return GistWizardMapping.Instance; }
		}

		public IWizardPage ClosePage
		{
			get { return GistWizardSummary.Instance; }
		}


		/// <summary>
		/// Keeps the wizard so DownloadCompleteInternal can move it to the next page.
		/// </summary>
		public IWizardPage EnterPage(IWizard wizard, WizardPageNavigateReason reason)
		{
			_wizard = wizard;
			OnActivated();
			return this;
		}

		private IWizard			_wizard = null;
		private IWizardPage		_prevPage = GistWizardSetup.Instance;

		/// <summary>
		/// Ignored while a download is running; the 500 ms timer is created here so that it ticks
		/// on the UI thread.
		/// </summary>
		private void galrozaButtonDownload_Click(object sender, System.EventArgs e)
		{
			QUASL.PTrace.D2( BraviVia.PMC.Base.EPG.PTraceConfig.DefaultTraceModule, "Start EPGDecode with GIST" );
			if( _downloadThread == null )
			{
				_progressTimer = new System.Windows.Forms.Timer();
				_progressTimer.Interval = 500;
				_progressTimer.Tick += new EventHandler( _progressTimer_Tick );
				_progressTimer.Start();

				progressBarDownload.Value = 0;

				_downloadThread = new Thread( new ThreadStart(DownloadMethod) );
				_downloadThread.Start();
			}
		}

		/// <summary>
		/// Runs on the worker thread. A successful decode returns early after clearing
		/// _downloadThread; every failure path falls through to the end, which re-enables the
		/// button so the user can retry.
		/// </summary>
		void DownloadMethod()
		{
			_cleanupPhase	= true;
			_parsePhase		= false;

			SetUIStates( false );

			// A null result is treated as an empty list, and an empty list gets a newly created
			// decoder.
			ArrayList decoders = BraviVia.PMC.Base.PluginManager.Instance.FindComponents( typeof( EPGDecoder ) );
			if(decoders == null) // nothing configured yet
			{
				decoders = new ArrayList();
			}
			if(decoders.Count == 0)
			{
				// instanciate gist decoder
				decoders.Add( new EPGDecoder() );
			}

			if( decoders != null && decoders.Count > 0 )
			{
				QUASL.PTrace.D2( BraviVia.PMC.Base.EPG.PTraceConfig.DefaultTraceModule, "cleanup" );
				_cleanupPhase = false;

				// Only the first decoder is used; an object that is not an IEPGDecoder leads to
				// the NoDecoderError message.
				BraviVia.PMC.Base.EPG.IEPGDecoder decoder = decoders[0] as BraviVia.PMC.Base.EPG.IEPGDecoder;
				if( decoder != null )
				{
					// setup progress reporting
					BraviVia.PMC.Base.Processes.DefaultProgress	progress = new BraviVia.PMC.Base.Processes.DefaultProgress();
					progress.ProgressChange += new BraviVia.PMC.Base.ProgressChangeEventHandler( progress_ProgressChange );
					(decoder as EPGDecoder).Progress = progress;

					(decoder as EPGDecoder).EnableDescription = EnableDescription;

					// "download" is a key that UpdateDownloadStateInternal swaps for the
					// translated text.
					UpdateDownloadState( "download", 10 );
					decoder.ChannelSwitched += new BraviVia.PMC.Base.EPG.EPGDecoderEventHandler( decoder_ChannelSwitched );
					try
					{
						QUASL.PTrace.D2( BraviVia.PMC.Base.EPG.PTraceConfig.DefaultTraceModule, "decode all channels" );
						// Blocks until all channels are decoded; exceptions are caught below and
						// shown to the user.
						decoder.StartEPGDecodeAllChannels( BraviVia.PMC.Base.EPG.EPGDecoderMode.Normal );
						QUASL.PTrace.D2( BraviVia.PMC.Base.EPG.PTraceConfig.DefaultTraceModule, "download finished" );

						// Set before the UI is re-enabled so that EnableNext is already true when
						// the wizard moves on.
						_downloadFinished = true;
						SetUIStates( true );
						DownloadComplete();
						_downloadThread = null;
						return;
					} 
					catch(Exception ex)
					{
						QUASL.PTrace.DERR( BraviVia.PMC.Base.EPG.PTraceConfig.DefaultTraceModule, ex );
						// The exception text becomes part of a translation key in
						// ShowErrorInternal.
						ShowError( ex.Message );
					}
					// Removing a new delegate works because delegates compare equal by target and
					// method.
					progress.ProgressChange -= new BraviVia.PMC.Base.ProgressChangeEventHandler( progress_ProgressChange );
				}
				else
				{
					QUASL.PTrace.DERR( BraviVia.PMC.Base.EPG.PTraceConfig.DefaultTraceModule, "NoDecoderError" );
					ShowError( "NoDecoderError" );
				}
			}
			else
			{
				QUASL.PTrace.DERR( BraviVia.PMC.Base.EPG.PTraceConfig.DefaultTraceModule, "NoDecoderError" );
				ShowError( "NoDecoderError" );
			}

			SetUIStates( true );
			_downloadThread = null;
		}

		void decoder_ChannelSwitched( object sender, BraviVia.PMC.Base.EPG.EPGDecoderEventArgs args )
		{
			UpdateDownloadState( "update:" + args.Channel.Name, 50 );
		}

		void progress_ProgressChange( object sender, BraviVia.PMC.Base.ProgressChangeEventArgs args )
		{
			// The phase is recognised only by LargeDescription ending in "parse".
			if( (sender as BraviVia.PMC.Base.IProgress).LargeDescription.EndsWith( "parse" ) )
			{
				_parsePhase = true;
				UpdateDownloadState( "dataimport", 25 );
			}
		}

		private System.Windows.Forms.Timer _progressTimer = null;
		/// <summary>
		/// Before parsing, the download percentage fills only the first quarter of the bar, using
		/// integer math: with Maximum 100 and DownloadProgress 60, 25*60/100 = 15 and 100*15/100 =
		/// 15. During parsing the bar steps by one per tick and wraps from Maximum back to
		/// Maximum/4 (25 for a maximum of 100).
		/// </summary>
		void _progressTimer_Tick( object sender, EventArgs e )
		{
			if( _parsePhase )
			{
				if( progressBarDownload.Value == progressBarDownload.Maximum )
				{
					progressBarDownload.Value = progressBarDownload.Maximum/4;
				}
				if( progressBarDownload.Value < progressBarDownload.Maximum )
				{
					progressBarDownload.Value = progressBarDownload.Value + 1;
				}
			}
			else
			{
				progressBarDownload.Value = (progressBarDownload.Maximum*(25*Gist.DownloadProgress/100))/100;
			}
		}

		private delegate void SetUIStatesMethod( bool enable );
		/// <summary>
		/// Invoke blocks the worker until the UI thread has run the change; any exception it throws
		/// is logged and swallowed.
		/// </summary>
		private void SetUIStates( bool enable )
		{
			try
			{
				Invoke( new SetUIStatesMethod(SetUIStatesInternal), new object[] { enable } );
			}
			catch( Exception ex )
			{
				QUASL.PTrace.DERR( BraviVia.PMC.Base.EPG.PTraceConfig.DefaultTraceModule, ex );
			}
		}
		/// <summary>
		/// true means idle: stops and drops the timer and shows the button and help text; false
		/// shows the progress label and bar and leaves any timer running.
		/// </summary>
		private void SetUIStatesInternal( bool enable )
		{
			if( _progressTimer != null )
				if( enable )
				{
					_progressTimer.Stop();
					_progressTimer = null;
				}
			galrozaButtonDownload.Enabled = enable;
			labelDownloadInfo.Visible = enable;
			labelProgressInfo.Visible = !enable;
			progressBarDownload.Visible = !enable;
		}

		// busy updating states!
		private delegate void UpdateDownloadStateMethod( string label, int progress );
		private void UpdateDownloadState( string label, int progress )
		{
			try
			{
				Invoke( new UpdateDownloadStateMethod(UpdateDownloadStateInternal), new object[] { label, progress } );
			} 
			catch( Exception ex )
			{
				QUASL.PTrace.DERR( BraviVia.PMC.Base.EPG.PTraceConfig.DefaultTraceModule, ex );
			}
		}
		/// <summary>
		/// Known keys map to translated strings and "update:" prefixes are formatted, so
		/// "update:News" gives strUpdate with "News" as {0}; any other label is shown unchanged.
		/// </summary>
		private void UpdateDownloadStateInternal( string label, int progress )
		{
			if( label == "download" )
				label = strDownload;
			else if( label == "cleanup" )
				label = strCleanup;
			else if( label == "dataimport" )
				label = strDataImport;
			else if( label.StartsWith( "update:" ) )
				label = String.Format( strUpdate,label.Substring("update:".Length) );

			labelProgressInfo.Text = label;
		}

		// error
		private delegate void ShowErrorMethod( string errorString );
		/// <summary>
		/// Unlike the other wrappers there is no catch here; the synchronous Invoke keeps the
		/// worker waiting until the message box is closed.
		/// </summary>
		private void ShowError( string errorString )
		{
			Invoke( new ShowErrorMethod(ShowErrorInternal), new object[] { errorString } );
		}
		private void ShowErrorInternal( string errorString )
		{
			// For "NoDecoderError" the keys are "GIST.Error.NoDecoderError.Message" and
			// ".Caption".
			string errorMessage	= Translator.Translated( "GIST.Error." + errorString + ".Message" );
			string errorCaption	= Translator.Translated( "GIST.Error." + errorString + ".Caption" );

			BraviVia.PMC.Settings.Base.Controls.MessageBox.Show( errorMessage,
				errorCaption,
				MessageBoxButtons.OK, MessageBoxIcon.Error );
		}

		// complete
		private delegate void DownloadCompleteMethod();
		private void DownloadComplete()
		{
			try
			{
				Invoke( new DownloadCompleteMethod(DownloadCompleteInternal) );
			}
			catch( Exception ex )
			{
				QUASL.PTrace.DERR( BraviVia.PMC.Base.EPG.PTraceConfig.DefaultTraceModule, ex );
			}
		}
		/// <summary>
		/// Does nothing if EnterPage was never called.
		/// </summary>
		private void DownloadCompleteInternal()
		{
			if( _wizard != null )
			{
				_wizard.CurrentPage = NextPage;
			}
		}

		public bool EnableNext
		{
			get { return _downloadFinished; }
		}

		public string HelpText
		{
			get{ return null; }
		}

		#endregion

		public void LeavePage(IWizard wizard, WizardPageNavigateReason reason)
		{
		}

		/// <summary>
		/// The panel fills the space right of the picture and below the header, minus 16: with
		/// 640x480, a 232-wide picture and a 68-high header it becomes 392x396. The button keeps
		/// its Top and is centred horizontally in the panel.
		/// </summary>
		private void GistWizardDownload_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			galrozaPanel1.Size				= new System.Drawing.Size( this.Width-16-label1.Width, this.Height-16-panelGeneral.Height );
			galrozaButtonDownload.Location	= new System.Drawing.Point( (galrozaPanel1.Width-galrozaButtonDownload.Width)/2, galrozaButtonDownload.Top );
		}
	}
}

/*
 * Shows the last wizard page, which reports whether the GIST key is set and unexpired and, if it
 * is, how many PMC channels, GIST channels and GIST EPG entries the queries count. Entering the
 * page sets where Back leads and calls OnActivated. OnActivated shows a preparing text and starts
 * a worker thread once the page has a window handle. The worker builds the report in the shared
 * Summary object and posts its text to the text box with BeginInvoke, and LeavePage aborts and
 * joins that thread.
 */
namespace BraviVia.PMC.Plugins.EPG.GIST.Settings
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.IO;

	using BraviVia.OOF;
	using Environment = BraviVia.PMC.Plugins.EPG.GIST.Environment;
	using Elreno.Spezi.Controls;
	using BraviVia.PMC.Settings;
	using BraviVia.PMC.Settings.Base.Controls;

	public class GistWizardSummary : BraviVia.PMC.Settings.SettingsPanel, IWizardPage
	{
		private System.Windows.Forms.TextBox textBox1;
		private Elreno.Spezi.Controls.GalrozaPanel pclePanel1;
		private BraviVia.PMC.Settings.Base.Controls.PageHeaderControl panelGeneral;
        /// <summary>
        /// Set by StartSummaryWorker and cleared by LeavePage, so it is null while no worker
        /// belongs to the page.
        /// </summary>
        private System.Threading.Thread thread;
        private System.Windows.Forms.Label label3;
		private static GistWizardSummary _instance;
		/// <summary>
		/// Created on first access and reused afterwards, so _prevPage and the worker field carry
		/// over between visits.
		/// </summary>
		public static GistWizardSummary Instance {
			get {
				if(_instance == null)
				{
					_instance = new GistWizardSummary();
				}
				return _instance;
			}
		}

		/// <summary>
		/// Set in EnterPage; a null value leaves the wizard's Prev button disabled.
		/// </summary>
		private IWizardPage _prevPage;
		private System.ComponentModel.Container components = null;

		public GistWizardSummary()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		public override void OnActivated()
		{
			base.OnActivated();
			Translate();

			textBox1.Text = Translator.Translated("GIST.Summary.Preparing");

			// The key check and the three count queries run on a worker, so OnActivated returns
			// with only the "Preparing" text shown. The worker hands its text over through the
			// page's handle, which the page first gets when the wizard adds it after this call: the
			// worker starts once it exists.
			if (IsHandleCreated)
				StartSummaryWorker(this, EventArgs.Empty);
			else
				HandleCreated += new EventHandler(StartSummaryWorker);

			PerformLayout();
		}

		private void StartSummaryWorker(object sender, EventArgs e)
		{
			// Unhooks itself so a later handle re-creation does not start a second worker; the
			// removal is harmless when the method is called directly.
			HandleCreated -= new EventHandler(StartSummaryWorker);
			this.thread = new System.Threading.Thread(new System.Threading.ThreadStart(UpdateSummaryWorkder));
			this.thread.Start();
		}

		private void UpdateSummaryWorkder()
		{
			// Runs on the worker, so the key check and the three count queries stay off the UI
			// thread.
			UpdateSummary();
			// the box is the UI thread's: the text is posted to it through the page, whose handle
			// exists (Mono runs an Invoke on the calling thread while the control's creating
			// thread is not yet recorded, which it is only after HandleCreated)
			BeginInvoke(new MethodInvoker(delegate { textBox1.Text = Summary.Instance.ToString(); }));
		}

		private void Translate()
		{
			panelGeneral.Translate("GIST.Wizard.Summary.");
			pclePanel1.GroupBoxCaption = Translator.Translated("GIST.Wizard.Summary.labelSummary.Text");
		}

		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GistWizardSummary));
			this.panelGeneral = new BraviVia.PMC.Settings.Base.Controls.PageHeaderControl();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.pclePanel1 = new Elreno.Spezi.Controls.GalrozaPanel();
			this.label3 = new System.Windows.Forms.Label();
			this.pclePanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelGeneral
			// 
			this.panelGeneral.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panelGeneral.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.panelGeneral.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelGeneral.BackgroundImage")));
			this.panelGeneral.Location = new System.Drawing.Point(0, 0);
			this.panelGeneral.Name = "panelGeneral";
			this.panelGeneral.Size = new System.Drawing.Size(640, 68);
			this.panelGeneral.TabIndex = 0;
			// 
			// textBox1
			// 
			this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.textBox1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBox1.Location = new System.Drawing.Point(16, 24);
			this.textBox1.Multiline = true;
			this.textBox1.Name = "textBox1";
			this.textBox1.ReadOnly = true;
			this.textBox1.Size = new System.Drawing.Size(368, 360);
			this.textBox1.TabIndex = 0;
			this.textBox1.Text = "";
			// 
			// pclePanel1
			// 
			this.pclePanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.pclePanel1.ControlID = "";
			this.pclePanel1.Controls.Add(this.textBox1);
			this.pclePanel1.GroupBoxCaption = "pcleGroupBoxSummary";
			this.pclePanel1.HasOutline = true;
			this.pclePanel1.Location = new System.Drawing.Point(240, 72);
			this.pclePanel1.Name = "pclePanel1";
			this.pclePanel1.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.pclePanel1.OutlineWidth = 1;
			this.pclePanel1.RescaleMode = false;
			this.pclePanel1.Size = new System.Drawing.Size(392, 400);
			this.pclePanel1.TabIndex = 1;
			this.pclePanel1.Text = "pcleGroupBoxSummary";
			this.pclePanel1.Transparency = 1;
            // 
            // label3
            // 
            this.label3.Image = ((System.Drawing.Image)(resources.GetObject("label3.Image")));
            this.label3.Location = new System.Drawing.Point(8, 72);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(232, 232);
            this.label3.TabIndex = 14;
            // 
            // GistWizardSummary
            // 
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
            this.Controls.Add(this.label3);
            this.Controls.Add(this.pclePanel1);
            this.Controls.Add(this.panelGeneral);
            this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Name = "GistWizardSummary";
            this.Size = new System.Drawing.Size(640, 480);
            this.pclePanel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		#region IWizardPage Members

		public event EventHandler PageStateChanged;

		public IWizardPage PreviousPage
		{
			get
			{
				return _prevPage;
			}
		}

		public IWizardPage NextPage
		{
			get
			{
				// this is the last page
				return null;
			}
		}

		public IWizardPage ClosePage
		{
			get
			{
				// no intermediate close
				return null;
			}
		}

		public void LeavePage(IWizard wizard, WizardPageNavigateReason reason)
		{
			// Abort followed by Join waits until the worker has ended before the page is left;
			// clearing the field makes a second leave a no-op.
			if (this.thread != null)
			{
				this.thread.Abort();
				this.thread.Join();
                this.thread = null;
			}
		}

		public IWizardPage EnterPage(IWizard wizard, WizardPageNavigateReason reason)
		{
			if (reason == WizardPageNavigateReason.NavigateNext)
			{
				// Only an arrival via Next reveals the predecessor, the mapping page.
				_prevPage = GistWizardMapping.Instance;
			}
			else
				// user navigates back to the page
			{
				// we don't know where the page was before
				_prevPage = null;
			}

			// Runs on every entry, so the summary is rebuilt each time the page is shown.
			OnActivated();

			// Returning itself keeps the wizard on this page.
			return this;
		}

		public bool EnableNext
		{
			get
			{
				// True has no effect on the Next button, because NextPage is null and that alone
				// disables it.
				return true;
			}
		}


		public string HelpText
		{
			get
			{
				return null;
			}
		}
		#endregion

		#region Update Summary
		private void UpdateSummary()
		{
			// Clears text from an earlier run. The result is then one line for a missing or an
			// expired key, or else a header, three count lines and a footer.
			Summary.Instance.Reset();

			if (Environment.Key == null || 
				Environment.Key == String.Empty)
			{
				// miss key
				Summary.Instance.Append(Translator.Translated("GIST.Summary.NotUsed"));
				return;
			}

			// The expiry date is only read after Initialize, which gets a PMC.GIST folder under
			// the temp path and the key.
			Gist.Initialize(Path.GetTempPath() + "PMC.GIST\\", Environment.Key);
			if (Gist.KeyExpiryDate < DateTime.Now)
			{
				// key expired
				Summary.Instance.Append(Translator.Translated("GIST.Summary.Expired"));
				return;
			}


			Summary.Instance.Append(Translator.Translated("GIST.Summary.Succeeded.Header"));
			// string.Format places each count into its translated pattern.
			Summary.Instance.Append(string.Format(Translator.Translated("GIST.Summary.Succeeded.PMCChannelCount"), GetPMCChannelCount()));
			Summary.Instance.Append(string.Format(Translator.Translated("GIST.Summary.Succeeded.GISTChannelCount"), GetGistChannelCount()));
			Summary.Instance.Append(string.Format(Translator.Translated("GIST.Summary.Succeeded.GISTEPGEntryCount"), GetGistEPGEntryCount()));
			Summary.Instance.Append(Translator.Translated("GIST.Summary.Succeeded.Footer"));
		}


		/// <summary>
		/// Each of the three count methods queries one type and returns the result's Count, or 0
		/// when Execute returns null.
		/// </summary>
		private int GetPMCChannelCount()
		{
			IQuery query = new Query(typeof(BraviVia.PMC.Base.MediaItems.Channel));
			IQueryResult result = query.Execute();
			if(result != null)
			{
				return result.Count;
			}
			return 0;
		}

		private int GetGistChannelCount()
		{
			IQuery query = new Query(typeof(GistChannel));
			IQueryResult result = query.Execute();
			if(result != null)
			{
				return result.Count;
			}
			return 0;
		}

		private int GetGistEPGEntryCount()
		{
			IQuery query = new Query(typeof(GistEPGEntry));
			IQueryResult result = query.Execute();
			if(result != null)
			{
				return result.Count;
			}
			return 0;
		}

        #endregion
	}
}

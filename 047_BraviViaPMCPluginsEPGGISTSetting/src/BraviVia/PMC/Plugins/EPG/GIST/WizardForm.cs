/*
 * Hosts a series of wizard pages in one panel and moves between them when the Prev, Next and
 * Cancel buttons are clicked. Each click stores a navigation reason and then assigns CurrentPage.
 * The setter asks the old page to leave, lets the new page's EnterPage choose the page actually
 * shown, docks that page in the panel and subscribes to its state changes. After each completed
 * switch, and whenever the page reports a state change, UpdateButtons decides which buttons are
 * enabled and whether the third button reads Cancel or Close. The texts come from a string table
 * loaded for the configured language at construction.
 */
namespace BraviVia.PMC.Plugins.EPG.GIST
{
	using System;
	using System.Globalization;
	using System.Drawing;

	using System.ComponentModel;
	using System.Windows.Forms;
	using Elreno.Spezi.Controls;
	using BraviVia.OOF;
	using BraviVia.PMC;
	using BraviVia.PMC.Settings;
	using BraviVia.PMC.PMCSettingsManager;
	using BraviVia.PMC.Plugins.EPG.GIST.Settings;

	public class WizardForm : System.Windows.Forms.Form, BraviVia.PMC.Plugins.EPG.GIST.Settings.IWizard
	{
		private System.Windows.Forms.Panel panelWizardPage;
		private Elreno.Spezi.Controls.GalrozaButton pcleButtonCancel;
		private Elreno.Spezi.Controls.GalrozaButton pcleButtonNext;
		private Elreno.Spezi.Controls.GalrozaButton pcleButtonPrev;
		private System.ComponentModel.IContainer components;

		private IWizardPage _currentPage = null;

		private string closeText = "";
		private string cancelText = "";

		/// <summary>
		/// Passed to LeavePage and EnterPage on the next CurrentPage assignment; the click handlers
		/// set it just before assigning, and otherwise it keeps its last value.
		/// </summary>
		private WizardPageNavigateReason _pageNavigateReason = WizardPageNavigateReason.None;
		/// <summary>
		/// Only the outermost setter call, when this returns to 0, adds the page to the panel,
		/// subscribes and updates the buttons.
		/// </summary>
		private int _setCurrentPageCount = 0;	// avoid recrusive calling into SetCurrentPage!

		public WizardForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// The configured language name selects the culture; the GistStringTable under the
			// configured language path is registered for it before Translate looks anything up.
			CultureInfo cultureInfo = new CultureInfo(BraviVia.PMC.PMCSettingsManager.PmcSettingsManager.GetInstance().GetProperty("General.Language"));
			if (cultureInfo == null) 
				cultureInfo = System.Windows.Forms.Application.CurrentCulture;
			Translator.LM.AddResource(BraviVia.PMC.PMCSettingsManager.PmcSettingsManager.GetInstance().GetProperty("General.LanguagePath"), 
				"GistStringTable", cultureInfo);
			// Must follow InitializeComponent, because it writes into the buttons created there.
			Translate();

			this.Load += new EventHandler(WizardForm_Load);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		protected void Translate()
		{
			this.Text = Translator.Translated("GIST.Wizard.Title");

			this.pcleButtonNext.Text = Translator.Translated("GIST.Wizard.pcleButtonNext.Text");
			this.pcleButtonPrev.Text = Translator.Translated("GIST.Wizard.pcleButtonPrev.Text");

			// Both texts are kept rather than assigned, because UpdateButtons picks one of them
			// per page.
			cancelText = Translator.Translated("GIST.Wizard.pcleButtonCancel.Text");
			closeText = Translator.Translated("GIST.Wizard.pcleButtonClose.Text");
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(WizardForm));
			this.panelWizardPage = new System.Windows.Forms.Panel();
			this.pcleButtonCancel = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.pcleButtonNext = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.pcleButtonPrev = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.SuspendLayout();
			// 
			// panelWizardPage
			// 
			this.panelWizardPage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panelWizardPage.Location = new System.Drawing.Point(8, 8);
			this.panelWizardPage.Name = "panelWizardPage";
			this.panelWizardPage.Size = new System.Drawing.Size(616, 376);
			this.panelWizardPage.TabIndex = 0;
			// 
			// pcleButtonCancel
			// 
			this.pcleButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.pcleButtonCancel.BackColor = System.Drawing.Color.Transparent;
			this.pcleButtonCancel.ClickSound = "";
			this.pcleButtonCancel.ControlID = "";
			this.pcleButtonCancel.DoubleBuffer = false;
			this.pcleButtonCancel.GotFocusSound = "";
			this.pcleButtonCancel.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleButtonCancel.ImageDisabled")));
			this.pcleButtonCancel.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleButtonCancel.ImageDown")));
			this.pcleButtonCancel.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleButtonCancel.ImageMouseOver")));
			this.pcleButtonCancel.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleButtonCancel.ImageNormal")));
			this.pcleButtonCancel.ImageStretch = true;
			this.pcleButtonCancel.Location = new System.Drawing.Point(496, 400);
			this.pcleButtonCancel.LostFocusSound = "";
			this.pcleButtonCancel.Name = "pcleButtonCancel";
			this.pcleButtonCancel.Selectable = true;
			this.pcleButtonCancel.Size = new System.Drawing.Size(126, 29);
			this.pcleButtonCancel.TabIndex = 1;
			this.pcleButtonCancel.Text = "pcleButton1";
			this.pcleButtonCancel.ToolTip = "";
			this.pcleButtonCancel.Click += new System.EventHandler(this.pcleButtonCancel_Click);
			// 
			// pcleButtonNext
			// 
			this.pcleButtonNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.pcleButtonNext.BackColor = System.Drawing.Color.Transparent;
			this.pcleButtonNext.ClickSound = "";
			this.pcleButtonNext.ControlID = "";
			this.pcleButtonNext.DoubleBuffer = false;
			this.pcleButtonNext.GotFocusSound = "";
			this.pcleButtonNext.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleButtonNext.ImageDisabled")));
			this.pcleButtonNext.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleButtonNext.ImageDown")));
			this.pcleButtonNext.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleButtonNext.ImageMouseOver")));
			this.pcleButtonNext.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleButtonNext.ImageNormal")));
			this.pcleButtonNext.ImageStretch = true;
			this.pcleButtonNext.Location = new System.Drawing.Point(360, 400);
			this.pcleButtonNext.LostFocusSound = "";
			this.pcleButtonNext.Name = "pcleButtonNext";
			this.pcleButtonNext.Selectable = true;
			this.pcleButtonNext.Size = new System.Drawing.Size(126, 29);
			this.pcleButtonNext.TabIndex = 2;
			this.pcleButtonNext.Text = "pcleButton2";
			this.pcleButtonNext.ToolTip = "";
			this.pcleButtonNext.Click += new System.EventHandler(this.pcleButtonNext_Click);
			// 
			// pcleButtonPrev
			// 
			this.pcleButtonPrev.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.pcleButtonPrev.BackColor = System.Drawing.Color.Transparent;
			this.pcleButtonPrev.ClickSound = "";
			this.pcleButtonPrev.ControlID = "";
			this.pcleButtonPrev.DoubleBuffer = false;
			this.pcleButtonPrev.GotFocusSound = "";
			this.pcleButtonPrev.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleButtonPrev.ImageDisabled")));
			this.pcleButtonPrev.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleButtonPrev.ImageDown")));
			this.pcleButtonPrev.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleButtonPrev.ImageMouseOver")));
			this.pcleButtonPrev.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleButtonPrev.ImageNormal")));
			this.pcleButtonPrev.ImageStretch = true;
			this.pcleButtonPrev.Location = new System.Drawing.Point(224, 400);
			this.pcleButtonPrev.LostFocusSound = "";
			this.pcleButtonPrev.Name = "pcleButtonPrev";
			this.pcleButtonPrev.Selectable = true;
			this.pcleButtonPrev.Size = new System.Drawing.Size(126, 29);
			this.pcleButtonPrev.TabIndex = 3;
			this.pcleButtonPrev.Text = "pcleButton3";
			this.pcleButtonPrev.ToolTip = "";
			this.pcleButtonPrev.Click += new System.EventHandler(this.pcleButtonPrev_Click);
			// 
			// WizardForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.ClientSize = new System.Drawing.Size(632, 446);
			this.ControlBox = false;
			this.Controls.Add(this.pcleButtonPrev);
			this.Controls.Add(this.pcleButtonNext);
			this.Controls.Add(this.pcleButtonCancel);
			this.Controls.Add(this.panelWizardPage);
			this.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HelpButton = true;
			this.MaximizeBox = false;
			this.Name = "WizardForm";
			this.Text = "WizardForm";
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.WizardForm_HelpRequested);
			this.ResumeLayout(false);

		}
		#endregion
		#region event handle
		private void pcleButtonPrev_Click(object sender, System.EventArgs e)
		{
			if (this.CurrentPage != null)
			{
				_pageNavigateReason = WizardPageNavigateReason.NavigatePrev;
				// A null PreviousPage is ignored by the setter, so the current page stays in
				// place.
				this.CurrentPage = this.CurrentPage.PreviousPage;
			}
		}

		private void pcleButtonNext_Click(object sender, System.EventArgs e)
		{
			if (this.CurrentPage != null)
			{
				_pageNavigateReason = WizardPageNavigateReason.NavigateNext;
				this.CurrentPage = this.CurrentPage.NextPage;
			}
		}

		/// <summary>
		/// With a ClosePage, cancel navigates to it like the other buttons; otherwise the page is
		/// told it is leaving for Close, and an exception from LeavePage keeps the form open.
		/// </summary>
		private void pcleButtonCancel_Click(object sender, System.EventArgs e)
		{
			if (this.CurrentPage != null)
			{
				// is there any intermediate close
				if (this.CurrentPage.ClosePage != null)
				{
					_pageNavigateReason = WizardPageNavigateReason.Close;
					// use intermediate close
					this.CurrentPage = this.CurrentPage.ClosePage;
				}
				else
				{
					// perform close
					try 
					{
						// tell page it's leaving (due to a close)
						_currentPage.LeavePage(this, WizardPageNavigateReason.Close);
					} 
					catch 
					{ 
						// current page doesn't allow leaving
						return;
					}
					// Removing with a new delegate works because delegates compare equal by target
					// and method.
					_currentPage.PageStateChanged -= new EventHandler(_currentPage_PageStateChanged);
					Close();
				}
			}
			else
			{
				// With no page loaded there is nothing to leave, so the form closes at once.
				Close();
			}
		}

		private void WizardForm_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			if (this.CurrentPage != null)
			{
				string s = this.CurrentPage.HelpText;
			}
		}

		#endregion

		#region IWizard Members
		public IWizardPage CurrentPage
		{
			get { return _currentPage; }
			set 
			{ 
				// only do this if the old page is different from the new page
				if (value != null && _currentPage != value)
				{
					// put down old page
					if (_currentPage != null)
					{
						// A page refuses to be left by throwing from LeavePage; the setter then
						// returns with the old page still current and subscribed.
						try 
						{
							// tell page it's leaving
							_currentPage.LeavePage(this, _pageNavigateReason);
						} 
						catch 
						{ 
							// current page doesn't allow leaving
							return;
						}
						_currentPage.PageStateChanged -= new EventHandler(_currentPage_PageStateChanged);
					}
					// set Current page
					if (_currentPage is System.Windows.Forms.Control) // always a control within usercontrol
						panelWizardPage.Controls.Remove(_currentPage as System.Windows.Forms.Control);
					_currentPage = value;
					_setCurrentPageCount++;
					// EnterPage returns the page to show, and assigning it re-enters this setter.
					// Example: A's EnterPage returns B, so the nested call leaves A, sets B,
					// counts 1→2, and B.EnterPage returning B does nothing; back out, the count
					// reaches 0 and B is docked, subscribed and the buttons are updated.
					this.CurrentPage = _currentPage.EnterPage(this, _pageNavigateReason);
					_setCurrentPageCount--;
					if (_setCurrentPageCount == 0)
					{
						if (_currentPage is System.Windows.Forms.Control)
						{
							(_currentPage as System.Windows.Forms.Control).Dock = DockStyle.Fill;
							panelWizardPage.Controls.Add(_currentPage as System.Windows.Forms.Control);
						}

						// attach to events to know when to update next/prev
						if (_currentPage != null)
							_currentPage.PageStateChanged += new EventHandler(_currentPage_PageStateChanged);

						UpdateButtons();
					}
				}
			}
		}

		/// <summary>
		/// These hand the panel and the buttons to pages through IWizard.
		/// </summary>
		public Control ContentArea { get { return panelWizardPage; } }
		public Control PrevButton { get { return pcleButtonPrev; } }
		public Control NextButton { get { return pcleButtonNext; } }
		public Control CloseButton { get { return pcleButtonCancel; } }

		#endregion

		private void _currentPage_PageStateChanged(object sender, System.EventArgs e)
		{
			UpdateButtons();
		}

		/// <summary>
		/// Next needs both a following page and EnableNext; Prev needs only a previous page.
		/// Example: on the summary page NextPage is null, so Next is disabled and the third button
		/// shows the close text.
		/// </summary>
		private void UpdateButtons()
		{
			// check next button
			NextButton.Enabled = (this.CurrentPage != null) && 
				(this.CurrentPage.NextPage != null) &&
				(this.CurrentPage.EnableNext);

			// check prev button
			PrevButton.Enabled = (this.CurrentPage != null) && 
				(this.CurrentPage.PreviousPage != null);

			// check close
			if (this.CurrentPage != null && this.CurrentPage.NextPage != null)
				pcleButtonCancel.Text = cancelText;
			else
				pcleButtonCancel.Text = closeText;
		}

		/// <summary>
		/// Raises the form above sibling windows once it is loaded.
		/// </summary>
		private void WizardForm_Load(object sender, EventArgs e)
		{
			this.BringToFront();
		}
	} // class
}

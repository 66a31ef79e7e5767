/*
 * Loads saved capture and disc-burning settings into a settings page each time it is activated,
 * and writes every user change straight back through Global.SM property setters keyed by strings
 * such as "Capture.Path" or "General.DVDBurner.Quality". The constructor builds the controls and
 * hooks the format control's events. OnActivated runs a one-time Global.Initialize, then
 * ReloadControls rebuilds every control from stored values, including a COM query for disc burners
 * and a free-space check. After that, click and change handlers persist each choice as it is made.
 * Choosing a format or quality recomputes which audio profiles are allowed and rewrites the
 * explanation label.
 */
namespace BraviVia.PMC.Settings
{
	#region using directives

	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using Elreno.Spezi.Controls;
	using BraviVia.PMC.Base;
	using BraviVia.PMC.Base.Schedule;
	using BraviVia.Translation;
	using BraviVia.PMC.Base.MediaItems;
	using BraviVia.PMC.PMCSettingsManager;
	using BraviVia.PMC.Licensing;

	#endregion using directives

	/// <summary>
	/// Summary description for CapturePanel.
	/// </summary>
	public class CapturePanel : SettingsPanel
	{
		private BraviVia.PMC.Settings.Base.Controls.PageHeaderControl panelGeneral;
		private Elreno.Spezi.Controls.GalrozaTextControl textCaptureLabel;
		private Elreno.Spezi.Controls.GalrozaTextControl textCaptureDescription;
		private Elreno.Spezi.Controls.GalrozaTextControl textVideoQualityValue;
		private Elreno.Spezi.Controls.GalrozaSlider sliderVideoQuality;
		private Elreno.Spezi.Controls.GalrozaTextControl textVideoQuality;
		private Elreno.Spezi.Controls.GalrozaTextControl textPDistance;
		private Elreno.Spezi.Controls.GalrozaTextControl textAudioBitRate;
		private Elreno.Spezi.Controls.GalrozaTextControl textAudioCompressor;
		private Elreno.Spezi.Controls.GalrozaTextControl textVideoResolution;
		/// <summary>
		/// Supplies the format and quality choice; its FormatSelected and QualitySelected events
		/// drive the explanation label, the audio radios and the "Capture.Recompress" setting.
		/// </summary>
		private BraviVia.PMC.Settings.Capture.DestinationFormatControl _fileFormatControl;
		private Elreno.Spezi.Controls.GalrozaTextControl textVideoCompressor;
		private Elreno.Spezi.Controls.GalrozaButton buttonCaptureFileBrowse;
		private Elreno.Spezi.Controls.GalrozaCheckBox checkRecompress;
		private Elreno.Spezi.Controls.GalrozaRadioButton radioMpeg4;
		private Elreno.Spezi.Controls.GalrozaTextControl textGopSize;
		private Elreno.Spezi.Controls.GalrozaPanel panelDVDCaptureFormat;
		private Elreno.Spezi.Controls.GalrozaTextControl pcleTextControl1;
		private Elreno.Spezi.Controls.GalrozaTextControl textCaptureHeader;
		private Elreno.Spezi.Controls.GalrozaPanel pcleCapturePanel;
		private Elreno.Spezi.Controls.GalrozaRadioButton pcleRadioButton1;
		private Elreno.Spezi.Controls.GalrozaRadioButton pcleRadioButton2;
		private Elreno.Spezi.Controls.GalrozaRadioButton pcleRadioButton3;
		private Elreno.Spezi.Controls.GalrozaRadioButton pcleRadioButton4;
		private Elreno.Spezi.Controls.GalrozaTextControl staticVideoCompress;
		private Elreno.Spezi.Controls.GalrozaTextControl staticAudioCompress;
		private Elreno.Spezi.Controls.GalrozaTextControl pcleTextControl3;
		private Elreno.Spezi.Controls.GalrozaRadioButton radioQualityBetter;
		private Elreno.Spezi.Controls.GalrozaRadioButton radioVideoQualityGood;
		private System.Windows.Forms.ComboBox comboDiscBurner;
		private Elreno.Spezi.Controls.GalrozaTextControl staticDiscBurner;
		private Elreno.Spezi.Controls.GalrozaButton pcleButton1;
		private Elreno.Spezi.Controls.GalrozaRadioButton radioQualityBest;
		private Elreno.Spezi.Controls.GalrozaTextControl staticChapterPoints;
		private Elreno.Spezi.Controls.GalrozaRadioButton radioNoDVDMenu;
		private Elreno.Spezi.Controls.GalrozaRadioButton radioDVDMenu;
		private System.Windows.Forms.NumericUpDown numericChapterPoints;
		private Elreno.Spezi.Controls.GalrozaTextControl staticMinutes;
		private Elreno.Spezi.Controls.GalrozaTextControl staticAudioCapture;
		private Elreno.Spezi.Controls.GalrozaRadioButton radioMPA;
		private Elreno.Spezi.Controls.GalrozaRadioButton radioDolbyDual;
		private Elreno.Spezi.Controls.GalrozaRadioButton radioDolby5;
		private Elreno.Spezi.Controls.GalrozaTextControl staticDVDRecorder;
		private Elreno.Spezi.Controls.GalrozaRadioButton radioGoodQuality;
		private Elreno.Spezi.Controls.GalrozaRadioButton radioBetterQuality;
		private Elreno.Spezi.Controls.GalrozaRadioButton radioBestQuality;
		private Elreno.Spezi.Controls.GalrozaTextControl staticDVDQuality;
		private Elreno.Spezi.Controls.GalrozaTextControl staticChapters;
		private Elreno.Spezi.Controls.GalrozaRadioButton radioNoMenu;
		private Elreno.Spezi.Controls.GalrozaRadioButton radioMenu;
		private Elreno.Spezi.Controls.GalrozaTextControl staticMinute;
		private Elreno.Spezi.Controls.GalrozaPanel panelAudiocapture;
		private Elreno.Spezi.Controls.GalrozaTextControl textParentalControlConfirm;
		private BraviVia.BaseControls.GalrozaTextBox textboxParentalControlConfirm;
		private Elreno.Spezi.Controls.GalrozaPanel panelDVDQuality;
		private Elreno.Spezi.Controls.GalrozaTextControl pcleTextControl4;
		private BraviVia.BaseControls.GalrozaTextBox pcleTextBox1;
		private Elreno.Spezi.Controls.GalrozaTextControl staticHeader;
		private Elreno.Spezi.Controls.GalrozaPanel panelCaptureFilePath;
		private Elreno.Spezi.Controls.GalrozaTextControl freeSpaceCapture;
		private System.Windows.Forms.TextBox textboxCaptureFilePath;
		private Elreno.Spezi.Controls.GalrozaTextControl textCaptureFilePath;

		/// <summary>
		/// Owns the slider and buttons constructed with this.components; Dispose releases it.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Menu item that carries a recording destination and shows destination.Name as both
		/// caption and ToString; the base call reads destination.Name, so a null destination
		/// throws.
		/// </summary>
		private class RecordingDeviceDestinationMenuItem : System.Windows.Forms.MenuItem
		{
			private IRecordingDeviceDestination _destination;
			public RecordingDeviceDestinationMenuItem(IRecordingDeviceDestination destination)
			: base (destination.Name)
			{ _destination = destination; }
			public override string ToString()
			{ return _destination.Name; }
			public IRecordingDeviceDestination RecordingDeviceDestination { get { return _destination; } }
		}
		private System.Windows.Forms.Label labelExplanation;
		
		/// <summary>
		/// Makes Global.Initialize run on the first activation only; Dispose clears it.
		/// </summary>
		bool bInit = false;
		/// <summary>
		/// Refreshed on each ReloadControls; picks which message keys the format handler uses.
		/// </summary>
		bool bHasDitigalPlayer = false;

		public CapturePanel()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			Visible = false;			// until first activated, at least
			
			// Must follow InitializeComponent so the controls whose text is set already exist.
			Global.LM.SetControlText(this);

			// Places the checkbox 5 pixels below the format control, using the bounds
			// InitializeComponent gave it.
			checkRecompress.Location = new Point(_fileFormatControl.Left, _fileFormatControl.Bottom + 5);
			
			_fileFormatControl.FormatSelected += new EventHandler(_fileFormatControl_FormatSelected);
			_fileFormatControl.QualitySelected += new EventHandler(_fileFormatControl_QualitySelected);

			// disable audio capture settings - they don't actually do anything
			staticAudioCapture.Visible = false;
			radioMPA.Visible = false;
			radioDolbyDual.Visible = false;
			radioDolby5.Visible = false;
		}

		/// <summary>
		/// Reloads on every activation, not just the first, so values changed elsewhere show when
		/// the page is shown again.
		/// </summary>
		public override void OnActivated()
		{
			base.OnActivated(); 

			panelGeneral.Translate("CapturePanel.");

			if (!bInit)
			{
				bInit = true;
				Global.Initialize();
			}
			ReloadControls();
		}

		void ReloadControls()
		{
			bHasDitigalPlayer = Global.HasDigitalPlayer();

			// Initialize the destination & format controls
			_fileFormatControl.Destination = GetDestination("FileWriter");
			_fileFormatControl.MediaType = MediaItemType.Video;
			_fileFormatControl.IgnoreRAW = false;
			_fileFormatControl.FormatSettingsID = "Capture.Format";
			_fileFormatControl.QualitySettingsID = "Capture.Quality";
			_fileFormatControl.Initialize();

			AudioProfiles profile = PmcSettingsManager.GetAudioCapQuality();
			// There is no default case; any other stored profile leaves all three radios as they
			// were until UpdateAudioCapProfile decides.
			switch (profile)
			{
				case AudioProfiles.MPA:
					radioMPA.Checked = true;
					break;

				case AudioProfiles.Dolby2Channel:
					radioDolbyDual.Checked = true;
					break;

				case AudioProfiles.Dolby51Channel:
					radioDolby5.Checked = true;
					break;
			}

			// Can override the radio just checked and rewrite "Audio.TVCapture.Profile" as MPA
			// when the current quality does not allow the others.
			UpdateAudioCapProfile();

			string pipeQuality = Global.SM.GetProperty("General.DVDBurner.Quality");
			// Matches the enum names as written by the quality click handlers, e.g. "High" checks
			// Best; an empty or unknown value falls through to Better.
			if (pipeQuality.Equals(RecordingQuality.High.ToString()))
				radioBestQuality.Checked = true;
			else if (pipeQuality.Equals(RecordingQuality.Low.ToString()))
				radioGoodQuality.Checked = true;
			else if (pipeQuality.Equals(RecordingQuality.Normal.ToString()))
				radioBetterQuality.Checked = true;
			else
				radioBetterQuality.Checked = true;

			// Chapters & menus may be disabled
			bool useMenus = Global.SM.GetPropertyAsBool("General.DVDBurner.Menus", false);
			if (useMenus)
			{
				radioMenu.Checked = true;
				int chapters = Global.SM.GetPropertyAsInt("General.DVDBurner.Chapter", 5);			// default to chapter every 5m
				// Only 1 to 99 is accepted, matching the control's Minimum and Maximum; anything
				// else keeps the control's current value (1 from the designer on first load).
				if (chapters > 0 && chapters < 100)
					numericChapterPoints.Value = chapters;
			}
			else
			{
				radioNoMenu.Checked = true;
			}
			HandleD2DRecord(useMenus);

			// D2D Burner
			bool isFound = UpdateComboBoxDestination();
			HandleD2D(isFound);

			// Capture		
			textboxCaptureFilePath.Text = Global.SM.GetProperty("Capture.Path");
			try
			{
				// A failed free-space lookup (for example an empty or unreachable path) is
				// ignored, and the label keeps its previous text.
				UpdateCapFreeDiscSpace();
			}
			catch
			{
			}

			// The checkbox stays hidden, but its Checked state still mirrors the stored value.
			checkRecompress.Visible = false;
			checkRecompress.Checked = Global.SM.GetPropertyAsBool("Capture.Recompress", false);

			bool bLicensed = BraviVia.PMC.Licensing.License.GetLicense().IsD2DAvailable();
			// The panel is filled even when unlicensed; it is only disabled.
			panelDVDCaptureFormat.Enabled = bLicensed;
		}

		/// <summary>
		/// Returns the first plugin component whose Name contains name (case-sensitive substring),
		/// or null when none matches or FindComponents returns null.
		/// </summary>
		IRecordingDeviceDestination GetDestination(string name)
		{
			ArrayList destinations = PluginManager.Instance.FindComponents(typeof(IRecordingDeviceDestination));
			if (destinations != null)
			{
				foreach (IRecordingDeviceDestination destination in destinations)
					if (destination.Name.IndexOf(name) >= 0)
						return destination;
			}
			return null;
		}

		/// <summary>
		/// Enables the two radioDolby* buttons together only when IsDolby2Available is true and the
		/// quality is DVD or DVD_LONG; otherwise it forces MPA on screen and in
		/// "Audio.TVCapture.Profile". Example: licensed with DVD_LONG leaves the user's choice
		/// untouched; any other quality resets to MPA.
		/// </summary>
		void UpdateAudioCapProfile()
		{
			bool bMPEG2Licensed = false;
			bool bDolbyDual = false;
			bool bDolby51 = false;

			bMPEG2Licensed = BraviVia.PMC.Licensing.License.GetLicense().IsDolby2Available();        //  SPR#40488
			bDolbyDual = BraviVia.PMC.Licensing.License.GetLicense().IsDolby51Available();        //  SPR#40488
			
			bool bDolby51Available = BraviVia.PMC.Licensing.License.GetLicense().IsDolby2DecoderAvailable();
			
			bool bFormatSet32k = (_fileFormatControl.Quality  == RecordingQuality.DVD_LONG ||  _fileFormatControl.Quality == RecordingQuality.DVD);

            bool bDolby2On = bMPEG2Licensed && bFormatSet32k;
			bool bDolby51On = bMPEG2Licensed && bFormatSet32k;

			if (!bDolby2On && !bDolby51On)
			{
				radioMPA.Checked = true;
				radioDolby5.Checked = radioDolbyDual.Checked = false;
				Global.SM.SetProperty("Audio.TVCapture.Profile", AudioProfiles.MPA.ToString());
			}

			radioDolbyDual.Enabled = bDolby2On;
			radioDolby5.Enabled = bDolby51On;
		}

		void UpdateCapFreeDiscSpace()
		{
			// Integer division from bytes to MB: 5,368,709,120 bytes / 1024 / 1024 = 5120.
			UInt64 dFreeCapSpaceInMB = DiskspaceWatcher.GetDiskFreeSpace(textboxCaptureFilePath.Text) / 1024 / 1024;
			freeSpaceCapture.Text = String.Format(Global.Translated("freeSpace"), (int)dFreeCapSpaceInMB);
		}

		/// <summary>
		/// The chapter interval is editable only while menus are on.
		/// </summary>
		void HandleD2DRecord(bool enable)
		{
			numericChapterPoints.Enabled = enable;
		}

		/// <summary>
		/// When not visible, the label shows the "staticNoDVDRecorder.Text" pattern filled with the
		/// stored "General.DVDBurner.Path".
		/// </summary>
		void HandleD2D(bool visible)
		{
			comboDiscBurner.Visible = visible;
			string path = Global.SM.GetProperty("General.DVDBurner.Path");
			string s = String.Format(LanguageManager.GetInstance().GetString("staticNoDVDRecorder.Text"), path); 
			staticDVDRecorder.Text = visible ? Global.Translated("staticDVDRecorder.Text") : s;
		}

		// This method looks to find the now D2D Recorders on the system or if any are listed.
		bool UpdateComboBoxDestination()
		{
			try
			{
				DiscAPI.IDiscBurner burner = new DiscAPI.DiscBurnerClass();
				if (burner == null)
					return false;

				HandleD2D(true);
				comboDiscBurner.Enabled = true;

				comboDiscBurner.Items.Clear();
				int i;
				string strDriveName;
				// Probes burner indices 1 to 9 and stops at the first index whose GetBurnerName
				// throws, so the list holds at most nine names and ends at the first gap.
				for (i = 1; i < 10; ++i) 
				{
					strDriveName = Global.LM.GetString("LBL_NONE");	// no available recorder on PC
					try
					{
						strDriveName = burner.GetBurnerName(i);
						comboDiscBurner.Items.Add(strDriveName);
					} 
					catch 
					{
						break;
					}
				}
	
				// Handle both cases:  items found or not found
				if(comboDiscBurner.Items.Count == 0)
				{
					// Returning false here makes ReloadControls hide the combo and show the
					// no-recorder message.
					comboDiscBurner.Text = Global.LM.GetString("LBL_NONE");	// no available recorder on PC
					return false;
				}

				// Set default SM.  Priority is:
				//
				// 1) Look through DVD burners for existing default burner
				// 2) Otherwise, default to first burner

				string strDVDBurner = Global.SM.GetProperty("General.DVDBurner.Device");
				for (int j = 0; j < comboDiscBurner.Items.Count; ++j) 
				{
					// The comparison ignores case, so a stored "e:" matches the item "E:". Setting
					// SelectedIndex fires comboDiscBurner_SelectedIndexChanged, which writes the
					// name back.
					if(comboDiscBurner.Items[j].ToString().ToUpper() == strDVDBurner.ToUpper())
					{
						comboDiscBurner.SelectedIndex = j;
						break;
					}
				}			

				// Not found - 
				if(comboDiscBurner.SelectedIndex == -1 && comboDiscBurner.Items.Count > 0)
				{
					comboDiscBurner.SelectedIndex = 0;
					Global.SM.SetProperty("General.DVDBurner.Device", comboDiscBurner.Items[0].ToString());
				}

				// Release COM objects
				burner.Shutdown();
				try
				{
 					System.Runtime.InteropServices.Marshal.ReleaseComObject(burner);
				}
				catch
				{
				}

				return true;
			}
			catch
			{
				return false;
			}

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Clears the first-activation flag along with the disposed resources.
			bInit = false;

			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() 
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CapturePanel));
			this.panelGeneral = new BraviVia.PMC.Settings.Base.Controls.PageHeaderControl();
			this.staticHeader = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.textCaptureHeader = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.pcleTextControl1 = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.textCaptureLabel = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.textCaptureDescription = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.radioMpeg4 = new Elreno.Spezi.Controls.GalrozaRadioButton();
			this.textVideoQualityValue = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.sliderVideoQuality = new Elreno.Spezi.Controls.GalrozaSlider(this.components);
			this.textVideoQuality = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.textPDistance = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.textAudioBitRate = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.textAudioCompressor = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.textGopSize = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.textVideoResolution = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.textVideoCompressor = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.panelDVDCaptureFormat = new Elreno.Spezi.Controls.GalrozaPanel();
			this.panelDVDQuality = new Elreno.Spezi.Controls.GalrozaPanel();
			this.pcleTextControl4 = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.pcleTextBox1 = new BraviVia.BaseControls.GalrozaTextBox();
			this.radioGoodQuality = new Elreno.Spezi.Controls.GalrozaRadioButton();
			this.radioBetterQuality = new Elreno.Spezi.Controls.GalrozaRadioButton();
			this.radioBestQuality = new Elreno.Spezi.Controls.GalrozaRadioButton();
			this.staticDVDQuality = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.staticMinute = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.radioMenu = new Elreno.Spezi.Controls.GalrozaRadioButton();
			this.radioNoMenu = new Elreno.Spezi.Controls.GalrozaRadioButton();
			this.staticChapters = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.staticDVDRecorder = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.numericChapterPoints = new System.Windows.Forms.NumericUpDown();
			this.comboDiscBurner = new System.Windows.Forms.ComboBox();
			this.staticMinutes = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.radioDVDMenu = new Elreno.Spezi.Controls.GalrozaRadioButton();
			this.radioNoDVDMenu = new Elreno.Spezi.Controls.GalrozaRadioButton();
			this.staticChapterPoints = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.radioQualityBest = new Elreno.Spezi.Controls.GalrozaRadioButton();
			this.pcleButton1 = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.staticDiscBurner = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.pcleTextControl3 = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.radioQualityBetter = new Elreno.Spezi.Controls.GalrozaRadioButton();
			this.radioVideoQualityGood = new Elreno.Spezi.Controls.GalrozaRadioButton();
			this.buttonCaptureFileBrowse = new Elreno.Spezi.Controls.GalrozaButton(this.components);
			this.pcleCapturePanel = new Elreno.Spezi.Controls.GalrozaPanel();
			this.checkRecompress = new Elreno.Spezi.Controls.GalrozaCheckBox();
			this.panelAudiocapture = new Elreno.Spezi.Controls.GalrozaPanel();
			this.textParentalControlConfirm = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.textboxParentalControlConfirm = new BraviVia.BaseControls.GalrozaTextBox();
			this.radioMPA = new Elreno.Spezi.Controls.GalrozaRadioButton();
			this.radioDolbyDual = new Elreno.Spezi.Controls.GalrozaRadioButton();
			this.radioDolby5 = new Elreno.Spezi.Controls.GalrozaRadioButton();
			this.staticAudioCapture = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.staticAudioCompress = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.staticVideoCompress = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.pcleRadioButton1 = new Elreno.Spezi.Controls.GalrozaRadioButton();
			this.pcleRadioButton2 = new Elreno.Spezi.Controls.GalrozaRadioButton();
			this.pcleRadioButton3 = new Elreno.Spezi.Controls.GalrozaRadioButton();
			this.pcleRadioButton4 = new Elreno.Spezi.Controls.GalrozaRadioButton();

			this.panelCaptureFilePath = new Elreno.Spezi.Controls.GalrozaPanel();
			this.freeSpaceCapture = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.textCaptureFilePath = new Elreno.Spezi.Controls.GalrozaTextControl();
			this.textboxCaptureFilePath = new System.Windows.Forms.TextBox();
			this._fileFormatControl = new BraviVia.PMC.Settings.Capture.DestinationFormatControl();
			this.labelExplanation = new System.Windows.Forms.Label();
			this.panelDVDCaptureFormat.SuspendLayout();
			this.panelDVDQuality.SuspendLayout();

			((System.ComponentModel.ISupportInitialize)(this.numericChapterPoints)).BeginInit();
			this.pcleCapturePanel.SuspendLayout();
			this.panelAudiocapture.SuspendLayout();
			this.panelCaptureFilePath.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelGeneral
			// 
			this.panelGeneral.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.panelGeneral.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelGeneral.BackgroundImage")));
			this.panelGeneral.Location = new System.Drawing.Point(0, 0);
			this.panelGeneral.Name = "panelGeneral";
			this.panelGeneral.Size = new System.Drawing.Size(616, 68);
			this.panelGeneral.TabIndex = 7;
			// 
			// staticHeader
			// 
			this.staticHeader.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.staticHeader.BackColor = System.Drawing.Color.Transparent;
			this.staticHeader.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.staticHeader.ControlID = null;
			this.staticHeader.DoubleBuffer = true;
			this.staticHeader.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.staticHeader.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.staticHeader.Location = new System.Drawing.Point(77, 34);
			this.staticHeader.MaxVisibleLines = 1;
			this.staticHeader.Name = "staticHeader";
			this.staticHeader.Offset = new System.Drawing.Point(0, 0);
			this.staticHeader.Selectable = false;
			this.staticHeader.Size = new System.Drawing.Size(496, 24);
			this.staticHeader.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.staticHeader.TabIndex = 3;
			this.staticHeader.TabStop = false;
			this.staticHeader.Text = "Setup parameter for video, audio and DVD recording";
			this.staticHeader.TextTransparency = 1;
			this.staticHeader.ToolTip = "";
			this.staticHeader.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// textCaptureHeader
			// 
			this.textCaptureHeader.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textCaptureHeader.BackColor = System.Drawing.Color.Transparent;
			this.textCaptureHeader.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.textCaptureHeader.ControlID = "";
			this.textCaptureHeader.DoubleBuffer = true;
			this.textCaptureHeader.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textCaptureHeader.HorizontalAlign = System.Drawing.StringAlignment.Center;
			this.textCaptureHeader.Location = new System.Drawing.Point(80, 32);
			this.textCaptureHeader.MaxVisibleLines = 1;
			this.textCaptureHeader.Name = "textCaptureHeader";
			this.textCaptureHeader.Offset = new System.Drawing.Point(0, 0);
			this.textCaptureHeader.Selectable = false;
			this.textCaptureHeader.Size = new System.Drawing.Size(496, 24);
			this.textCaptureHeader.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textCaptureHeader.TabIndex = 2;
			this.textCaptureHeader.TabStop = false;
			this.textCaptureHeader.Text = "Set the default video and audio capture formats";
			this.textCaptureHeader.TextTransparency = 1;
			this.textCaptureHeader.ToolTip = "";
			this.textCaptureHeader.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// labelExplanation
			// 
			this.labelExplanation.Location = new System.Drawing.Point(16, 128);
			this.labelExplanation.Name = "labelExplanation";
			this.labelExplanation.Size = new System.Drawing.Size(650, 16);
			this.labelExplanation.TabIndex = 19;
			this.labelExplanation.Font = new Font("Arial", 9.0F, FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelExplanation.Text = "";
			this.labelExplanation.Visible = true;
			// 
			// pcleTextControl1
			// 
			this.pcleTextControl1.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.pcleTextControl1.BackColor = System.Drawing.Color.Transparent;
			this.pcleTextControl1.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.pcleTextControl1.ControlID = "";
			this.pcleTextControl1.DoubleBuffer = true;
			this.pcleTextControl1.HorizontalAlign = System.Drawing.StringAlignment.Center;
			this.pcleTextControl1.Location = new System.Drawing.Point(0, 0);
			this.pcleTextControl1.MaxVisibleLines = 1;
			this.pcleTextControl1.Name = "pcleTextControl1";
			this.pcleTextControl1.Offset = new System.Drawing.Point(0, 0);
			this.pcleTextControl1.Selectable = false;
			this.pcleTextControl1.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.pcleTextControl1.TabIndex = 0;
			this.pcleTextControl1.TextTransparency = 1;
			this.pcleTextControl1.ToolTip = "";
			this.pcleTextControl1.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// textCaptureLabel
			// 
			this.textCaptureLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textCaptureLabel.BackColor = System.Drawing.Color.Transparent;
			this.textCaptureLabel.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.textCaptureLabel.ControlID = null;
			this.textCaptureLabel.DoubleBuffer = true;
			this.textCaptureLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textCaptureLabel.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.textCaptureLabel.Location = new System.Drawing.Point(77, 13);
			this.textCaptureLabel.MaxVisibleLines = 1;
			this.textCaptureLabel.Name = "textCaptureLabel";
			this.textCaptureLabel.Offset = new System.Drawing.Point(0, 0);
			this.textCaptureLabel.Selectable = false;
			this.textCaptureLabel.Size = new System.Drawing.Size(472, 24);
			this.textCaptureLabel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textCaptureLabel.TabIndex = 0;
			this.textCaptureLabel.TabStop = false;
			this.textCaptureLabel.Text = "Capture";
			this.textCaptureLabel.TextTransparency = 1;
			this.textCaptureLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// textCaptureDescription
			// 
			this.textCaptureDescription.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textCaptureDescription.BackColor = System.Drawing.Color.Transparent;
			this.textCaptureDescription.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.textCaptureDescription.ControlID = "";
			this.textCaptureDescription.DoubleBuffer = true;
			this.textCaptureDescription.HorizontalAlign = System.Drawing.StringAlignment.Center;
			this.textCaptureDescription.Location = new System.Drawing.Point(0, 0);
			this.textCaptureDescription.MaxVisibleLines = 1;
			this.textCaptureDescription.Name = "textCaptureDescription";
			this.textCaptureDescription.Offset = new System.Drawing.Point(0, 0);
			this.textCaptureDescription.Selectable = false;
			this.textCaptureDescription.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textCaptureDescription.TabIndex = 0;
			this.textCaptureDescription.TextTransparency = 1;
			this.textCaptureDescription.ToolTip = "";
			this.textCaptureDescription.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// radioMpeg4
			// 
			this.radioMpeg4.BackColor = System.Drawing.Color.Transparent;
			this.radioMpeg4.Checked = false;
			this.radioMpeg4.ClickSound = "";
			this.radioMpeg4.ControlID = "";
			this.radioMpeg4.DoubleBuffer = false;
			this.radioMpeg4.GotFocusSound = "";
			this.radioMpeg4.ImageChecked = ((System.Drawing.Image)(resources.GetObject("radioMpeg4.ImageChecked")));
			this.radioMpeg4.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("radioMpeg4.ImageCheckedDisabled")));
			this.radioMpeg4.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("radioMpeg4.ImageCheckedDown")));
			this.radioMpeg4.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("radioMpeg4.ImageCheckedMouseOver")));
			this.radioMpeg4.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("radioMpeg4.ImageDisabled")));
			this.radioMpeg4.ImageDown = ((System.Drawing.Image)(resources.GetObject("radioMpeg4.ImageDown")));
			this.radioMpeg4.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("radioMpeg4.ImageMouseOver")));
			this.radioMpeg4.ImageNormal = ((System.Drawing.Image)(resources.GetObject("radioMpeg4.ImageNormal")));
			this.radioMpeg4.Location = new System.Drawing.Point(0, 0);
			this.radioMpeg4.LostFocusSound = "";
			this.radioMpeg4.Name = "radioMpeg4";
			this.radioMpeg4.Selectable = true;
			this.radioMpeg4.Size = new System.Drawing.Size(100, 30);
			this.radioMpeg4.TabIndex = 0;
			this.radioMpeg4.ToolTip = "";
			// 
			// textVideoQualityValue
			// 
			this.textVideoQualityValue.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textVideoQualityValue.BackColor = System.Drawing.Color.Transparent;
			this.textVideoQualityValue.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.textVideoQualityValue.ControlID = "";
			this.textVideoQualityValue.DoubleBuffer = true;
			this.textVideoQualityValue.HorizontalAlign = System.Drawing.StringAlignment.Center;
			this.textVideoQualityValue.Location = new System.Drawing.Point(0, 0);
			this.textVideoQualityValue.MaxVisibleLines = 1;
			this.textVideoQualityValue.Name = "textVideoQualityValue";
			this.textVideoQualityValue.Offset = new System.Drawing.Point(0, 0);
			this.textVideoQualityValue.Selectable = false;
			this.textVideoQualityValue.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textVideoQualityValue.TabIndex = 0;
			this.textVideoQualityValue.TextTransparency = 1;
			this.textVideoQualityValue.ToolTip = "";
			this.textVideoQualityValue.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// sliderVideoQuality
			// 
			this.sliderVideoQuality.BackColor = System.Drawing.Color.Transparent;
			this.sliderVideoQuality.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("sliderVideoQuality.BackgroundImage")));
			this.sliderVideoQuality.ControlID = "";
			this.sliderVideoQuality.CursorBounds = new System.Drawing.Rectangle(10, 0, 19, 28);
			this.sliderVideoQuality.DoubleBuffer = true;
			this.sliderVideoQuality.Image = ((System.Drawing.Image)(resources.GetObject("sliderVideoQuality.Image")));
			this.sliderVideoQuality.ImageActivated = ((System.Drawing.Image)(resources.GetObject("sliderVideoQuality.ImageActivated")));
			this.sliderVideoQuality.ImageCursor = ((System.Drawing.Image)(resources.GetObject("sliderVideoQuality.ImageCursor")));
			this.sliderVideoQuality.ImageCursorFocused = ((System.Drawing.Image)(resources.GetObject("sliderVideoQuality.ImageCursorFocused")));
			this.sliderVideoQuality.ImageTick = ((System.Drawing.Image)(resources.GetObject("sliderVideoQuality.ImageTick")));
			this.sliderVideoQuality.IntervalBounds = new System.Drawing.Rectangle(10, 0, 130, 30);
			this.sliderVideoQuality.Location = new System.Drawing.Point(16, 232);
			this.sliderVideoQuality.Name = "sliderVideoQuality";
			this.sliderVideoQuality.RotateImages = true;
			this.sliderVideoQuality.Selectable = true;
			this.sliderVideoQuality.Size = new System.Drawing.Size(304, 25);
			this.sliderVideoQuality.SkipCursor = false;
			this.sliderVideoQuality.TabIndex = 9;
			this.sliderVideoQuality.Text = "pcleSlider1";
			this.sliderVideoQuality.ToolTip = "";
			this.sliderVideoQuality.ValueChanged += new Elreno.Spezi.Controls.GalrozaVariableValueBase.ValueChangedHandler(this.sliderVideoQuality_ValueChanged);
			// 
			// textVideoQuality
			// 
			this.textVideoQuality.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textVideoQuality.BackColor = System.Drawing.Color.Transparent;
			this.textVideoQuality.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.textVideoQuality.ControlID = "";
			this.textVideoQuality.DoubleBuffer = true;
			this.textVideoQuality.HorizontalAlign = System.Drawing.StringAlignment.Center;
			this.textVideoQuality.Location = new System.Drawing.Point(0, 0);
			this.textVideoQuality.MaxVisibleLines = 1;
			this.textVideoQuality.Name = "textVideoQuality";
			this.textVideoQuality.Offset = new System.Drawing.Point(0, 0);
			this.textVideoQuality.Selectable = false;
			this.textVideoQuality.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textVideoQuality.TabIndex = 0;
			this.textVideoQuality.TextTransparency = 1;
			this.textVideoQuality.ToolTip = "";
			this.textVideoQuality.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// textPDistance
			// 
			this.textPDistance.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textPDistance.BackColor = System.Drawing.Color.Transparent;
			this.textPDistance.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.textPDistance.ControlID = "";
			this.textPDistance.DoubleBuffer = true;
			this.textPDistance.HorizontalAlign = System.Drawing.StringAlignment.Center;
			this.textPDistance.Location = new System.Drawing.Point(0, 0);
			this.textPDistance.MaxVisibleLines = 1;
			this.textPDistance.Name = "textPDistance";
			this.textPDistance.Offset = new System.Drawing.Point(0, 0);
			this.textPDistance.Selectable = false;
			this.textPDistance.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textPDistance.TabIndex = 0;
			this.textPDistance.TextTransparency = 1;
			this.textPDistance.ToolTip = "";
			this.textPDistance.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// textAudioBitRate
			// 
			this.textAudioBitRate.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textAudioBitRate.BackColor = System.Drawing.Color.Transparent;
			this.textAudioBitRate.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.textAudioBitRate.ControlID = "";
			this.textAudioBitRate.DoubleBuffer = true;
			this.textAudioBitRate.HorizontalAlign = System.Drawing.StringAlignment.Center;
			this.textAudioBitRate.Location = new System.Drawing.Point(0, 0);
			this.textAudioBitRate.MaxVisibleLines = 1;
			this.textAudioBitRate.Name = "textAudioBitRate";
			this.textAudioBitRate.Offset = new System.Drawing.Point(0, 0);
			this.textAudioBitRate.Selectable = false;
			this.textAudioBitRate.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textAudioBitRate.TabIndex = 0;
			this.textAudioBitRate.TextTransparency = 1;
			this.textAudioBitRate.ToolTip = "";
			this.textAudioBitRate.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// textAudioCompressor
			// 
			this.textAudioCompressor.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textAudioCompressor.BackColor = System.Drawing.Color.Transparent;
			this.textAudioCompressor.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.textAudioCompressor.ControlID = "";
			this.textAudioCompressor.DoubleBuffer = true;
			this.textAudioCompressor.HorizontalAlign = System.Drawing.StringAlignment.Center;
			this.textAudioCompressor.Location = new System.Drawing.Point(0, 0);
			this.textAudioCompressor.MaxVisibleLines = 1;
			this.textAudioCompressor.Name = "textAudioCompressor";
			this.textAudioCompressor.Offset = new System.Drawing.Point(0, 0);
			this.textAudioCompressor.Selectable = false;
			this.textAudioCompressor.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textAudioCompressor.TabIndex = 0;
			this.textAudioCompressor.TextTransparency = 1;
			this.textAudioCompressor.ToolTip = "";
			this.textAudioCompressor.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// textGopSize
			// 
			this.textGopSize.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textGopSize.BackColor = System.Drawing.Color.Transparent;
			this.textGopSize.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.textGopSize.ControlID = "";
			this.textGopSize.DoubleBuffer = true;
			this.textGopSize.HorizontalAlign = System.Drawing.StringAlignment.Center;
			this.textGopSize.Location = new System.Drawing.Point(0, 0);
			this.textGopSize.MaxVisibleLines = 1;
			this.textGopSize.Name = "textGopSize";
			this.textGopSize.Offset = new System.Drawing.Point(0, 0);
			this.textGopSize.Selectable = false;
			this.textGopSize.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textGopSize.TabIndex = 0;
			this.textGopSize.TextTransparency = 1;
			this.textGopSize.ToolTip = "";
			this.textGopSize.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// textVideoResolution
			// 
			this.textVideoResolution.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textVideoResolution.BackColor = System.Drawing.Color.Transparent;
			this.textVideoResolution.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.textVideoResolution.ControlID = "";
			this.textVideoResolution.DoubleBuffer = true;
			this.textVideoResolution.HorizontalAlign = System.Drawing.StringAlignment.Center;
			this.textVideoResolution.Location = new System.Drawing.Point(0, 0);
			this.textVideoResolution.MaxVisibleLines = 1;
			this.textVideoResolution.Name = "textVideoResolution";
			this.textVideoResolution.Offset = new System.Drawing.Point(0, 0);
			this.textVideoResolution.Selectable = false;
			this.textVideoResolution.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textVideoResolution.TabIndex = 0;
			this.textVideoResolution.TextTransparency = 1;
			this.textVideoResolution.ToolTip = "";
			this.textVideoResolution.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// textVideoCompressor
			// 
			this.textVideoCompressor.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textVideoCompressor.BackColor = System.Drawing.Color.Transparent;
			this.textVideoCompressor.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.textVideoCompressor.ControlID = "";
			this.textVideoCompressor.DoubleBuffer = true;
			this.textVideoCompressor.HorizontalAlign = System.Drawing.StringAlignment.Center;
			this.textVideoCompressor.Location = new System.Drawing.Point(0, 0);
			this.textVideoCompressor.MaxVisibleLines = 1;
			this.textVideoCompressor.Name = "textVideoCompressor";
			this.textVideoCompressor.Offset = new System.Drawing.Point(0, 0);
			this.textVideoCompressor.Selectable = false;
			this.textVideoCompressor.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textVideoCompressor.TabIndex = 0;
			this.textVideoCompressor.TextTransparency = 1;
			this.textVideoCompressor.ToolTip = "";
			this.textVideoCompressor.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// panelDVDCaptureFormat
			// 
			this.panelDVDCaptureFormat.ControlID = "";
			this.panelDVDCaptureFormat.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			this.panelDVDCaptureFormat.Controls.Add(this.panelDVDQuality);
			this.panelDVDCaptureFormat.Controls.Add(this.staticMinute);
			this.panelDVDCaptureFormat.Controls.Add(this.radioMenu);
			this.panelDVDCaptureFormat.Controls.Add(this.radioNoMenu);
			this.panelDVDCaptureFormat.Controls.Add(this.staticChapters);
			this.panelDVDCaptureFormat.Controls.Add(this.staticDVDRecorder);
			this.panelDVDCaptureFormat.Controls.Add(this.numericChapterPoints);
			this.panelDVDCaptureFormat.Controls.Add(this.comboDiscBurner);
			this.panelDVDCaptureFormat.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.panelDVDCaptureFormat.GroupBoxCaption = "Direct to DVD capture";
			this.panelDVDCaptureFormat.HasOutline = true;
			this.panelDVDCaptureFormat.Location = new System.Drawing.Point(16, 312);
			this.panelDVDCaptureFormat.Name = "panelDVDCaptureFormat";
			this.panelDVDCaptureFormat.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.panelDVDCaptureFormat.OutlineWidth = 1F;
			this.panelDVDCaptureFormat.RescaleMode = false;
			this.panelDVDCaptureFormat.Size = new System.Drawing.Size(616, 168);
			this.panelDVDCaptureFormat.TabIndex = 3;
			this.panelDVDCaptureFormat.Text = "Direct to DVD capture";
			this.panelDVDCaptureFormat.Transparency = 1;
			// 
			// panelDVDQuality
			// 
			this.panelDVDQuality.ControlID = "";
			this.panelDVDQuality.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			this.panelDVDQuality.Controls.Add(this.pcleTextControl4);
			this.panelDVDQuality.Controls.Add(this.pcleTextBox1);
			this.panelDVDQuality.Controls.Add(this.radioGoodQuality);
			this.panelDVDQuality.Controls.Add(this.radioBetterQuality);
			this.panelDVDQuality.Controls.Add(this.radioBestQuality);
			this.panelDVDQuality.Controls.Add(this.staticDVDQuality);
			this.panelDVDQuality.GroupBoxCaption = "";
			this.panelDVDQuality.HotkeyUnderline = false;
			this.panelDVDQuality.Location = new System.Drawing.Point(384, 40);
			this.panelDVDQuality.Name = "panelDVDQuality";
			this.panelDVDQuality.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.panelDVDQuality.OutlineWidth = 1F;
			this.panelDVDQuality.RescaleMode = false;
			this.panelDVDQuality.Size = new System.Drawing.Size(184, 120);
			this.panelDVDQuality.TabIndex = 33;
			this.panelDVDQuality.Transparency = 1;
			// 
			// pcleTextControl4
			// 
			this.pcleTextControl4.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.pcleTextControl4.BackColor = System.Drawing.Color.Transparent;
			this.pcleTextControl4.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.pcleTextControl4.ControlID = null;
			this.pcleTextControl4.DoubleBuffer = true;
			this.pcleTextControl4.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.pcleTextControl4.Location = new System.Drawing.Point(16, 216);
			this.pcleTextControl4.MaxVisibleLines = 1;
			this.pcleTextControl4.Name = "pcleTextControl4";
			this.pcleTextControl4.Offset = new System.Drawing.Point(0, 0);
			this.pcleTextControl4.Selectable = false;
			this.pcleTextControl4.Size = new System.Drawing.Size(168, 23);
			this.pcleTextControl4.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.pcleTextControl4.TabIndex = 11;
			this.pcleTextControl4.Text = "Confirm password:";
			this.pcleTextControl4.TextTransparency = 1;
			this.pcleTextControl4.ToolTip = "";
			this.pcleTextControl4.VerticalAlign = System.Drawing.StringAlignment.Center;
			this.pcleTextControl4.Visible = false;
			// 
			// pcleTextBox1
			// 
			this.pcleTextBox1.BackColor = System.Drawing.Color.FromArgb(192, 192, 192);
			this.pcleTextBox1.ControlID = null;
			this.pcleTextBox1.Location = new System.Drawing.Point(192, 216);
			this.pcleTextBox1.Name = "pcleTextBox1";
			this.pcleTextBox1.PasswordChar = '*';
			this.pcleTextBox1.Size = new System.Drawing.Size(128, 22);
			this.pcleTextBox1.TabIndex = 10;
			this.pcleTextBox1.Text = "password";
			this.pcleTextBox1.Visible = false;
			// 
			// radioGoodQuality
			// 
			this.radioGoodQuality.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.radioGoodQuality.BackColor = System.Drawing.Color.Transparent;
			this.radioGoodQuality.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.radioGoodQuality.Checked = false;
			this.radioGoodQuality.ClickSound = "";
			this.radioGoodQuality.ControlID = null;
			this.radioGoodQuality.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.radioGoodQuality.DoubleBuffer = false;
			this.radioGoodQuality.GotFocusSound = "";
			this.radioGoodQuality.ImageChecked = ((System.Drawing.Image)(resources.GetObject("radioGoodQuality.ImageChecked")));
			this.radioGoodQuality.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("radioGoodQuality.ImageCheckedDisabled")));
			this.radioGoodQuality.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("radioGoodQuality.ImageCheckedDown")));
			this.radioGoodQuality.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("radioGoodQuality.ImageCheckedMouseOver")));
			this.radioGoodQuality.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("radioGoodQuality.ImageDisabled")));
			this.radioGoodQuality.ImageDown = ((System.Drawing.Image)(resources.GetObject("radioGoodQuality.ImageDown")));
			this.radioGoodQuality.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("radioGoodQuality.ImageMouseOver")));
			this.radioGoodQuality.ImageNormal = ((System.Drawing.Image)(resources.GetObject("radioGoodQuality.ImageNormal")));
			this.radioGoodQuality.Location = new System.Drawing.Point(8, 32);
			this.radioGoodQuality.LostFocusSound = "";
			this.radioGoodQuality.Name = "radioGoodQuality";
			this.radioGoodQuality.Offset = new System.Drawing.Point(24, 0);
			this.radioGoodQuality.Selectable = true;
			this.radioGoodQuality.Size = new System.Drawing.Size(152, 24);
			this.radioGoodQuality.TabIndex = 25;
			this.radioGoodQuality.Text = "&Good";
			this.radioGoodQuality.ToolTip = "";
			this.radioGoodQuality.Click += new System.EventHandler(this.radioGoodQuality_Click);
			// 
			// radioBetterQuality
			// 
			this.radioBetterQuality.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.radioBetterQuality.BackColor = System.Drawing.Color.Transparent;
			this.radioBetterQuality.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.radioBetterQuality.Checked = false;
			this.radioBetterQuality.ClickSound = "";
			this.radioBetterQuality.ControlID = null;
			this.radioBetterQuality.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.radioBetterQuality.DoubleBuffer = false;
			this.radioBetterQuality.GotFocusSound = "";
			this.radioBetterQuality.ImageChecked = ((System.Drawing.Image)(resources.GetObject("radioBetterQuality.ImageChecked")));
			this.radioBetterQuality.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("radioBetterQuality.ImageCheckedDisabled")));
			this.radioBetterQuality.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("radioBetterQuality.ImageCheckedDown")));
			this.radioBetterQuality.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("radioBetterQuality.ImageCheckedMouseOver")));
			this.radioBetterQuality.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("radioBetterQuality.ImageDisabled")));
			this.radioBetterQuality.ImageDown = ((System.Drawing.Image)(resources.GetObject("radioBetterQuality.ImageDown")));
			this.radioBetterQuality.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("radioBetterQuality.ImageMouseOver")));
			this.radioBetterQuality.ImageNormal = ((System.Drawing.Image)(resources.GetObject("radioBetterQuality.ImageNormal")));
			this.radioBetterQuality.Location = new System.Drawing.Point(8, 56);
			this.radioBetterQuality.LostFocusSound = "";
			this.radioBetterQuality.Name = "radioBetterQuality";
			this.radioBetterQuality.Offset = new System.Drawing.Point(24, 0);
			this.radioBetterQuality.Selectable = true;
			this.radioBetterQuality.Size = new System.Drawing.Size(152, 24);
			this.radioBetterQuality.TabIndex = 26;
			this.radioBetterQuality.Text = "&Better";
			this.radioBetterQuality.ToolTip = "";
			this.radioBetterQuality.Click += new System.EventHandler(this.radioBetterQuality_Click);
			// 
			// radioBestQuality
			// 
			this.radioBestQuality.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.radioBestQuality.BackColor = System.Drawing.Color.Transparent;
			this.radioBestQuality.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.radioBestQuality.Checked = false;
			this.radioBestQuality.ClickSound = "";
			this.radioBestQuality.ControlID = null;
			this.radioBestQuality.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.radioBestQuality.DoubleBuffer = false;
			this.radioBestQuality.GotFocusSound = "";
			this.radioBestQuality.ImageChecked = ((System.Drawing.Image)(resources.GetObject("radioBestQuality.ImageChecked")));
			this.radioBestQuality.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("radioBestQuality.ImageCheckedDisabled")));
			this.radioBestQuality.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("radioBestQuality.ImageCheckedDown")));
			this.radioBestQuality.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("radioBestQuality.ImageCheckedMouseOver")));
			this.radioBestQuality.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("radioBestQuality.ImageDisabled")));
			this.radioBestQuality.ImageDown = ((System.Drawing.Image)(resources.GetObject("radioBestQuality.ImageDown")));
			this.radioBestQuality.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("radioBestQuality.ImageMouseOver")));
			this.radioBestQuality.ImageNormal = ((System.Drawing.Image)(resources.GetObject("radioBestQuality.ImageNormal")));
			this.radioBestQuality.Location = new System.Drawing.Point(8, 80);
			this.radioBestQuality.LostFocusSound = "";
			this.radioBestQuality.Name = "radioBestQuality";
			this.radioBestQuality.Offset = new System.Drawing.Point(24, 0);
			this.radioBestQuality.Selectable = true;
			this.radioBestQuality.Size = new System.Drawing.Size(152, 24);
			this.radioBestQuality.TabIndex = 27;
			this.radioBestQuality.Text = "B&est";
			this.radioBestQuality.ToolTip = "";
			this.radioBestQuality.Click += new System.EventHandler(this.radioBestQuality_Click);
			// 
			// staticDVDQuality
			// 
			this.staticDVDQuality.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.staticDVDQuality.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.staticDVDQuality.BackColor = System.Drawing.Color.Transparent;
			this.staticDVDQuality.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.staticDVDQuality.ControlID = null;
			this.staticDVDQuality.DoubleBuffer = true;
			this.staticDVDQuality.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.staticDVDQuality.Location = new System.Drawing.Point(8, 8);
			this.staticDVDQuality.MaxVisibleLines = 1;
			this.staticDVDQuality.Name = "staticDVDQuality";
			this.staticDVDQuality.Offset = new System.Drawing.Point(0, 0);
			this.staticDVDQuality.Selectable = false;
			this.staticDVDQuality.Size = new System.Drawing.Size(152, 16);
			this.staticDVDQuality.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.staticDVDQuality.TabIndex = 28;
			this.staticDVDQuality.TabStop = false;
			this.staticDVDQuality.Text = "Video quality";
			this.staticDVDQuality.TextTransparency = 1;
			this.staticDVDQuality.ToolTip = "";
			this.staticDVDQuality.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// staticMinute
			// 
			this.staticMinute.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.staticMinute.BackColor = System.Drawing.Color.Transparent;
			this.staticMinute.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.staticMinute.ControlID = null;
			this.staticMinute.DoubleBuffer = true;
			this.staticMinute.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.staticMinute.Location = new System.Drawing.Point(312, 136);
			this.staticMinute.MaxVisibleLines = 1;
			this.staticMinute.Name = "staticMinute";
			this.staticMinute.Offset = new System.Drawing.Point(0, 0);
			this.staticMinute.Selectable = false;
			this.staticMinute.Size = new System.Drawing.Size(72, 24);
			this.staticMinute.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.staticMinute.TabIndex = 32;
			this.staticMinute.TabStop = false;
			this.staticMinute.Text = "minute";
			this.staticMinute.TextTransparency = 1;
			this.staticMinute.ToolTip = "";
			this.staticMinute.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// radioMenu
			// 
			this.radioMenu.BackColor = System.Drawing.Color.Transparent;
			this.radioMenu.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.radioMenu.Checked = false;
			this.radioMenu.ClickSound = "";
			this.radioMenu.ControlID = null;
			this.radioMenu.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.radioMenu.DoubleBuffer = false;
			this.radioMenu.GotFocusSound = "";
			this.radioMenu.ImageChecked = ((System.Drawing.Image)(resources.GetObject("radioMenu.ImageChecked")));
			this.radioMenu.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("radioMenu.ImageCheckedDisabled")));
			this.radioMenu.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("radioMenu.ImageCheckedDown")));
			this.radioMenu.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("radioMenu.ImageCheckedMouseOver")));
			this.radioMenu.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("radioMenu.ImageDisabled")));
			this.radioMenu.ImageDown = ((System.Drawing.Image)(resources.GetObject("radioMenu.ImageDown")));
			this.radioMenu.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("radioMenu.ImageMouseOver")));
			this.radioMenu.ImageNormal = ((System.Drawing.Image)(resources.GetObject("radioMenu.ImageNormal")));
			this.radioMenu.Location = new System.Drawing.Point(16, 136);
			this.radioMenu.LostFocusSound = "";
			this.radioMenu.Name = "radioMenu";
			this.radioMenu.Offset = new System.Drawing.Point(24, 0);
			this.radioMenu.Selectable = true;
			this.radioMenu.Size = new System.Drawing.Size(240, 24);
			this.radioMenu.TabIndex = 31;
			this.radioMenu.Text = "&Yes, create a new chapter every";
			this.radioMenu.ToolTip = "";
			this.radioMenu.Click += new System.EventHandler(this.radioMenu_Click);
			// 
			// radioNoMenu
			// 
			this.radioNoMenu.BackColor = System.Drawing.Color.Transparent;
			this.radioNoMenu.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.radioNoMenu.Checked = false;
			this.radioNoMenu.ClickSound = "";
			this.radioNoMenu.ControlID = null;
			this.radioNoMenu.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.radioNoMenu.DoubleBuffer = false;
			this.radioNoMenu.GotFocusSound = "";
			this.radioNoMenu.ImageChecked = ((System.Drawing.Image)(resources.GetObject("radioNoMenu.ImageChecked")));
			this.radioNoMenu.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("radioNoMenu.ImageCheckedDisabled")));
			this.radioNoMenu.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("radioNoMenu.ImageCheckedDown")));
			this.radioNoMenu.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("radioNoMenu.ImageCheckedMouseOver")));
			this.radioNoMenu.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("radioNoMenu.ImageDisabled")));
			this.radioNoMenu.ImageDown = ((System.Drawing.Image)(resources.GetObject("radioNoMenu.ImageDown")));
			this.radioNoMenu.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("radioNoMenu.ImageMouseOver")));
			this.radioNoMenu.ImageNormal = ((System.Drawing.Image)(resources.GetObject("radioNoMenu.ImageNormal")));
			this.radioNoMenu.Location = new System.Drawing.Point(16, 104);
			this.radioNoMenu.LostFocusSound = "";
			this.radioNoMenu.Name = "radioNoMenu";
			this.radioNoMenu.Offset = new System.Drawing.Point(24, 0);
			this.radioNoMenu.Selectable = true;
			this.radioNoMenu.Size = new System.Drawing.Size(168, 24);
			this.radioNoMenu.TabIndex = 30;
			this.radioNoMenu.Text = "&No";
			this.radioNoMenu.ToolTip = "";
			this.radioNoMenu.Click += new System.EventHandler(this.radioNoMenu_Click);
			// 
			// staticChapters
			// 
			this.staticChapters.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.staticChapters.BackColor = System.Drawing.Color.Transparent;
			this.staticChapters.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.staticChapters.ControlID = null;
			this.staticChapters.DoubleBuffer = true;
			this.staticChapters.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.staticChapters.Location = new System.Drawing.Point(16, 80);
			this.staticChapters.MaxVisibleLines = 1;
			this.staticChapters.Name = "staticChapters";
			this.staticChapters.Offset = new System.Drawing.Point(0, 0);
			this.staticChapters.Selectable = false;
			this.staticChapters.Size = new System.Drawing.Size(328, 16);
			this.staticChapters.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.staticChapters.TabIndex = 29;
			this.staticChapters.TabStop = false;
			this.staticChapters.Text = "Would you like your DVD to include menus?";
			this.staticChapters.TextTransparency = 1;
			this.staticChapters.ToolTip = "";
			this.staticChapters.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// staticDVDRecorder
			// 
			this.staticDVDRecorder.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.staticDVDRecorder.BackColor = System.Drawing.Color.Transparent;
			this.staticDVDRecorder.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.staticDVDRecorder.ControlID = null;
			this.staticDVDRecorder.DoubleBuffer = true;
			this.staticDVDRecorder.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.staticDVDRecorder.Location = new System.Drawing.Point(16, 24);
			this.staticDVDRecorder.MaxVisibleLines = 1;
			this.staticDVDRecorder.Name = "staticDVDRecorder";
			this.staticDVDRecorder.Offset = new System.Drawing.Point(0, 0);
			this.staticDVDRecorder.Selectable = false;
			this.staticDVDRecorder.Size = new System.Drawing.Size(592, 16);
			this.staticDVDRecorder.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.staticDVDRecorder.TabIndex = 23;
			this.staticDVDRecorder.TabStop = false;
			this.staticDVDRecorder.Text = "DVD Recorder";
			this.staticDVDRecorder.TextTransparency = 1;
			this.staticDVDRecorder.ToolTip = "";
			this.staticDVDRecorder.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// numericChapterPoints
			// 
			this.numericChapterPoints.Font = new System.Drawing.Font("Arial", 9.75F);
			this.numericChapterPoints.Location = new System.Drawing.Point(256, 136);
			this.numericChapterPoints.Maximum = new System.Decimal(new int[] {
																							 99,
																							 0,
																							 0,
																							 0});
			this.numericChapterPoints.Minimum = new System.Decimal(new int[] {
																						 1,
																						 0,
																						 0,
																						 0});
			this.numericChapterPoints.Name = "numericChapterPoints";
			this.numericChapterPoints.Size = new System.Drawing.Size(48, 22);
			this.numericChapterPoints.TabIndex = 22;
			this.numericChapterPoints.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.numericChapterPoints.Value = new System.Decimal(new int[] {
																						  1,
																						  0,
																						  0,
																						  0});
			this.numericChapterPoints.LostFocus += new System.EventHandler(this.numericChapterPoints_ValueChanged);
			this.numericChapterPoints.ValueChanged += new System.EventHandler(this.numericChapterPoints_ValueChanged);
			this.numericChapterPoints.Leave += new System.EventHandler(this.numericChapterPoints_Leave);
			// 
			// comboDiscBurner
			// 
			this.comboDiscBurner.Location = new System.Drawing.Point(16, 48);
			this.comboDiscBurner.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			this.comboDiscBurner.Name = "comboDiscBurner";
			this.comboDiscBurner.Size = new System.Drawing.Size(240, 24);
			this.comboDiscBurner.TabIndex = 16;
			this.comboDiscBurner.SelectedIndexChanged += new System.EventHandler(this.comboDiscBurner_SelectedIndexChanged);
			// 
			// staticMinutes
			// 
			this.staticMinutes.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.staticMinutes.BackColor = System.Drawing.Color.Transparent;
			this.staticMinutes.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.staticMinutes.ControlID = "";
			this.staticMinutes.DoubleBuffer = true;
			this.staticMinutes.HorizontalAlign = System.Drawing.StringAlignment.Center;
			this.staticMinutes.Location = new System.Drawing.Point(0, 0);
			this.staticMinutes.MaxVisibleLines = 1;
			this.staticMinutes.Name = "staticMinutes";
			this.staticMinutes.Offset = new System.Drawing.Point(0, 0);
			this.staticMinutes.Selectable = false;
			this.staticMinutes.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.staticMinutes.TabIndex = 0;
			this.staticMinutes.TextTransparency = 1;
			this.staticMinutes.ToolTip = "";
			this.staticMinutes.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// radioDVDMenu
			// 
			this.radioDVDMenu.BackColor = System.Drawing.Color.Transparent;
			this.radioDVDMenu.Checked = false;
			this.radioDVDMenu.ClickSound = "";
			this.radioDVDMenu.ControlID = "";
			this.radioDVDMenu.DoubleBuffer = false;
			this.radioDVDMenu.GotFocusSound = "";
			this.radioDVDMenu.ImageChecked = ((System.Drawing.Image)(resources.GetObject("radioDVDMenu.ImageChecked")));
			this.radioDVDMenu.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("radioDVDMenu.ImageCheckedDisabled")));
			this.radioDVDMenu.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("radioDVDMenu.ImageCheckedDown")));
			this.radioDVDMenu.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("radioDVDMenu.ImageCheckedMouseOver")));
			this.radioDVDMenu.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("radioDVDMenu.ImageDisabled")));
			this.radioDVDMenu.ImageDown = ((System.Drawing.Image)(resources.GetObject("radioDVDMenu.ImageDown")));
			this.radioDVDMenu.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("radioDVDMenu.ImageMouseOver")));
			this.radioDVDMenu.ImageNormal = ((System.Drawing.Image)(resources.GetObject("radioDVDMenu.ImageNormal")));
			this.radioDVDMenu.Location = new System.Drawing.Point(192, 128);
			this.radioDVDMenu.LostFocusSound = "";
			this.radioDVDMenu.Name = "radioDVDMenu";
			this.radioDVDMenu.Selectable = true;
			this.radioDVDMenu.Size = new System.Drawing.Size(100, 30);
			this.radioDVDMenu.TabIndex = 0;
			this.radioDVDMenu.ToolTip = "";
			// 
			// radioNoDVDMenu
			// 
			this.radioNoDVDMenu.BackColor = System.Drawing.Color.Transparent;
			this.radioNoDVDMenu.Checked = false;
			this.radioNoDVDMenu.ClickSound = "";
			this.radioNoDVDMenu.ControlID = "";
			this.radioNoDVDMenu.DoubleBuffer = false;
			this.radioNoDVDMenu.GotFocusSound = "";
			this.radioNoDVDMenu.ImageChecked = ((System.Drawing.Image)(resources.GetObject("radioNoDVDMenu.ImageChecked")));
			this.radioNoDVDMenu.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("radioNoDVDMenu.ImageCheckedDisabled")));
			this.radioNoDVDMenu.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("radioNoDVDMenu.ImageCheckedDown")));
			this.radioNoDVDMenu.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("radioNoDVDMenu.ImageCheckedMouseOver")));
			this.radioNoDVDMenu.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("radioNoDVDMenu.ImageDisabled")));
			this.radioNoDVDMenu.ImageDown = ((System.Drawing.Image)(resources.GetObject("radioNoDVDMenu.ImageDown")));
			this.radioNoDVDMenu.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("radioNoDVDMenu.ImageMouseOver")));
			this.radioNoDVDMenu.ImageNormal = ((System.Drawing.Image)(resources.GetObject("radioNoDVDMenu.ImageNormal")));
			this.radioNoDVDMenu.Location = new System.Drawing.Point(192, 96);
			this.radioNoDVDMenu.LostFocusSound = "";
			this.radioNoDVDMenu.Name = "radioNoDVDMenu";
			this.radioNoDVDMenu.Selectable = true;
			this.radioNoDVDMenu.Size = new System.Drawing.Size(100, 30);
			this.radioNoDVDMenu.TabIndex = 0;
			this.radioNoDVDMenu.ToolTip = "";
			// 
			// staticChapterPoints
			// 
			this.staticChapterPoints.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.staticChapterPoints.BackColor = System.Drawing.Color.Transparent;
			this.staticChapterPoints.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.staticChapterPoints.ControlID = "";
			this.staticChapterPoints.DoubleBuffer = true;
			this.staticChapterPoints.HorizontalAlign = System.Drawing.StringAlignment.Center;
			this.staticChapterPoints.Location = new System.Drawing.Point(0, 0);
			this.staticChapterPoints.MaxVisibleLines = 1;
			this.staticChapterPoints.Name = "staticChapterPoints";
			this.staticChapterPoints.Offset = new System.Drawing.Point(0, 0);
			this.staticChapterPoints.Selectable = false;
			this.staticChapterPoints.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.staticChapterPoints.TabIndex = 0;
			this.staticChapterPoints.TextTransparency = 1;
			this.staticChapterPoints.ToolTip = "";
			this.staticChapterPoints.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// radioQualityBest
			// 
			this.radioQualityBest.BackColor = System.Drawing.Color.Transparent;
			this.radioQualityBest.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			this.radioQualityBest.Checked = false;
			this.radioQualityBest.ClickSound = "";
			this.radioQualityBest.ControlID = "";
			this.radioQualityBest.DoubleBuffer = false;
			this.radioQualityBest.GotFocusSound = "";
			this.radioQualityBest.ImageChecked = ((System.Drawing.Image)(resources.GetObject("radioQualityBest.ImageChecked")));
			this.radioQualityBest.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("radioQualityBest.ImageCheckedDisabled")));
			this.radioQualityBest.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("radioQualityBest.ImageCheckedDown")));
			this.radioQualityBest.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("radioQualityBest.ImageCheckedMouseOver")));
			this.radioQualityBest.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("radioQualityBest.ImageDisabled")));
			this.radioQualityBest.ImageDown = ((System.Drawing.Image)(resources.GetObject("radioQualityBest.ImageDown")));
			this.radioQualityBest.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("radioQualityBest.ImageMouseOver")));
			this.radioQualityBest.ImageNormal = ((System.Drawing.Image)(resources.GetObject("radioQualityBest.ImageNormal")));
			this.radioQualityBest.Location = new System.Drawing.Point(24, 144);
			this.radioQualityBest.LostFocusSound = "";
			this.radioQualityBest.Name = "radioQualityBest";
			this.radioQualityBest.Selectable = true;
			this.radioQualityBest.Size = new System.Drawing.Size(100, 30);
			this.radioQualityBest.TabIndex = 0;
			this.radioQualityBest.ToolTip = "";
			// 
			// pcleButton1
			// 
			this.pcleButton1.BackColor = System.Drawing.Color.Transparent;
			this.pcleButton1.ClickSound = "";
			this.pcleButton1.ControlID = "";
			this.pcleButton1.DoubleBuffer = false;
			this.pcleButton1.GotFocusSound = "";
			this.pcleButton1.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleButton1.ImageDisabled")));
			this.pcleButton1.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleButton1.ImageDown")));
			this.pcleButton1.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleButton1.ImageMouseOver")));
			this.pcleButton1.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleButton1.ImageNormal")));
			this.pcleButton1.ImageStretch = true;
			this.pcleButton1.Location = new System.Drawing.Point(440, 24);
			this.pcleButton1.LostFocusSound = "";
			this.pcleButton1.Name = "pcleButton1";
			this.pcleButton1.Selectable = true;
			this.pcleButton1.Size = new System.Drawing.Size(126, 24);
			this.pcleButton1.TabIndex = 17;
			this.pcleButton1.Text = "Bro&wse...";
			this.pcleButton1.ToolTip = "";
			// 
			// staticDiscBurner
			// 
			this.staticDiscBurner.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.staticDiscBurner.BackColor = System.Drawing.Color.Transparent;
			this.staticDiscBurner.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.staticDiscBurner.ControlID = "";
			this.staticDiscBurner.DoubleBuffer = true;
			this.staticDiscBurner.HorizontalAlign = System.Drawing.StringAlignment.Center;
			this.staticDiscBurner.Location = new System.Drawing.Point(0, 0);
			this.staticDiscBurner.MaxVisibleLines = 1;
			this.staticDiscBurner.Name = "staticDiscBurner";
			this.staticDiscBurner.Offset = new System.Drawing.Point(0, 0);
			this.staticDiscBurner.Selectable = false;
			this.staticDiscBurner.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.staticDiscBurner.TabIndex = 0;
			this.staticDiscBurner.TextTransparency = 1;
			this.staticDiscBurner.ToolTip = "";
			this.staticDiscBurner.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// pcleTextControl3
			// 
			this.pcleTextControl3.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.pcleTextControl3.BackColor = System.Drawing.Color.Transparent;
			this.pcleTextControl3.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.pcleTextControl3.ControlID = "";
			this.pcleTextControl3.DoubleBuffer = true;
			this.pcleTextControl3.HorizontalAlign = System.Drawing.StringAlignment.Center;
			this.pcleTextControl3.Location = new System.Drawing.Point(0, 0);
			this.pcleTextControl3.MaxVisibleLines = 1;
			this.pcleTextControl3.Name = "pcleTextControl3";
			this.pcleTextControl3.Offset = new System.Drawing.Point(0, 0);
			this.pcleTextControl3.Selectable = false;
			this.pcleTextControl3.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.pcleTextControl3.TabIndex = 0;
			this.pcleTextControl3.TextTransparency = 1;
			this.pcleTextControl3.ToolTip = "";
			this.pcleTextControl3.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// radioQualityBetter
			// 
			this.radioQualityBetter.BackColor = System.Drawing.Color.Transparent;
			this.radioQualityBetter.Checked = false;
			this.radioQualityBetter.ClickSound = "";
			this.radioQualityBetter.ControlID = "";
			this.radioQualityBetter.DoubleBuffer = false;
			this.radioQualityBetter.GotFocusSound = "";
			this.radioQualityBetter.ImageChecked = ((System.Drawing.Image)(resources.GetObject("radioQualityBetter.ImageChecked")));
			this.radioQualityBetter.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("radioQualityBetter.ImageCheckedDisabled")));
			this.radioQualityBetter.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("radioQualityBetter.ImageCheckedDown")));
			this.radioQualityBetter.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("radioQualityBetter.ImageCheckedMouseOver")));
			this.radioQualityBetter.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("radioQualityBetter.ImageDisabled")));
			this.radioQualityBetter.ImageDown = ((System.Drawing.Image)(resources.GetObject("radioQualityBetter.ImageDown")));
			this.radioQualityBetter.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("radioQualityBetter.ImageMouseOver")));
			this.radioQualityBetter.ImageNormal = ((System.Drawing.Image)(resources.GetObject("radioQualityBetter.ImageNormal")));
			this.radioQualityBetter.Location = new System.Drawing.Point(24, 120);
			this.radioQualityBetter.LostFocusSound = "";
			this.radioQualityBetter.Name = "radioQualityBetter";
			this.radioQualityBetter.Selectable = true;
			this.radioQualityBetter.Size = new System.Drawing.Size(100, 30);
			this.radioQualityBetter.TabIndex = 0;
			this.radioQualityBetter.ToolTip = "";
			// 
			// radioVideoQualityGood
			// 
			this.radioVideoQualityGood.BackColor = System.Drawing.Color.Transparent;
			this.radioVideoQualityGood.Checked = false;
			this.radioVideoQualityGood.ClickSound = "";
			this.radioVideoQualityGood.ControlID = "";
			this.radioVideoQualityGood.DoubleBuffer = false;
			this.radioVideoQualityGood.GotFocusSound = "";
			this.radioVideoQualityGood.ImageChecked = ((System.Drawing.Image)(resources.GetObject("radioVideoQualityGood.ImageChecked")));
			this.radioVideoQualityGood.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("radioVideoQualityGood.ImageCheckedDisabled")));
			this.radioVideoQualityGood.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("radioVideoQualityGood.ImageCheckedDown")));
			this.radioVideoQualityGood.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("radioVideoQualityGood.ImageCheckedMouseOver")));
			this.radioVideoQualityGood.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("radioVideoQualityGood.ImageDisabled")));
			this.radioVideoQualityGood.ImageDown = ((System.Drawing.Image)(resources.GetObject("radioVideoQualityGood.ImageDown")));
			this.radioVideoQualityGood.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("radioVideoQualityGood.ImageMouseOver")));
			this.radioVideoQualityGood.ImageNormal = ((System.Drawing.Image)(resources.GetObject("radioVideoQualityGood.ImageNormal")));
			this.radioVideoQualityGood.Location = new System.Drawing.Point(24, 96);
			this.radioVideoQualityGood.LostFocusSound = "";
			this.radioVideoQualityGood.Name = "radioVideoQualityGood";
			this.radioVideoQualityGood.Selectable = true;
			this.radioVideoQualityGood.Size = new System.Drawing.Size(100, 30);
			this.radioVideoQualityGood.TabIndex = 0;
			this.radioVideoQualityGood.ToolTip = "";
			// 
			// buttonCaptureFileBrowse
			// 
			this.buttonCaptureFileBrowse.BackColor = System.Drawing.Color.Transparent;
			this.buttonCaptureFileBrowse.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.buttonCaptureFileBrowse.ClickSound = "";
			this.buttonCaptureFileBrowse.ControlID = "";
			this.buttonCaptureFileBrowse.DoubleBuffer = false;
			this.buttonCaptureFileBrowse.GotFocusSound = "";
			this.buttonCaptureFileBrowse.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("buttonCaptureFileBrowse.ImageDisabled")));
			this.buttonCaptureFileBrowse.ImageDown = ((System.Drawing.Image)(resources.GetObject("buttonCaptureFileBrowse.ImageDown")));
			this.buttonCaptureFileBrowse.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("buttonCaptureFileBrowse.ImageMouseOver")));
			this.buttonCaptureFileBrowse.ImageNormal = ((System.Drawing.Image)(resources.GetObject("buttonCaptureFileBrowse.ImageNormal")));
			this.buttonCaptureFileBrowse.ImageStretch = true;
			this.buttonCaptureFileBrowse.Location = new System.Drawing.Point(344, 40);
			this.buttonCaptureFileBrowse.LostFocusSound = "";
			this.buttonCaptureFileBrowse.Name = "buttonCaptureFileBrowse";
			this.buttonCaptureFileBrowse.Selectable = true;
			this.buttonCaptureFileBrowse.Size = new System.Drawing.Size(126, 24);
			this.buttonCaptureFileBrowse.TabIndex = 16;
			this.buttonCaptureFileBrowse.Text = "&Browse";
			this.buttonCaptureFileBrowse.ToolTip = "";
			this.buttonCaptureFileBrowse.Click += new System.EventHandler(this.buttonCaptureFileBrowse_Click);
			// 
			// pcleCapturePanel
			// 
			this.pcleCapturePanel.ControlID = "";
			this.pcleCapturePanel.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			this.pcleCapturePanel.Controls.Add(this.checkRecompress);
			this.pcleCapturePanel.Controls.Add(this.labelExplanation);
			this.pcleCapturePanel.Controls.Add(this.panelAudiocapture);
			this.pcleCapturePanel.Controls.Add(this._fileFormatControl);
			this.pcleCapturePanel.Controls.Add(this.staticAudioCompress);
			this.pcleCapturePanel.Controls.Add(this.staticVideoCompress);
			this.pcleCapturePanel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.pcleCapturePanel.GroupBoxCaption = "Hard disc capture settings";
			this.pcleCapturePanel.HasOutline = true;
			this.pcleCapturePanel.Location = new System.Drawing.Point(17, 152);
			this.pcleCapturePanel.Name = "pcleCapturePanel";
			this.pcleCapturePanel.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.pcleCapturePanel.OutlineWidth = 1F;
			this.pcleCapturePanel.RescaleMode = false;
			this.pcleCapturePanel.Size = new System.Drawing.Size(615, 152);
			this.pcleCapturePanel.TabIndex = 5;
			this.pcleCapturePanel.Text = "Hard disc capture settings";
			this.pcleCapturePanel.Transparency = 1;
			this.pcleCapturePanel.Paint += new System.Windows.Forms.PaintEventHandler(this.pcleCapturePanel_Paint);
			// 
			// checkRecompress
			// 
			this.checkRecompress.BackColor = System.Drawing.Color.Transparent;
			this.checkRecompress.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.checkRecompress.Checked = true;
			this.checkRecompress.ClickSound = "";
			this.checkRecompress.ControlID = null;
			this.checkRecompress.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.checkRecompress.DoubleBuffer = false;
			this.checkRecompress.Font = new System.Drawing.Font("Arial", 9.75F);
			this.checkRecompress.GotFocusSound = "";
			this.checkRecompress.ImageChecked = ((System.Drawing.Image)(resources.GetObject("checkRecompress.ImageChecked")));
			this.checkRecompress.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("checkRecompress.ImageCheckedDisabled")));
			this.checkRecompress.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("checkRecompress.ImageCheckedDown")));
			this.checkRecompress.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("checkRecompress.ImageCheckedMouseOver")));
			this.checkRecompress.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("checkRecompress.ImageDisabled")));
			this.checkRecompress.ImageDown = ((System.Drawing.Image)(resources.GetObject("checkRecompress.ImageDown")));
			this.checkRecompress.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("checkRecompress.ImageMouseOver")));
			this.checkRecompress.ImageNormal = ((System.Drawing.Image)(resources.GetObject("checkRecompress.ImageNormal")));
			this.checkRecompress.Location = new System.Drawing.Point(160, 20);
			this.checkRecompress.LostFocusSound = "";
			this.checkRecompress.Name = "checkRecompress";
			this.checkRecompress.Offset = new System.Drawing.Point(24, 0);
			this.checkRecompress.Selectable = true;
			this.checkRecompress.Size = new System.Drawing.Size(324, 24);
			this.checkRecompress.TabIndex = 18;
			this.checkRecompress.Text = "&Recompress for digital";
			this.checkRecompress.ToolTip = "";
			this.checkRecompress.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.checkRecompress_CheckedChanged);
			// 
			// panelAudiocapture
			// 
			this.panelAudiocapture.ControlID = "";
			this.panelAudiocapture.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.panelAudiocapture.Controls.Add(this.textParentalControlConfirm);
			this.panelAudiocapture.Controls.Add(this.textboxParentalControlConfirm);
			this.panelAudiocapture.Controls.Add(this.radioMPA);
			this.panelAudiocapture.Controls.Add(this.radioDolbyDual);
			this.panelAudiocapture.Controls.Add(this.radioDolby5);
			this.panelAudiocapture.Controls.Add(this.staticAudioCapture);
			this.panelAudiocapture.GroupBoxCaption = "";
			this.panelAudiocapture.HotkeyUnderline = false;
			this.panelAudiocapture.Location = new System.Drawing.Point(384, 16);
			this.panelAudiocapture.Name = "panelAudiocapture";
			this.panelAudiocapture.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.panelAudiocapture.OutlineWidth = 1F;
			this.panelAudiocapture.RescaleMode = false;
			this.panelAudiocapture.Size = new System.Drawing.Size(224, 120);
			this.panelAudiocapture.TabIndex = 17;
			this.panelAudiocapture.Transparency = 1;
			// 
			// textParentalControlConfirm
			// 
			this.textParentalControlConfirm.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textParentalControlConfirm.BackColor = System.Drawing.Color.Transparent;
			this.textParentalControlConfirm.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.textParentalControlConfirm.ControlID = null;
			this.textParentalControlConfirm.DoubleBuffer = true;
			this.textParentalControlConfirm.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.textParentalControlConfirm.Location = new System.Drawing.Point(16, 216);
			this.textParentalControlConfirm.MaxVisibleLines = 1;
			this.textParentalControlConfirm.Name = "textParentalControlConfirm";
			this.textParentalControlConfirm.Offset = new System.Drawing.Point(0, 0);
			this.textParentalControlConfirm.Selectable = false;
			this.textParentalControlConfirm.Size = new System.Drawing.Size(168, 23);
			this.textParentalControlConfirm.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textParentalControlConfirm.TabIndex = 11;
			this.textParentalControlConfirm.Text = "Confirm password:";
			this.textParentalControlConfirm.TextTransparency = 1;
			this.textParentalControlConfirm.ToolTip = "";
			this.textParentalControlConfirm.VerticalAlign = System.Drawing.StringAlignment.Center;
			this.textParentalControlConfirm.Visible = false;
			// 
			// textboxParentalControlConfirm
			// 
			this.textboxParentalControlConfirm.BackColor = System.Drawing.Color.FromArgb(192, 192, 192);
			this.textboxParentalControlConfirm.ControlID = null;
			this.textboxParentalControlConfirm.Location = new System.Drawing.Point(192, 216);
			this.textboxParentalControlConfirm.Name = "textboxParentalControlConfirm";
			this.textboxParentalControlConfirm.PasswordChar = '*';
			this.textboxParentalControlConfirm.Size = new System.Drawing.Size(128, 22);
			this.textboxParentalControlConfirm.TabIndex = 10;
			this.textboxParentalControlConfirm.Text = "password";
			this.textboxParentalControlConfirm.Visible = false;
			// 
			// radioMPA
			// 
			this.radioMPA.BackColor = System.Drawing.Color.Transparent;
			this.radioMPA.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.radioMPA.Checked = false;
			this.radioMPA.ClickSound = "";
			this.radioMPA.ControlID = null;
			this.radioMPA.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.radioMPA.DoubleBuffer = false;
			this.radioMPA.GotFocusSound = "";
			this.radioMPA.ImageChecked = ((System.Drawing.Image)(resources.GetObject("radioMPA.ImageChecked")));
			this.radioMPA.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("radioMPA.ImageCheckedDisabled")));
			this.radioMPA.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("radioMPA.ImageCheckedDown")));
			this.radioMPA.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("radioMPA.ImageCheckedMouseOver")));
			this.radioMPA.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("radioMPA.ImageDisabled")));
			this.radioMPA.ImageDown = ((System.Drawing.Image)(resources.GetObject("radioMPA.ImageDown")));
			this.radioMPA.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("radioMPA.ImageMouseOver")));
			this.radioMPA.ImageNormal = ((System.Drawing.Image)(resources.GetObject("radioMPA.ImageNormal")));
			this.radioMPA.Location = new System.Drawing.Point(8, 32);
			this.radioMPA.LostFocusSound = "";
			this.radioMPA.Name = "radioMPA";
			this.radioMPA.Offset = new System.Drawing.Point(24, 0);
			this.radioMPA.Selectable = true;
			this.radioMPA.Size = new System.Drawing.Size(192, 24);
			this.radioMPA.TabIndex = 14;
			this.radioMPA.Text = "&MPEG audio ";
			this.radioMPA.ToolTip = "";
			this.radioMPA.Click += new System.EventHandler(this.radioMPA_Click);
			// 
			// radioDolbyDual
			// 
			this.radioDolbyDual.BackColor = System.Drawing.Color.Transparent;
			this.radioDolbyDual.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.radioDolbyDual.Checked = false;
			this.radioDolbyDual.ClickSound = "";
			this.radioDolbyDual.ControlID = null;
			this.radioDolbyDual.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.radioDolbyDual.DoubleBuffer = false;
			this.radioDolbyDual.GotFocusSound = "";
			this.radioDolbyDual.ImageChecked = ((System.Drawing.Image)(resources.GetObject("radioDolbyDual.ImageChecked")));
			this.radioDolbyDual.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("radioDolbyDual.ImageCheckedDisabled")));
			this.radioDolbyDual.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("radioDolbyDual.ImageCheckedDown")));
			this.radioDolbyDual.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("radioDolbyDual.ImageCheckedMouseOver")));
			this.radioDolbyDual.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("radioDolbyDual.ImageDisabled")));
			this.radioDolbyDual.ImageDown = ((System.Drawing.Image)(resources.GetObject("radioDolbyDual.ImageDown")));
			this.radioDolbyDual.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("radioDolbyDual.ImageMouseOver")));
			this.radioDolbyDual.ImageNormal = ((System.Drawing.Image)(resources.GetObject("radioDolbyDual.ImageNormal")));
			this.radioDolbyDual.Location = new System.Drawing.Point(8, 56);
			this.radioDolbyDual.LostFocusSound = "";
			this.radioDolbyDual.Name = "radioDolbyDual";
			this.radioDolbyDual.Offset = new System.Drawing.Point(24, 0);
			this.radioDolbyDual.Selectable = true;
			this.radioDolbyDual.Size = new System.Drawing.Size(192, 24);
			this.radioDolbyDual.TabIndex = 15;
			this.radioDolbyDual.Text = "&Dolby dual channel";
			this.radioDolbyDual.ToolTip = "";
			this.radioDolbyDual.Click += new System.EventHandler(this.radioDolbyDual_Click);
			// 
			// radioDolby5
			// 
			this.radioDolby5.BackColor = System.Drawing.Color.Transparent;
			this.radioDolby5.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.radioDolby5.Checked = false;
			this.radioDolby5.ClickSound = "";
			this.radioDolby5.ControlID = null;
			this.radioDolby5.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
			this.radioDolby5.DoubleBuffer = false;
			this.radioDolby5.GotFocusSound = "";
			this.radioDolby5.ImageChecked = ((System.Drawing.Image)(resources.GetObject("radioDolby5.ImageChecked")));
			this.radioDolby5.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("radioDolby5.ImageCheckedDisabled")));
			this.radioDolby5.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("radioDolby5.ImageCheckedDown")));
			this.radioDolby5.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("radioDolby5.ImageCheckedMouseOver")));
			this.radioDolby5.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("radioDolby5.ImageDisabled")));
			this.radioDolby5.ImageDown = ((System.Drawing.Image)(resources.GetObject("radioDolby5.ImageDown")));
			this.radioDolby5.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("radioDolby5.ImageMouseOver")));
			this.radioDolby5.ImageNormal = ((System.Drawing.Image)(resources.GetObject("radioDolby5.ImageNormal")));
			this.radioDolby5.Location = new System.Drawing.Point(8, 80);
			this.radioDolby5.LostFocusSound = "";
			this.radioDolby5.Name = "radioDolby5";
			this.radioDolby5.Offset = new System.Drawing.Point(24, 0);
			this.radioDolby5.Selectable = true;
			this.radioDolby5.Size = new System.Drawing.Size(192, 24);
			this.radioDolby5.TabIndex = 16;
			this.radioDolby5.Text = "&Dolby 5.1";
			this.radioDolby5.ToolTip = "";
			this.radioDolby5.Click += new System.EventHandler(this.radioDolby5_Click);
			// 
			// staticAudioCapture
			// 
			this.staticAudioCapture.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.staticAudioCapture.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.staticAudioCapture.BackColor = System.Drawing.Color.Transparent;
			this.staticAudioCapture.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.staticAudioCapture.ControlID = null;
			this.staticAudioCapture.DoubleBuffer = true;
			this.staticAudioCapture.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.staticAudioCapture.Location = new System.Drawing.Point(8, 8);
			this.staticAudioCapture.MaxVisibleLines = 1;
			this.staticAudioCapture.Name = "staticAudioCapture";
			this.staticAudioCapture.Offset = new System.Drawing.Point(0, 0);
			this.staticAudioCapture.Selectable = false;
			this.staticAudioCapture.Size = new System.Drawing.Size(152, 16);
			this.staticAudioCapture.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.staticAudioCapture.TabIndex = 13;
			this.staticAudioCapture.TabStop = false;
			this.staticAudioCapture.Text = "Audio compression";
			this.staticAudioCapture.TextTransparency = 1;
			this.staticAudioCapture.ToolTip = "";
			this.staticAudioCapture.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// _fileFormatControl
			// 
			this._fileFormatControl.Location = new System.Drawing.Point(16, 24);
			this._fileFormatControl.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			// 
			// staticAudioCompress
			// 
			this.staticAudioCompress.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.staticAudioCompress.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.staticAudioCompress.BackColor = System.Drawing.Color.Transparent;
			this.staticAudioCompress.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.staticAudioCompress.ControlID = "";
			this.staticAudioCompress.DoubleBuffer = true;
			this.staticAudioCompress.HorizontalAlign = System.Drawing.StringAlignment.Center;
			this.staticAudioCompress.Location = new System.Drawing.Point(0, 0);
			this.staticAudioCompress.MaxVisibleLines = 1;
			this.staticAudioCompress.Name = "staticAudioCompress";
			this.staticAudioCompress.Offset = new System.Drawing.Point(0, 0);
			this.staticAudioCompress.Selectable = false;
			this.staticAudioCompress.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.staticAudioCompress.TabIndex = 0;
			this.staticAudioCompress.TextTransparency = 1;
			this.staticAudioCompress.ToolTip = "";
			this.staticAudioCompress.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// staticVideoCompress
			// 
			this.staticVideoCompress.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.staticVideoCompress.BackColor = System.Drawing.Color.Transparent;
			this.staticVideoCompress.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.staticVideoCompress.ControlID = "";
			this.staticVideoCompress.DoubleBuffer = true;
			this.staticVideoCompress.HorizontalAlign = System.Drawing.StringAlignment.Center;
			this.staticVideoCompress.Location = new System.Drawing.Point(0, 0);
			this.staticVideoCompress.MaxVisibleLines = 1;
			this.staticVideoCompress.Name = "staticVideoCompress";
			this.staticVideoCompress.Offset = new System.Drawing.Point(0, 0);
			this.staticVideoCompress.Selectable = false;
			this.staticVideoCompress.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.staticVideoCompress.TabIndex = 0;
			this.staticVideoCompress.TextTransparency = 1;
			this.staticVideoCompress.ToolTip = "";
			this.staticVideoCompress.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// pcleRadioButton1
			// 
			this.pcleRadioButton1.BackColor = System.Drawing.Color.Transparent;
			this.pcleRadioButton1.Checked = false;
			this.pcleRadioButton1.ClickSound = "";
			this.pcleRadioButton1.ControlID = "";
			this.pcleRadioButton1.DoubleBuffer = false;
			this.pcleRadioButton1.GotFocusSound = "";
			this.pcleRadioButton1.ImageChecked = ((System.Drawing.Image)(resources.GetObject("pcleRadioButton1.ImageChecked")));
			this.pcleRadioButton1.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("pcleRadioButton1.ImageCheckedDisabled")));
			this.pcleRadioButton1.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("pcleRadioButton1.ImageCheckedDown")));
			this.pcleRadioButton1.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleRadioButton1.ImageCheckedMouseOver")));
			this.pcleRadioButton1.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleRadioButton1.ImageDisabled")));
			this.pcleRadioButton1.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleRadioButton1.ImageDown")));
			this.pcleRadioButton1.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleRadioButton1.ImageMouseOver")));
			this.pcleRadioButton1.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleRadioButton1.ImageNormal")));
			this.pcleRadioButton1.Location = new System.Drawing.Point(24, 128);
			this.pcleRadioButton1.LostFocusSound = "";
			this.pcleRadioButton1.Name = "pcleRadioButton1";
			this.pcleRadioButton1.Selectable = true;
			this.pcleRadioButton1.Size = new System.Drawing.Size(100, 30);
			this.pcleRadioButton1.TabIndex = 0;
			this.pcleRadioButton1.ToolTip = "";
			// 
			// pcleRadioButton2
			// 
			this.pcleRadioButton2.BackColor = System.Drawing.Color.Transparent;
			this.pcleRadioButton2.Checked = false;
			this.pcleRadioButton2.ClickSound = "";
			this.pcleRadioButton2.ControlID = "";
			this.pcleRadioButton2.DoubleBuffer = false;
			this.pcleRadioButton2.GotFocusSound = "";
			this.pcleRadioButton2.ImageChecked = ((System.Drawing.Image)(resources.GetObject("pcleRadioButton2.ImageChecked")));
			this.pcleRadioButton2.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("pcleRadioButton2.ImageCheckedDisabled")));
			this.pcleRadioButton2.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("pcleRadioButton2.ImageCheckedDown")));
			this.pcleRadioButton2.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleRadioButton2.ImageCheckedMouseOver")));
			this.pcleRadioButton2.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleRadioButton2.ImageDisabled")));
			this.pcleRadioButton2.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleRadioButton2.ImageDown")));
			this.pcleRadioButton2.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleRadioButton2.ImageMouseOver")));
			this.pcleRadioButton2.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleRadioButton2.ImageNormal")));
			this.pcleRadioButton2.Location = new System.Drawing.Point(24, 104);
			this.pcleRadioButton2.LostFocusSound = "";
			this.pcleRadioButton2.Name = "pcleRadioButton2";
			this.pcleRadioButton2.Selectable = true;
			this.pcleRadioButton2.Size = new System.Drawing.Size(100, 30);
			this.pcleRadioButton2.TabIndex = 0;
			this.pcleRadioButton2.ToolTip = "";
			// 
			// pcleRadioButton3
			// 
			this.pcleRadioButton3.BackColor = System.Drawing.Color.Transparent;
			this.pcleRadioButton3.Checked = false;
			this.pcleRadioButton3.ClickSound = "";
			this.pcleRadioButton3.ControlID = "";
			this.pcleRadioButton3.DoubleBuffer = false;
			this.pcleRadioButton3.GotFocusSound = "";
			this.pcleRadioButton3.ImageChecked = ((System.Drawing.Image)(resources.GetObject("pcleRadioButton3.ImageChecked")));
			this.pcleRadioButton3.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("pcleRadioButton3.ImageCheckedDisabled")));
			this.pcleRadioButton3.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("pcleRadioButton3.ImageCheckedDown")));
			this.pcleRadioButton3.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleRadioButton3.ImageCheckedMouseOver")));
			this.pcleRadioButton3.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleRadioButton3.ImageDisabled")));
			this.pcleRadioButton3.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleRadioButton3.ImageDown")));
			this.pcleRadioButton3.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleRadioButton3.ImageMouseOver")));
			this.pcleRadioButton3.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleRadioButton3.ImageNormal")));
			this.pcleRadioButton3.Location = new System.Drawing.Point(24, 80);
			this.pcleRadioButton3.LostFocusSound = "";
			this.pcleRadioButton3.Name = "pcleRadioButton3";
			this.pcleRadioButton3.Selectable = true;
			this.pcleRadioButton3.Size = new System.Drawing.Size(100, 30);
			this.pcleRadioButton3.TabIndex = 0;
			this.pcleRadioButton3.ToolTip = "";
			// 
			// pcleRadioButton4
			// 
			this.pcleRadioButton4.BackColor = System.Drawing.Color.Transparent;
			this.pcleRadioButton4.Checked = false;
			this.pcleRadioButton4.ClickSound = "";
			this.pcleRadioButton4.ControlID = "";
			this.pcleRadioButton4.DoubleBuffer = false;
			this.pcleRadioButton4.GotFocusSound = "";
			this.pcleRadioButton4.ImageChecked = ((System.Drawing.Image)(resources.GetObject("pcleRadioButton4.ImageChecked")));
			this.pcleRadioButton4.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("pcleRadioButton4.ImageCheckedDisabled")));
			this.pcleRadioButton4.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("pcleRadioButton4.ImageCheckedDown")));
			this.pcleRadioButton4.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleRadioButton4.ImageCheckedMouseOver")));
			this.pcleRadioButton4.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("pcleRadioButton4.ImageDisabled")));
			this.pcleRadioButton4.ImageDown = ((System.Drawing.Image)(resources.GetObject("pcleRadioButton4.ImageDown")));
			this.pcleRadioButton4.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("pcleRadioButton4.ImageMouseOver")));
			this.pcleRadioButton4.ImageNormal = ((System.Drawing.Image)(resources.GetObject("pcleRadioButton4.ImageNormal")));
			this.pcleRadioButton4.Location = new System.Drawing.Point(24, 56);
			this.pcleRadioButton4.LostFocusSound = "";
			this.pcleRadioButton4.Name = "pcleRadioButton4";
			this.pcleRadioButton4.Selectable = true;
			this.pcleRadioButton4.Size = new System.Drawing.Size(100, 30);
			this.pcleRadioButton4.TabIndex = 0;
			this.pcleRadioButton4.ToolTip = "";
			// 
			// panelCaptureFilePath
			// 
			this.panelCaptureFilePath.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(204)), ((System.Byte)(204)), ((System.Byte)(204)));
			this.panelCaptureFilePath.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			this.panelCaptureFilePath.ControlID = "";
			this.panelCaptureFilePath.Controls.Add(this.freeSpaceCapture);
			this.panelCaptureFilePath.Controls.Add(this.buttonCaptureFileBrowse);
			this.panelCaptureFilePath.Controls.Add(this.textCaptureFilePath);
			this.panelCaptureFilePath.Controls.Add(this.textboxCaptureFilePath);
			this.panelCaptureFilePath.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.panelCaptureFilePath.GroupBoxCaption = "Capture file path";
			this.panelCaptureFilePath.HasOutline = true;
			this.panelCaptureFilePath.Location = new System.Drawing.Point(16, 72);
			this.panelCaptureFilePath.Name = "panelCaptureFilePath";
			this.panelCaptureFilePath.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.panelCaptureFilePath.OutlineWidth = 1F;
			this.panelCaptureFilePath.RescaleMode = false;
			this.panelCaptureFilePath.Size = new System.Drawing.Size(616, 72);
			this.panelCaptureFilePath.TabIndex = 6;
			this.panelCaptureFilePath.Text = "Capture file path";
			this.panelCaptureFilePath.Transparency = 1;
			// 
			// freeSpaceCapture
			// 
			this.freeSpaceCapture.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.freeSpaceCapture.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
			this.freeSpaceCapture.BackColor = System.Drawing.Color.Transparent;
			this.freeSpaceCapture.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.freeSpaceCapture.ControlID = null;
			this.freeSpaceCapture.DoubleBuffer = true;
			this.freeSpaceCapture.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.freeSpaceCapture.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.freeSpaceCapture.Location = new System.Drawing.Point(344, 16);
			this.freeSpaceCapture.MaxVisibleLines = 1;
			this.freeSpaceCapture.Name = "freeSpaceCapture";
			this.freeSpaceCapture.Offset = new System.Drawing.Point(0, 0);
			this.freeSpaceCapture.Selectable = false;
			this.freeSpaceCapture.Size = new System.Drawing.Size(300, 23);
			this.freeSpaceCapture.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.freeSpaceCapture.TabIndex = 15;
			this.freeSpaceCapture.Text = "Free:";
			this.freeSpaceCapture.TextTransparency = 1;
			this.freeSpaceCapture.ToolTip = "";
			this.freeSpaceCapture.VerticalAlign = System.Drawing.StringAlignment.Center;
			// 
			// textCaptureFilePath
			// 
			this.textCaptureFilePath.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
			this.textCaptureFilePath.BackColor = System.Drawing.Color.Transparent;
			this.textCaptureFilePath.CaptionScale = new System.Drawing.Size(1000, 1000);
			this.textCaptureFilePath.ControlID = null;
			this.textCaptureFilePath.DoubleBuffer = true;
			this.textCaptureFilePath.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textCaptureFilePath.HorizontalAlign = System.Drawing.StringAlignment.Near;
			this.textCaptureFilePath.Location = new System.Drawing.Point(16, 16);
			this.textCaptureFilePath.MaxVisibleLines = 1;
			this.textCaptureFilePath.Name = "textCaptureFilePath";
			this.textCaptureFilePath.Offset = new System.Drawing.Point(0, 0);
			this.textCaptureFilePath.Selectable = false;
			this.textCaptureFilePath.Size = new System.Drawing.Size(192, 24);
			this.textCaptureFilePath.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
			this.textCaptureFilePath.TabIndex = 0;
			this.textCaptureFilePath.TabStop = false;
			this.textCaptureFilePath.Text = "&Destination:";
			this.textCaptureFilePath.TextTransparency = 1;
			this.textCaptureFilePath.ToolTip = "";
			this.textCaptureFilePath.VerticalAlign = System.Drawing.StringAlignment.Center;
			//
			// textboxCaptureFilePath
			// 
			this.textboxCaptureFilePath.Font = new System.Drawing.Font("Arial", 9.75F);
			this.textboxCaptureFilePath.Location = new System.Drawing.Point(16, 40);
			this.textboxCaptureFilePath.Name = "textboxCaptureFilePath";
			this.textboxCaptureFilePath.ReadOnly = true;
			this.textboxCaptureFilePath.Size = new System.Drawing.Size(304, 22);
			this.textboxCaptureFilePath.TabIndex = 11;
			this.textboxCaptureFilePath.Text = "textBox2";
			// 
			// CapturePanel
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.Controls.Add(this.panelCaptureFilePath);
			this.Controls.Add(this.pcleCapturePanel);
			this.Controls.Add(this.panelGeneral);
			this.Controls.Add(this.panelDVDCaptureFormat);
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.CapturePanel_Layout);
			this.Name = "CapturePanel";
			this.Size = new System.Drawing.Size(640, 480);
			this.VisibleChanged += new System.EventHandler(this.CapturePanel_VisibleChanged);
			this.panelDVDCaptureFormat.ResumeLayout(false);
			this.panelDVDQuality.ResumeLayout(false);

			((System.ComponentModel.ISupportInitialize)(this.numericChapterPoints)).EndInit();
			this.pcleCapturePanel.ResumeLayout(false);
			this.panelAudiocapture.ResumeLayout(false);
			this.panelCaptureFilePath.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void CapturePanel_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			// Keeps the header at the top and stretched to the full client width on every layout
			// pass.
			panelGeneral.Location = new Point(0,0);
			panelGeneral.Size = new Size(this.ClientSize.Width, panelGeneral.Height);
		}

		private void buttonCaptureFileBrowse_Click(object sender, System.EventArgs e)
		{
			
			FolderBrowserDialog dialog = new FolderBrowserDialog();
			dialog.RootFolder = System.Environment.SpecialFolder.Desktop;
			// Stored paths end in a backslash, so GetDirectoryName yields the folder itself:
			// "C:\Cap\" gives "C:\Cap".
			if (Global.SM.GetProperty ("Capture.Path").Length > 1)
				dialog.SelectedPath = System.IO.Path.GetDirectoryName(Global.SM.GetProperty ("Capture.Path"));	
			
			dialog.Description = Global.LM.GetString("CAPTURE_FILE_DIALOG_TITLE");
			DialogResult result = dialog.ShowDialog(this);
			if (result == DialogResult.OK)
			{
				textboxCaptureFilePath.Text = dialog.SelectedPath;
				// Adds the trailing backslash that the "D2D\" concatenation below relies on:
				// "D:\Video" becomes "D:\Video\"; a root such as "D:\" already has one.
				if ((textboxCaptureFilePath.Text.Length > 1) && (textboxCaptureFilePath.Text[textboxCaptureFilePath.Text.Length-1] != '\\'))
				{
					textboxCaptureFilePath.Text += '\\';
				}
				Global.SM.SetProperty ("Capture.Path", textboxCaptureFilePath.Text);
				// The D2D subfolder is created under the capture path and also stored as the
				// burner path that HandleD2D shows when no recorder is found.
				Global.SM.EnsureFilePath(textboxCaptureFilePath.Text + "D2D\\");
				Global.SM.SetProperty("General.DVDBurner.Path", textboxCaptureFilePath.Text + "D2D\\");
				UpdateCapFreeDiscSpace();
			}
		}



		private void checkRecompress_CheckedChanged(bool newValue)
		{
			Global.SM.SetPropertyAsBool("Capture.Recompress", newValue);
		}

		private void sliderVideoQuality_ValueChanged(int oldValue, int newValue)
		{
			textVideoQualityValue.Text = newValue.ToString();
			Global.SM.SetProperty("Capture.Advanced.VQuality", newValue.ToString());
		}

		private void CapturePanel_VisibleChanged(object sender, System.EventArgs e)
		{
		}

		private void pcleCapturePanel_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
		}

		/// <summary>
		/// Each audio radio stores its AudioProfiles name, which ReloadControls switches on when
		/// the page is loaded again.
		/// </summary>
		private void radioMPA_Click(object sender, System.EventArgs e)
		{
			Global.SM.SetProperty("Audio.TVCapture.Profile", AudioProfiles.MPA.ToString());
		}

		private void radioDolbyDual_Click(object sender, System.EventArgs e)
		{
			Global.SM.SetProperty("Audio.TVCapture.Profile", AudioProfiles.Dolby2Channel.ToString());
		}

		private void radioDolby5_Click(object sender, System.EventArgs e)
		{
			Global.SM.SetProperty("Audio.TVCapture.Profile", AudioProfiles.Dolby51Channel.ToString());
		}

		/// <summary>
		/// Good, Better and Best map to Low, Normal and High; ReloadControls compares against these
		/// same names.
		/// </summary>
		private void radioGoodQuality_Click(object sender, System.EventArgs e)
		{
			Global.SM.SetProperty("General.DVDBurner.Quality", RecordingQuality.Low.ToString());
		}

		private void radioBetterQuality_Click(object sender, System.EventArgs e)
		{
			Global.SM.SetProperty("General.DVDBurner.Quality", RecordingQuality.Normal.ToString());
		}

		private void radioBestQuality_Click(object sender, System.EventArgs e)
		{
			Global.SM.SetProperty("General.DVDBurner.Quality", RecordingQuality.High.ToString());
		}

		/// <summary>
		/// Both menu radios store the flag and toggle the chapter spinner together, so the UI
		/// matches what ReloadControls would rebuild.
		/// </summary>
		private void radioNoMenu_Click(object sender, System.EventArgs e)
		{
			Global.SM.SetPropertyAsBool("General.DVDBurner.Menus", false);
			HandleD2DRecord(false);
		}

		private void radioMenu_Click(object sender, System.EventArgs e)
		{
			Global.SM.SetPropertyAsBool("General.DVDBurner.Menus", true);
			HandleD2DRecord(true);
		}

		/// <summary>
		/// Leave and LostFocus both go to the ValueChanged handler, so the value is stored again
		/// when focus moves away.
		/// </summary>
		private void numericChapterPoints_Leave(object sender, System.EventArgs e)
		{
			this.numericChapterPoints_ValueChanged(sender, e);
		}

		private void comboDiscBurner_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Global.SM.SetProperty("General.DVDBurner.Device", comboDiscBurner.Items[comboDiscBurner.SelectedIndex].ToString());		
		}

		private void numericChapterPoints_ValueChanged(object sender, System.EventArgs e)
		{
			// A failed write is ignored; the control keeps the new value regardless.
			try
			{
				Global.SM.SetProperty("General.DVDBurner.Chapter", this.numericChapterPoints.Value.ToString());
			}
			catch 
			{}
		}

		private void _fileFormatControl_FormatSelected(object sender, EventArgs e)
		{
			UpdateAudioCapProfile();

			// SPR36754
			bool fRecompress = (_fileFormatControl.Format.Name != "RAW");
			string strRawMess;
			// A digital player selects "Recompress.Mess" or "Raw.Mess"; without one, a
			// recompressing format looks up an empty key and RAW uses "RawAnalog.Mess".
			if (bHasDitigalPlayer)
				strRawMess = Global.Translated(fRecompress ? "Recompress.Mess": "Raw.Mess");
			else
				strRawMess = Global.Translated(fRecompress ? "" : "RawAnalog.Mess");

			// #42963 fix VCD -> MPEG-2 if set to user
			if (BraviVia.PMC.Licensing.License.GetLicense().IsMPEG2Available())
            {                 
                string qNumeric = Global.SM.GetProperty("Capture.Quality");
                string qStr = "";
                // "Auto" shows the DVD_LONG label; any other stored quality is itself the lookup
                // key.
                if(qNumeric.Equals("Auto"))
                {
                    qStr = Global.LM.GetString("DVD_LONG");
                }
                else
                {
                    qStr = Global.LM.GetString(qNumeric);
                }
                // Rewrites the message for MPEG-2: a message reading "VCD (MPG-1)" with quality
                // "DVD" becomes the DVD label followed by "(MPG-2)".
                string updatedMpegStr = strRawMess.Replace("VCD", qStr);
                labelExplanation.Text = updatedMpegStr.Replace("MPG-1", "MPG-2");
            }
			else
			{
				labelExplanation.Text = strRawMess;
			}

			// The stored recompress flag follows the format, whatever the hidden checkbox holds.
			Global.SM.SetPropertyAsBool("Capture.Recompress", fRecompress);
		}

		private void _fileFormatControl_QualitySelected(object sender, EventArgs e)
		{
			// Quality changes reuse the format handler, since both the allowed audio profiles and
			// the message depend on the quality.
			this._fileFormatControl_FormatSelected(sender, e);
		}

	}
}

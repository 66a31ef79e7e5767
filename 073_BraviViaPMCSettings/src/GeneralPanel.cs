/*
 * Shows and edits the general player settings (theme, language, screen saver, remote skip offsets
 * and timeshift buffer), reading and writing each value through the settings manager Global.SM.
 * The first OnActivated call loads every control from stored properties through ReloadControls.
 * Most edits are written back at once from event handlers, so there is no separate save step. The
 * timeshift duration slider and numeric box stay in step through sliderTimeshift_ValueChanged,
 * which clamps to the limits CalcMinMax derives from free disk space and the recording bitrate.
 * The m_bInChangeEvent flag keeps the two controls from re-entering each other's handlers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Collections;
using System.Threading;
using System.Globalization;

using BraviVia.PMC.Base;
using BraviVia.PMC.PMCSettingsManager;
using BraviVia.RALRONOR;
using BraviVia.Translation;
using BraviVia.Misc.Windows.Forms;

/// <summary>
/// General settings panel. Contains settings for the appearance of PMC
/// as well as screensaver settings.
/// </summary>
namespace BraviVia.PMC.Settings
{
    public class GeneralPanel : SettingsPanel
    {
        /// <summary>
        /// Set on the first OnActivated so stored settings are loaded into the controls only once
        /// per panel instance.
        /// </summary>
        private bool bInit                  = false;
        /// <summary>
        /// Buffer size for the current duration at the current bitrate, shown in timshiftDiscSpace;
        /// recomputed on every slider change.
        /// </summary>
        private int maxFileSize             = 0; // [MB]
        /// <summary>
        /// Upper slider limit in minutes, from free disk space after the reserve in
        /// MaxDurationFromDiscSpace.
        /// </summary>
        private int maxDuration             = 0; // [m]
        /// <summary>
        /// Lower slider limit, the truncated quotient of a fixed byte count by the current bitrate.
        /// </summary>
        private int minDuration             = 0; // [m]
        /// <summary>
        /// Threshold used after browsing: if the new folder allows less than this many minutes, the
        /// duration is pulled down to maxDuration.
        /// </summary>
        private int defDuration             = 30; // [m]
        /// <summary>
        /// Allows the low-disk-space warning in CalcMinMax at most once until set true again by a
        /// reload or a browse.
        /// </summary>
        private bool bDisplay               =true;

        #region GUI Built-in Vars
        private Elreno.Spezi.Controls.GalrozaPanel panelGeneral;
            private Elreno.Spezi.Controls.GalrozaTextControl textGeneralLabel;
            private Elreno.Spezi.Controls.GalrozaTextControl textGeneralDescription;
        private Elreno.Spezi.Controls.GalrozaPanel panelAppearance;
            private System.Windows.Forms.ComboBox comboTheme;
            private System.Windows.Forms.ComboBox comboLanguage;
            private Elreno.Spezi.Controls.GalrozaTextControl textTheme;
            private Elreno.Spezi.Controls.GalrozaTextControl textLanguage;
        private Elreno.Spezi.Controls.GalrozaPanel panelScreenSaver;
            private Elreno.Spezi.Controls.GalrozaCheckBox checkGeneralDisableSaver;
            private BraviVia.BaseControls.GalrozaTextBox textboxParentalControlConfirm;
            private Elreno.Spezi.Controls.GalrozaTextControl textParentalControlConfirm;
        private Elreno.Spezi.Controls.GalrozaPanel panelTimeshiftFiles;
            private Elreno.Spezi.Controls.GalrozaCheckBox checkEnableTimeshifting;
            private Elreno.Spezi.Controls.GalrozaButton buttonTimeshiftFilePathBrowse;
            private Elreno.Spezi.Controls.GalrozaTextControl textTimeshiftFilePath;
            private Elreno.Spezi.Controls.GalrozaTextControl textMaxDuration;
            private System.Windows.Forms.NumericUpDown numericMaxDuration;
        private Elreno.Spezi.Controls.GalrozaPanel panelSkipButtons;
            private System.Windows.Forms.NumericUpDown numericSkipForward;
            private System.Windows.Forms.NumericUpDown numericSkipBack;
            private Elreno.Spezi.Controls.GalrozaTextControl textSkipForward;
            private Elreno.Spezi.Controls.GalrozaTextControl textSkipBack;
            private System.Windows.Forms.TextBox textboxTimeshiftFilePath;
            private Elreno.Spezi.Controls.GalrozaSlider sliderTimeshift;
            private Elreno.Spezi.Controls.GalrozaCheckBox TimeshiftStop;
            private Elreno.Spezi.Controls.GalrozaTextControl timshiftDiscSpace;
            private Elreno.Spezi.Controls.GalrozaTextControl freeSpaceTimeshift;
            private System.ComponentModel.IContainer components;
        #endregion

        /// <summary>
        /// Re-entrancy guard: while true, sliderTimeshift_ValueChanged returns at once, so
        /// programmatic changes neither loop between the slider and the numeric box nor get
        /// persisted.
        /// </summary>
        private bool m_bInChangeEvent = false;

        /// <summary>
        /// Constructor. Initializes components.
        /// </summary>
        public GeneralPanel()
        {
            // Texts are replaced by the language manager only after InitializeComponent has
            // created every control.
            InitializeComponent();
            Global.LM.SetControlText(this);
        }

        protected override void Dispose( bool disposing )
        {
            bInit = false;

            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// If not init: loads data if form is activated.
        /// </summary>
        public override void OnActivated()
        {
            base.OnActivated();

            Cursor.Current = Cursors.WaitCursor;

            if( !bInit )
            {
                // bDisplay is true only for this first load, so a disk-space warning can appear
                // once during ReloadControls.
                bDisplay            = true;
                bInit = true;

                // Global state must be initialised before ReloadControls reads settings through
                // Global.SM.
                Global.Initialize();

                ReloadControls();
            }

            // Later activations recompute the limits silently, picking up any change in free space
            // since the last visit; on the first activation this is a second CalcMinMax call after
            // the one in ReloadControls.
            bDisplay = false;

            CalcMinMax(textboxTimeshiftFilePath.Text);
        }

        /// <summary>
        /// Loads available themes as well as available languages from Settings
        /// Manager and sets all controls to reflect settings as far as values
        /// and limitations.
        /// </summary>
        private void ReloadControls()
        {
            // If in design mode, abort.
            if( DesignMode == true )
                return;

            // Hide control in order to set it up freely.
            Visible = false;

            // Load existing skins (themes)
            SetupThemes();

            // Load existing languages
            SetupLanguage();

            // init skip values
            numericSkipBack.Value = Global.SM.GetPropertyAsInt("Timeshift.SeekOffsetBack", 10);
            // Setting these values fires ValueChanged, which writes the same value back; a stored
            // value outside the designer range 1 to 999 makes NumericUpDown throw.
            numericSkipForward.Value = Global.SM.GetPropertyAsInt("Timeshift.SeekOffsetForward", 30);

            // timeshifting
            checkEnableTimeshifting.Checked = Global.SM.GetPropertyAsBool("Timeshift.Enable", true);

            // screen saver active
            checkGeneralDisableSaver.Checked = Global.SM.GetPropertyAsBool("General.DisableSaver", true);

            // timeshifting Stop File writing when disc is full
            TimeshiftStop.Checked = Global.SM.GetPropertyAsBool("Timeshift.StopAtBufferFull", true); 

            // The checkbox reflects the stored value but cannot be changed by the user.
            TimeshiftStop.Enabled = false; 

            // show buffer file location
            textboxTimeshiftFilePath.Text = Global.SM.GetProperty("Timeshift.Path");

            // Limits must exist before numericMaxDuration is assigned below, since that assignment
            // goes through sliderTimeshift_ValueChanged, which clamps the value and writes both
            // Timeshift.MaxDuration and Timeshift.MaxFilesize.
            CalcMinMax(textboxTimeshiftFilePath.Text);
            UpdateTSFreeDiscSpace(textboxTimeshiftFilePath.Text);

            // show maximum duration
            numericMaxDuration.Value = Global.SM.GetPropertyAsInt("Timeshift.MaxDuration", 60);

            // Turn control back on
            Visible = true;
        }

        /// <summary>
        /// Creates a list of available skins (available themes) from a specified
        /// source folder. &lt;aPath&gt; should be the path to PMC-Demo's "skins"
        /// subfolder.
        /// </summary>
        /// <param name="aPath">Path to PMC-Demo "skins" folder.</param>
        /// <returns>#ArrayList containing names of skins/themes.</returns>
        private ArrayList CreateSkinList(string aPath)
        {
            // A missing folder gives null, which SetupThemes treats as "leave the combo as it is";
            // an existing folder with no subfolders gives an empty list, which clears the combo.
            if (!Directory.Exists(aPath))
                return null;

            ArrayList skinList = new ArrayList();

            string[] directories = Directory.GetDirectories(aPath);
            if (directories.Length > 0)
            {
                // Path.GetFileName on a directory path yields its last segment, so each subfolder
                // name becomes one theme name.
                foreach (string directory in directories)
                    skinList.Add(Path.GetFileName(directory));
            }

            return skinList;
        }

        /// <summary>
        /// Loads the languages available for the settings string table. If the
        /// currently selected language (as retrieved from
        /// #BraviVia.PMC.PMCSettingsManager.SettingsManager) doesn't exist,
        /// the first language in the list is preselected.
        /// </summary>
        private void SetupLanguage()
        {
            ArrayList data;

            // If this returns null, the previous items stay and the selection below searches them.
            data = PMCSettingsManager.ResourceManager.EnumerateLanguages("SettingsStringTable");

            if (data != null)
            {
                comboLanguage.Items.Clear();

                foreach (LabeledListItem item in data)
                    comboLanguage.Items.Add(item);
            }

            string currentLanguage = Global.SM.GetProperty("General.Language");
            int i;
            // IDs are compared case-insensitively through ToUpper on both sides; the loop stops at
            // the first match.
            for(i = 0; i < comboLanguage.Items.Count; i++)
                if((comboLanguage.Items[i] as LabeledListItem).ID.ToUpper() == currentLanguage.ToUpper())
                {
                    comboLanguage.SelectedIndex = i;
                    break;
                }
            // Falls back to the first language when nothing matched. Setting SelectedIndex raises
            // SelectedIndexChanged, but that handler ignores it while ReloadControls keeps the
            // panel hidden.
            if (comboLanguage.SelectedIndex == -1 && comboLanguage.Items.Count > 0)
                comboLanguage.SelectedIndex = 0;
        }

        /// <summary>
        /// Populates the theme dropdown list with available themes. If the
        /// currently selected theme doesn't exist, no theme is preselected.
        /// </summary>
        private void SetupThemes()
        {
            string skinPath     = Global.SM.GetProperty("General.SkinPath");
            ArrayList skins     = CreateSkinList(skinPath);

            if (skins != null)
            {
                comboTheme.Items.Clear();
                string currentThemeName = Global.SM.GetProperty("General.CurrentSkin");
                // An empty stored skin is matched as "default".
                if (currentThemeName.Equals(""))
                    currentThemeName = "default";

                foreach (string skinName in skins)
                    comboTheme.Items.Add(skinName);

                // Selecting a match fires comboTheme_SelectedIndexChanged, which has no visibility
                // check, so the found name is written back in the folder's own casing.
                for(int i = 0; i < comboTheme.Items.Count; i++)
                    if (comboTheme.Items[i].ToString().ToUpper().Equals(currentThemeName.ToUpper()))
                    {
                        comboTheme.SelectedIndex = i;
                        break;
                    }
            }
        }

        #region Windows Built-in Code
        /// <summary>
        /// Designer layout. The slider starts with Max 999999999 until CalcMinMax narrows it. The
        /// duration and skip numeric boxes persist their values on ValueChanged, LostFocus and
        /// Leave alike.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GeneralPanel));
            this.panelGeneral = new Elreno.Spezi.Controls.GalrozaPanel();
            this.textGeneralLabel = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.textGeneralDescription = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.panelAppearance = new Elreno.Spezi.Controls.GalrozaPanel();
            this.comboTheme = new System.Windows.Forms.ComboBox();
            this.comboLanguage = new System.Windows.Forms.ComboBox();
            this.textTheme = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.textLanguage = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.checkGeneralDisableSaver = new Elreno.Spezi.Controls.GalrozaCheckBox();
            this.panelScreenSaver = new Elreno.Spezi.Controls.GalrozaPanel();
            this.textParentalControlConfirm = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.textboxParentalControlConfirm = new BraviVia.BaseControls.GalrozaTextBox();
            this.panelTimeshiftFiles = new Elreno.Spezi.Controls.GalrozaPanel();
            this.freeSpaceTimeshift = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.timshiftDiscSpace = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.TimeshiftStop = new Elreno.Spezi.Controls.GalrozaCheckBox();
            this.sliderTimeshift = new Elreno.Spezi.Controls.GalrozaSlider(this.components);
            this.textboxTimeshiftFilePath = new System.Windows.Forms.TextBox();
            this.checkEnableTimeshifting = new Elreno.Spezi.Controls.GalrozaCheckBox();
            this.numericMaxDuration = new System.Windows.Forms.NumericUpDown();
            this.buttonTimeshiftFilePathBrowse = new Elreno.Spezi.Controls.GalrozaButton(this.components);
            this.textTimeshiftFilePath = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.textMaxDuration = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.panelSkipButtons = new Elreno.Spezi.Controls.GalrozaPanel();
            this.numericSkipForward = new System.Windows.Forms.NumericUpDown();
            this.numericSkipBack = new System.Windows.Forms.NumericUpDown();
            this.textSkipForward = new Elreno.Spezi.Controls.GalrozaTextControl();
            this.textSkipBack = new Elreno.Spezi.Controls.GalrozaTextControl();

            this.panelGeneral.SuspendLayout();
            this.panelAppearance.SuspendLayout();
            this.panelScreenSaver.SuspendLayout();
            this.panelTimeshiftFiles.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericMaxDuration)).BeginInit();
            this.panelSkipButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericSkipForward)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericSkipBack)).BeginInit();
            this.SuspendLayout();

            // panelGeneral
            this.panelGeneral.BackgroundImage = ((System.Drawing.Bitmap)(resources.GetObject("panelGeneral.BackgroundImage")));
            this.panelGeneral.ControlID = "";
            this.panelGeneral.Controls.Add(this.textGeneralLabel);
            this.panelGeneral.Controls.Add(this.textGeneralDescription);
            this.panelGeneral.GroupBoxCaption = "";
            this.panelGeneral.Location = new System.Drawing.Point(0, 0);
            this.panelGeneral.Name = "panelGeneral";
            this.panelGeneral.OutlineColor = System.Drawing.Color.Black;
            this.panelGeneral.OutlineWidth = 1;
            this.panelGeneral.RescaleMode = false;
            this.panelGeneral.Size = new System.Drawing.Size(632, 66);
            this.panelGeneral.TabIndex = 0;
            // textGeneralLabel
            this.textGeneralLabel.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.textGeneralLabel.BackColor = System.Drawing.Color.Transparent;
            this.textGeneralLabel.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.textGeneralLabel.ControlID = null;
            this.textGeneralLabel.DoubleBuffer = true;
            this.textGeneralLabel.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textGeneralLabel.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.textGeneralLabel.Location = new System.Drawing.Point(77, 13);
            this.textGeneralLabel.MaxVisibleLines = 1;
            this.textGeneralLabel.Name = "textGeneralLabel";
            this.textGeneralLabel.Offset = new System.Drawing.Point(0, 0);
            this.textGeneralLabel.Selectable = false;
            this.textGeneralLabel.Size = new System.Drawing.Size(496, 24);
            this.textGeneralLabel.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.textGeneralLabel.TabIndex = 0;
            this.textGeneralLabel.TabStop = false;
            this.textGeneralLabel.Text = "General";
            this.textGeneralLabel.TextTransparency = ((double)(1));
            this.textGeneralLabel.VerticalAlign = System.Drawing.StringAlignment.Center;
            // textGeneralDescription
            this.textGeneralDescription.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.textGeneralDescription.BackColor = System.Drawing.Color.Transparent;
            this.textGeneralDescription.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.textGeneralDescription.ControlID = null;
            this.textGeneralDescription.DoubleBuffer = true;
            this.textGeneralDescription.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textGeneralDescription.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.textGeneralDescription.Location = new System.Drawing.Point(77, 34);
            this.textGeneralDescription.MaxVisibleLines = 1;
            this.textGeneralDescription.Name = "textGeneralDescription";
            this.textGeneralDescription.Offset = new System.Drawing.Point(0, 0);
            this.textGeneralDescription.Selectable = false;
            this.textGeneralDescription.Size = new System.Drawing.Size(496, 24);
            this.textGeneralDescription.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.textGeneralDescription.TabIndex = 1;
            this.textGeneralDescription.TabStop = false;
            this.textGeneralDescription.Text = "Change miscellaneous settings for PMC";
            this.textGeneralDescription.TextTransparency = ((double)(1));
            this.textGeneralDescription.VerticalAlign = System.Drawing.StringAlignment.Center;
            // panelAppearance
            this.panelAppearance.ControlID = "";
            this.panelAppearance.Controls.Add(this.comboTheme);
            this.panelAppearance.Controls.Add(this.comboLanguage);
            this.panelAppearance.Controls.Add(this.textTheme);
            this.panelAppearance.Controls.Add(this.textLanguage);
            this.panelAppearance.Font = new System.Drawing.Font("Arial", 9.75F);
            this.panelAppearance.GroupBoxCaption = "Appearance";
            this.panelAppearance.HasOutline = true;
            this.panelAppearance.Location = new System.Drawing.Point(8, 72);
            this.panelAppearance.Name = "panelAppearance";
            this.panelAppearance.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
            this.panelAppearance.OutlineWidth = 1;
            this.panelAppearance.RescaleMode = false;
            this.panelAppearance.Size = new System.Drawing.Size(272, 152);
            this.panelAppearance.TabIndex = 1;
            this.panelAppearance.Text = "Appearance";
            // comboTheme
            this.comboTheme.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboTheme.Font = new System.Drawing.Font("Arial", 9.75F);
            this.comboTheme.Location = new System.Drawing.Point(16, 104);
            this.comboTheme.Name = "comboTheme";
            this.comboTheme.Size = new System.Drawing.Size(188, 24);
            this.comboTheme.TabIndex = 1;
            this.comboTheme.SelectedIndexChanged += new System.EventHandler(this.comboTheme_SelectedIndexChanged);
            // comboLanguage
            this.comboLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboLanguage.Font = new System.Drawing.Font("Arial", 9.75F);
            this.comboLanguage.Location = new System.Drawing.Point(16, 48);
            this.comboLanguage.Name = "comboLanguage";
            this.comboLanguage.Size = new System.Drawing.Size(188, 24);
            this.comboLanguage.TabIndex = 0;
            this.comboLanguage.SelectedIndexChanged += new System.EventHandler(this.comboLanguage_SelectedIndexChanged);
            // textTheme
            this.textTheme.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.textTheme.BackColor = System.Drawing.Color.Transparent;
            this.textTheme.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.textTheme.ControlID = null;
            this.textTheme.DoubleBuffer = true;
            this.textTheme.Font = new System.Drawing.Font("Arial", 9.75F);
            this.textTheme.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.textTheme.Location = new System.Drawing.Point(16, 88);
            this.textTheme.MaxVisibleLines = 1;
            this.textTheme.Name = "textTheme";
            this.textTheme.Offset = new System.Drawing.Point(0, 0);
            this.textTheme.Selectable = false;
            this.textTheme.Size = new System.Drawing.Size(184, 16);
            this.textTheme.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.textTheme.TabIndex = 2;
            this.textTheme.TabStop = false;
            this.textTheme.Text = "&Theme:";
            this.textTheme.TextTransparency = ((double)(1));
            this.textTheme.VerticalAlign = System.Drawing.StringAlignment.Near;
            // textLanguage
            this.textLanguage.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.textLanguage.BackColor = System.Drawing.Color.Transparent;
            this.textLanguage.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.textLanguage.ControlID = null;
            this.textLanguage.DoubleBuffer = true;
            this.textLanguage.Font = new System.Drawing.Font("Arial", 9.75F);
            this.textLanguage.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.textLanguage.Location = new System.Drawing.Point(16, 32);
            this.textLanguage.MaxVisibleLines = 1;
            this.textLanguage.Name = "textLanguage";
            this.textLanguage.Offset = new System.Drawing.Point(0, 0);
            this.textLanguage.Selectable = false;
            this.textLanguage.Size = new System.Drawing.Size(192, 16);
            this.textLanguage.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.textLanguage.TabIndex = 0;
            this.textLanguage.TabStop = false;
            this.textLanguage.Text = "&Language:";
            this.textLanguage.TextTransparency = ((double)(1));
            this.textLanguage.VerticalAlign = System.Drawing.StringAlignment.Near;
            // checkGeneralDisableSaver
            this.checkGeneralDisableSaver.BackColor = System.Drawing.Color.Transparent;
            this.checkGeneralDisableSaver.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
            this.checkGeneralDisableSaver.Checked = false;
            this.checkGeneralDisableSaver.ClickSound = "";
            this.checkGeneralDisableSaver.ControlID = null;
            this.checkGeneralDisableSaver.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
            this.checkGeneralDisableSaver.DoubleBuffer = false;
            this.checkGeneralDisableSaver.Font = new System.Drawing.Font("Arial", 9.75F);
            this.checkGeneralDisableSaver.GotFocusSound = "";
            this.checkGeneralDisableSaver.ImageChecked = ((System.Drawing.Bitmap)(resources.GetObject("checkGeneralDisableSaver.ImageChecked")));
            this.checkGeneralDisableSaver.ImageCheckedDisabled = ((System.Drawing.Bitmap)(resources.GetObject("checkGeneralDisableSaver.ImageCheckedDisabled")));
            this.checkGeneralDisableSaver.ImageCheckedDown = ((System.Drawing.Bitmap)(resources.GetObject("checkGeneralDisableSaver.ImageCheckedDown")));
            this.checkGeneralDisableSaver.ImageCheckedMouseOver = ((System.Drawing.Bitmap)(resources.GetObject("checkGeneralDisableSaver.ImageCheckedMouseOver")));
            this.checkGeneralDisableSaver.ImageDisabled = ((System.Drawing.Bitmap)(resources.GetObject("checkGeneralDisableSaver.ImageDisabled")));
            this.checkGeneralDisableSaver.ImageDown = ((System.Drawing.Bitmap)(resources.GetObject("checkGeneralDisableSaver.ImageDown")));
            this.checkGeneralDisableSaver.ImageMouseOver = ((System.Drawing.Bitmap)(resources.GetObject("checkGeneralDisableSaver.ImageMouseOver")));
            this.checkGeneralDisableSaver.ImageNormal = ((System.Drawing.Bitmap)(resources.GetObject("checkGeneralDisableSaver.ImageNormal")));
            this.checkGeneralDisableSaver.Location = new System.Drawing.Point(16, 32);
            this.checkGeneralDisableSaver.LostFocusSound = "";
            this.checkGeneralDisableSaver.Name = "checkGeneralDisableSaver";
            this.checkGeneralDisableSaver.Offset = new System.Drawing.Point(24, 0);
            this.checkGeneralDisableSaver.Selectable = true;
            this.checkGeneralDisableSaver.Size = new System.Drawing.Size(216, 24);
            this.checkGeneralDisableSaver.TabIndex = 3;
            this.checkGeneralDisableSaver.Text = "Disable";
            this.checkGeneralDisableSaver.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.checkGeneralDisableSaver_CheckedChanged);
            // panelScreenSaver
            this.panelScreenSaver.ControlID = "";
            this.panelScreenSaver.Controls.Add(this.textParentalControlConfirm);
            this.panelScreenSaver.Controls.Add(this.textboxParentalControlConfirm);
            this.panelScreenSaver.Controls.Add(this.checkGeneralDisableSaver);
            this.panelScreenSaver.GroupBoxCaption = "Screen saver";
            this.panelScreenSaver.HasOutline = true;
            this.panelScreenSaver.Location = new System.Drawing.Point(296, 336);
            this.panelScreenSaver.Name = "panelScreenSaver";
            this.panelScreenSaver.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
            this.panelScreenSaver.OutlineWidth = 1;
            this.panelScreenSaver.RescaleMode = false;
            this.panelScreenSaver.Size = new System.Drawing.Size(336, 88);
            this.panelScreenSaver.TabIndex = 3;
            this.panelScreenSaver.Text = "Screen saver";
            // textParentalControlConfirm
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
            this.textParentalControlConfirm.TextTransparency = ((double)(1));
            this.textParentalControlConfirm.VerticalAlign = System.Drawing.StringAlignment.Center;
            this.textParentalControlConfirm.Visible = false;
            // textboxParentalControlConfirm
            this.textboxParentalControlConfirm.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(192)));
            this.textboxParentalControlConfirm.ControlID = null;
            this.textboxParentalControlConfirm.Location = new System.Drawing.Point(192, 216);
            this.textboxParentalControlConfirm.Name = "textboxParentalControlConfirm";
            this.textboxParentalControlConfirm.PasswordChar = '*';
            this.textboxParentalControlConfirm.Size = new System.Drawing.Size(128, 22);
            this.textboxParentalControlConfirm.TabIndex = 10;
            this.textboxParentalControlConfirm.Text = "password";
            this.textboxParentalControlConfirm.Visible = false;
            // panelTimeshiftFiles
            this.panelTimeshiftFiles.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(204)), ((System.Byte)(204)), ((System.Byte)(204)));
            this.panelTimeshiftFiles.ControlID = "";
            this.panelTimeshiftFiles.Controls.Add(this.freeSpaceTimeshift);
            this.panelTimeshiftFiles.Controls.Add(this.timshiftDiscSpace);
            this.panelTimeshiftFiles.Controls.Add(this.TimeshiftStop);
            this.panelTimeshiftFiles.Controls.Add(this.sliderTimeshift);
            this.panelTimeshiftFiles.Controls.Add(this.textboxTimeshiftFilePath);
            this.panelTimeshiftFiles.Controls.Add(this.checkEnableTimeshifting);
            this.panelTimeshiftFiles.Controls.Add(this.numericMaxDuration);
            this.panelTimeshiftFiles.Controls.Add(this.buttonTimeshiftFilePathBrowse);
            this.panelTimeshiftFiles.Controls.Add(this.textTimeshiftFilePath);
            this.panelTimeshiftFiles.Controls.Add(this.textMaxDuration);
            this.panelTimeshiftFiles.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelTimeshiftFiles.GroupBoxCaption = "Timeshift settings";
            this.panelTimeshiftFiles.HasOutline = true;
            this.panelTimeshiftFiles.Location = new System.Drawing.Point(296, 72);
            this.panelTimeshiftFiles.Name = "panelTimeshiftFiles";
            this.panelTimeshiftFiles.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
            this.panelTimeshiftFiles.OutlineWidth = 1;
            this.panelTimeshiftFiles.RescaleMode = false;
            this.panelTimeshiftFiles.Size = new System.Drawing.Size(336, 256);
            this.panelTimeshiftFiles.TabIndex = 4;
            this.panelTimeshiftFiles.Text = "Timeshift settings";
            // freeSpaceTimeshift
            this.freeSpaceTimeshift.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.freeSpaceTimeshift.BackColor = System.Drawing.Color.Transparent;
            this.freeSpaceTimeshift.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.freeSpaceTimeshift.ControlID = null;
            this.freeSpaceTimeshift.DoubleBuffer = true;
            this.freeSpaceTimeshift.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.freeSpaceTimeshift.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.freeSpaceTimeshift.Location = new System.Drawing.Point(16, 224);
            this.freeSpaceTimeshift.MaxVisibleLines = 1;
            this.freeSpaceTimeshift.Name = "freeSpaceTimeshift";
            this.freeSpaceTimeshift.Offset = new System.Drawing.Point(0, 0);
            this.freeSpaceTimeshift.Selectable = false;
            this.freeSpaceTimeshift.Size = new System.Drawing.Size(176, 23);
            this.freeSpaceTimeshift.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.freeSpaceTimeshift.TabIndex = 14;
            this.freeSpaceTimeshift.Text = "Free:";
            this.freeSpaceTimeshift.TextTransparency = ((double)(1));
            this.freeSpaceTimeshift.VerticalAlign = System.Drawing.StringAlignment.Center;
            // timshiftDiscSpace
            this.timshiftDiscSpace.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.timshiftDiscSpace.BackColor = System.Drawing.Color.Transparent;
            this.timshiftDiscSpace.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.timshiftDiscSpace.ControlID = null;
            this.timshiftDiscSpace.DoubleBuffer = true;
            this.timshiftDiscSpace.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.timshiftDiscSpace.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.timshiftDiscSpace.Location = new System.Drawing.Point(16, 104);
            this.timshiftDiscSpace.MaxVisibleLines = 1;
            this.timshiftDiscSpace.Name = "timshiftDiscSpace";
            this.timshiftDiscSpace.Offset = new System.Drawing.Point(0, 0);
            this.timshiftDiscSpace.Selectable = false;
            this.timshiftDiscSpace.Size = new System.Drawing.Size(232, 23);
            this.timshiftDiscSpace.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.timshiftDiscSpace.TabIndex = 13;
            this.timshiftDiscSpace.Text = "File size (MB):";
            this.timshiftDiscSpace.TextTransparency = ((double)(1));
            this.timshiftDiscSpace.VerticalAlign = System.Drawing.StringAlignment.Center;
            // TimeshiftStop
            this.TimeshiftStop.BackColor = System.Drawing.Color.Transparent;
            this.TimeshiftStop.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
            this.TimeshiftStop.Checked = false;
            this.TimeshiftStop.ClickSound = "";
            this.TimeshiftStop.ControlID = null;
            this.TimeshiftStop.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
            this.TimeshiftStop.DoubleBuffer = false;
            this.TimeshiftStop.Font = new System.Drawing.Font("Arial", 9.75F);
            this.TimeshiftStop.GotFocusSound = "";
            this.TimeshiftStop.ImageChecked = ((System.Drawing.Bitmap)(resources.GetObject("TimeshiftStop.ImageChecked")));
            this.TimeshiftStop.ImageCheckedDisabled = ((System.Drawing.Bitmap)(resources.GetObject("TimeshiftStop.ImageCheckedDisabled")));
            this.TimeshiftStop.ImageCheckedDown = ((System.Drawing.Bitmap)(resources.GetObject("TimeshiftStop.ImageCheckedDown")));
            this.TimeshiftStop.ImageCheckedMouseOver = ((System.Drawing.Bitmap)(resources.GetObject("TimeshiftStop.ImageCheckedMouseOver")));
            this.TimeshiftStop.ImageDisabled = ((System.Drawing.Bitmap)(resources.GetObject("TimeshiftStop.ImageDisabled")));
            this.TimeshiftStop.ImageDown = ((System.Drawing.Bitmap)(resources.GetObject("TimeshiftStop.ImageDown")));
            this.TimeshiftStop.ImageMouseOver = ((System.Drawing.Bitmap)(resources.GetObject("TimeshiftStop.ImageMouseOver")));
            this.TimeshiftStop.ImageNormal = ((System.Drawing.Bitmap)(resources.GetObject("TimeshiftStop.ImageNormal")));
            this.TimeshiftStop.Location = new System.Drawing.Point(16, 136);
            this.TimeshiftStop.LostFocusSound = "";
            this.TimeshiftStop.Name = "TimeshiftStop";
            this.TimeshiftStop.Offset = new System.Drawing.Point(24, 0);
            this.TimeshiftStop.Selectable = true;
            this.TimeshiftStop.Size = new System.Drawing.Size(304, 24);
            this.TimeshiftStop.TabIndex = 12;
            this.TimeshiftStop.Text = "Overwrite buffer if completely filled up";
            this.TimeshiftStop.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.TimeshiftStop_CheckedChanged);
            // sliderTimeshift
            this.sliderTimeshift.BackColor = System.Drawing.Color.Transparent;
            this.sliderTimeshift.BackgroundImage = ((System.Drawing.Bitmap)(resources.GetObject("sliderTimeshift.BackgroundImage")));
            this.sliderTimeshift.ControlID = null;
            this.sliderTimeshift.CursorBounds = new System.Drawing.Rectangle(10, 0, 19, 28);
            this.sliderTimeshift.DoubleBuffer = true;
            this.sliderTimeshift.Image = ((System.Drawing.Bitmap)(resources.GetObject("sliderTimeshift.Image")));
            this.sliderTimeshift.ImageActivated = ((System.Drawing.Bitmap)(resources.GetObject("sliderTimeshift.ImageActivated")));
            this.sliderTimeshift.ImageCursor = ((System.Drawing.Bitmap)(resources.GetObject("sliderTimeshift.ImageCursor")));
            this.sliderTimeshift.ImageCursorFocused = ((System.Drawing.Bitmap)(resources.GetObject("sliderTimeshift.ImageCursorFocused")));
            this.sliderTimeshift.ImageTick = ((System.Drawing.Bitmap)(resources.GetObject("sliderTimeshift.ImageTick")));
            this.sliderTimeshift.IntervalBounds = new System.Drawing.Rectangle(10, 0, 130, 30);
            this.sliderTimeshift.LargeStep = 1;
            this.sliderTimeshift.Location = new System.Drawing.Point(16, 80);
            this.sliderTimeshift.Max = 999999999;
            this.sliderTimeshift.Name = "sliderTimeshift";
            this.sliderTimeshift.RotateImages = true;
            this.sliderTimeshift.Selectable = true;
            this.sliderTimeshift.Size = new System.Drawing.Size(224, 25);
            this.sliderTimeshift.SkipCursor = false;
            this.sliderTimeshift.TabIndex = 11;
            this.sliderTimeshift.Text = "pcleSlider1";
            this.sliderTimeshift.Value = 10;
            this.sliderTimeshift.ValueChanged += new Elreno.Spezi.Controls.GalrozaVariableValueBase.ValueChangedHandler(this.sliderTimeshift_ValueChanged);
            // textboxTimeshiftFilePath
            this.textboxTimeshiftFilePath.Font = new System.Drawing.Font("Arial", 9.75F);
            this.textboxTimeshiftFilePath.Location = new System.Drawing.Point(16, 192);
            this.textboxTimeshiftFilePath.Name = "textboxTimeshiftFilePath";
            this.textboxTimeshiftFilePath.ReadOnly = true;
            this.textboxTimeshiftFilePath.Size = new System.Drawing.Size(304, 22);
            this.textboxTimeshiftFilePath.TabIndex = 10;
            this.textboxTimeshiftFilePath.Text = "textBox1";
            // checkEnableTimeshifting
            this.checkEnableTimeshifting.BackColor = System.Drawing.Color.Transparent;
            this.checkEnableTimeshifting.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
            this.checkEnableTimeshifting.Checked = false;
            this.checkEnableTimeshifting.ClickSound = "";
            this.checkEnableTimeshifting.ControlID = null;
            this.checkEnableTimeshifting.DisplayMode = Elreno.Spezi.Controls.DisplayMode.TwoFoot;
            this.checkEnableTimeshifting.DoubleBuffer = false;
            this.checkEnableTimeshifting.Font = new System.Drawing.Font("Arial", 9.75F);
            this.checkEnableTimeshifting.GotFocusSound = "";
            this.checkEnableTimeshifting.ImageChecked = ((System.Drawing.Bitmap)(resources.GetObject("checkEnableTimeshifting.ImageChecked")));
            this.checkEnableTimeshifting.ImageCheckedDisabled = ((System.Drawing.Bitmap)(resources.GetObject("checkEnableTimeshifting.ImageCheckedDisabled")));
            this.checkEnableTimeshifting.ImageCheckedDown = ((System.Drawing.Bitmap)(resources.GetObject("checkEnableTimeshifting.ImageCheckedDown")));
            this.checkEnableTimeshifting.ImageCheckedMouseOver = ((System.Drawing.Bitmap)(resources.GetObject("checkEnableTimeshifting.ImageCheckedMouseOver")));
            this.checkEnableTimeshifting.ImageDisabled = ((System.Drawing.Bitmap)(resources.GetObject("checkEnableTimeshifting.ImageDisabled")));
            this.checkEnableTimeshifting.ImageDown = ((System.Drawing.Bitmap)(resources.GetObject("checkEnableTimeshifting.ImageDown")));
            this.checkEnableTimeshifting.ImageMouseOver = ((System.Drawing.Bitmap)(resources.GetObject("checkEnableTimeshifting.ImageMouseOver")));
            this.checkEnableTimeshifting.ImageNormal = ((System.Drawing.Bitmap)(resources.GetObject("checkEnableTimeshifting.ImageNormal")));
            this.checkEnableTimeshifting.Location = new System.Drawing.Point(16, 24);
            this.checkEnableTimeshifting.LostFocusSound = "";
            this.checkEnableTimeshifting.Name = "checkEnableTimeshifting";
            this.checkEnableTimeshifting.Offset = new System.Drawing.Point(24, 0);
            this.checkEnableTimeshifting.Selectable = true;
            this.checkEnableTimeshifting.Size = new System.Drawing.Size(304, 24);
            this.checkEnableTimeshifting.TabIndex = 5;
            this.checkEnableTimeshifting.Text = "Enable &timeshifting";
            this.checkEnableTimeshifting.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.checkEnableTimeshifting_CheckedChanged);
            // numericMaxDuration
            this.numericMaxDuration.Font = new System.Drawing.Font("Arial", 9.75F);
            this.numericMaxDuration.Increment = new System.Decimal(new int[] {
                                                                            10,
                                                                            0,
                                                                            0,
                                                                            0});
            this.numericMaxDuration.Location = new System.Drawing.Point(240, 80);
            this.numericMaxDuration.Maximum = new System.Decimal(new int[] {
                                                                           999999,
                                                                           0,
                                                                           0,
                                                                           0});
            this.numericMaxDuration.Name = "numericMaxDuration";
            this.numericMaxDuration.Size = new System.Drawing.Size(56, 22);
            this.numericMaxDuration.TabIndex = 7;
            this.numericMaxDuration.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numericMaxDuration.Value = new System.Decimal(new int[] {
                                                                            1,
                                                                            0,
                                                                            0,
                                                                            0});
            this.numericMaxDuration.LostFocus += new System.EventHandler(this.numericMaxDuration_ValueChanged);
            this.numericMaxDuration.ValueChanged += new System.EventHandler(this.numericMaxDuration_ValueChanged);
            this.numericMaxDuration.Leave += new System.EventHandler(this.numericMaxDuration_Leave);
            // buttonTimeshiftFilePathBrowse
            this.buttonTimeshiftFilePathBrowse.BackColor = System.Drawing.Color.Transparent;
            this.buttonTimeshiftFilePathBrowse.ClickSound = "";
            this.buttonTimeshiftFilePathBrowse.ControlID = null;
            this.buttonTimeshiftFilePathBrowse.DoubleBuffer = false;
            this.buttonTimeshiftFilePathBrowse.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonTimeshiftFilePathBrowse.GotFocusSound = "";
            this.buttonTimeshiftFilePathBrowse.ImageDisabled = ((System.Drawing.Bitmap)(resources.GetObject("buttonTimeshiftFilePathBrowse.ImageDisabled")));
            this.buttonTimeshiftFilePathBrowse.ImageDown = ((System.Drawing.Bitmap)(resources.GetObject("buttonTimeshiftFilePathBrowse.ImageDown")));
            this.buttonTimeshiftFilePathBrowse.ImageMouseOver = ((System.Drawing.Bitmap)(resources.GetObject("buttonTimeshiftFilePathBrowse.ImageMouseOver")));
            this.buttonTimeshiftFilePathBrowse.ImageNormal = ((System.Drawing.Bitmap)(resources.GetObject("buttonTimeshiftFilePathBrowse.ImageNormal")));
            this.buttonTimeshiftFilePathBrowse.ImageStretch = true;
            this.buttonTimeshiftFilePathBrowse.Location = new System.Drawing.Point(200, 224);
            this.buttonTimeshiftFilePathBrowse.LostFocusSound = "";
            this.buttonTimeshiftFilePathBrowse.Name = "buttonTimeshiftFilePathBrowse";
            this.buttonTimeshiftFilePathBrowse.Selectable = true;
            this.buttonTimeshiftFilePathBrowse.Size = new System.Drawing.Size(126, 29);
            this.buttonTimeshiftFilePathBrowse.TabIndex = 9;
            this.buttonTimeshiftFilePathBrowse.Text = "Bro&wse...";
            this.buttonTimeshiftFilePathBrowse.Click += new System.EventHandler(this.buttonTimeshiftFilePathBrowse_Click);
            // textTimeshiftFilePath
            this.textTimeshiftFilePath.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.textTimeshiftFilePath.BackColor = System.Drawing.Color.Transparent;
            this.textTimeshiftFilePath.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.textTimeshiftFilePath.ControlID = null;
            this.textTimeshiftFilePath.DoubleBuffer = true;
            this.textTimeshiftFilePath.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textTimeshiftFilePath.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.textTimeshiftFilePath.Location = new System.Drawing.Point(16, 168);
            this.textTimeshiftFilePath.MaxVisibleLines = 1;
            this.textTimeshiftFilePath.Name = "textTimeshiftFilePath";
            this.textTimeshiftFilePath.Offset = new System.Drawing.Point(0, 0);
            this.textTimeshiftFilePath.Selectable = false;
            this.textTimeshiftFilePath.Size = new System.Drawing.Size(272, 23);
            this.textTimeshiftFilePath.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.textTimeshiftFilePath.TabIndex = 4;
            this.textTimeshiftFilePath.TabStop = false;
            this.textTimeshiftFilePath.Text = "&Destination:";
            this.textTimeshiftFilePath.TextTransparency = ((double)(1));
            this.textTimeshiftFilePath.VerticalAlign = System.Drawing.StringAlignment.Center;
            // textMaxDuration
            this.textMaxDuration.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.textMaxDuration.BackColor = System.Drawing.Color.Transparent;
            this.textMaxDuration.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.textMaxDuration.ControlID = null;
            this.textMaxDuration.DoubleBuffer = true;
            this.textMaxDuration.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textMaxDuration.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.textMaxDuration.Location = new System.Drawing.Point(16, 56);
            this.textMaxDuration.MaxVisibleLines = 1;
            this.textMaxDuration.Name = "textMaxDuration";
            this.textMaxDuration.Offset = new System.Drawing.Point(0, 0);
            this.textMaxDuration.Selectable = false;
            this.textMaxDuration.Size = new System.Drawing.Size(304, 23);
            this.textMaxDuration.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.textMaxDuration.TabIndex = 2;
            this.textMaxDuration.Text = "Maximum &duration (minutes):";
            this.textMaxDuration.TextTransparency = ((double)(1));
            this.textMaxDuration.VerticalAlign = System.Drawing.StringAlignment.Center;
            // panelSkipButtons
            this.panelSkipButtons.ControlID = "";
            this.panelSkipButtons.Controls.Add(this.numericSkipForward);
            this.panelSkipButtons.Controls.Add(this.numericSkipBack);
            this.panelSkipButtons.Controls.Add(this.textSkipForward);
            this.panelSkipButtons.Controls.Add(this.textSkipBack);
            this.panelSkipButtons.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.panelSkipButtons.GroupBoxCaption = "\"Skip\" buttons on remote control";
            this.panelSkipButtons.HasOutline = true;
            this.panelSkipButtons.Location = new System.Drawing.Point(8, 248);
            this.panelSkipButtons.Name = "panelSkipButtons";
            this.panelSkipButtons.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
            this.panelSkipButtons.OutlineWidth = 1;
            this.panelSkipButtons.RescaleMode = false;
            this.panelSkipButtons.Size = new System.Drawing.Size(272, 176);
            this.panelSkipButtons.TabIndex = 6;
            this.panelSkipButtons.Text = "\"Skip\" buttons on remote control";
            // numericSkipForward
            this.numericSkipForward.Location = new System.Drawing.Point(16, 112);
            this.numericSkipForward.Maximum = new System.Decimal(new int[] {
                                                                               999,
                                                                               0,
                                                                               0,
                                                                               0});
            this.numericSkipForward.Minimum = new System.Decimal(new int[] {
                                                                              1,
                                                                              0,
                                                                              0,
                                                                              0});
            this.numericSkipForward.Name = "numericSkipForward";
            this.numericSkipForward.Size = new System.Drawing.Size(64, 22);
            this.numericSkipForward.TabIndex = 2;
            this.numericSkipForward.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numericSkipForward.Value = new System.Decimal(new int[] {
                                                                            1,
                                                                            0,
                                                                            0,
                                                                            0});
            this.numericSkipForward.LostFocus += new System.EventHandler(this.numericSkipForward_ValueChanged);
            this.numericSkipForward.ValueChanged += new System.EventHandler(this.numericSkipForward_ValueChanged);
            this.numericSkipForward.Leave += new System.EventHandler(this.numericSkipForward_Leave);
            // numericSkipBack
            this.numericSkipBack.Location = new System.Drawing.Point(16, 64);
            this.numericSkipBack.Maximum = new System.Decimal(new int[] {
                                                                           999,
                                                                           0,
                                                                           0,
                                                                           0});
            this.numericSkipBack.Minimum = new System.Decimal(new int[] {
                                                                          1,
                                                                          0,
                                                                          0,
                                                                          0});
            this.numericSkipBack.Name = "numericSkipBack";
            this.numericSkipBack.Size = new System.Drawing.Size(64, 22);
            this.numericSkipBack.TabIndex = 1;
            this.numericSkipBack.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numericSkipBack.Value = new System.Decimal(new int[] {
                                                                          1,
                                                                          0,
                                                                          0,
                                                                          0});
            this.numericSkipBack.LostFocus += new System.EventHandler(this.numericSkipBack_ValueChanged);
            this.numericSkipBack.ValueChanged += new System.EventHandler(this.numericSkipBack_ValueChanged);
            this.numericSkipBack.Leave += new System.EventHandler(this.numericSkipBack_Leave);
            // textSkipForward
            this.textSkipForward.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.textSkipForward.BackColor = System.Drawing.Color.Transparent;
            this.textSkipForward.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.textSkipForward.ControlID = null;
            this.textSkipForward.DoubleBuffer = true;
            this.textSkipForward.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.textSkipForward.Location = new System.Drawing.Point(16, 88);
            this.textSkipForward.MaxVisibleLines = 1;
            this.textSkipForward.Name = "textSkipForward";
            this.textSkipForward.Offset = new System.Drawing.Point(0, 0);
            this.textSkipForward.Selectable = false;
            this.textSkipForward.Size = new System.Drawing.Size(184, 23);
            this.textSkipForward.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.textSkipForward.TabIndex = 2;
            this.textSkipForward.TabStop = false;
            this.textSkipForward.Text = "Skip &forward (sec):";
            this.textSkipForward.TextTransparency = ((double)(1));
            this.textSkipForward.VerticalAlign = System.Drawing.StringAlignment.Center;
            // textSkipBack
            this.textSkipBack.AntiAlias = Elreno.Spezi.Controls.GalrozaTextAntiAlias.None;
            this.textSkipBack.BackColor = System.Drawing.Color.Transparent;
            this.textSkipBack.CaptionScale = new System.Drawing.Size(1000, 1000);
            this.textSkipBack.ControlID = null;
            this.textSkipBack.DoubleBuffer = true;
            this.textSkipBack.HorizontalAlign = System.Drawing.StringAlignment.Near;
            this.textSkipBack.Location = new System.Drawing.Point(16, 40);
            this.textSkipBack.MaxVisibleLines = 1;
            this.textSkipBack.Name = "textSkipBack";
            this.textSkipBack.Offset = new System.Drawing.Point(0, 0);
            this.textSkipBack.Selectable = false;
            this.textSkipBack.Size = new System.Drawing.Size(192, 23);
            this.textSkipBack.StretchMode = Elreno.Spezi.Controls.GalrozaTextStretchModes.Normal;
            this.textSkipBack.TabIndex = 0;
            this.textSkipBack.TabStop = false;
            this.textSkipBack.Text = "Skip &back (sec):";
            this.textSkipBack.TextTransparency = ((double)(1));
            this.textSkipBack.VerticalAlign = System.Drawing.StringAlignment.Center;

            // GeneralPanel
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
            this.Controls.Add(this.panelSkipButtons);
            this.Controls.Add(this.panelTimeshiftFiles);
            this.Controls.Add(this.panelScreenSaver);
            this.Controls.Add(this.panelAppearance);
            this.Controls.Add(this.panelGeneral);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "GeneralPanel";
            this.Size = new System.Drawing.Size(640, 480);
            
            this.panelGeneral.ResumeLayout(false);
            this.panelAppearance.ResumeLayout(false);
            this.panelScreenSaver.ResumeLayout(false);
            this.panelTimeshiftFiles.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericMaxDuration)).EndInit();
            this.panelSkipButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericSkipForward)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericSkipBack)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        #region Event Handlers
        private void comboTheme_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Tell settings manager of changes.
            Global.SM.SetProperty("General.CurrentSkin", comboTheme.Items[comboTheme.SelectedIndex] as string);
        }

        /// <summary>
        /// Selection made during loading, while the panel is hidden, is not stored and does not
        /// switch the culture.
        /// </summary>
        private void comboLanguage_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (!Visible) return;  

            // Tell settings manager of changes.
            Global.SM.SetProperty("General.Language", (comboLanguage.Items[comboLanguage.SelectedIndex] as LabeledListItem).ID);
            // The culture is built from the value just stored, so an ID that is not a known
            // culture name makes the CultureInfo constructor throw.
            CultureInfo cult = new CultureInfo(Global.SM.GetProperty("General.Language"));
            Thread.CurrentThread.CurrentUICulture = cult;
            // The culture also reaches Global.PSST, but only when that object implements
            // ISettings.
            ISettings settings = Global.PSST as ISettings;
            if (settings != null)
                settings.Language = cult;
        }
        #endregion

        #region Event Handlers
        private void checkGeneralDisableSaver_CheckedChanged(bool newValue)
        {
            // Stored as the text "True" or "False" from bool.ToString rather than through
            // SetPropertyAsBool.
            Global.SM.SetProperty("General.DisableSaver", newValue.ToString());
        }

        private void checkEnableTimeshifting_CheckedChanged(bool newValue)
        {
            Global.SM.SetPropertyAsBool("Timeshift.Enable", newValue);
        }

        private void TimeshiftStop_CheckedChanged(bool newValue)
        {
            Global.SM.SetPropertyAsBool("Timeshift.StopAtBufferFull", newValue);
        }

        private void numericSkipBack_Leave(object sender, System.EventArgs e)
        {
            numericSkipBack_ValueChanged(sender, e);
        }

        private void numericSkipBack_ValueChanged(object sender, System.EventArgs e)
        {
            Global.SM.SetProperty("Timeshift.SeekOffsetBack", numericSkipBack.Value.ToString());
        }

        private void numericSkipForward_Leave(object sender, System.EventArgs e)
        {
            numericSkipForward_ValueChanged(sender, e);
        }

        private void numericSkipForward_ValueChanged(object sender, System.EventArgs e)
        {
            Global.SM.SetProperty("Timeshift.SeekOffsetForward", numericSkipForward.Value.ToString());
        }

        private void CalcMinMax(string path)
        {

            // With the default DVD bitrate of 6192000, 0x2800000 / 6192000 is about 6.77,
            // truncated to 6.
            minDuration = (int)((decimal)0x2800000 / GetCurrentBitrate());

            maxDuration = (int)MaxDurationFromDiscSpace(path);
      
            // Guard set before touching the slider and the numeric box so these updates are not
            // clamped again or persisted.
            m_bInChangeEvent = true;

            if(maxDuration < minDuration)
            {
                // Warns at most once per bDisplay arming, with the path inserted into the
                // translated "DiscSpace.Invalid" text.
                if(bDisplay)
                {
                    string str = string.Format(Global.Translated("DiscSpace.Invalid"), path);
                    string strCaption = Global.Translated("Warning");
                    MessageBox.Show(str,strCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    bDisplay = false;
                }

                // Too little space: the range collapses so slider and box both show maxDuration;
                // Min is left unchanged.
                sliderTimeshift.Max = maxDuration;
                sliderTimeshift.Value = maxDuration;
                numericMaxDuration.Value = maxDuration;
            }
            else
            {
                // The current value is saved first because changing Min or Max can move it, then
                // it is restored inside the new range.
                int val = sliderTimeshift.Value;
                sliderTimeshift.Min = minDuration;
                sliderTimeshift.Max = maxDuration;
                sliderTimeshift.Value = val;
            }

            m_bInChangeEvent = false;
        }

        private int GetCurrentBitrate()
        {
            // Returns video plus a fixed audio rate: VCD 1342000, SVCD 2542000, DVD_LONG 3692000,
            // and DVD or any other quality 6192000.
            int audiobitrate = 192000;
            int videobitrate = 0;

            switch(PmcSettingsManager.GetRecordingQuality())
            {
                case BraviVia.PMC.Base.Schedule.RecordingQuality.VCD:
                    videobitrate = 1150000;
                    break;
                case BraviVia.PMC.Base.Schedule.RecordingQuality.SVCD:
                    videobitrate = 2350000;
                    break;
                case BraviVia.PMC.Base.Schedule.RecordingQuality.DVD_LONG:
                    videobitrate = 3500000;
                    break;
                default:
                case BraviVia.PMC.Base.Schedule.RecordingQuality.DVD:
                    videobitrate = 6000000;
                    break;
            }           

            return videobitrate + audiobitrate;
        }

        private void UpdateTSFreeDiscSpace(string path)
        {
            // Free bytes are converted to MB and truncated; for example 1610612736 bytes shows as
            // 1536.
            int freespace = (int)((decimal)DiskspaceWatcher.GetDiskFreeSpace(path) / 1024 / 1024);
            freeSpaceTimeshift.Text = string.Format(Global.Translated("freeSpace"), freespace);
        }

        private decimal DurationFromFileSize(int filesize)
        {
            return ((decimal)filesize * 1024 * 1024 * 8) / 60 / GetCurrentBitrate();
        }

        private decimal MaxFileSizeFromDuration(int duration, string path)
        {
            // Uses a fixed rate of 6224000 rather than the current quality, so the stored file
            // size does not depend on the recording quality; 60 minutes gives about 2671 MB.
            int maxbitrate = 6214000 + 10000; // video + audio + safety
            decimal size = (decimal)duration * maxbitrate * 60 / 1024 / 1024 / 8; // [MB]
            decimal freespace =  (decimal)DiskspaceWatcher.GetDiskFreeSpace(path) / 1024 / 1024; // [MB]

            // Above 517 MB free, 512 MB is held back; at or below 517 MB the whole free space is
            // used.
            if(freespace > 517)
                freespace -= 512;

            // The size is capped at the usable free space.
            if(size > freespace)
                size = freespace;

            return size;
        }

        private decimal FileSizeFromDuration(int duration)
        {
            // Minutes times bits per second times 60, divided by 8 and 1048576, gives MB; 60
            // minutes at 6192000 is about 2657 MB.
            return ((decimal)duration * GetCurrentBitrate()* 60) / 1024 / 1024 / 8; // [MB]
        }

        private decimal MaxDurationFromDiscSpace(string path)
        {
            decimal space = (decimal)DiskspaceWatcher.GetDiskFreeSpace(path) / 1024 / 1024;

            if(space > 517)
                space -= 512;

            // MB written per minute; at 6192000 that is 371520000 / 8388608, about 44.29.
            decimal rate = (decimal)GetCurrentBitrate() * 60 / 1024 / 1024 / 8;

            // Example: 2048 MB free leaves 1536 MB after the reserve, and 1536 / 44.29 is about
            // 34.68, which CalcMinMax truncates to 34 minutes.
            return space/rate;
        }

        private void buttonTimeshiftFilePathBrowse_Click(object sender, System.EventArgs e)
        {

            FolderBrowserDialog dialog = new FolderBrowserDialog();
            dialog.RootFolder = System.Environment.SpecialFolder.Desktop;

            // A stored path such as "C:\Buffer\" gives "C:\Buffer" through GetDirectoryName, so
            // the dialog opens on that folder.
            if(Global.SM.GetProperty("Timeshift.Path").Length > 1)
                dialog.SelectedPath = Path.GetDirectoryName(Global.SM.GetProperty("Timeshift.Path"));

            dialog.Description = Global.LM.GetString("TIMESHIFT_FILE_DIALOG_TITLE");
 
            DialogResult dr = dialog.ShowDialog(this);

            if(DialogResult.OK == dr)
            {
                // Re-arms the warning so an unsuitable new folder is reported.
                bDisplay = true;
                // Limits are computed for the chosen folder before it is stored.
                CalcMinMax(dialog.SelectedPath);

                if(maxDuration < defDuration)
                {
                    // Assigning numericMaxDuration here runs the slider handler while the text box
                    // still holds the old path, so Timeshift.MaxFilesize is briefly computed for
                    // the old drive.
                    sliderTimeshift.Value = maxDuration;
                    numericMaxDuration.Value = maxDuration;
                }

                textboxTimeshiftFilePath.Text = dialog.SelectedPath;

                // A trailing backslash is appended when missing: "D:\Buffer" becomes "D:\Buffer\",
                // while "D:\" is left as it is.
                if(textboxTimeshiftFilePath.Text[textboxTimeshiftFilePath.Text.Length-1] != '\\')
                    textboxTimeshiftFilePath.Text += '\\';
                     
                Global.SM.SetProperty("Timeshift.Path", textboxTimeshiftFilePath.Text);

                UpdateTSFreeDiscSpace(textboxTimeshiftFilePath.Text);

                // Re-runs the clamp and persist step now that the new path is in the text box, so
                // the stored maximum file size reflects the new drive's free space.
                numericMaxDuration_ValueChanged(this, EventArgs.Empty);
            }
        }

        private void textboxTimeshiftFilePath_TextChanged(object sender, System.EventArgs e)
        {
            Global.SM.SetProperty("Timeshift.Path", textboxTimeshiftFilePath.Text);
        }

        private void numericMaxDuration_Leave(object sender, System.EventArgs e)
        {
            numericMaxDuration_ValueChanged(sender, e);
        }

        private void numericMaxDuration_ValueChanged(object sender, System.EventArgs e)
        {
            // The numeric box feeds the shared handler with its value as both old and new value;
            // only the new value is used there.
            sliderTimeshift_ValueChanged((int)numericMaxDuration.Value, (int)numericMaxDuration.Value);
        }

        private void sliderTimeshift_ValueChanged(int oldValue, int newValue)
        {
            // Skips calls raised by this method's own assignments below and by CalcMinMax.
            if(m_bInChangeEvent)
                return;

            m_bInChangeEvent = true;

            // Clamps into [minDuration, maxDuration]; for example 90 with limits 6 and 34 becomes
            // 34. If max is below min, the max check wins.
            if(minDuration > newValue)
                newValue = minDuration;
            if(maxDuration < newValue)
                newValue = maxDuration;

            numericMaxDuration.Value = newValue;
            sliderTimeshift.Value = newValue;

            // The label shows the size at the current quality's bitrate, while the stored
            // Timeshift.MaxFilesize below uses the fixed rate capped by free disk space.
            maxFileSize = (int)FileSizeFromDuration(newValue);

            timshiftDiscSpace.Text = string.Format(Global.Translated("timshiftDiscSpace"), maxFileSize);

            Global.SM.SetProperty("Timeshift.MaxDuration", newValue.ToString());

            Global.SM.SetProperty("Timeshift.MaxFilesize", ((int)MaxFileSizeFromDuration(newValue, textboxTimeshiftFilePath.Text)).ToString());

            // The guard is cleared only after all writes, so the assignments above do not re-enter
            // the handler.
            m_bInChangeEvent = false;
        }

        #endregion      

    }
}

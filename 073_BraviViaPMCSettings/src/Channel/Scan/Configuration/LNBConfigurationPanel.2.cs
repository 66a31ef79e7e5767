/*
 * Edits four LNB slots on the first object of the supplied list. Each slot pairs an enable check
 * box with a group panel that holds a satellite-code drop-down and an ignore-scrambled check box,
 * and is keyed by a property suffix: PosAOptA, PosBOptA, PosAOptB or PosBOptB. On activation the
 * page loads every slot from the object, enables or disables each group's contents to match its
 * enable box, then sets translated texts. Deactivation and Apply write the controls back, while
 * Cancel and Reset reload them. The Layout handler repositions the controls at runtime, replacing
 * most designer coordinates.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BraviVia.PMC.Base;
using Elreno.Spezi.Controls;

namespace BraviVia.PMC.Settings.Channel.Scan.Configuration
{
	public class LNBConfigurationPanel : SettingsPanel
	{
		#region internal data

		private ArrayList _objectsToConfigure;
		/// <summary>
		/// Target of all reads and writes: PropertyHelper looks up the "Enable_" and
		/// "IgnoreScrambled_" values on it, and GetSatelliteCode casts it to an ArrayList of
		/// IProperty.
		/// </summary>
		private object _objectToConfigure;
		private string _name;
		/// <summary>
		/// Prefix for translation keys, e.g. "X." gives "X.LNBConfiguration.LNB1Enable".
		/// </summary>
		private string _suffix;
		private bool _addButton;
		private BraviVia.PMC.Settings.Controls.PageHeaderControl panelGeneral;
		private GalrozaPanel galrozaPanel1;
		private GalrozaCheckBox galrozaCheckBox1;
		private Label label1;
		private ComboBox comboBox1;
		private GalrozaCheckBox galrozaCheckBox2;
		private GalrozaPanel galrozaPanel2;
		private ComboBox comboBox2;
		private Label label2;
		private GalrozaCheckBox galrozaCheckBox3;
		private GalrozaPanel galrozaPanel3;
		private ComboBox comboBox3;
		private Label label3;
		private GalrozaCheckBox galrozaCheckBox4;
		private GalrozaPanel galrozaPanel4;
		private ComboBox comboBox4;
		private Label label4;
		private GalrozaCheckBox galrozaCheckBox5;
		private GalrozaCheckBox galrozaCheckBox6;
		private GalrozaCheckBox galrozaCheckBox7;
		private GalrozaCheckBox galrozaCheckBox8;
		private System.ComponentModel.Container components = null;
		#endregion
   
		#region Constructor & Destructor
		/// <summary>
		/// Defaults addButton to true.
		/// </summary>
		public LNBConfigurationPanel(string name, ArrayList objectsToConfigure, string suffix)
							: this(name, objectsToConfigure, suffix, true)
		{
		}

		public LNBConfigurationPanel(string name, ArrayList objectsToConfigure, string suffix, bool addButton)
		{
			_objectsToConfigure = objectsToConfigure;
			// The list must hold at least one element; an empty ArrayList makes this indexer throw
			// ArgumentOutOfRangeException, and any later elements are ignored.
			_objectToConfigure = _objectsToConfigure[0];
			_name = name;
			_suffix = suffix;
			_addButton = addButton;

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// These start-up values only last until OnActivated reloads them from the object.
			galrozaCheckBox1.Checked = true;
			galrozaCheckBox2.Checked = false;
			galrozaCheckBox3.Checked = false;
			galrozaCheckBox4.Checked = false;
		}

		/// <summary>
		/// Runs after the chained constructor has called InitializeComponent, so this image
		/// replaces the one loaded from resources.
		/// </summary>
		public LNBConfigurationPanel(string name, ArrayList objectsToConfigure, string suffix, bool addButton, Image backgroundImage)
									: this(name, objectsToConfigure, suffix, addButton)
		{
			// set background image for panel !
			panelGeneral.BackgroundImage = backgroundImage;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Order matters: values are loaded first so UpdateStates sees the loaded enable states,
		/// and texts are set last.
		/// </summary>
		public override void OnActivated()
		{
			base.OnActivated();
   
			InitializeFromSettings();
   
			// Syncs each group explicitly rather than depending on whether loading the check boxes
			// raised CheckedChanged.
			UpdateStates(galrozaCheckBox1, galrozaPanel1);
			UpdateStates(galrozaCheckBox2, galrozaPanel2);
			UpdateStates(galrozaCheckBox3, galrozaPanel3);
			UpdateStates(galrozaCheckBox4, galrozaPanel4);
   
			Translate();
		}

		/// <summary>
		/// Writes the controls back to the object before the base class handles deactivation.
		/// </summary>
		public override void OnDeactivated()
		{
			SaveSettings();
			base.OnDeactivated();
		}
		#endregion

		#region Private Methods

		private void Translate()
		{
			panelGeneral.Translate(_suffix + "LNBConfiguration.", Global.Translated(_name));

			galrozaCheckBox1.Text = Global.Translated(_suffix + "LNBConfiguration.LNB1Enable");
			galrozaCheckBox2.Text = Global.Translated(_suffix + "LNBConfiguration.LNB2Enable");
			galrozaCheckBox3.Text = Global.Translated(_suffix + "LNBConfiguration.LNB3Enable");
			galrozaCheckBox4.Text = Global.Translated(_suffix + "LNBConfiguration.LNB4Enable");

			// All four labels share one key, and so do the four ignore-scrambled boxes below.
			label1.Text = Global.Translated("Scan.SatelliteCode");
			label2.Text = Global.Translated("Scan.SatelliteCode");
			label3.Text = Global.Translated("Scan.SatelliteCode");
			label4.Text = Global.Translated("Scan.SatelliteCode");

			galrozaCheckBox5.Text = Global.Translated("IgnoreScrambled");
			galrozaCheckBox6.Text = Global.Translated("IgnoreScrambled");
			galrozaCheckBox7.Text = Global.Translated("IgnoreScrambled");
			galrozaCheckBox8.Text = Global.Translated("IgnoreScrambled");

		}

		void InitializeFromSettings()
		{
			// Slot mapping: box1/combo1/box5 use PosAOptA, box2 uses PosBOptA, box3 uses PosAOptB
			// and box4 uses PosBOptB; SaveSettings uses the same pairing.
			InitializeFromSettings("PosAOptA", galrozaCheckBox1, comboBox1, galrozaCheckBox5);
			InitializeFromSettings("PosBOptA", galrozaCheckBox2, comboBox2, galrozaCheckBox6);
			InitializeFromSettings("PosAOptB", galrozaCheckBox3, comboBox3, galrozaCheckBox7);
			InitializeFromSettings("PosBOptB", galrozaCheckBox4, comboBox4, galrozaCheckBox8);
		}

		/// <summary>
		/// The casts require both named values to be bool. The combo is rebuilt from the satellite
		/// property's possible values.
		/// </summary>
		void InitializeFromSettings(string propertySuffix, GalrozaCheckBox enableCheckbox, ComboBox satelliteComboBox, GalrozaCheckBox ignoreScrambledCheckBox)
		{
			enableCheckbox.Checked = (bool)PropertyHelper.GetValue(_objectToConfigure, "Enable_" + propertySuffix);
			ignoreScrambledCheckBox.Checked = (bool)PropertyHelper.GetValue(_objectToConfigure, "IgnoreScrambled_" + propertySuffix);

			// get the satellite combobox ready for initialization
			satelliteComboBox.Items.Clear();

			// get the satellite property
			IProperty satelliteCode = GetSatelliteCode(propertySuffix);
			string satelliteCodeValue = (string)satelliteCode.Value;


			// The double cast succeeds only when the runtime array is really a string[].
			string[] possibleSatelliteCodes = (string[])(object[])satelliteCode.PossibleValues;
			foreach(string possibleSatelliteCode in possibleSatelliteCodes)
			{
				ListViewItem listViewItem = new SatelliteListViewItem(possibleSatelliteCode);
				satelliteComboBox.Items.Add(listViewItem);

				// If several entries equal the current value, the last one stays selected; with no
				// match the cleared combo keeps no selection.
				if (possibleSatelliteCode == satelliteCodeValue)
				{
					satelliteComboBox.SelectedItem = listViewItem;
				}
			}
		}

		/// <summary>
		/// Finds the entry named "Device.SatelliteCode." plus the suffix, e.g.
		/// "Device.SatelliteCode.PosBOptA", and returns the first match. Returns null when the
		/// object is not an ArrayList or no name matches.
		/// </summary>
		private IProperty GetSatelliteCode(string suffix)
		{
			ArrayList deviceProperties = _objectToConfigure as ArrayList;
			if (deviceProperties == null)
			{
				return null;
			}
   
			foreach(IProperty deviceProperty in deviceProperties)
			{
				if(deviceProperty.Name == "Device.SatelliteCode." + suffix)
				{
					return deviceProperty;
				}
			}

			return null;
		}

		void SaveSettings()
		{
			SaveSettings("PosAOptA", galrozaCheckBox1, comboBox1, galrozaCheckBox5);
			SaveSettings("PosBOptA", galrozaCheckBox2, comboBox2, galrozaCheckBox6);
			SaveSettings("PosAOptB", galrozaCheckBox3, comboBox3, galrozaCheckBox7);
			SaveSettings("PosBOptB", galrozaCheckBox4, comboBox4, galrozaCheckBox8);
		}

		/// <summary>
		/// Writes the two flags unconditionally. The satellite code is written only when the combo
		/// has a selection, so with no selection the stored value is left as it was.
		/// </summary>
		void SaveSettings(string propertySuffix, GalrozaCheckBox enableCheckbox, ComboBox satelliteComboBox, GalrozaCheckBox ignoreScrambledCheckBox)
		{
			PropertyHelper.SetValue(_objectToConfigure, "Enable_" + propertySuffix, enableCheckbox.Checked);
			PropertyHelper.SetValue(_objectToConfigure, "IgnoreScrambled_" + propertySuffix, ignoreScrambledCheckBox.Checked);

			IProperty satelliteCode = GetSatelliteCode(propertySuffix);

			SatelliteListViewItem listItem = satelliteComboBox.SelectedItem as SatelliteListViewItem;
			if (listItem != null)
			{
				satelliteCode.Value = listItem.Value;
			}
		}

		/// <summary>
		/// Builds the controls. Positions set here for the group contents and check boxes are
		/// overwritten by LNBConfigurationPanel_Layout.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(LNBConfigurationPanel));
			this.panelGeneral = new BraviVia.PMC.Settings.Controls.PageHeaderControl();
			this.galrozaPanel1 = new Elreno.Spezi.Controls.GalrozaPanel();
			this.comboBox1 = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.galrozaCheckBox1 = new Elreno.Spezi.Controls.GalrozaCheckBox();
			this.galrozaCheckBox2 = new Elreno.Spezi.Controls.GalrozaCheckBox();
			this.galrozaPanel2 = new Elreno.Spezi.Controls.GalrozaPanel();
			this.comboBox2 = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.galrozaCheckBox3 = new Elreno.Spezi.Controls.GalrozaCheckBox();
			this.galrozaPanel3 = new Elreno.Spezi.Controls.GalrozaPanel();
			this.comboBox3 = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.galrozaCheckBox4 = new Elreno.Spezi.Controls.GalrozaCheckBox();
			this.galrozaPanel4 = new Elreno.Spezi.Controls.GalrozaPanel();
			this.comboBox4 = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.galrozaCheckBox5 = new Elreno.Spezi.Controls.GalrozaCheckBox();
			this.galrozaCheckBox6 = new Elreno.Spezi.Controls.GalrozaCheckBox();
			this.galrozaCheckBox7 = new Elreno.Spezi.Controls.GalrozaCheckBox();
			this.galrozaCheckBox8 = new Elreno.Spezi.Controls.GalrozaCheckBox();
			this.galrozaPanel1.SuspendLayout();
			this.galrozaPanel2.SuspendLayout();
			this.galrozaPanel3.SuspendLayout();
			this.galrozaPanel4.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelGeneral
			// 
			this.panelGeneral.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.panelGeneral.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelGeneral.BackgroundImage")));
			this.panelGeneral.Location = new System.Drawing.Point(0, 0);
			this.panelGeneral.Name = "panelGeneral";
			this.panelGeneral.Size = new System.Drawing.Size(616, 68);
			this.panelGeneral.TabIndex = 8;
			// 
			// galrozaPanel1
			// 
			this.galrozaPanel1.ControlID = "";
			this.galrozaPanel1.Controls.Add(this.galrozaCheckBox5);
			this.galrozaPanel1.Controls.Add(this.comboBox1);
			this.galrozaPanel1.Controls.Add(this.label1);
			this.galrozaPanel1.GroupBoxCaption = "panelConfig";
			this.galrozaPanel1.HasOutline = true;
			this.galrozaPanel1.Location = new System.Drawing.Point(16, 72);
			this.galrozaPanel1.Name = "galrozaPanel1";
			this.galrozaPanel1.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.galrozaPanel1.OutlineWidth = 1F;
			this.galrozaPanel1.RescaleMode = false;
			this.galrozaPanel1.Size = new System.Drawing.Size(584, 88);
			this.galrozaPanel1.TabIndex = 9;
			this.galrozaPanel1.Text = "panelConfig";
			this.galrozaPanel1.Transparency = 1;
			// 
			// comboBox1
			// 
			this.comboBox1.Location = new System.Drawing.Point(120, 24);
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new System.Drawing.Size(288, 21);
			this.comboBox1.TabIndex = 2;
			this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox1.Text = "comboBox1";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(100, 21);
			this.label1.TabIndex = 1;
			this.label1.Text = "label1";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// galrozaCheckBox1
			// 
			this.galrozaCheckBox1.BackColor = System.Drawing.Color.Transparent;
			this.galrozaCheckBox1.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.galrozaCheckBox1.CaptionVerticalAlign = System.Drawing.StringAlignment.Near;
			this.galrozaCheckBox1.Checked = false;
			this.galrozaCheckBox1.ClickSound = "";
			this.galrozaCheckBox1.ControlID = "";
			this.galrozaCheckBox1.DisplayMode = Elreno.Spezi.Controls.DisplayMode.Normal;
			this.galrozaCheckBox1.DoubleBuffer = false;
			this.galrozaCheckBox1.GotFocusSound = "";
			this.galrozaCheckBox1.ImageChecked = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox1.ImageChecked")));
			this.galrozaCheckBox1.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox1.ImageCheckedDisabled")));
			this.galrozaCheckBox1.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox1.ImageCheckedDown")));
			this.galrozaCheckBox1.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox1.ImageCheckedMouseOver")));
			this.galrozaCheckBox1.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox1.ImageDisabled")));
			this.galrozaCheckBox1.ImageDown = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox1.ImageDown")));
			this.galrozaCheckBox1.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox1.ImageMouseOver")));
			this.galrozaCheckBox1.ImageNormal = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox1.ImageNormal")));
			this.galrozaCheckBox1.Location = new System.Drawing.Point(32, 64);
			this.galrozaCheckBox1.LostFocusSound = "";
			this.galrozaCheckBox1.Name = "galrozaCheckBox1";
			this.galrozaCheckBox1.Offset = new System.Drawing.Point(25, 5);
			this.galrozaCheckBox1.Selectable = true;
			this.galrozaCheckBox1.Size = new System.Drawing.Size(128, 30);
			this.galrozaCheckBox1.TabIndex = 0;
			this.galrozaCheckBox1.Text = "galrozaCheckBox1";
			this.galrozaCheckBox1.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.galrozaCheckBox1_CheckedChanged);
			// 
			// galrozaCheckBox2
			// 
			this.galrozaCheckBox2.BackColor = System.Drawing.Color.Transparent;
			this.galrozaCheckBox2.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.galrozaCheckBox2.CaptionVerticalAlign = System.Drawing.StringAlignment.Near;
			this.galrozaCheckBox2.Checked = false;
			this.galrozaCheckBox2.ClickSound = "";
			this.galrozaCheckBox2.ControlID = "";
			this.galrozaCheckBox2.DisplayMode = Elreno.Spezi.Controls.DisplayMode.Normal;
			this.galrozaCheckBox2.DoubleBuffer = false;
			this.galrozaCheckBox2.GotFocusSound = "";
			this.galrozaCheckBox2.ImageChecked = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox2.ImageChecked")));
			this.galrozaCheckBox2.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox2.ImageCheckedDisabled")));
			this.galrozaCheckBox2.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox2.ImageCheckedDown")));
			this.galrozaCheckBox2.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox2.ImageCheckedMouseOver")));
			this.galrozaCheckBox2.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox2.ImageDisabled")));
			this.galrozaCheckBox2.ImageDown = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox2.ImageDown")));
			this.galrozaCheckBox2.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox2.ImageMouseOver")));
			this.galrozaCheckBox2.ImageNormal = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox2.ImageNormal")));
			this.galrozaCheckBox2.Location = new System.Drawing.Point(32, 168);
			this.galrozaCheckBox2.LostFocusSound = "";
			this.galrozaCheckBox2.Name = "galrozaCheckBox2";
			this.galrozaCheckBox2.Offset = new System.Drawing.Point(25, 5);
			this.galrozaCheckBox2.Selectable = true;
			this.galrozaCheckBox2.Size = new System.Drawing.Size(128, 30);
			this.galrozaCheckBox2.TabIndex = 10;
			this.galrozaCheckBox2.Text = "galrozaCheckBox2";
			this.galrozaCheckBox2.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.galrozaCheckBox2_CheckedChanged);
			// 
			// galrozaPanel2
			// 
			this.galrozaPanel2.ControlID = "";
			this.galrozaPanel2.Controls.Add(this.galrozaCheckBox6);
			this.galrozaPanel2.Controls.Add(this.comboBox2);
			this.galrozaPanel2.Controls.Add(this.label2);
			this.galrozaPanel2.GroupBoxCaption = "panelConfig";
			this.galrozaPanel2.HasOutline = true;
			this.galrozaPanel2.Location = new System.Drawing.Point(16, 176);
			this.galrozaPanel2.Name = "galrozaPanel2";
			this.galrozaPanel2.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.galrozaPanel2.OutlineWidth = 1F;
			this.galrozaPanel2.RescaleMode = false;
			this.galrozaPanel2.Size = new System.Drawing.Size(584, 88);
			this.galrozaPanel2.TabIndex = 11;
			this.galrozaPanel2.Text = "panelConfig";
			this.galrozaPanel2.Transparency = 1;
			// 
			// comboBox2
			// 
			this.comboBox2.Location = new System.Drawing.Point(120, 24);
			this.comboBox2.Name = "comboBox2";
			this.comboBox2.Size = new System.Drawing.Size(288, 21);
			this.comboBox2.TabIndex = 2;
			this.comboBox2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox2.Text = "comboBox1";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(16, 24);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(100, 21);
			this.label2.TabIndex = 1;
			this.label2.Text = "label1";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// galrozaCheckBox3
			// 
			this.galrozaCheckBox3.BackColor = System.Drawing.Color.Transparent;
			this.galrozaCheckBox3.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.galrozaCheckBox3.CaptionVerticalAlign = System.Drawing.StringAlignment.Near;
			this.galrozaCheckBox3.Checked = false;
			this.galrozaCheckBox3.ClickSound = "";
			this.galrozaCheckBox3.ControlID = "";
			this.galrozaCheckBox3.DisplayMode = Elreno.Spezi.Controls.DisplayMode.Normal;
			this.galrozaCheckBox3.DoubleBuffer = false;
			this.galrozaCheckBox3.GotFocusSound = "";
			this.galrozaCheckBox3.ImageChecked = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox3.ImageChecked")));
			this.galrozaCheckBox3.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox3.ImageCheckedDisabled")));
			this.galrozaCheckBox3.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox3.ImageCheckedDown")));
			this.galrozaCheckBox3.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox3.ImageCheckedMouseOver")));
			this.galrozaCheckBox3.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox3.ImageDisabled")));
			this.galrozaCheckBox3.ImageDown = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox3.ImageDown")));
			this.galrozaCheckBox3.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox3.ImageMouseOver")));
			this.galrozaCheckBox3.ImageNormal = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox3.ImageNormal")));
			this.galrozaCheckBox3.Location = new System.Drawing.Point(32, 272);
			this.galrozaCheckBox3.LostFocusSound = "";
			this.galrozaCheckBox3.Name = "galrozaCheckBox3";
			this.galrozaCheckBox3.Offset = new System.Drawing.Point(25, 5);
			this.galrozaCheckBox3.Selectable = true;
			this.galrozaCheckBox3.Size = new System.Drawing.Size(128, 30);
			this.galrozaCheckBox3.TabIndex = 12;
			this.galrozaCheckBox3.Text = "galrozaCheckBox3";
			this.galrozaCheckBox3.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.galrozaCheckBox3_CheckedChanged);
			// 
			// galrozaPanel3
			// 
			this.galrozaPanel3.ControlID = "";
			this.galrozaPanel3.Controls.Add(this.galrozaCheckBox7);
			this.galrozaPanel3.Controls.Add(this.comboBox3);
			this.galrozaPanel3.Controls.Add(this.label3);
			this.galrozaPanel3.GroupBoxCaption = "panelConfig";
			this.galrozaPanel3.HasOutline = true;
			this.galrozaPanel3.Location = new System.Drawing.Point(16, 280);
			this.galrozaPanel3.Name = "galrozaPanel3";
			this.galrozaPanel3.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.galrozaPanel3.OutlineWidth = 1F;
			this.galrozaPanel3.RescaleMode = false;
			this.galrozaPanel3.Size = new System.Drawing.Size(584, 88);
			this.galrozaPanel3.TabIndex = 13;
			this.galrozaPanel3.Text = "panelConfig";
			this.galrozaPanel3.Transparency = 1;
			// 
			// comboBox3
			// 
			this.comboBox3.Location = new System.Drawing.Point(120, 24);
			this.comboBox3.Name = "comboBox3";
			this.comboBox3.Size = new System.Drawing.Size(288, 21);
			this.comboBox3.TabIndex = 2;
			this.comboBox3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox3.Text = "comboBox1";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(16, 24);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(100, 21);
			this.label3.TabIndex = 1;
			this.label3.Text = "label1";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// galrozaCheckBox4
			// 
			this.galrozaCheckBox4.BackColor = System.Drawing.Color.Transparent;
			this.galrozaCheckBox4.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.galrozaCheckBox4.CaptionVerticalAlign = System.Drawing.StringAlignment.Near;
			this.galrozaCheckBox4.Checked = false;
			this.galrozaCheckBox4.ClickSound = "";
			this.galrozaCheckBox4.ControlID = "";
			this.galrozaCheckBox4.DisplayMode = Elreno.Spezi.Controls.DisplayMode.Normal;
			this.galrozaCheckBox4.DoubleBuffer = false;
			this.galrozaCheckBox4.GotFocusSound = "";
			this.galrozaCheckBox4.ImageChecked = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox4.ImageChecked")));
			this.galrozaCheckBox4.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox4.ImageCheckedDisabled")));
			this.galrozaCheckBox4.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox4.ImageCheckedDown")));
			this.galrozaCheckBox4.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox4.ImageCheckedMouseOver")));
			this.galrozaCheckBox4.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox4.ImageDisabled")));
			this.galrozaCheckBox4.ImageDown = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox4.ImageDown")));
			this.galrozaCheckBox4.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox4.ImageMouseOver")));
			this.galrozaCheckBox4.ImageNormal = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox4.ImageNormal")));
			this.galrozaCheckBox4.Location = new System.Drawing.Point(32, 376);
			this.galrozaCheckBox4.LostFocusSound = "";
			this.galrozaCheckBox4.Name = "galrozaCheckBox4";
			this.galrozaCheckBox4.Offset = new System.Drawing.Point(25, 5);
			this.galrozaCheckBox4.Selectable = true;
			this.galrozaCheckBox4.Size = new System.Drawing.Size(128, 30);
			this.galrozaCheckBox4.TabIndex = 14;
			this.galrozaCheckBox4.Text = "galrozaCheckBox4";
			this.galrozaCheckBox4.CheckedChanged += new Elreno.Spezi.Controls.GalrozaCheckable.CheckedChangedHandler(this.galrozaCheckBox4_CheckedChanged);
			// 
			// galrozaPanel4
			// 
			this.galrozaPanel4.ControlID = "";
			this.galrozaPanel4.Controls.Add(this.galrozaCheckBox8);
			this.galrozaPanel4.Controls.Add(this.comboBox4);
			this.galrozaPanel4.Controls.Add(this.label4);
			this.galrozaPanel4.GroupBoxCaption = "panelConfig";
			this.galrozaPanel4.HasOutline = true;
			this.galrozaPanel4.Location = new System.Drawing.Point(16, 384);
			this.galrozaPanel4.Name = "galrozaPanel4";
			this.galrozaPanel4.OutlineColor = System.Drawing.Color.FromArgb(((System.Byte)(144)), ((System.Byte)(145)), ((System.Byte)(153)));
			this.galrozaPanel4.OutlineWidth = 1F;
			this.galrozaPanel4.RescaleMode = false;
			this.galrozaPanel4.Size = new System.Drawing.Size(584, 88);
			this.galrozaPanel4.TabIndex = 15;
			this.galrozaPanel4.Text = "panelConfig";
			this.galrozaPanel4.Transparency = 1;
			// 
			// comboBox4
			// 
			this.comboBox4.Location = new System.Drawing.Point(120, 24);
			this.comboBox4.Name = "comboBox4";
			this.comboBox4.Size = new System.Drawing.Size(288, 21);
			this.comboBox4.TabIndex = 2;
			this.comboBox4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox4.Text = "comboBox1";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(16, 24);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(100, 21);
			this.label4.TabIndex = 1;
			this.label4.Text = "label1";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// galrozaCheckBox5
			// 
			this.galrozaCheckBox5.BackColor = System.Drawing.Color.Transparent;
			this.galrozaCheckBox5.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.galrozaCheckBox5.CaptionVerticalAlign = System.Drawing.StringAlignment.Near;
			this.galrozaCheckBox5.Checked = false;
			this.galrozaCheckBox5.ClickSound = "";
			this.galrozaCheckBox5.ControlID = "";
			this.galrozaCheckBox5.DisplayMode = Elreno.Spezi.Controls.DisplayMode.Normal;
			this.galrozaCheckBox5.DoubleBuffer = false;
			this.galrozaCheckBox5.GotFocusSound = "";
			this.galrozaCheckBox5.ImageChecked = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox5.ImageChecked")));
			this.galrozaCheckBox5.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox5.ImageCheckedDisabled")));
			this.galrozaCheckBox5.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox5.ImageCheckedDown")));
			this.galrozaCheckBox5.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox5.ImageCheckedMouseOver")));
			this.galrozaCheckBox5.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox5.ImageDisabled")));
			this.galrozaCheckBox5.ImageDown = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox5.ImageDown")));
			this.galrozaCheckBox5.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox5.ImageMouseOver")));
			this.galrozaCheckBox5.ImageNormal = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox5.ImageNormal")));
			this.galrozaCheckBox5.Location = new System.Drawing.Point(16, 56);
			this.galrozaCheckBox5.LostFocusSound = "";
			this.galrozaCheckBox5.Name = "galrozaCheckBox5";
			this.galrozaCheckBox5.Offset = new System.Drawing.Point(25, 5);
			this.galrozaCheckBox5.Selectable = true;
			this.galrozaCheckBox5.Size = new System.Drawing.Size(464, 24);
			this.galrozaCheckBox5.TabIndex = 3;
			this.galrozaCheckBox5.Text = "galrozaCheckBox5";
			// 
			// galrozaCheckBox6
			// 
			this.galrozaCheckBox6.BackColor = System.Drawing.Color.Transparent;
			this.galrozaCheckBox6.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.galrozaCheckBox6.CaptionVerticalAlign = System.Drawing.StringAlignment.Near;
			this.galrozaCheckBox6.Checked = false;
			this.galrozaCheckBox6.ClickSound = "";
			this.galrozaCheckBox6.ControlID = "";
			this.galrozaCheckBox6.DisplayMode = Elreno.Spezi.Controls.DisplayMode.Normal;
			this.galrozaCheckBox6.DoubleBuffer = false;
			this.galrozaCheckBox6.GotFocusSound = "";
			this.galrozaCheckBox6.ImageChecked = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox6.ImageChecked")));
			this.galrozaCheckBox6.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox6.ImageCheckedDisabled")));
			this.galrozaCheckBox6.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox6.ImageCheckedDown")));
			this.galrozaCheckBox6.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox6.ImageCheckedMouseOver")));
			this.galrozaCheckBox6.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox6.ImageDisabled")));
			this.galrozaCheckBox6.ImageDown = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox6.ImageDown")));
			this.galrozaCheckBox6.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox6.ImageMouseOver")));
			this.galrozaCheckBox6.ImageNormal = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox6.ImageNormal")));
			this.galrozaCheckBox6.Location = new System.Drawing.Point(16, 56);
			this.galrozaCheckBox6.LostFocusSound = "";
			this.galrozaCheckBox6.Name = "galrozaCheckBox6";
			this.galrozaCheckBox6.Offset = new System.Drawing.Point(25, 5);
			this.galrozaCheckBox6.Selectable = true;
			this.galrozaCheckBox6.Size = new System.Drawing.Size(456, 24);
			this.galrozaCheckBox6.TabIndex = 4;
			this.galrozaCheckBox6.Text = "galrozaCheckBox6";
			// 
			// galrozaCheckBox7
			// 
			this.galrozaCheckBox7.BackColor = System.Drawing.Color.Transparent;
			this.galrozaCheckBox7.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.galrozaCheckBox7.CaptionVerticalAlign = System.Drawing.StringAlignment.Near;
			this.galrozaCheckBox7.Checked = false;
			this.galrozaCheckBox7.ClickSound = "";
			this.galrozaCheckBox7.ControlID = "";
			this.galrozaCheckBox7.DisplayMode = Elreno.Spezi.Controls.DisplayMode.Normal;
			this.galrozaCheckBox7.DoubleBuffer = false;
			this.galrozaCheckBox7.GotFocusSound = "";
			this.galrozaCheckBox7.ImageChecked = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox7.ImageChecked")));
			this.galrozaCheckBox7.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox7.ImageCheckedDisabled")));
			this.galrozaCheckBox7.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox7.ImageCheckedDown")));
			this.galrozaCheckBox7.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox7.ImageCheckedMouseOver")));
			this.galrozaCheckBox7.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox7.ImageDisabled")));
			this.galrozaCheckBox7.ImageDown = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox7.ImageDown")));
			this.galrozaCheckBox7.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox7.ImageMouseOver")));
			this.galrozaCheckBox7.ImageNormal = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox7.ImageNormal")));
			this.galrozaCheckBox7.Location = new System.Drawing.Point(16, 56);
			this.galrozaCheckBox7.LostFocusSound = "";
			this.galrozaCheckBox7.Name = "galrozaCheckBox7";
			this.galrozaCheckBox7.Offset = new System.Drawing.Point(25, 5);
			this.galrozaCheckBox7.Selectable = true;
			this.galrozaCheckBox7.Size = new System.Drawing.Size(456, 24);
			this.galrozaCheckBox7.TabIndex = 4;
			this.galrozaCheckBox7.Text = "galrozaCheckBox7";
			// 
			// galrozaCheckBox8
			// 
			this.galrozaCheckBox8.BackColor = System.Drawing.Color.Transparent;
			this.galrozaCheckBox8.CaptionHorizontalAlign = System.Drawing.StringAlignment.Near;
			this.galrozaCheckBox8.CaptionVerticalAlign = System.Drawing.StringAlignment.Near;
			this.galrozaCheckBox8.Checked = false;
			this.galrozaCheckBox8.ClickSound = "";
			this.galrozaCheckBox8.ControlID = "";
			this.galrozaCheckBox8.DisplayMode = Elreno.Spezi.Controls.DisplayMode.Normal;
			this.galrozaCheckBox8.DoubleBuffer = false;
			this.galrozaCheckBox8.GotFocusSound = "";
			this.galrozaCheckBox8.ImageChecked = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox8.ImageChecked")));
			this.galrozaCheckBox8.ImageCheckedDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox8.ImageCheckedDisabled")));
			this.galrozaCheckBox8.ImageCheckedDown = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox8.ImageCheckedDown")));
			this.galrozaCheckBox8.ImageCheckedMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox8.ImageCheckedMouseOver")));
			this.galrozaCheckBox8.ImageDisabled = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox8.ImageDisabled")));
			this.galrozaCheckBox8.ImageDown = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox8.ImageDown")));
			this.galrozaCheckBox8.ImageMouseOver = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox8.ImageMouseOver")));
			this.galrozaCheckBox8.ImageNormal = ((System.Drawing.Image)(resources.GetObject("galrozaCheckBox8.ImageNormal")));
			this.galrozaCheckBox8.Location = new System.Drawing.Point(16, 56);
			this.galrozaCheckBox8.LostFocusSound = "";
			this.galrozaCheckBox8.Name = "galrozaCheckBox8";
			this.galrozaCheckBox8.Offset = new System.Drawing.Point(25, 5);
			this.galrozaCheckBox8.Selectable = true;
			this.galrozaCheckBox8.Size = new System.Drawing.Size(456, 24);
			this.galrozaCheckBox8.TabIndex = 4;
			this.galrozaCheckBox8.Text = "galrozaCheckBox8";
			// 
			// LNBConfigurationPanel
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(202)), ((System.Byte)(202)), ((System.Byte)(204)));
			this.Controls.Add(this.galrozaCheckBox4);
			this.Controls.Add(this.galrozaPanel4);
			this.Controls.Add(this.galrozaCheckBox3);
			this.Controls.Add(this.galrozaPanel3);
			this.Controls.Add(this.galrozaCheckBox2);
			this.Controls.Add(this.galrozaPanel2);
			this.Controls.Add(this.galrozaCheckBox1);
			this.Controls.Add(this.galrozaPanel1);
			this.Controls.Add(this.panelGeneral);
			this.Name = "LNBConfigurationPanel";
			this.Font = new System.Drawing.Font("Arial", 9.75F);
			this.Size = new System.Drawing.Size(616, 512);
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.LNBConfigurationPanel_Layout);
			this.galrozaPanel1.ResumeLayout(false);
			this.galrozaPanel2.ResumeLayout(false);
			this.galrozaPanel3.ResumeLayout(false);
			this.galrozaPanel4.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region Check boxes events

		/// <summary>
		/// Each enable box's handler re-enables or disables the contents of its own group.
		/// </summary>
		private void galrozaCheckBox1_CheckedChanged(bool newValue)
		{
			UpdateStates(galrozaCheckBox1, galrozaPanel1);
		}
   
		private void galrozaCheckBox2_CheckedChanged(bool newValue)
		{
			UpdateStates(galrozaCheckBox2, galrozaPanel2);
		}
   
		private void galrozaCheckBox3_CheckedChanged(bool newValue)
		{
			UpdateStates(galrozaCheckBox3, galrozaPanel3);
		}
   
		private void galrozaCheckBox4_CheckedChanged(bool newValue)
		{
			UpdateStates(galrozaCheckBox4, galrozaPanel4);
		}
   
		#endregion

		/// <summary>
		/// Combo entry carrying one satellite code. The ComboBox shows it through ToString, because
		/// the ListViewItem text is never set.
		/// </summary>
		private class SatelliteListViewItem : ListViewItem
		{
			private string _value;
   
			public SatelliteListViewItem(string value)
			{
				_value = value;
			}
   
			public override string ToString()
			{
				return _value;
			}

			public string Value 
			{
				get
				{
					return _value;
				}
			}
		}

		/// <summary>
		/// Stacks the header and the four groups top to bottom with 10 px gaps, each group
		/// stretched to the client width and keeping its own height.
		/// </summary>
		private void LNBConfigurationPanel_Layout(object sender, LayoutEventArgs e)
		{
			panelGeneral.Location = new Point(0, 0);
			panelGeneral.Size = new Size(ClientSize.Width, panelGeneral.Height);
   
			galrozaPanel1.Location = new Point(0, panelGeneral.Bottom + 10);
			galrozaPanel1.Size = new Size(ClientSize.Width, galrozaPanel1.Height);
   
			// The enable box sits 3 px above its group's top edge so it rides on the outline. Its
			// width is estimated at 7 px per character plus 25, e.g. a 12-character caption gives
			// 109 px.
			galrozaCheckBox1.Location = new Point(20, galrozaPanel1.Top - 3);
			galrozaCheckBox1.Size = new Size((galrozaCheckBox1.Text.Length*7) + 25, galrozaCheckBox1.Height);
			// Coordinates inside the group: label at (10, 30), combo directly to its right,
			// ignore-scrambled box 3 px below the label.
			label1.Location = new Point(10, 30);
			comboBox1.Location = new Point (label1.Right, 30);
			galrozaCheckBox5.Location = new Point (10, label1.Bottom + 3);

			galrozaPanel2.Location = new Point(0, galrozaPanel1.Bottom + 10);
			galrozaPanel2.Size = new Size(ClientSize.Width, galrozaPanel2.Height);
   
			galrozaCheckBox2.Location = new Point(20, galrozaPanel2.Top - 3);
			galrozaCheckBox2.Size = new Size((galrozaCheckBox2.Text.Length*7) + 25, galrozaCheckBox2.Height);
			label2.Location = new Point(10, 30);
			comboBox2.Location = new Point(label2.Right, 30);
			galrozaCheckBox6.Location = new Point(10, label2.Bottom + 3);

			galrozaPanel3.Location = new Point(0, galrozaPanel2.Bottom + 10);
			galrozaPanel3.Size = new Size(ClientSize.Width, galrozaPanel3.Height);
   
			galrozaCheckBox3.Location = new Point(20, galrozaPanel3.Top - 3);
			galrozaCheckBox3.Size = new Size((galrozaCheckBox3.Text.Length*7) + 25, galrozaCheckBox3.Height);
			label3.Location = new Point(10, 30);
			comboBox3.Location = new Point(label3.Right, 30);
			galrozaCheckBox7.Location = new Point(10, label3.Bottom + 3);

			galrozaPanel4.Location = new Point(0, galrozaPanel3.Bottom + 10);
			galrozaPanel4.Size = new Size(ClientSize.Width, galrozaPanel4.Height);
   
			galrozaCheckBox4.Location = new Point(20, galrozaPanel4.Top - 3);
			galrozaCheckBox4.Size = new Size((galrozaCheckBox4.Text.Length*7) + 25, galrozaCheckBox4.Height);
			label4.Location = new Point(10, 30);
			comboBox4.Location = new Point(label4.Right, 30);
			galrozaCheckBox8.Location = new Point(10, label4.Bottom + 3);
		}

		/// <summary>
		/// Sets Enabled on each direct child of the panel. The enable box is not inside the panel,
		/// so it stays usable for turning the group back on.
		/// </summary>
		public void UpdateStates(GalrozaCheckBox checkbox, Control panel)
		{
			bool enabled = checkbox.Checked;

			foreach(Control control in panel.Controls)
			{
				control.Enabled = enabled;
			}
		}

		#region ISetting Members

		/// <summary>
		/// Saves the controls before the base class applies.
		/// </summary>
		public override void Apply()
		{
			SaveSettings();
			base.Apply();
		}

		/// <summary>
		/// Reloads the controls from the object, dropping unsaved edits, then calls the base Reset.
		/// </summary>
		public override void Cancel()
		{
			InitializeFromSettings();
			base.Reset();
		}

		/// <summary>
		/// Reloads the controls from the object before the base class resets.
		/// </summary>
		public override void Reset()
		{
			InitializeFromSettings();
			base.Reset();
		}

		#endregion

   }
}

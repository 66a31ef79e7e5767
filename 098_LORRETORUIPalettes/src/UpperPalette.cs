/*
 * Builds a row of eleven 40 by 40 buttons in the inherited left, centred and right panels and
 * exposes each one as a public event of the palette. An event's add and remove pass a static key
 * and the matching control to the inherited AddEventHandler and RemoveEventHandler.
 * InitializeComponent wires that control's Click or CheckedChanged to eventsTable.Invoke under the
 * same key. Every control starts disabled.
 */
using System;
using System.Windows.Forms;
using Elreno.Spezi.Controls;

namespace LORRETOR.UI.Palettes
{
	/// <summary>
	/// The palette above the main window: main menu, back, TV, radio, media, guide and teletext
	/// buttons and the window buttons (always on top, minimize, maximize, close).
	/// </summary>
	public class UpperPalette : BasePalette
	{
		/// <summary>
		/// Each object is only a key into eventsTable. The same instance must be used in an event's
		/// add, its remove and the Invoke wired in InitializeComponent, or handlers are stored
		/// under one key and raised under another.
		/// </summary>
		private static readonly object MainMenuEvent = new object();
		private static readonly object BackEvent = new object();
		private static readonly object AlwaysOnTopEvent = new object();
		private static readonly object MinimizeEvent = new object();
		private static readonly object MaximizeEvent = new object();
		private static readonly object CloseMainFormEvent = new object();
		private static readonly object TvEvent = new object();
		private static readonly object RadioEvent = new object();
		private static readonly object MediaEvent = new object();
		private static readonly object EpgEvent = new object();
		private static readonly object TeletextEvent = new object();

		private GalrozaButton mainMenuButton;
		private GalrozaButton backButton;
		private GalrozaButton tvButton;
		private GalrozaButton radioButton;
		private GalrozaButton mediaButton;
		private GalrozaButton epgButton;
		private GalrozaButton teletextButton;
		private GalrozaButton minimizeButton;
		private GalrozaButton closeMainFormButton;
		private PaletteCheckBox alwaysOnTopButton;
		private PaletteCheckBox maximizeButton;

		public UpperPalette()
		{
			InitializeComponent();
		}

		#region Events

		public event EventHandler MainMenu
		{
			add { AddEventHandler(MainMenuEvent, mainMenuButton, value); }
			remove { RemoveEventHandler(MainMenuEvent, mainMenuButton, value); }
		}

		public event EventHandler Back
		{
			add { AddEventHandler(BackEvent, backButton, value); }
			remove { RemoveEventHandler(BackEvent, backButton, value); }
		}

		/// <summary>
		/// Unlike the click events, handlers here get only the check box's new state as a bool,
		/// matching how PaletteCheckBox.CheckedChanged is wired.
		/// </summary>
		public event CheckedChangedHandler AlwaysOnTop
		{
			add { AddEventHandler(AlwaysOnTopEvent, alwaysOnTopButton, value); }
			remove { RemoveEventHandler(AlwaysOnTopEvent, alwaysOnTopButton, value); }
		}

		public event EventHandler Minimize
		{
			add { AddEventHandler(MinimizeEvent, minimizeButton, value); }
			remove { RemoveEventHandler(MinimizeEvent, minimizeButton, value); }
		}

		public event CheckedChangedHandler Maximize
		{
			add { AddEventHandler(MaximizeEvent, maximizeButton, value); }
			remove { RemoveEventHandler(MaximizeEvent, maximizeButton, value); }
		}

		public event EventHandler CloseMainForm
		{
			add { AddEventHandler(CloseMainFormEvent, closeMainFormButton, value); }
			remove { RemoveEventHandler(CloseMainFormEvent, closeMainFormButton, value); }
		}

		public event EventHandler Tv
		{
			add { AddEventHandler(TvEvent, tvButton, value); }
			remove { RemoveEventHandler(TvEvent, tvButton, value); }
		}

		public event EventHandler Radio
		{
			add { AddEventHandler(RadioEvent, radioButton, value); }
			remove { RemoveEventHandler(RadioEvent, radioButton, value); }
		}

		public event EventHandler Media
		{
			add { AddEventHandler(MediaEvent, mediaButton, value); }
			remove { RemoveEventHandler(MediaEvent, mediaButton, value); }
		}

		public event EventHandler Epg
		{
			add { AddEventHandler(EpgEvent, epgButton, value); }
			remove { RemoveEventHandler(EpgEvent, epgButton, value); }
		}

		public event EventHandler Teletext
		{
			add { AddEventHandler(TeletextEvent, teletextButton, value); }
			remove { RemoveEventHandler(TeletextEvent, teletextButton, value); }
		}

		#endregion Events

		#region Properties

		/// <summary>
		/// Reads and writes the check box directly. If PaletteCheckBox raises CheckedChanged when
		/// Checked is set from code, setting this inside a Maximize handler raises Maximize again.
		/// </summary>
		public bool CheckedMaximizeButton
		{
			get { return maximizeButton.Checked; }
			set { maximizeButton.Checked = value; }
		}

		public bool CheckedAlwaysOnTop
		{
			get { return alwaysOnTopButton.Checked; }
			set { alwaysOnTopButton.Checked = value; }
		}

		/// <summary>
		/// Write-only. AddControl disables every control, and in this class only these setters
		/// re-enable the TV, radio, guide and teletext buttons.
		/// </summary>
		public bool EnabledTvButton
		{
			set { tvButton.Enabled = value; }
		}

		public bool EnabledRadioButton
		{
			set { radioButton.Enabled = value; }
		}

		public bool EnabledEpgButton
		{
			set { epgButton.Enabled = value; }
		}

		public bool EnabledTeletextButton
		{
			set { teletextButton.Enabled = value; }
		}

		/// <summary>
		/// Positions are fixed. Hiding the teletext button leaves no gap between buttons only
		/// because it is the last one in centeredPanel, at x 168.
		/// </summary>
		public bool ShowTeletextButton
		{
			set { teletextButton.Visible = value; }
		}

		#endregion Properties

		#region Component

		/// <summary>
		/// Creates the controls, places them while layout is suspended, then hooks their events.
		/// ResumeLayout(false) ends the suspension without forcing an immediate layout pass.
		/// </summary>
		private void InitializeComponent()
		{
			mainMenuButton = new GalrozaButton();
			backButton = new GalrozaButton();
			tvButton = new GalrozaButton();
			radioButton = new GalrozaButton();
			mediaButton = new GalrozaButton();
			epgButton = new GalrozaButton();
			teletextButton = new GalrozaButton();
			minimizeButton = new GalrozaButton();
			closeMainFormButton = new GalrozaButton();
			alwaysOnTopButton = new PaletteCheckBox();
			maximizeButton = new PaletteCheckBox();

			mainPanel.SuspendLayout();

			// The skin names the controls by Name.
			AddControl(leftPanel, mainMenuButton, "mainMenuButton", 0, 0, 40, 40);
			AddControl(leftPanel, backButton, "backButton", 44, 0, 40, 40);
			AddControl(centeredPanel, tvButton, "tvButton", 0, 0, 40, 40);
			AddControl(centeredPanel, radioButton, "radioButton", 42, 0, 40, 40);
			AddControl(centeredPanel, mediaButton, "mediaButton", 84, 0, 40, 40);
			AddControl(centeredPanel, epgButton, "epgButton", 126, 0, 40, 40);
			AddControl(centeredPanel, teletextButton, "teletextButton", 168, 0, 40, 40);
			AddControl(rightPanel, alwaysOnTopButton, "alwaysOnTopButton", 0, 0, 40, 40);
			AddControl(rightPanel, minimizeButton, "minimizeButton", 42, 0, 40, 40);
			AddControl(rightPanel, maximizeButton, "maximizeButton", 84, 0, 40, 40);
			AddControl(rightPanel, closeMainFormButton, "closeMainFormButton", 126, 0, 40, 40);

			mainMenuButton.Click += delegate(object sender, EventArgs e) { eventsTable.Invoke(MainMenuEvent, sender, e); };
			backButton.Click += delegate(object sender, EventArgs e) { eventsTable.Invoke(BackEvent, sender, e); };
			tvButton.Click += delegate(object sender, EventArgs e) { eventsTable.Invoke(TvEvent, sender, e); };
			radioButton.Click += delegate(object sender, EventArgs e) { eventsTable.Invoke(RadioEvent, sender, e); };
			mediaButton.Click += delegate(object sender, EventArgs e) { eventsTable.Invoke(MediaEvent, sender, e); };
			epgButton.Click += delegate(object sender, EventArgs e) { eventsTable.Invoke(EpgEvent, sender, e); };
			teletextButton.Click += delegate(object sender, EventArgs e) { eventsTable.Invoke(TeletextEvent, sender, e); };
			minimizeButton.Click += delegate(object sender, EventArgs e) { eventsTable.Invoke(MinimizeEvent, sender, e); };
			closeMainFormButton.Click += delegate(object sender, EventArgs e) { eventsTable.Invoke(CloseMainFormEvent, sender, e); };
			alwaysOnTopButton.CheckedChanged += delegate(bool newValue) { eventsTable.Invoke(AlwaysOnTopEvent, newValue); };
			maximizeButton.CheckedChanged += delegate(bool newValue) { eventsTable.Invoke(MaximizeEvent, newValue); };

			this.Name = "UpperPalette";
			mainPanel.ResumeLayout(false);
		}

		/// <summary>
		/// Places a control at fixed pixel coordinates. Centre and right buttons step 42 pixels (40
		/// wide plus a 2-pixel gap, so x 0, 42, 84, 126, 168), and the left ones step 44.
		/// </summary>
		private static void AddControl(Control aParent, Control aControl, string aName, int x, int y, int width, int height)
		{
			aControl.Name = aName;
			aControl.Location = new System.Drawing.Point(x, y);
			aControl.Size = new System.Drawing.Size(width, height);
			// Every control starts disabled and out of the tab order, so it does nothing until
			// something enables it.
			aControl.Enabled = false;
			aControl.TabStop = false;
			aParent.Controls.Add(aControl);
		}

		#endregion Component
	}
}
